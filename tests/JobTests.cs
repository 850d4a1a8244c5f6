using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, played on the start's level through its commands.</summary>
public class JobTests
{
    internal static Program Play(string script, Program game = null)
    {
        game ??= new Program();
        foreach (var line in script.Split('\n')) game.Run(line);
        return game;
    }

    /// <summary>Looks up, clicks the named object and waits for the dialog's text, then gives the answers.</summary>
    internal static string Talk(string name, params int[] answers) =>
        $"hold Space 0.2\npoint {name}\nclick\nwait 1.5\n" + string.Concat(answers.Select(a => $"answer {a}\nwait 1.5\n"));

    internal static T Thing<T>(Program game) where T : Interactable => game.Level.Things.OfType<T>().First();

    internal static float Alpha(Component c) => c.GetComponent<SpriteRenderer>().color.a;

    [Fact]
    public void Start_LoadsTheLevel()
    {
        var level = new Program().Level;
        Assert.Equal((1f, 0, 120), (level.Control.Energy, level.Control.SelfEsteem, Application.targetFrameRate));
        Assert.All(level.Things.Where(t => t.gameObject.activeInHierarchy && !(t is Elevator)), t => Assert.Equal(0, Alpha(t)));
        Assert.False(UnityEngine.Cursor.visible);
        Assert.Equal(Vector2.zero, level.MenuPanel.anchoredPosition);
        level.QuestEvents.ForEach(e => e.Raise());
        Assert.All(typeof(QuestManager).GetFields().Where(f => f.FieldType == typeof(bool)), f => Assert.True((bool)f.GetValue(null), f.Name));
    }

    [Fact]
    public void IntroGate_BlocksWalkingAndLookingUpUntilStart()
    {
        var game = Play("hold Right 0.5\nhold Space 0.5\nwait 0.5");
        Assert.Equal((0f, 1f), (game.Level.Player.transform.position.x, game.Level.Control.Energy));
        Play("start\nhold Right 0.5\nhold Space 0.5\nwait 0.4", game);
        Assert.True(game.Level.Player.transform.position.x > 1);
        Assert.Equal(1, Alpha(Thing<Olia>(game)));
    }

    [Fact]
    public void Walking_MovesAtMovementSpeedAndSetsTheAnimators()
    {
        var game = Play("start\nhold Left 1\nwait 1");
        Assert.Equal(-3, game.Level.Player.transform.position.x, 1);
        Assert.All(game.Level.Player.GetComponentsInChildren<Animator>(), a => Assert.Equal((1f, -1f), (a.GetFloat("VelX"), a.GetFloat("Dir"))));
    }

    [Fact]
    public void Camera_FollowsAtTheFloorsHeightWithinItsConstraints()
    {
        var game = Play("start\nhold Left 0.5\nwait 0.5");
        var camera = game.Level.Camera.transform.position;
        Assert.InRange(camera.x, game.Level.Player.transform.position.x + 0.1f, -0.1f);
        Assert.Equal(1, camera.y);
        Play("hold Left 20\nwait 22", game);
        Assert.Equal(-24 + 5 * 1.6f, game.Level.Camera.transform.position.x, 2);
    }

    [Fact]
    public void Parallax_MovesAtItsShareOfTheCameraAndWraps()
    {
        var game = Play("start\nhold Left 0.5\nwait 1");
        Assert.Equal(game.Level.Camera.transform.position.x * 0.5f, game.Level.Background.transform.position.x, 2);
        Play("hold Left 20\nwait 22", game);
        Assert.Equal(-6 + game.Level.Camera.transform.position.x * 0.5f, game.Level.Background.transform.position.x, 2);
    }

    [Fact]
    public void LookingUp_ShowsObjectsAndDrainsEnergyThenHidesAndRecharges()
    {
        var game = Play("start\nhold Space 1\nwait 1");
        var olia = Thing<Olia>(game);
        Assert.Equal(0.5f, game.Level.Control.Energy, 1);
        Assert.True(olia.isVisible && Alpha(olia) == 1 && game.Level.Player.GetComponent<Animator>().GetBool("HeadUp"));
        Play("wait 1", game);
        Assert.False(olia.isVisible || Alpha(olia) > 0 || game.Level.Player.GetComponent<Animator>().GetBool("HeadUp"));
        Assert.InRange(game.Level.Control.Energy, 0.7f, 0.8f);
    }

