/*
 * Keeps quest progress in static bool flags that the interactable characters read, and sets each
 * flag when its matching GameEvent asset is raised. Awake subscribes one handler per event, so
 * this component must have woken before those events fire, and every event field must be assigned
 * in the Inspector or its subscription throws. Flags here only ever go from false to true, and
 * nothing in this class resets them.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// Unity does not serialize static fields, so the flags do not show in the Inspector and only
    /// the GameEvent fields do.
    /// </summary>
    [Header("Quest 1")]
    public static bool quest1_talkedToMother; // mother
    public static bool quest1_talkedToOlia; // olia

    /// <summary>
    /// Each GameEvent field is the asset whose Raise sets the flag with the matching name in Awake.
    /// </summary>
    public GameEvent quest1_talkedToMotherGameEvent;
    public GameEvent quest1_talkedToOliaGameEvent;

    [Space]
    [Header("Quest 2")]
    public static bool quest2_talkedToTroy; // troy
    public static bool quest2_yellowPosterGot; // yellow poster

    public GameEvent quest2_talkedToTroyGameEvent;
    public GameEvent quest2_yellowPosterGotGameEvent;

    [Space]
    [Header("Quest 3")]
    public static bool quest3_talkedToLu; // lu
    public static bool quest3_flowersGot; // flowers

    public GameEvent quest3_talkedToLuGameEvent;
    public GameEvent quest3_flowersGotGotGameEvent;

    [Space]
    [Header("Quest 4")]
    public static bool quest4_talkedToBeggar; // beggar
    public static bool quest4_helpPosterGot; // help poster

    public GameEvent quest4_talkedToBeggarGameEvent;
    public GameEvent quest4_helpPosterGotGameEvent;

    [Space]
    [Header("Quest 7")]
    public static bool quest7_noteGot; // get note from Poly
    public GameEvent quest7_noteGotGameEvent;

    [Space]
    [Header("Quest 9")]
    public static bool quest9_talkedToMia;
    public static bool quest9_keysGot;

    public GameEvent quest9_talkedToMiaGameEvent;
    public GameEvent quest9_keysGotGotGameEvent;

    [Space]
    [Header("Quest 10")]
    public static bool quest10_redPosterGot;

    public GameEvent quest10_redPosterGotGameEvent;

    /// <summary>
    /// RedPoster.Interact sets this and its destroy handler reads it, so only the poster last
    /// interacted with removes itself.
    /// </summary>
    public static Interactable LastInteractable;

    private QuestManager _instance;


    /// <summary>
    /// A second QuestManager would add duplicate handlers, and these only set the same flags to
    /// true again.
    /// </summary>
    void Awake()
    {
        _instance = this;

        // Each handler only sets its flag to true, so raising an event again leaves the state
        // unchanged.
        quest1_talkedToMotherGameEvent.EventListeners += () =>
        {
            quest1_talkedToMother = true;
        };

        quest1_talkedToOliaGameEvent.EventListeners += () =>
        {
            quest1_talkedToOlia = true;
        };

        quest2_talkedToTroyGameEvent.EventListeners += () =>
        {
            quest2_talkedToTroy = true;
        };

        quest2_yellowPosterGotGameEvent.EventListeners += () =>
        {
            quest2_yellowPosterGot = true;
        };
        
        quest3_talkedToLuGameEvent.EventListeners += () =>
        {
            quest3_talkedToLu = true;
        };

        quest3_flowersGotGotGameEvent.EventListeners += () =>
        {
            quest3_flowersGot = true;
        };

        quest4_talkedToBeggarGameEvent.EventListeners += () =>
        {
            quest4_talkedToBeggar = true;
        };

        quest4_helpPosterGotGameEvent.EventListeners += () =>
        {
            quest4_helpPosterGot = true;
        };

        quest7_noteGotGameEvent.EventListeners += () =>
        {
            quest7_noteGot = true;
        };

        quest9_talkedToMiaGameEvent.EventListeners += () =>
        {
            quest9_talkedToMia = true;
        };

        quest9_keysGotGotGameEvent.EventListeners += () =>
        {
            quest9_keysGot = true;
        };

        quest10_redPosterGotGameEvent.EventListeners += () =>
        {
            quest10_redPosterGot = true;
        };
    }
}
