/*
 * Each test drives the game through scripted input strings with Play, then checks dialog text,
 * control state, positions and things on the level. Passing an existing game to Play continues the
 * same run, so later steps see the earlier state. Some tests raise quest events directly, three at
 * a time, to advance stages without scripting play.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Olia_HasThreeDialogsWithAnItalicAnswerAndAPlayerPrompt()
    {
        var game = Play("start\n" + Talk("Olia", 1));
        var dialog = game.Level.Dialog;
        Assert.Equal("Leave me alone.", dialog.promptText.text);
        // The same game continues here: after talking to FuriousMother, talking to Olia again
        // gives a new prompt whose first choice is italic.
        Play(Talk("FuriousMother", 1) + Talk("Olia"), game);
        Assert.Equal(("Mum sent you?", "nod", TMPro.FontStyles.Italic), (dialog.promptText.text, dialog.selectionTexts[0].text, dialog.selectionTexts[0].fontStyle));
        Play("answer 1\nwait 1.5", game);
        Assert.Equal(("Me", dialog.playerTextColor), (dialog.nameText.text, dialog.promptText.color));
        // Answering again before the next talk gives the third prompt, and the colour and font
        // style asserted next are back to their defaults.
        Play("answer 1\nwait 1.5\n" + Talk("Olia"), game);
        Assert.Equal("I'm going, I'm going.", dialog.promptText.text);
        Assert.Equal((dialog.defaultTextColor, TMPro.FontStyles.Normal), (dialog.promptText.color, dialog.selectionTexts[0].fontStyle));
    }

    [Fact]
    public void Dialog_StartedWhileOneRunsIsDropped()
    {
        var game = Play("start\n" + Talk("Troy"));
        // Troy's dialog is still running, so after a second the name and prompt are still his.
        DialogManager.StartDialog(Thing<Lu>(game).flowersNotGotDialog);
        Play("wait 1", game);
        Assert.Equal(("Troy", "Seen my yellow poster?"), (game.Level.Dialog.nameText.text, game.Level.Dialog.promptText.text));
    }

    [Fact]
    public void Energy_LocksGreyAtZeroUntilFullAgain()
    {
        // Holding Space for 2.1 seconds empties the energy, which sets the used flag and turns the
        // fill grey.
        var game = Play("start\nhold Space 2.1\nwait 2.1");
        var control = game.Level.Control;
        Assert.True(control.HasUsedEnergy);
        Assert.Equal(Color.gray, control.EnergySliderFill.color);
        // While locked, holding Space for 1.5 seconds leaves Olia hidden.
        Play("hold Space 1.5\nwait 1.5", game);
        Assert.False(Thing<Olia>(game).isVisible);
        Assert.Equal(Color.gray, control.EnergySliderFill.color);
        // After 2.5 more seconds the energy is back to 1, which clears the lock and turns the fill
        // white again.
        Play("wait 2.5", game);
        Assert.Equal((1f, false), (control.Energy, control.HasUsedEnergy));
        Assert.Equal(Color.white, control.EnergySliderFill.color);
        Play("hold Space 0.5\nwait 0.4", game);
        Assert.True(Thing<Olia>(game).isVisible);
    }

    [Fact]
    public void RedPoster_OnlyTheLastClickedGoes()
    {
        var game = Play("start\npoint Elevator0\nclick\nwait 1\n" + Talk("RedPoster1", 2) + Talk("RedPoster2", 1));
        var posters = game.Level.Things.OfType<RedPoster>().ToList();
        // Unity's overloaded equality makes a destroyed object compare equal to null, so only the
        // second poster is gone.
        Assert.True(posters[0] != null && posters[1] == null);
    }

    [Fact]
    public void Click_IsIgnoredOnHiddenObjectsDuringADialogAndDuringAPortrait()
    {
        var game = Play("start\npoint Troy\nclick\nwait 1");
        Assert.False(DialogManager.IsRunningDialog);
        Play(Talk("Troy") + "point Elevator0\nclick", game);
        Assert.False(Elevator.IsUsingElevator);
        Play("answer 2\nwait 1", game);
        // Raising the first three quest events shows a portrait, and a click during it must not
        // start the elevator.
        game.Level.QuestEvents.Take(3).ToList().ForEach(e => e.Raise());
        Play("wait 0.5\nclick", game);
        Assert.False(Elevator.IsUsingElevator);
    }

    [Fact]
    public void Elevator_ClickDuringARideDoesNothing()
    {
        // The second click comes 0.45 seconds in, mid-ride, yet the player still ends on Floor1 at
        // (35, 20.05).
        var game = Play("start\npoint Elevator0\nclick\nwait 0.45\npoint Elevator0\nclick\nwait 1.5");
        Assert.Equal(new Vector3(35, 20.05f), game.Level.Player.transform.position);
        Assert.True(game.Level.Objects["Floor1"].activeSelf);
    }

    [Fact]
    public void Walking_IsBlockedDuringADialogARideAndAPortrait()
    {
        var game = Play("start\n" + Talk("Troy") + "hold Right 0.5\nwait 0.5");
        var player = game.Level.Player.transform;
        Assert.Equal(0, player.position.x);
        Play("answer 2\nwait 0.5\npoint Elevator0\nclick\nhold Left 0.55\nwait 0.55", game);
        Assert.Equal(35, player.position.x);
        game.Level.QuestEvents.Take(3).ToList().ForEach(e => e.Raise());
        Play("wait 1\nhold Right 1\nwait 1", game);
        Assert.Equal(35, player.position.x);
    }

    [Fact]
    public void FourthStage_RevealsTheFaceAndShowsTheEnding()
    {
        var game = Play("start");
        var control = game.Level.Control;
        // Chunk(3) splits the events into stages of three, and each stage gets six seconds to play
        // out.
        foreach (var stage in game.Level.QuestEvents.Chunk(3))
        {
            stage.ToList().ForEach(e => e.Raise());
            Play("wait 6", game);
        }
        Assert.Equal(0, control.faceMask.color.a);
        Assert.All(control.bigPortraitParts, part => Assert.Equal(0, part.color.a));
        Assert.True(game.Level.Ending.IsVisible && !control.IntroDone);
        Play("hold Right 1\nwait 1", game);
        Assert.Equal(0, game.Level.Player.transform.position.x);
    }
}
