// Part of the start, which plays the Unity engine host's part for the scripts in src/ on the
// stand-in in stubs/, and no more: builds each scene's objects in code, as the game's scenes hold them.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // One visitor's dialogue JSON each.
    public static string[] dialogues;
    public static Collider2D player;

    public static void Build(string scene)
    {
        GameObject flags = new GameObject("Flags");
        flags.AddComponent<DialogueFlags>();
        flags.AddComponent<DoomedManager>();
        switch (scene)
        {
            case "Title":
            case "Home":
                StartButton start = Add<StartButton>(Labelled("Start", null));
                start.GetComponent<Button>().onClick.AddListener(start.LoadFirstLevel);
                break;
            case "End":
            case "Office_day5.2":
                Add<EndManager>(Thing("EndScreen", null, "The day is over. Press e to go on."), "nextScene", "Credits");
                Add<ShowPortrait>(Thing("Portrait", null, "[portrait of the spared visitor]"), "flag", "portrait");
                break;
            case "Credits":
                Player();
                Add<goToCredits>(Thing("Credits", null, "Credits: walk in to go home."));
                break;
            default:
                Office();
                break;
        }
    }

    static void Office()
    {
        Player();
        GameObject ui = new GameObject("DialogueUI");
        GameObject panel = Thing("DialoguePanel", ui), choices = Thing("ChoicePanel", ui), kills = Thing("KillPanel", ui);
        // Prefabs sit under a hidden holder, so only their copies show.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Add<BranchingDialogueManager>(ui, "dialoguePanel", panel, "dialogueText", panel.AddComponent<TextMeshProUGUI>(),
            "choicePanel", choices, "choiceButtonPrefab", Labelled("Choice", prefabs), "choiceButtonContainer", choices.transform,
            "killPanel", kills, "killButtonPrefab", Labelled("Kill", prefabs), "spareButtonPrefab", Labelled("Spare", prefabs),
            "killButtonContainer", kills.transform);
        GameObject door = Thing("Door");
        Add<Door>(door, "LinkedRoom", "Hallway", "promptCanvas", Thing("DoorPrompt", door, "e: go to the hallway"));
        GameObject note = Thing("Note");
        Add<Popups>(note, "dialoguePanel", Thing("NotePanel", note, "A note: press e to call in the next visitor."),
            "promptCanvas", Thing("NotePrompt", note, "e: read the note"));
        GameObject spawner = new GameObject("Spawner"), visitors = new GameObject("Visitors");
        Add<NextSpawner>(spawner, "parentObject", visitors, "nextScene", "End");
        for (int i = 0; i < dialogues.Length; i++)
        {
            GameObject visitor = Thing("Visitor" + (i + 1), visitors);
            visitor.tag = "NPC";
            Add<NPCBranchingDialogue>(visitor, "dialogueJsonFile", new TextAsset(dialogues[i]),
                "promptCanvas", Thing("Prompt", visitor, "e: talk to Visitor" + (i + 1)));
        }
    }

    static void Player()
    {
        GameObject go = new GameObject("Player") { tag = "Player" };
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        player = go.AddComponent<Collider2D>();
        go.AddComponent<Player2DController>();
        go.AddComponent<CharacterAnimationController>();
    }

    // A named object under parent, with a Text element when text is given.
    static GameObject Thing(string name, GameObject parent = null, string text = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        if (text != null) go.AddComponent<Text>().text = text;
        return go;
    }

    // A button whose label is a Text child.
    static GameObject Labelled(string label, GameObject parent)
    {
        GameObject button = Thing(label + "Button", parent);
        button.AddComponent<Button>();
        Thing("Label", button, label);
        return button;
    }

    // Adds a script and sets its Inspector fields, private ones by reflection.
    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }
}
