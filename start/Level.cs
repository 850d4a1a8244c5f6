// The level that the game's scene held, built in code with the fields the Inspector would set and
// the Doozy wiring; the start and the tests play on it. Dialog words are placeholders, art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using com.ignition.vitoTsunamiRun.menu;
using Doozy.Engine;
using Doozy.Engine.UI;
using Doozy.Integrations.Playmaker;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds the whole play session in its constructor, in a fixed order; Program drives input and
/// reads state only through the public fields, so a field left unassigned here shows up as a null
/// there.
/// </summary>
public class Level
{
    /// <summary>
    /// Used twice and must match in both places: it is the layer Thing gives every interactable,
    /// and it is the bit in the cursor's mask at construction (1 &lt;&lt; 6 = 64).
    /// </summary>
    public const int InteractableLayer = 6;

    /// <summary>
    /// Filled by Make under each object's name. A second object with the same name would replace
    /// the earlier entry. Program's point command looks objects up here by name.
    /// </summary>
    public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Every object made by Thing, in creation order, elevators included. Entries stay in the list
    /// after their objects are destroyed, which is why Program filters out nulls.
    /// </summary>
    public readonly List<Interactable> Things = new List<Interactable>();
    /// <summary>
    /// The twelve talk and item events, in quest order. The pills event is not among them.
    /// </summary>
    public readonly List<GameEvent> QuestEvents;
    public readonly Player Player;
    public readonly Camera Camera;
    public readonly GameControl Control;
    public readonly DialogManager Dialog;
    public readonly UIView DialogView, Fade, Portrait, Ending;
    /// <summary>
    /// Its length (3) sizes Dialog.selectionTexts and the button loop, and it bounds Program's
    /// answer command to 1..3.
    /// </summary>
    public readonly UIButton[] Answers = new UIButton[3];
    public readonly UIButton StartButton, QuitButton;
    public readonly global::Cursor Cursor;
    public readonly Light2D Neon;
    public readonly ParallaxEffect Background;
    public readonly LookAtMouse Watcher;
    public readonly RectTransform MenuPanel;

    public Level()
    {
        // Called before any GameObject is created below.
        PlayerLoop.NewSession(typeof(GameControl).Assembly);

        // The camera sits at y 1 and z -10.
        var camera = Make("MainCamera", new Vector3(0, 1, -10));
        camera.tag = "MainCamera";
        Camera = camera.AddComponent<Camera>();
        // The follow limits -24 and 44 and the height 1 are repeated for each elevator below;
        // change them together.
        var follow = camera.AddComponent<CameraFollow>();
        (follow.offset, follow.minConstraintX, follow.maxConstraintX, follow.cameraY) = (new Vector3(0, 0, -10), -24, 44, 1);

        var player = Make("Player", Vector3.zero, null, typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator));
        player.tag = "Player";
        player.GetComponent<Collider2D>().size = new Vector2(1, 2);
        // The collider is sized to 1 by 2 before Player is added.
        Player = player.AddComponent<Player>();
        Player.movementSpeed = 3;
        Make("PlayerHead", Vector3.zero, player.transform, typeof(Animator));

        // The quest events of QuestManager: each raises self-esteem by one.
        var quests = Make("GameControl", Vector3.zero, null, typeof(GameReload)).AddComponent<QuestManager>();
        // Each event is a fresh named instance. The same instances are handed to QuestManager,
        // Control and the interactables, so they all refer to identical objects.
        GameEvent mother = Event("quest1_talkedToMother"), olia = Event("quest1_talkedToOlia"), troy = Event("quest2_talkedToTroy"),
            yellow = Event("quest2_yellowPosterGot"), lu = Event("quest3_talkedToLu"), flowers = Event("quest3_flowersGot"),
            beggar = Event("quest4_talkedToBeggar"), help = Event("quest4_helpPosterGot"), note = Event("quest7_noteGot"),
            mia = Event("quest9_talkedToMia"), keys = Event("quest9_keysGot"), red = Event("quest10_redPosterGot"), pills = Event("pillsTaken");
        (quests.quest1_talkedToMotherGameEvent, quests.quest1_talkedToOliaGameEvent, quests.quest2_talkedToTroyGameEvent) = (mother, olia, troy);
        (quests.quest2_yellowPosterGotGameEvent, quests.quest3_talkedToLuGameEvent, quests.quest3_flowersGotGotGameEvent) = (yellow, lu, flowers);
        (quests.quest4_talkedToBeggarGameEvent, quests.quest4_helpPosterGotGameEvent, quests.quest7_noteGotGameEvent) = (beggar, help, note);
        (quests.quest9_talkedToMiaGameEvent, quests.quest9_keysGotGotGameEvent, quests.quest10_redPosterGotGameEvent) = (mia, keys, red);
        // Control receives exactly these twelve, so raising pillsTaken is not among its quest
        // events.
        QuestEvents = new List<GameEvent> { mother, olia, troy, yellow, lu, flowers, beggar, help, note, mia, keys, red };

