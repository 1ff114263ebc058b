using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogueNode
{
    [TextArea(3, 10)]
    public string dialogue;
    public bool isKill;

    public List<DialogueChoice> choices = new List<DialogueChoice>();

    // If this node has no choices, this determines where to go next (-1 means end)
    public int nextNodeIndex = -1;

    // Optional conditions to show this node
    public List<DialogueCondition> conditions = new List<DialogueCondition>();
}

[System.Serializable]
public class DialogueChoice
{
    public string choiceText;
    /// <summary>
    /// A negative value ends the conversation after this choice's actions run.
    /// </summary>
    public int nextNodeIndex; // Which node to go to when this choice is selected

    // Conditions the player must meet to see this choice
    public List<DialogueCondition> conditions = new List<DialogueCondition>();

    // Actions to execute when this choice is selected
    public List<DialogueAction> actions = new List<DialogueAction>();
}

[System.Serializable]
public class DialogueCondition
{
    // Type of condition: "storyFlag", "metaFlag"
    public string type;

    // Flag name or identifier
    public string key;
}

// Wrapper class for JSON deserialization
[System.Serializable]
public class DialogueData
{
    public List<DialogueNode> nodes = new List<DialogueNode>();
}


[System.Serializable]
public class DialogueAction
{
    // Type of action: "setStoryFlag", "setMetaFlag", "clearMetaFlag"
    public string type;

    // Flag name to modify
    public string key;

    // For setting boolean meta flags
    public bool boolValue;
}