    [Fact]
    public void Cursor_FollowsTheMouseHighlightsAndClicks()
    {
        var game = Play("start\nmouse 100 200");
        Assert.Equal(new Vector3(100, 200), game.Level.Cursor.transform.position);
        Play("hold Space 0.5\npoint Troy", game);
        Assert.Equal("highlight", game.Level.Cursor.GetComponent<Image>().sprite.name);
        Play("click\nwait 1.5", game);
        Assert.Equal("Troy", game.Level.Dialog.nameText.text);
    }

    [Fact]
    public void Dialog_TypesTheTextShowsAnswersAndHides()
    {
        var game = Play("start\nhold Space 0.2\npoint FuriousMother\nclick\nwait 0.4");
        var level = game.Level;
        Assert.True(level.DialogView.IsVisible);
        Assert.InRange(level.Dialog.promptText.text.Length, 1, 10);
        Assert.StartsWith(level.Dialog.promptText.text, "Where is my daughter?");
        Assert.False(level.Answers[0].gameObject.activeSelf);
        Assert.True(Thing<Olia>(game).isVisible && level.Control.Energy > 0.9f);
        Play("press Space", game);
        Assert.Equal("Where is my daughter?", level.Dialog.promptText.text);
        Assert.Equal(new[] { "I will find her.", "Not now." }, level.Dialog.selectionTexts.Take(2).Select(t => t.text));
        Assert.True(level.Answers[1].gameObject.activeSelf && !level.Answers[2].gameObject.activeSelf);
        Play("answer 2", game);
        Assert.False(level.DialogView.IsVisible);
        Assert.True(DialogManager.IsRunningDialog);
        Play("wait 0.4", game);
        Assert.False(DialogManager.IsRunningDialog);
        Assert.False(QuestManager.quest1_talkedToMother);
    }

    [Fact]
    public void Quests_PickTheirDialogFromTheFlagsAtClickTime()
    {
        var game = Play("start\n" + Talk("Flowers", 1));
        Assert.Equal("Flowers.", game.Level.Dialog.promptText.text);
        Play(Talk("Lu", 1) + Talk("Flowers"), game);
        Assert.True(QuestManager.quest3_talkedToLu);
        Assert.Equal("Flowers for Lu.", game.Level.Dialog.promptText.text);
    }

