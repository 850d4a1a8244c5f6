// The start: plays Unity's part for this game and no more. It builds the level, runs the player
// loop of the Unity stand-in frame after frame, and reads commands from standard input, one a
// line, as the keyboard and mouse (the README lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static System.FormattableString;

public class Program
{
    /// <summary>
    /// A field initializer, so it runs before the constructor body; the first Frame therefore sees
    /// the fully built level.
    /// </summary>
    public readonly Level Level = new Level();
    /// <summary>
    /// Each held key maps to the play time at which Frame releases it.
    /// </summary>
    private readonly Dictionary<KeyCode, float> _holds = new Dictionary<KeyCode, float>();

    /// <summary>Loads the level: the first frame wakes it.</summary>
    public Program() => Frame();

    public static void Main()
    {
        var game = new Program();
        var quit = false;
        // Set from inside a frame, so the command that quits still has its output written before
        // the loop checks the flag.
        Application.quitting += () => quit = true;
        // The loop ends at end of input or once quitting has fired. Any exception a command throws
        // escapes Main.
        for (string line; !quit && (line = Console.ReadLine()) != null;) Console.Write(game.Run(line));
    }

    /// <summary>Runs one command; what it prints is returned.</summary>
    public string Run(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and the command returns ""
        // without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parsed with the invariant culture, so "0.5" parses the same whatever the locale. A
        // missing word or bad number throws.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // "Space" maps to KeyCode.Space; any other word gets "Arrow" appended, so "Left" becomes
        // LeftArrow.
        KeyCode Key() => Enum.Parse<KeyCode>(words[1] == "Space" ? "Space" : words[1] + "Arrow");
        switch (words.FirstOrDefault())
        {
            case null: return "";
            case "wait":
                // Runs whole frames until play time reaches start + S. The 0.0001 margin keeps
                // float rounding from adding one extra frame. Zero or a negative S runs no frame.
                for (var end = Time.time + Number(1) - 0.0001f; Time.time < end;) Frame();
                return "";
            case "hold":
                // The key stays held for the next S seconds of play, while the commands after it run.
                _holds[Key()] = Time.time + Number(2) - 0.0001f;
                Input.SetKey(Key(), true);
                return "";
            case "press":
                Input.SetKey(Key(), true);
                Frame();
                // Released after its one frame unless a hold is pending, so a press during a hold
                // does not cut the hold short.
                if (!_holds.ContainsKey(Key())) Input.SetKey(Key(), false);
                return "";
            case "mouse":
                Input.mousePosition = new Vector3(Number(1), Number(2));
                break;
            case "point":
                // Reports an unknown name, or an object that compares equal to null after being
                // destroyed, without running a frame.
                if (!Level.Objects.TryGetValue(words[1], out var target) || target == null) return $"no {words[1]} here\n";
                var viewport = Level.Camera.WorldToViewportPoint(target.transform.position);
                Input.mousePosition = new Vector3(viewport.x * Level.Camera.pixelWidth, viewport.y * Level.Camera.pixelHeight);
                break;
            case "click":
                Input.SetKey(KeyCode.Mouse0, true);
                Frame();
                Input.SetKey(KeyCode.Mouse0, false);
                return "";
            case "answer":
                int n = int.Parse(words[1]);
                // The checks short-circuit, so Answers[n - 1] is read only when n is in 1..3. An
                // inactive button's Click returns false and gives the same message.
                if (!Level.DialogView.IsVisible || n < 1 || n > Level.Answers.Length || !Level.Answers[n - 1].Click()) return $"answer {n} is not shown\n";
                break;
            case "start":
                Level.StartButton.Click();
                break;
            case "quit":
                Level.QuitButton.Click();
                return "";
            case "look":
                return Look();
            default:
                return $"unknown command: {line}\n";
        }
        // The commands that break out of the switch share this one frame after their action.
        Frame();
        return "";
    }

    private void Frame()
    {
        PlayerLoop.Frame();
        // Copied to a list first, because removing entries while enumerating the dictionary would
        // throw.
        foreach (var key in _holds.Where(h => Time.time >= h.Value).Select(h => h.Key).ToList())
        {
            _holds.Remove(key);
            Input.SetKey(key, false);
        }
    }

    private string Look()
    {
        Level l = Level;
        DialogManager d = l.Dialog;
        // Italic text is wrapped in underscores.
        string Styled(TextMeshProUGUI t) => t.fontStyle == FontStyles.Italic ? $"_{t.text}_" : t.text;
        string Names(IEnumerable<string> names) => string.Join(", ", names);
        // Only active answer buttons are listed, numbered from 1.
        var answers = Enumerable.Range(0, l.Answers.Length).Where(i => l.Answers[i].gameObject.activeSelf).Select(i => $" [{i + 1}] {Styled(d.selectionTexts[i])}");
        var colour = d.promptText.color.Equals(d.playerTextColor) ? "player" : "default";
        var things = l.Things.Where(t => t != null).ToList();
        var text = new StringBuilder();
        text.AppendLine(l.DialogView.IsVisible ? $"dialog: {d.nameText.text}: {Styled(d.promptText)} ({colour} colour){string.Concat(answers)}" : "dialog: hidden");
        text.AppendLine($"player {(Vector2)l.Player.transform.position}, camera {(Vector2)l.Camera.transform.position}");
        text.AppendLine(Invariant($"energy {l.Control.Energy:0.00} ({(l.Control.EnergySliderFill.color.Equals(Color.gray) ? "grey" : "white")}), self-esteem bar {l.Control.SelfEsteemSlider.value}"));
        // A thing counts as visible only when active in the hierarchy and its sprite alpha is
        // above 0, so one faded to alpha 0 is left out even while active.
        text.AppendLine("visible: " + Names(things.Where(t => t.gameObject.activeInHierarchy && t.GetComponent<SpriteRenderer>().color.a > 0).Select(t => t.gameObject.name)));
        text.AppendLine("finished: " + Names(things.Where(t => t.isFinished).Select(t => t.gameObject.name)));
        text.AppendLine("gone: " + Names(l.Things.Where(t => t == null).Select(t => t.gameObject.name)));
        text.AppendLine($"cursor {l.Cursor.GetComponent<Image>().sprite.name}, system cursor {(UnityEngine.Cursor.visible ? "shown" : "hidden")}");
        text.AppendLine(Invariant($"portrait {(l.Portrait.IsVisible ? "shown" : "hidden")}, ending {(l.Ending.IsVisible ? "shown" : "hidden")}, face mask alpha {l.Control.faceMask.color.a:0.##}"));
        text.AppendLine(Invariant($"neon {l.Neon.intensity:0.##}, parallax x {l.Background.transform.position.x:0.##}, look-at-mouse {l.Watcher.transform.rotation.eulerAngles.z:0.#} deg, menu panel {l.MenuPanel.anchoredPosition}"));
        return text.ToString();
    }
}