        var canvas = Ui("Canvas", null, typeof(Canvas), typeof(PlaymakerEventDispatcher)).transform;
        canvas.position = new Vector3(Camera.pixelWidth / 2f, Camera.pixelHeight / 2f);
        Cursor = Ui("Cursor", canvas, typeof(Image)).AddComponent<global::Cursor>();
        ((RectTransform)Cursor.transform).sizeDelta = new Vector2(32, 32);
        (Cursor.normalCursor, Cursor.highlightCursor) = (new Sprite { name = "normal" }, new Sprite { name = "highlight" });
        Cursor.interactableLayer = 1 << InteractableLayer;
        MenuPanel = (RectTransform)Ui("MenuPanel", canvas, typeof(ResetPositionOnStart)).transform;
        MenuPanel.anchoredPosition = new Vector2(0, 300);

        // Shares the GameControl object with QuestManager and GameReload, so all three sit on one
        // GameObject.
        Control = quests.gameObject.AddComponent<GameControl>();
        Control.QuestCompleteEvents = QuestEvents;
        (Control.energyUseSpeed, Control.energyChargeSpeed) = (0.5f, 0.25f);
        Control.EnergySlider = Ui("EnergyBar", canvas).AddComponent<Slider>();
        Control.EnergySliderFill = Ui("EnergyFill", canvas).AddComponent<Image>();
        Control.SelfEsteemSlider = Ui("SelfEsteemBar", canvas).AddComponent<Slider>();
        Control.ending = Ending = Ui("Ending", canvas).AddComponent<UIView>();
        Control.bigPortrait = Portrait = Ui("BigPortrait", canvas).AddComponent<UIView>();
        Control.bigPortraitChild = Ui("BigPortraitFace", Portrait.transform).AddComponent<UIView>();
        // Range(1, 4) yields 1 to 4, so there are four portrait parts under Portrait and four
        // masks on the canvas, named with those numbers.
        Control.bigPortraitParts = Enumerable.Range(1, 4).Select(i => Ui("PortraitPart" + i, Portrait.transform).AddComponent<Image>()).ToList();
        Control.uiPortraitMasks = Enumerable.Range(1, 4).Select(i => Ui("PortraitMask" + i, canvas).AddComponent<Image>()).ToList();
        // Every mask starts opaque black.
        Control.uiPortraitMasks.ForEach(mask => mask.color = new Color(0, 0, 0));
        // The face mask is a child of the player, so it moves with the player.
        Control.faceMask = Make("FaceMask", Vector3.zero, player.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // Once Portrait's show or hide finishes, it reports this as a named message that other
        // listeners can wait for.
        Portrait.ShowBehavior.OnFinished.Action += o => GameEventMessage.SendEvent("PortraitShown");
        Portrait.HideBehavior.OnFinished.Action += o => GameEventMessage.SendEvent("PortraitHidden");

        Fade = Ui("BlackFade", canvas).AddComponent<UIView>();
        // The elevator messages drive the black fade. Its finished callbacks report back, so a
        // listener can wait for the screen to be black before switching floors.
        Message.AddListener<GameEventMessage>("EnterElevator", m => Fade.Show());
        Message.AddListener<GameEventMessage>("ExitElevator", m => Fade.Hide());
        Fade.ShowBehavior.OnFinished.Action += o => GameEventMessage.SendEvent("BlackFadeShown");
        Fade.HideBehavior.OnFinished.Action += o => GameEventMessage.SendEvent("BlackFadeHidden");

        // The UIView and DialogManager share one object. Program checks DialogView.IsVisible to
        // decide whether answers can be clicked.
        var dialog = Ui("Dialog", canvas, typeof(UIView), typeof(DialogManager));
        (DialogView, Dialog) = (dialog.GetComponent<UIView>(), dialog.GetComponent<DialogManager>());
        Dialog.nameText = Ui("DialogName", dialog.transform).AddComponent<TextMeshProUGUI>();
        Dialog.promptText = Ui("DialogPrompt", dialog.transform).AddComponent<TextMeshProUGUI>();
        Dialog.selectionTexts = new TextMeshProUGUI[Answers.Length];
        (Dialog.defaultTextColor, Dialog.playerTextColor) = (Color.white, new Color(1, 0.8f, 0.3f));
        Dialog.dialogGameEvent = ScriptableObject.CreateInstance<DialogGameEvent>();
        for (int i = 0; i < Answers.Length; i++)
        {
            // A per-iteration copy for the closure below. The for loop's i is a single variable,
            // so capturing it directly would make every button call SelectAnswer(3) once the loop
            // ends.
            int index = i;
            Answers[i] = Ui("Answer" + (i + 1), dialog.transform).AddComponent<UIButton>();
            Answers[i].OnClick = () => Dialog.SelectAnswer(index);
            // Answers start inactive. The stub's UIButton.Click returns false for an inactive
            // button, which Program reports as "answer n is not shown".
            Answers[i].gameObject.SetActive(false);
            Dialog.selectionTexts[i] = Ui("AnswerText" + (i + 1), Answers[i].transform).AddComponent<TextMeshProUGUI>();
        }

        StartButton = Ui("StartButton", canvas).AddComponent<UIButton>();
        StartButton.OnClick = Control.SetIntroDone;
        QuitButton = Ui("QuitButton", canvas).AddComponent<UIButton>();
        // GameQuit goes onto the quit button's own object, and its Quit becomes the click action.
        QuitButton.OnClick = QuitButton.gameObject.AddComponent<GameQuit>().Quit;

        // The background sits behind the scene at z 5, with a 6 by 12 sprite.
        var background = Make("Background", new Vector3(0, 1, 5), null, typeof(SpriteRenderer));
        background.GetComponent<SpriteRenderer>().size = new Vector2(6, 12);
        Background = background.AddComponent<ParallaxEffect>();
        Background.parallaxEffect = 0.5f;
        Neon = Make("Neon", new Vector3(-3, 4), null, typeof(Light2D)).GetComponent<Light2D>();
        var neon = Neon.gameObject.AddComponent<NeonBlink>();
        (neon.minWaitTime, neon.maxWaitTime, neon.minBlinks, neon.maxBlinks, neon.minBlinkTime, neon.maxBlinkTime) = (1, 3, 1, 3, 0.05f, 0.2f);
        Watcher = Make("Watcher", new Vector3(2, 3), null).AddComponent<LookAtMouse>();

        // Floor 0, where the player starts, and floor 1 above it, inactive until the elevator.
        var floor0 = Make("Floor0", Vector3.zero).transform;
        // Floor 1 sits at y 20, so Thing places its interactables at y 21 and floor 0's at y 1.
        var floor1 = Make("Floor1", new Vector3(0, 20)).transform;
        var zone = Make("TriggerZone", new Vector3(4, 1), floor0, typeof(Collider2D), typeof(TriggerDialogOnTrigger));
        (zone.GetComponent<Collider2D>().isTrigger, zone.GetComponent<Collider2D>().size) = (true, new Vector2(1, 4));
        // The speaker is "Me", so Say marks this as a player prompt.
        zone.GetComponent<TriggerDialogOnTrigger>().dialogToTrigger = Line("Me", "/Just keep walking./");

        var furiousMother = Thing<FuriousMother>("FuriousMother", -10, floor0);
        // Ask's first answer raises mother, the same event set below as this interactable's
        // questFinishedGameEvent.
        furiousMother.notSpokeToOliaDialog = Ask("Mother", "Where is my daughter?", "I will find her.", mother);
        furiousMother.spokeToOliaDialog = Line("Mother", "Thank you.");
        (furiousMother.questFinishedGameEvent, furiousMother.questFinishedBehaviour) = (mother, Interactable.QuestFinishedBehaviour.None);
        var oliaThing = Thing<Olia>("Olia", -15, floor0);
        oliaThing.notSpokeToMotherDialog = Line("Olia", "Leave me alone.");
        // A three-step chain: Olia's prompt, then the "/nod/" answer leads to the player's prompt,
        // whose "Go home." answer ends the dialog and raises olia. Only that last answer raises
        // anything.
        oliaThing.spokeToMotherDialog = D(Say("Olia", "Mum sent you?", Then("/nod/", Say("Me", "She is worried about you.", Bye("Go home.", olia)))));
        oliaThing.spokeToMotherAndOliaBeforeDialog = Line("Olia", "I'm going, I'm going.");
        var troyThing = Thing<Troy>("Troy", -5, floor0);
        troyThing.yellowPosterNotGotDialog = Ask("Troy", "Seen my yellow poster?", "I'll look for it.", troy);
        troyThing.yellowPosterGotDialog = Line("Troy", "My poster!");
        (troyThing.questFinishedGameEvent, troyThing.questFinishedBehaviour) = (yellow, Interactable.QuestFinishedBehaviour.Fade);
        var yellowPoster = Thing<YellowPoster>("YellowPoster", 8, floor0);
        (yellowPoster.notspokeToTroyDialog, yellowPoster.spokeToTroyDialog) = (Line("Me", "A yellow poster."), Ask("Me", "Troy's poster.", "Take it.", yellow));
        // This is destroyed on the same event that its own spokeToTroyDialog raises. The flowers,
        // help poster, note, keys, red posters and pills below follow the same pattern.
        yellowPoster.destroyOnThisGameEvent = yellow;
        var luThing = Thing<Lu>("Lu", 12, floor0);
        (luThing.flowersNotGotDialog, luThing.flowersGotDialog) = (Ask("Lu", "I wish I had flowers.", "I'll find some.", lu), Line("Lu", "They're lovely."));
        var flowersThing = Thing<Flowers>("Flowers", 16, floor0);
        (flowersThing.notSpokeToLuDialog, flowersThing.spokeToLuDialog) = (Line("Me", "Flowers."), Ask("Me", "Flowers for Lu.", "Pick them.", flowers));
        flowersThing.destroyOnThisGameEvent = flowers;
        var beggarThing = Thing<Beggar>("Beggar", 20, floor0);
        (beggarThing.helpPosterNotGotDialog, beggarThing.helpPosterGotDialog) = (Ask("Beggar", "Nobody helps me.", "I'll help.", beggar), Line("Beggar", "Bless you."));
        var helpPoster = Thing<HelpPoster>("HelpPoster", 24, floor0);
        (helpPoster.notspokeToBeggarDialog, helpPoster.spokeToBeggarDialog) = (Line("Me", "A help poster."), Ask("Me", "Help for the beggar.", "Take it.", help));
        helpPoster.destroyOnThisGameEvent = help;
        var couple = Thing<Couple>("Couple", 28, floor0);
        couple.dialog = Line("Couple", "We're busy.");
        (couple.questFinishedGameEvent, couple.questFinishedBehaviour) = (flowers, Interactable.QuestFinishedBehaviour.Destroy);

        var polyThing = Thing<Poly>("Poly", 30, floor1);
        (polyThing.noteNotGotDialog, polyThing.noteGotDialog) = (Line("Poly", "I dropped my note."), Line("Poly", "My note, thanks!"));
        var noteThing = Thing<Note>("Note", 26, floor1);
        (noteThing.dialog, noteThing.destroyOnThisGameEvent) = (Ask("Me", "Poly's note.", "Take it.", note), note);
        var miaThing = Thing<Mia>("Mia", 22, floor1);
        (miaThing.keysNotGotDialog, miaThing.keysGotDialog) = (Ask("Mia", "I lost my keys.", "I'll look.", mia), Line("Mia", "My keys!"));
        var keysThing = Thing<Keys>("Keys", 18, floor1);
        (keysThing.notSpokeToMiaDialog, keysThing.spokeToMiaDialog) = (Line("Me", "Keys."), Ask("Me", "Mia's keys.", "Take them.", keys));
        keysThing.destroyOnThisGameEvent = keys;
        var rob = Thing<Rob>("Rob", 14, floor1);
        (rob.redPosterNotGotDialog, rob.redPosterGotDialog) = (Line("Rob", "Bring me a red poster."), Line("Rob", "Nice poster."));
        // One Dialog instance is shared by both red posters.
        var redPoster = Ask("Me", "A red poster.", "Take it.", red);
        foreach (var x in new[] { 10, 6 })
        {
            // x 10 gives RedPoster1 and x 6 gives RedPoster2. Distinct names keep both reachable
            // through Objects.
            var poster = Thing<RedPoster>("RedPoster" + (x == 10 ? 1 : 2), x, floor1);
            (poster.dialog, poster.destroyOnThisGameEvent) = (redPoster, red);
        }
        var pillsThing = Thing<Pills>("Pills", 2, floor1);
        (pillsThing.dialog, pillsThing.destroyOnThisGameEvent) = (Ask("Me", "Pills.", "Take them.", pills), pills);
        Thing<Dave>("Dave", -2, floor1).dialog = Line("Dave", "Hey.");
        Thing<WeirdWoman>("WeirdWoman", -6, floor1).dialog = Line("Weird woman", "/stares/");
        Thing<GameSeller>("GameSeller", -10, floor1).dialog = Line("Game seller", "Want a game?");

        // The elevators stay outside the floors they switch, so their coroutines keep running.
        Elevator elevator0 = Thing<Elevator>("Elevator0", 35, null), elevator1 = Thing<Elevator>("Elevator1", 35, null);
        elevator1.transform.position = new Vector3(35, 21);
        // Pairs each elevator with the other as its target and with its own floor as the object to
        // toggle. The camera height becomes the floor's y + 1: 1 and 21.
        foreach (var (elevator, target, floor) in new[] { (elevator0, elevator1, floor0), (elevator1, elevator0, floor1) })
        {
            (elevator.targetElevator, elevator.objectsToEnableDisable) = (target, new List<GameObject> { floor.gameObject });
            (elevator.cameraY, elevator.minCameraX, elevator.maxCameraX) = (floor.position.y + 1, -24, 44);
            elevator.GetComponent<InvisibleObject>().useInvisibility = false;
        }
        // Deactivated last, after its children exist. From then on they are inactive in the
        // hierarchy, so Program's look leaves them out of "visible".
        floor1.gameObject.SetActive(false);
    }

