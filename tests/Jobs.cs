using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test plays from the title through the start's scenes, by the commands a player types.
// The scripts and the stand-in keep static state, so the tests run one at a time from a fresh scene.
public class Jobs
{
    public Jobs()
    {
        Engine.Reset();
        DialogueFlags.Instance = null;
        BranchingDialogueManager.Instance = null;
    }

    static DialogueFlags Flags => DialogueFlags.Instance;
    static string Dialogue => Engine.Shown<TextMeshProUGUI>().SingleOrDefault()?.text;
    static string[] Buttons => Engine.Shown<Button>().Select(b => b.gameObject.GetComponentInChildren<Text>().text).ToArray();
    static bool Shows(string name) => Host.Find(name) != null;

    static void Office(params string[] dialogues)
    {
        Host.Start(dialogues);
        Host.Do("click 1");
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    [Fact]
    public void StartButtonLoadsTheFirstLevelOrItsInspectorScene()
    {
        Office();
        Assert.Equal("Level1", Engine.scene);
        Scenes.Add<StartButton>(new GameObject("Start"), "sceneName", "Office_day2").LoadFirstLevel();
        Engine.Frame();
        Assert.Equal("Office_day2", Engine.scene);
    }

    [Fact]
    public void MoveSetsVelocityAndFacingAndNoInputKeepsTheFacing()
    {
        Office();
        Host.Do("a");
        Assert.Equal(-5, Scenes.player.GetComponent<Rigidbody2D>().linearVelocity.x);
        Assert.Equal(-1.25f, Scenes.player.transform.localScale.x);
        Host.Do("d", "s");
        Assert.Equal(0, Scenes.player.GetComponent<Rigidbody2D>().linearVelocity.x);
        Assert.Equal(1.25f, Scenes.player.transform.localScale.x);
    }

    [Fact]
    public void AnimationSpeedFollowsTheHorizontalSpeed()
    {
        Office();
        Host.Do("d");
        Assert.Equal(5, Scenes.player.GetComponent<Animator>().GetFloat("speed"));
        Host.Do("s");
        Assert.Equal(0, Scenes.player.GetComponent<Animator>().GetFloat("speed"));
    }

    [Fact]
    public void PromptShowsInRangeAndInteractOutOfRangeDoesNothing()
    {
        Office();
        Host.Do("enter Door");
        Assert.True(Shows("DoorPrompt"));
        Host.Do("leave Door", "e");
        Assert.False(Shows("DoorPrompt"));
        Assert.Equal("Level1", Engine.scene);
    }

    [Fact]
    public void DoorLoadsItsLinkedRoom()
    {
        Office();
        Host.Do("enter Door", "e");
        Assert.Equal("Hallway", Engine.scene);
    }

    [Fact]
    public void NoteOpensThenCloses()
    {
        Office();
        Host.Do("enter Note", "e");
        Assert.True(Shows("NotePanel"));
        Host.Do("e");
        Assert.False(Shows("NotePanel"));
    }

    [Fact]
    public void VisitorTalksThroughItsJsonDialogueAndLeaves()
    {
        Office();
        Host.Do("e", "enter Visitor1", "e");
        Assert.Equal("Good morning. They sent me up to your office.", Dialogue);
        Host.Do("e");
        Assert.Equal(new[] { "Sign them", "Send them back" }, Buttons);
        Host.Do("click 1");
        Assert.True(Flags.GetMetaFlag("signed"));
        Assert.Equal("Thank you. Goodbye.", Dialogue);
        Host.Do("e");
        Assert.Null(Dialogue);
        Assert.False(Shows("Visitor1"));
        Assert.False(Flags.GetMetaFlag("isSpawned"));
    }

    [Theory]
    [InlineData("click 1", "spared", "killed")]
    [InlineData("click 2", "killed", "spared")]
    public void KillNodeShowsSpareThenKill(string click, string chosen, string other)
    {
        Office(File.ReadAllText("kill.json"));
        Host.Do("e", "enter Visitor1", "e");
        Assert.Equal(new[] { "Spare", "Kill" }, Buttons);
        Host.Do(click);
        Assert.Equal(1, Flags.GetStoryFlag(chosen));
        Assert.Equal(0, Flags.GetStoryFlag(other));
    }

    [Fact]
    public void OneFlagStoreCountsSetsAndClearsAcrossScenes()
    {
        Office("""
            {"nodes":[{"dialogue":"?","choices":[{"choiceText":"Go","nextNodeIndex":-1,"actions":[
            {"type":"setStoryFlag","key":"killed"},{"type":"setStoryFlag","key":"killed"},{"type":"setMetaFlag","key":"a","boolValue":true},
            {"type":"setMetaFlag","key":"b","boolValue":true},{"type":"clearMetaFlag","key":"b"}]}]}]}
            """);
        DialogueFlags store = Flags;
        Host.Do("e", "enter Visitor1", "e", "click 1", "enter Door", "e");
        Assert.Equal("Hallway", Engine.scene);
        Assert.Same(store, Engine.Shown<DialogueFlags>().Single());
        Assert.Equal(2, Flags.GetStoryFlag("killed"));
        Assert.True(Flags.GetMetaFlag("a"));
        Assert.False(Flags.GetMetaFlag("b"));
    }

    [Theory]
    [InlineData(8, true, "Office_day5.2")]
    [InlineData(7, false, "End")]
    public void EightKillsDoomTheLastDay(int kills, bool doomed, string scene)
    {
        Office();
        for (int i = 0; i < kills; i++) Flags.SetStoryFlag("killed");
        Flags.SetMetaFlag("isLastDay", true);
        Flags.SetMetaFlag("isLast", true);
        Engine.Frame();
        Assert.Equal(doomed, Flags.GetMetaFlag("isDoomed"));
        Host.Do("e");
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void VisitorsComeOneAtATimeThenTheDayEnds()
    {
        Office();
        Host.Do("e");
        Assert.True(Shows("Visitor1"));
        Host.Do("e");
        Assert.False(Shows("Visitor2"));
        Host.Do("enter Visitor1", "e", "e", "click 2", "e", "e");
        Assert.True(Shows("Visitor2"));
        Host.Do("enter Visitor2", "e", "click 1", "e");
        Assert.Equal("End", Engine.scene);
    }

    [Fact]
    public void EndScreenGoesOnAtTheSecondInteract()
    {
        Host.Start();
        Load("End");
        Host.Do("e");
        Assert.Equal("End", Engine.scene);
        Host.Do("e");
        Assert.Equal("Credits", Engine.scene);
    }

    [Fact]
    public void PortraitShowsOnlyWhileItsFlagIsSet()
    {
        Host.Start();
        Load("End");
        Assert.False(Shows("Portrait"));
        Flags.SetMetaFlag("portrait", true);
        Load("End");
        Assert.True(Shows("Portrait"));
    }

    [Fact]
    public void PlayerWalkingIntoTheCreditsGoesHome()
    {
        Host.Start();
        Load("Credits");
        Host.Find("Credits").SendMessage("OnTriggerEnter2D", new GameObject("Visitor").AddComponent<Collider2D>());
        Engine.Frame();
        Assert.Equal("Credits", Engine.scene);
        Host.Do("enter Credits");
        Assert.Equal("Home", Engine.scene);
    }

    // The rules the jobs rest on.

    [Fact]
    public void BadJsonKeepsTheInspectorNodes()
    {
        Office("{bad");
        Engine.Perform("Interact");
        Engine.Shown<NPCBranchingDialogue>()[0].dialogueNodes.Add(new DialogueNode { dialogue = "From the Inspector" });
        Host.Do("enter Visitor1", "e");
        Assert.Equal("From the Inspector", Dialogue);
    }

    [Fact]
    public void NoNodesMeansInteractDoesNothing()
    {
        Office("""{"nodes":[]}""");
        Host.Do("e", "enter Visitor1", "e");
        Assert.Null(Dialogue);
    }

    [Fact]
    public void ChoicesWaitForAClickAndABadNextNodeEndsWhereAnUntaggedVisitorStays()
    {
        Office("""{"nodes":[{"dialogue":"A","nextNodeIndex":1},{"dialogue":"B","choices":[{"choiceText":"Far","nextNodeIndex":9}]}]}""");
        Host.Do("e");
        Engine.Shown<NPCBranchingDialogue>()[0].gameObject.tag = "Untagged";
        Host.Do("enter Visitor1", "e", "e", "e");
        Assert.Equal("B", Dialogue);
        Assert.Equal(new[] { "Far" }, Buttons);
        Host.Do("click 1");
        Assert.Null(Dialogue);
        Host.Do("e");
        Assert.Equal("A", Dialogue);
    }

    [Fact]
    public void UnseededStoryFlagThrowsAndReadsAsMinusOne()
    {
        Host.Start();
        Assert.Throws<KeyNotFoundException>(() => Flags.SetStoryFlag("met"));
        Assert.Equal(-1, Flags.GetStoryFlag("met"));
    }
}