    [Fact]
    public void PickUps_VanishWhenTheirOwnDialogRaisesTheirEvent()
    {
        var game = Play("start\n" + Talk("Troy", 1) + Talk("YellowPoster", 2));
        Assert.True(Thing<YellowPoster>(game) != null);
        Play(Talk("YellowPoster", 1), game);
        Assert.True(Thing<YellowPoster>(game) == null);
        // A gone pick-up leaves the registry that looking up shows and hides.
        var registry = typeof(InvisibleObject).GetField("_invisibleObjects", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.DoesNotContain((List<InvisibleObject>)registry.GetValue(null), o => o == null);
    }

    [Fact]
    public void QuestFinished_FadeGreysOnceDestroyRemovesNoneOnlyMarks()
    {
        var game = Play("start\n" + Talk("Troy", 1) + Talk("FuriousMother", 1) + Talk("YellowPoster", 1) + "wait 6\n" + Talk("Lu", 1) + Talk("Flowers", 1));
        Troy troy = Thing<Troy>(game);
        FuriousMother mother = Thing<FuriousMother>(game);
        Assert.True(troy.isFinished && !troy.IsInteractable() && mother.isFinished && !mother.IsInteractable());
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f), troy.GetComponent<SpriteRenderer>().color);
        Assert.Equal(0, Alpha(mother));
        Assert.True(Thing<Couple>(game) == null);
        Play("hold Space 0.5\nwait 1", game);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f), troy.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void Elevator_TakesThePlayerCameraAndFloorsToTheTarget()
    {
        var game = Play("start\npoint Elevator0\nclick");
        var level = game.Level;
        Assert.True(Elevator.IsUsingElevator);
        Play("wait 0.7", game);
        Assert.False(Elevator.IsUsingElevator);
        Assert.Equal(new Vector3(35, 20.05f), level.Player.transform.position);
        Assert.Equal(new Vector3(35, 21, -10), level.Camera.transform.position);
        Assert.False(level.Objects["Floor0"].activeSelf);
        Assert.True(level.Objects["Floor1"].activeSelf);
    }

    [Fact]
    public void SelfEsteem_EveryThirdPointRevealsAPartOfTheFace()
    {
        var game = new Program();
        var level = game.Level;
        level.QuestEvents.Take(2).ToList().ForEach(e => e.Raise());
        Assert.Equal((2, 2f, false), (level.Control.SelfEsteem, level.Control.SelfEsteemSlider.value, level.Portrait.IsVisible));
        level.QuestEvents[2].Raise();
        Assert.True(level.Control.IsShowingPortrait && level.Portrait.IsVisible);
        Play("wait 6", game);
        Assert.Equal((0.75f, 0f), (level.Control.faceMask.color.a, level.Control.SelfEsteemSlider.value));
        Assert.Equal(0, level.Control.bigPortraitParts[0].color.a);
        Assert.Equal(Color.white, level.Control.uiPortraitMasks[0].color);
        Assert.False(level.Control.IsShowingPortrait || level.Portrait.IsVisible);
    }

    [Fact]
    public void TriggerZone_StartsItsDialogOnEachEntry()
    {
        var game = Play("start\nhold Right 1.5\nwait 2");
        Assert.True(DialogManager.IsRunningDialog);
        Assert.Equal(("Just keep walking.", TMPro.FontStyles.Italic), (game.Level.Dialog.promptText.text, game.Level.Dialog.promptText.fontStyle));
        Play("answer 1\nhold Right 2\nwait 2\nhold Left 2.5\nwait 2.5", game);
        Assert.True(DialogManager.IsRunningDialog);
    }

    [Fact]
    public void LookAtMouse_TurnsToThePointer()
    {
        // The watcher sits at screen pixel (1000, 700); the pointer is up and to its right.
        var game = Play("mouse 1400 1100");
        Assert.Equal(-32, game.Level.Watcher.transform.rotation.eulerAngles.z, 0);
    }

    [Fact]
    public void Neon_GoesDarkAndBackAgainAndAgain()
    {
        var game = new Program();
        var changes = 0;
        for (float last = 1, i = 0; i < 1200; i++, last = game.Level.Neon.intensity)
        {
            game.Run("wait 0.01");
            if (game.Level.Neon.intensity != last) changes++;
        }
        Assert.True(changes >= 4, $"{changes} changes");
    }

    [Fact]
    public void Quit_EndsTheProgram()
    {
        var (output, standard) = (new StringWriter(), Console.Out);
        Console.SetIn(new StringReader("quit\nlook\n"));
        Console.SetOut(output);
        Program.Main();
        Console.SetOut(standard);
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void TypedEvents_HandTheirValueToEveryListenerAndLogWhenDebugging()
    {
        var dialogEvent = ScriptableObject.CreateInstance<DialogGameEvent>();
        var dialog = ScriptableObject.CreateInstance<Dialog>();
        Dialog first = null, second = null;
        dialogEvent.EventListeners += d => first = d;
        dialogEvent.EventListeners += d => second = d;
        dialogEvent.Raise(dialog);
        Assert.Same(dialog, first);
        Assert.Same(dialog, second);

        var gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        (gameEvent.name, gameEvent.debug) = ("quest1_talkedToOlia", true);
        var (output, standard) = (new StringWriter(), Console.Out);
        Console.SetOut(output);
        gameEvent.Raise();
        Console.SetOut(standard);
        Assert.Equal("Raising quest1_talkedToOlia", output.ToString().Trim());
    }
}