    /// <summary>
    /// The components are added by the GameObject constructor. The object is registered under its
    /// name, replacing any earlier one with the same name.
    /// </summary>
    private GameObject Make(string name, Vector3 position, Transform parent = null, params Type[] components)
    {
        var o = new GameObject(name, components);
        (o.transform.position, o.transform.parent) = (position, parent);
        return Objects[name] = o;
    }

    /// <summary>
    /// RectTransform is appended to every UI object's components. The casts of transform to
    /// RectTransform for the cursor and the menu panel rely on this.
    /// </summary>
    private GameObject Ui(string name, Transform parent, params Type[] components) =>
        Make(name, Vector3.zero, parent, components.Append(typeof(RectTransform)).ToArray());

    /// <summary>
    /// Places the object 1 above its floor: floor 1 at y 20 gives y 21, and a null floor gives y 1.
    /// It gets the Interactable tag, layer 6 so the cursor's mask covers it, and a 1 by 2 collider.
    /// </summary>
    private T Thing<T>(string name, float x, Transform floor) where T : Interactable
    {
        var o = Make(name, new Vector3(x, (floor?.position.y ?? 0) + 1), floor, typeof(SpriteRenderer), typeof(Collider2D));
        (o.tag, o.layer) = ("Interactable", InteractableLayer);
        o.GetComponent<Collider2D>().size = new Vector2(1, 2);
        var thing = o.AddComponent<T>();
        Things.Add(thing);
        return thing;
    }

