// The start: plays the Unity engine host's part for the scripts in src/ on the stand-in in stubs/,
// and no more. It starts on "Title", runs typed commands as input, one frame each, and prints what
// a player would see.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static string shownScene;

    public static void Main(string[] args)
    {
        Start(args.Select(File.ReadAllText).ToArray());
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
            Print();
        }
    }

    // Each text is one visitor's dialogue JSON; with none, the two sample files.
    public static void Start(params string[] dialogues)
    {
        Scenes.dialogues = dialogues.Length > 0 ? dialogues
            : new[] { "visitor.json", "kill.json" }.Select(f => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, f))).ToArray();
        Engine.build = Scenes.Build;
        SceneManager.LoadScene("Title");
        Engine.Frame();
    }

    // Runs each command, then a frame.
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            string[] words = line.Split(' ', 2);
            switch (words[0])
            {
                case "a": Engine.Perform("Move", new Vector2(-1, 0)); break;
                case "d": Engine.Perform("Move", new Vector2(1, 0)); break;
                case "s": Engine.Cancel("Move"); break;
                case "e": Engine.Perform("Interact"); break;
                case "enter": Find(words[1])?.SendMessage("OnTriggerEnter2D", Scenes.player); break;
                case "leave": Find(words[1])?.SendMessage("OnTriggerExit2D", Scenes.player); break;
                case "click": Engine.Shown<Button>()[int.Parse(words[1]) - 1].onClick.Invoke(); break;
            }
            Engine.Frame();
        }
    }

    public static Transform Find(string name) => Engine.Shown<Transform>().FirstOrDefault(t => t.name == name);

    static void Print()
    {
        if (Engine.scene != shownScene) Console.WriteLine("== " + (shownScene = Engine.scene));
        foreach (Text text in Engine.Shown<Text>())
            if (text.transform.parent?.GetComponent<Button>() == null) Console.WriteLine(text.text);
        foreach (TextMeshProUGUI text in Engine.Shown<TextMeshProUGUI>()) Console.WriteLine(text.text);
        List<Button> buttons = Engine.Shown<Button>();
        for (int i = 0; i < buttons.Count; i++) Console.WriteLine($"[{i + 1}] {buttons[i].gameObject.GetComponentInChildren<Text>().text}");
        foreach (Player2DController p in Engine.Shown<Player2DController>())
            Console.WriteLine($"player: velocity ({p.GetComponent<Rigidbody2D>().linearVelocity.x}, {p.GetComponent<Rigidbody2D>().linearVelocity.y})"
                + $", facing {(p.transform.localScale.x < 0 ? "left" : "right")}, speed {p.GetComponent<Animator>().GetFloat("speed")}");
    }
}
