using System;
using System.Collections.Generic;
using UnityEngine;

// Based on linear dialogue and with multiple choices, with JSON loading support.

public class NPCBranchingDialogue : Interactions
{
    [Header("Dialogue Source")]
    public TextAsset dialogueJsonFile;  // JSON file to load dialogue from

    [Header("Or use Inspector (legacy)")]
    public List<DialogueNode> dialogueNodes = new List<DialogueNode>();

    private int currentNodeIndex = 0;
    private bool inConversation = false;

    //JSON loading at start
    void Start()
    {
        if (dialogueJsonFile != null)
        {
            LoadDialogueFromJson();
        }
    }

    // Load dialogue from JSON file. Must make sure the JSON file is properly formatted.
    void LoadDialogueFromJson()
    {
        // Errors from malformed JSON are logged and the Inspector nodes are kept.
        try
        {
            DialogueData data = JsonUtility.FromJson<DialogueData>(dialogueJsonFile.text);
            // JSON nodes replace any nodes set in the Inspector.
            dialogueNodes = data.nodes;
            Debug.Log($"Loaded {dialogueNodes.Count} dialogue nodes from JSON");
        }
        catch (Exception e)
        {
            Debug.LogError($"Failed to load dialogue JSON: {e.Message}");
        }
    }

    public override void Interact()
    {
        // With no nodes, interacting does nothing.
        if (dialogueNodes.Count == 0) return;

        if (!inConversation)
        {
            StartConversation();
        }
        else
        {
            // If current node has no choices, advance to next node
            ContinueConversation();
        }
    }

    void StartConversation()
    {
        inConversation = true;
        ShowCurrentNode();
    }

    void ShowCurrentNode()
    {
        // An out-of-range index, such as a bad nextNodeIndex, ends the conversation.
        if (currentNodeIndex < 0 || currentNodeIndex >= dialogueNodes.Count)
        {
            EndConversation();
            return;
        }

        DialogueNode node = dialogueNodes[currentNodeIndex];

        // Check if there are available choices
        List<DialogueChoice> availableChoices = GetAvailableChoices(node.choices);

        // If there are multiple choices, show them
        // By splitting up into dialogue and chocies, this allows for and dialogue branching

        if (availableChoices.Count > 0)
        {
            // OnChoiceSelected indexes the filtered list, which must match the order of the
            // buttons built here.
            BranchingDialogueManager.Instance.ShowDialogueWithChoices(
                node.dialogue,
                node.isKill,
                availableChoices,
                OnChoiceSelected
            );
        }
        else
        {
            // No choices, just show dialogue
            BranchingDialogueManager.Instance.ShowDialogue(node.dialogue);
        }
    }

    List<DialogueChoice> GetAvailableChoices(List<DialogueChoice> allChoices)
    {
        List<DialogueChoice> available = new List<DialogueChoice>();

        foreach (DialogueChoice choice in allChoices)
        {
            // Here for potential additional checks
            available.Add(choice);

        }
        return available;
    }

    void OnChoiceSelected(int choiceIndex)
    {
        // Rebuilds the same filtered list so the button index maps to the same choice.
        List<DialogueChoice> availableChoices = GetAvailableChoices(dialogueNodes[currentNodeIndex].choices);

        if (choiceIndex < 0 || choiceIndex >= availableChoices.Count)
        {
            EndConversation();
            return;
        }

        DialogueChoice choice = availableChoices[choiceIndex];

        // Execute actions for this choice
        ExecuteActions(choice.actions);

        // Move to next node
        currentNodeIndex = choice.nextNodeIndex;

        if (currentNodeIndex >= 0)
        {
            ShowCurrentNode();
        }
        else
        {
            EndConversation();
        }
    }

    void ContinueConversation()
    {
        // This is called when dialogue has no choices, proceeding to next node.

        DialogueNode currentNode = dialogueNodes[currentNodeIndex];

        // While choices are showing, Interact does nothing and only a button can advance.
        if (currentNode.choices.Count == 0)
        {
            // Auto-advance to next node
            currentNodeIndex = currentNode.nextNodeIndex;

            if (currentNodeIndex >= 0)
            {
                ShowCurrentNode();
            }
            else
            {
                EndConversation();
            }
        }

    }


    /// <summary>
    /// NPC-tagged objects are destroyed after one conversation; clearing "isSpawned" lets
    /// NextSpawner show the next character.
    /// </summary>
    void EndConversation()
    {
        if (gameObject.CompareTag("NPC"))
        {
            Destroy(gameObject);
        }
        DialogueFlags.Instance.SetMetaFlag("isSpawned", false);
        Debug.Log(DialogueFlags.Instance.GetMetaFlag("isSpawned"));
        inConversation = false;
        // Resetting to zero makes the next conversation start from the first node.
        currentNodeIndex = 0;
        BranchingDialogueManager.Instance.HideDialogue();

    }

    public void ResetDialogue()
    {
        EndConversation();
    }

    void ExecuteActions(List<DialogueAction> actions)
    {
        foreach (DialogueAction action in actions)
        {
            switch (action.type)
            {
                case "setStoryFlag":
                    DialogueFlags.Instance.SetStoryFlag(action.key);
                    break;
                case "setMetaFlag":
                    DialogueFlags.Instance.SetMetaFlag(action.key, action.boolValue);
                    break;
                case "clearMetaFlag":
                    DialogueFlags.Instance.ClearMetaFlag(action.key);
                    break;
            }
        }
    }
}