    private static GameEvent Event(string name)
    {
        var gameEvent = ScriptableObject.CreateInstance<GameEvent>();
        gameEvent.name = name;
        return gameEvent;
    }

    /// <summary>
    /// A prompt counts as the player's only when the speaker is exactly "Me". The answers are
    /// copied into a list, which is empty if none are given.
    /// </summary>
    private static Prompt Say(string who, string text, params Prompt.PromptSelection[] answers)
    {
        var prompt = ScriptableObject.CreateInstance<Prompt>();
        (prompt.characterName, prompt.prompt, prompt.isPlayerPrompt, prompt.selections) = (who, text, who == "Me", answers.ToList());
        return prompt;
    }

    /// <summary>
    /// An answer that ends the dialog, optionally raising an event; with no event, raise stays
    /// null.
    /// </summary>
    private static Prompt.PromptSelection Bye(string answer, GameEvent raise = null) =>
        new Prompt.PromptSelection { answer = answer, finishesDialog = true, raiseOnFinished = raise };

    /// <summary>
    /// An answer that does not finish the dialog but moves on to the given prompt.
    /// </summary>
    private static Prompt.PromptSelection Then(string answer, Prompt next) => new Prompt.PromptSelection { answer = answer, nextPrompt = next };

    private static Dialog D(Prompt start)
    {
        var dialog = ScriptableObject.CreateInstance<Dialog>();
        dialog.startPrompt = start;
        return dialog;
    }

    /// <summary>
    /// A single prompt whose only answer, "Bye.", ends the dialog without raising anything.
    /// </summary>
    private static Dialog Line(string who, string text) => D(Say(who, text, Bye("Bye.")));

    /// <summary>A question whose first answer raises the event and whose second leaves it.</summary>
    private static Dialog Ask(string who, string text, string yes, GameEvent raise) => D(Say(who, text, Bye(yes, raise), Bye("Not now.")));
}
