using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's one scene, as Unity loads it: the real components with their serialized fields set. It also plays the
/// host's parts: the player's pointer and keys, the passing frames, and the 2D physics between the card and the choices.
/// </summary>
public class Scene
{
    private const float FrameSeconds = 0.1f;
    // The card's trigger overlaps a choice's collider within this distance of it.
    private const float Reach = 150;

    public readonly Saves Saves;
    public readonly AudioSource MainLoop, TenseLoop;
    public readonly AudioManager AudioManager;
    // Environment, resources and welfare.
    public readonly Slider[] Bars = new Slider[3], ChangeBars = new Slider[3];
    public readonly TextMeshProUGUI CardId, CardTitle, CardDescription;
    // Forest, money and smile.
    public readonly Image[] Icons;
    public readonly Image TimerFiller;
    public readonly CardViewer CardViewer;
    // Left, right and up.
    public readonly Choice[] Choices = new Choice[3];
    public readonly TextMeshProUGUI[] ChoiceTexts = new TextMeshProUGUI[3];
    public readonly GameObject PausePanel;
    public readonly Slider Volume;
    public readonly GameObject Storm, Snow;
    public readonly Image Background;
    public readonly GameManager GameManager;
    public readonly Slider Progress;

    private readonly HashSet<Choice> touched = new HashSet<Choice>();

    public Scene(bool debug, bool removePlayedCards)
    {
        // Unity's scene load: the objects of the last scene are destroyed; the static Stats keep what they hold.
        PlayerLoop.NewScene();

        Saves = ScriptableObject.CreateInstance<Saves>();
        Add<SaveBuilder>("SaveBuilder", "saves", Saves);

        MainLoop = Add<AudioSource>("MainLoop");
        TenseLoop = Add<AudioSource>("MainLoopTense");
        AudioManager = Add<AudioManager>("AudioManager", "mainLoop", MainLoop, "mainLoopTense", TenseLoop,
            "cardEFX", Add<AudioSource>("CardEFX"), "blendDuration", 2f, "volume", 1f);

        string[] stats = { "environment", "resources", "welfare" };
        List<object> barFields = new List<object> { "speed", 0.05f };
        for (int i = 0; i < 3; i++)
        {
            Bars[i] = Add<Slider>(stats[i]);
            ChangeBars[i] = Add<Slider>(stats[i] + "Change");
            Bars[i].maxValue = ChangeBars[i].maxValue = 100;
            barFields.AddRange(new object[] { stats[i], Bars[i], stats[i] + "Change", ChangeBars[i],
                stats[i] + "BarContainer", new GameObject(stats[i] + "BarContainer") });
        }
        Add<BarHandler>("BarHandler", barFields.ToArray());

        CardId = Add<TextMeshProUGUI>("Id");
        CardTitle = Add<TextMeshProUGUI>("Title");
        CardDescription = Add<TextMeshProUGUI>("Description");
        Icons = new[] { Add<Image>("IconForest"), Add<Image>("IconMoney"), Add<Image>("IconSmile") };
        TimerFiller = Add<Image>("TimerFiller");
        BarCardTimer barCardTimer = Add<BarCardTimer>("BarCardTimer", "filler", TimerFiller, "background", Add<Image>("TimerBackground"),
            "fadeInCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        CardViewer = Add<CardViewer>("CardViewer", "id", CardId, "title", CardTitle, "description", CardDescription,
            "background", Add<Image>("CardBackground"), "sprite", Add<Image>("CardSprite"),
            "iconForest", Icons[0], "iconMoney", Icons[1], "iconSmile", Icons[2],
            "barCardTimer", barCardTimer, "movementSmoothing", 0.5f);

        Vector3[] places = { new Vector3(-300, 0), new Vector3(300, 0), new Vector3(0, 300) };
        for (int i = 0; i < 3; i++)
        {
            Choice.Type type = (Choice.Type)i;
            ChoiceTexts[i] = Add<TextMeshProUGUI>(type + "Text");
            Image background = Add<Image>(type + "Background");
            ChoiceTexts[i].gameObject.SetActive(false);
            background.gameObject.SetActive(false);
            Choices[i] = Add<Choice>(type.ToString(), "description", ChoiceTexts[i], "background", background, "_type", type);
            Choices[i].gameObject.AddComponent<Collider2D>();
            Choices[i].transform.position = places[i];
        }

        PausePanel = new GameObject("Panel");
        Volume = Add<Slider>("VolumeSlider");
        Volume.value = 1;
        Volume.onValueChanged.AddListener(value => AudioManager.Volume = value);
        Add<MenuPause>("MenuPause", "panel", PausePanel, "volumeSlider", Volume);

        Storm = new GameObject("VFXStorm");
        Snow = new GameObject("VFXSnow");
        Background = Add<Image>("Bg");
        string[] scores = { "Environment", "Resources", "Welfare" };
        List<Card> disasters = new List<Card>();
        foreach (string level in new[] { "0", "100" })
            foreach (string stat in scores)
                disasters.Add(Resources.Load<Card>("Cards/Disaster-" + stat + "-" + level));
        List<object> managerFields = new List<object> { "audioManager", AudioManager, "cardViewer", CardViewer, "choices", Choices,
            "debug", debug, "removePlayedCards", removePlayedCards,
            "startingEnvironment", 50, "startingResources", 50, "startingWelfare", 50,
            "numberOfEvents", 3f, "numberOfDilemmas", 2f, "saves", Saves, "secondsPerCard", 30f,
            "vfxStorm", Storm, "vfxSnow", Snow, "Bg", Background,
            "BGNormal", new Sprite { name = "BGNormal" }, "BGCrashed", new Sprite { name = "BGCrashed" },
            "defaultEndCard", Resources.Load<EndCard>("Cards/End"), "tutorialFirstCard", Resources.Load<Card>("Cards/Tutorial"),
            "prologueFirstCard", Resources.Load<Card>("Cards/Prologue"), "disasters", disasters };
        foreach (string stat in scores)
            managerFields.AddRange(new object[] { "low" + stat + "Tense", 20f, "high" + stat + "Tense", 80f,
                "low" + stat + "Main", 30f, "high" + stat + "Main", 70f });
        GameManager = Add<GameManager>("GameManager", managerFields.ToArray());

        Progress = Add<Slider>("GlobalTimer");
        Progress.gameObject.AddComponent<BarGlobalTimer>();
    }

