/*
 * Shows a line of dialogue and, when asked, a set of buttons that report the picked index back
 * through a callback: either one button per choice or a fixed spare/kill pair, each set in its own
 * panel. Every spawned button is tracked in one list and destroyed on the next show-with-choices
 * or hide, so only the current set stays alive. Awake registers the static Instance and hides
 * everything, so callers can use Instance once it has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

// UI Manager for Branching Dialogue with multiple choices and PC click interaction.
// Set up in unity.
// Same as linear manager but supports multiple choices and branching based on player input.


public class BranchingDialogueManager : MonoBehaviour
{
    // Instance
    public static BranchingDialogueManager Instance;

    // UI objects
    [Header("Main Dialogue UI")]
    public GameObject dialoguePanel;
    public TextMeshProUGUI dialogueText;

    [Header("Choice UI")]
    public GameObject choicePanel;
    public GameObject choiceButtonPrefab;
    public Transform choiceButtonContainer;

    [Header("Kill UI")]
    public GameObject killPanel;
    public GameObject killButtonPrefab;
    public GameObject spareButtonPrefab;
    public Transform killButtonContainer;

    /// <summary>
    /// Holds every button spawned by ShowDialogueWithChoices, for both panels; it is emptied only
    /// in ShowDialogueWithChoices and HideDialogue.
    /// </summary>
    private List<GameObject> currentChoiceButtons = new List<GameObject>();

    void Awake()
    {
        // There is no duplicate check, so the last manager to wake becomes Instance.
        Instance = this;
        // Runs HideDialogue at wake, so all three panel fields must be assigned in the scene
        // before play starts.
        HideDialogue();
    }

    // Show dialogue without choices
    public void ShowDialogue(string dialogue)
    {
        dialoguePanel.SetActive(true);
        dialogueText.text = dialogue;
        // Hiding both button panels only hides old buttons; they stay in the list until the next
        // ShowDialogueWithChoices or HideDialogue destroys them.
        choicePanel.SetActive(false);
        killPanel.SetActive(false);
    }

    // Show dialogue with choices
    public void ShowDialogueWithChoices(string dialogue, bool isKill, List<DialogueChoice> choices, System.Action<int> onChoiceSelected)
    {
        dialoguePanel.SetActive(true);
        dialogueText.text = dialogue;

        // Clear previous buttons
        foreach (GameObject btn in currentChoiceButtons)
        {
            // Old buttons are destroyed first so listeners bound to an earlier callback can no
            // longer be clicked.
            Destroy(btn);
        }
        currentChoiceButtons.Clear();

        if (!isKill)
        {
            // Normal dialogue
            choicePanel.SetActive(true);
            killPanel.SetActive(false);

            // Create choice buttons
            for (int i = 0; i < choices.Count; i++)
            {
                DialogueChoice choice = choices[i];
                GameObject btnObj = Instantiate(choiceButtonPrefab, choiceButtonContainer);
                Button btn = btnObj.GetComponent<Button>();
                // The label is written to a legacy UI Text in the prefab's children, not a
                // TextMeshPro component, so the prefab needs one.
                btnObj.GetComponentInChildren<Text>().text = choice.choiceText;

                // A per-iteration copy is captured because every lambda would otherwise share the
                // loop variable. With three choices, the buttons report 0, 1 and 2 instead of all
                // reporting 3.
                int choiceIndex = i;
                btn.onClick.AddListener(() => onChoiceSelected(choiceIndex));

                currentChoiceButtons.Add(btnObj);
            }
        }
        else
        {
            // Kill/Spare dialogue
            choicePanel.SetActive(false);
            killPanel.SetActive(true);

            // Create kill/spare buttons
            GameObject spareBtnObj = Instantiate(spareButtonPrefab, killButtonContainer);
            Button spareBtn = spareBtnObj.GetComponent<Button>();
            // Spare always reports 0 and kill reports 1, so a kill node's choices must list the
            // spare outcome first and the kill outcome second.
            spareBtn.onClick.AddListener(() => onChoiceSelected(0));
            currentChoiceButtons.Add(spareBtnObj);

            GameObject killBtnObj = Instantiate(killButtonPrefab, killButtonContainer);
            Button killBtn = killBtnObj.GetComponent<Button>();
            killBtn.onClick.AddListener(() => onChoiceSelected(1));
            currentChoiceButtons.Add(killBtnObj);
        }
    }

    public void HideDialogue()
    {
        dialoguePanel.SetActive(false);
        choicePanel.SetActive(false);
        killPanel.SetActive(false);

        // Destroy all instantiated buttons to prevent memory leaks
        foreach (GameObject btn in currentChoiceButtons)
        {
            Destroy(btn);
        }
        currentChoiceButtons.Clear();
    }
}