    /// <summary>
    /// Presses the pointer on the card and moves it onto that choice, then holds it there while the card follows.
    /// </summary>
    public void Hold(Choice.Type type)
    {
        CardViewer.OnPointerDown(new PointerEventData());
        Input.mousePosition = Input.mousePosition + Choices[(int)type].transform.position;
        Wait(0.5f);
    }

    /// <summary>
    /// Lets go of the card where it is.
    /// </summary>
    public void Drop()
    {
        CardViewer.OnPointerUp(new PointerEventData());
        Touch();
    }

    /// <summary>
    /// Presses the key for one frame.
    /// </summary>
    public void Press(KeyCode key)
    {
        Input.PressKey(key);
        Wait(FrameSeconds);
    }

    /// <summary>
    /// Lets the time pass in frames of a tenth of a second.
    /// </summary>
    public void Wait(float seconds)
    {
        for (int frame = 0; frame < System.Math.Round(seconds / FrameSeconds); frame++)
        {
            PlayerLoop.RunFrame(FrameSeconds);
            Touch();
        }
    }

    // The 2D physics: the card's trigger enters a shown choice's collider once it comes within reach, and exits it
    // once it no longer overlaps it: dropped, snapped back, hidden or timed out.
    private void Touch()
    {
        foreach (Choice choice in Choices)
        {
            Vector3 card = CardViewer.transform.position, place = choice.transform.position;
            bool touching = CardViewer.IsVisible && choice.IsActive
                && System.Math.Abs(card.x - place.x) + System.Math.Abs(card.y - place.y) < Reach;
            if (touching == touched.Contains(choice))
                continue;

            if (touching)
                touched.Add(choice);
            else
                touched.Remove(choice);
            CardViewer.gameObject.SendMessage(touching ? "OnTriggerEnter2D" : "OnTriggerExit2D", choice.GetComponent<Collider2D>());
        }
    }

    // A new object holding the component, with its serialized fields set by name, as Unity's serializer does.
    private static T Add<T>(string name, params object[] fields) where T : Component, new()
    {
        T component = new GameObject(name).AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        return component;
    }
}
