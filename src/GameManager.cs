/*
 * Runs a round of the card game. NewGame sets the three stats, resets saves and builds a queue of
 * cards; in debug mode Awake instead loads every card from the StartingCards resources folder.
 * Each frame Update opens a disaster card when a stat reaches 0 or 100. It also picks the music
 * track from three tense flags kept by the Stats change handlers. Whenever the card viewer is
 * hidden, it opens the current card's NextCard or else the next card from the queue. OpenCard
 * shows a card in the viewer and fills each Choice with its texts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private AudioManager audioManager;

    [SerializeField]
    private CardViewer cardViewer;

    [SerializeField]
    private Choice[] choices;

    [Space(10)]
    [SerializeField]
    private bool debug;

    [SerializeField]
    private bool removePlayedCards;

    [Header("Starting Stats")]
    [SerializeField]
    private int startingEnvironment;

    [SerializeField]
    private int startingResources;

    [SerializeField]
    private int startingWelfare;

    [Space(10)]
    [SerializeField]
    private float numberOfEvents;

    [SerializeField]
    private float numberOfDilemmas;

    [SerializeField]
    private Saves saves;

    [Header("Settings")]
    [SerializeField]
    private float secondsPerCard = 30;

    /// <summary>
    /// Each stat has two bands: beyond a Tense threshold its tense flag is set, inside the Main
    /// band it is cleared, and between the two the flag keeps its last value.
    /// </summary>
    [Header("Audio Blending Thresolds")]
    [SerializeField]
    private float lowEnvironmentTense;
    [SerializeField]
    private float highEnvironmentTense;
    [SerializeField]
    private float lowEnvironmentMain;
    [SerializeField]
    private float highEnvironmentMain;
    [Space(10)]
    [SerializeField]
    private float lowResourcesTense;
    [SerializeField]
    private float highResourcesTense;
    [SerializeField]
    private float lowResourcesMain;
    [SerializeField]
    private float highResourcesMain; 
    [Space(10)]
    [SerializeField]
    private float lowWelfareTense;
    [SerializeField]
    private float highWelfareTense;
    [SerializeField]
    private float lowWelfareMain;
    [SerializeField]
    private float highWelfareMain;

    /// <summary>
    /// Set and cleared by the Check handlers; if any is true, Update requests the tense track,
    /// otherwise the main one.
    /// </summary>
    [SerializeField]
    private bool environmentTense;
    [SerializeField]
    private bool resourceTense;
    [SerializeField]
    private bool welfareTense;

    [SerializeField]
    private GameObject vfxStorm;
    [SerializeField]
    private GameObject vfxSnow;
    [SerializeField]
    private Image Bg;
    [SerializeField]
    private Sprite BGNormal;
    [SerializeField]
    private Sprite BGCrashed;

    [Header("Cards refs")]
    [SerializeField]
    private Card defaultEndCard;
    [SerializeField]
    private Card tutorialFirstCard;
    [SerializeField]
    private Card prologueFirstCard;
    /// <summary>
    /// Indexed by Update: 0 to 2 for environment, resources and welfare at 0 or below, and 3 to 5
    /// for the same stats at 100 or above, so the list needs six entries.
    /// </summary>
    [SerializeField]
    private List<Card> disasters;

    private Queue<Card> startingCards = new Queue<Card>();

    /// <summary>
    /// Latches that stop the same disaster from opening every frame; lost is cleared only by
    /// NewGame, and max is also cleared when all stats are below 100.
    /// </summary>
    private bool lost;
    private bool max;

    public float SecondsPerCard { get { return secondsPerCard; } }

    public int TotalStartingCards { get; private set; }
    public AudioManager AudioManager_ { get { return audioManager; } }

    private void Awake()
    {
        // Missing references are only logged here; execution carries on.
        if (!cardViewer)
        {
            Debug.LogError("GameManager [Awake]: Missing cardViewer reference!");
        }
        if (choices == null)
        {
            Debug.LogError("GameManager [Awake]: Choices array not initialized!");
        }
        for (int i = 0; i < choices.Length; i++)
        {
            if (!choices[i])
            {
                Debug.LogError("GameManager [Awake]: Missing choice reference!");
            }
        }

        Stats.onChangeEnvironment += CheckEnvironmentValues;
        Stats.onChangeResources += CheckResourcesValues;
        Stats.onChangeWelfare += CheckWelfareValues;

        if (debug)
        {
            Card[] cards = Resources.LoadAll<Card>("StartingCards");
            startingCards = new Queue<Card>();

            foreach (var card in cards)
            {
                startingCards.Enqueue(card);
            }
        }
        else
        {
            NewGame();
        }
    }
    private void OnDestroy()
    {
        Stats.onChangeEnvironment -= CheckEnvironmentValues;
        Stats.onChangeResources -= CheckResourcesValues;
        Stats.onChangeWelfare -= CheckWelfareValues;
    }
    /// <summary>
    /// With lowTense 20, lowMain 30, highMain 70 and highTense 80: 25 or 75 leaves the tense flag
    /// as it was, 20 sets it and 50 clears it. Snow shows from 70 up, storm below 30, and the
    /// crashed background at 20 or below.
    /// </summary>
    private void CheckEnvironmentValues()
    {
        // Tense is set at or beyond either tense threshold, and cleared only between the main thresholds.
        if (Stats.Environment >= highEnvironmentTense || Stats.Environment <= lowEnvironmentTense)
        {
            environmentTense = true;
        }
        else if(Stats.Environment <= highEnvironmentMain && Stats.Environment >= lowEnvironmentMain)
        {
            environmentTense = false;
        }

        if(Stats.Environment >= highEnvironmentMain)
        {
            vfxSnow.SetActive(true);
        }
        else
        {
            vfxSnow.SetActive(false);
        }

        if (Stats.Environment < lowEnvironmentMain)
        {
            vfxStorm.SetActive(true);
        }
        else
        {
            vfxStorm.SetActive(false);
        }

        if (Stats.Environment <= lowEnvironmentTense)
        {
            Bg.sprite = BGCrashed;
        }
        else
        {
            Bg.sprite = BGNormal;
        }

    }
    /// <summary>
    /// Same banded flag as environment, without visual effects.
    /// </summary>
    private void CheckResourcesValues()
    {
        if (Stats.Resources >= highResourcesTense || Stats.Resources <= lowResourcesTense)
        {
            resourceTense = true;
        }
        else if (Stats.Resources <= highResourcesMain && Stats.Resources >= lowResourcesMain)
        {
            resourceTense = false;
        }
    }
    private void CheckWelfareValues()
    {
        if (Stats.Welfare >= highWelfareTense || Stats.Welfare <= lowWelfareTense)
        {
            welfareTense = true;
        }
        else if (Stats.Welfare <= highWelfareMain && Stats.Welfare >= lowWelfareMain)
        {
            welfareTense = false;
        }
    }

    public void NewGame()
    {
        Stats.Environment = startingEnvironment;
        Stats.Resources = startingResources;
        Stats.Welfare = startingWelfare;

        lost = false;
        max = false;

        saves.Reset();
        GenerateCards();
        // Taken after GenerateCards, so it is the full deck length, including the tutorial card
        // when present; BarGlobalTimer reads it for its slider maximum.
        TotalStartingCards = startingCards.Count;
        Stats.PlayedEvents = 0;
    }

    private void Update()
    {
      
        // Runs every frame, whatever the debug flag says.
        GetDebugKey();

        if(!lost)
        {
            // The checks run in order and each OpenCard closes the viewer and opens its own card,
            // so if several stats hit 0 in one frame the welfare disaster is opened last.
            if (Stats.Environment <= 0)
            {
                OpenCard(disasters[0]);
                lost = true;
            }
            if (Stats.Resources <= 0)
            {
                OpenCard(disasters[1]);
                lost = true;
            }
            if (Stats.Welfare <= 0)
            {
                OpenCard(disasters[2]);
                lost = true;
            }

        }

        if (!max)
        {
            if(Stats.Environment >= 100)
            {
                OpenCard(disasters[3]);
                max = true;

            }
            if (Stats.Resources >= 100)
            {
                OpenCard(disasters[4]);
                max = true;

            }
            if (Stats.Welfare >= 100)
            {
                OpenCard(disasters[5]);
                max = true;

            }
        }

        if (Stats.Environment < 100 && Stats.Resources < 100 && Stats.Welfare < 100)
        {
            max = false;
        }


        // Called every frame; AudioManager ignores the request while already on that track or
        // mid-blend.
        if (environmentTense || resourceTense || welfareTense)
        {
            audioManager.BlendToTense();
        }
        else
        {
            audioManager.BlendToMain();
        }

        if(!cardViewer.IsVisible)
        {
            var card = cardViewer.CurrentCard;
            // A card's NextCard chain takes priority over the queue, so chained cards play without
            // using up queued ones.
            if(card && card.NextCard != null)
            {
                OpenCard(card.NextCard);
            }
            else if (debug)
            {
                var index = Random.Range(0, startingCards.Count);
                // The debug pick either dequeues the front card or shows a random queued card
                // without removing it, so the same card can repeat.
                OpenCard(removePlayedCards ? startingCards.Dequeue() : startingCards.ToArray()[index]);
            }
            else
            {
                OpenCard(startingCards.Dequeue());
            }    
        }
    }

    /// <summary>
    /// Keys 1 to 3 raise environment, resources and welfare by 10, keys 4 to 6 lower them by 10,
    /// and key 0 closes the current card and starts a new game.
    /// </summary>
    public void GetDebugKey()
    {
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			Stats.Environment += 10;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Stats.Resources += 10;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			Stats.Welfare += 10;
		}


		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			Stats.Environment -= 10;
		}
		if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			Stats.Resources -= 10;
		}
		if (Input.GetKeyDown(KeyCode.Alpha6))
		{
			Stats.Welfare -= 10;
		}

        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            cardViewer.Close();
            NewGame();
        }


	}

    public void OpenCard(Card card)
    {
        cardViewer.Close();
        cardViewer.Open(card);

        // Every Choice receives the same card and shows the text for its own direction.
        foreach (var choice in choices)
        {
            choice.Open(card);
        }
    }

    public void HideChoices()
    {
        foreach (var choice in choices)
        {
            choice.IsActive = false;
        }
    }

    /// <summary>
    /// Create the queue for the playing deck
    /// </summary>
    public void GenerateCards()
    {
        // Draws story indices until one not yet marked used comes up, then marks it used.
        int selectedStory = 0;
        do
        {
            selectedStory = Random.Range(0, saves.stories.Count);
        } while(saves.stories[selectedStory].used == true);
        saves.stories[selectedStory].used = true;
        
        Queue<int> eventsQueue = new Queue<int>();

        // Collects distinct random indices. The loop ends only once numberOfEvents distinct
        // indices exist, so saves.events must hold at least that many.
        do
        {
            int randomIndex = Random.Range(0, saves.events.Count);
            if (!eventsQueue.Contains(randomIndex))
            {
                eventsQueue.Enqueue(randomIndex);
            }
        } while (eventsQueue.Count < numberOfEvents);

        Queue<int> dilemmasQueue = new Queue<int>();

        do
        {
            int randomIndex = Random.Range(0, saves.dilemmas.Count);
            if (!dilemmasQueue.Contains(randomIndex))
            {
                dilemmasQueue.Enqueue(randomIndex);
            }
        } while (dilemmasQueue.Count < numberOfDilemmas);

        startingCards = new Queue<Card>();

        if(!saves.haveDoneTutorial)
        {
            startingCards.Enqueue(tutorialFirstCard);
            saves.haveDoneTutorial = true;

        }

        // Deck order: optional tutorial, prologue, two events, story card 0, first half of the
        // shuffled rest, story card 1, second half, story card 2, end card.
        startingCards.Enqueue(prologueFirstCard);
        startingCards.Enqueue(saves.events[eventsQueue.Dequeue()]);
        startingCards.Enqueue(saves.events[eventsQueue.Dequeue()]);

        startingCards.Enqueue(saves.stories[selectedStory].storyCards[0]);

        List<Card> randomizer = new List<Card>();
        for (int i = 0; i < numberOfEvents - 2; i++)
        {
            randomizer.Add(saves.events[eventsQueue.Dequeue()]);
        }

        for (int i = 0; i < numberOfDilemmas; i++)
        {
            randomizer.Add(saves.dilemmas[dilemmasQueue.Dequeue()]);
        }

        // Shuffles by sorting on fresh random Guids. With 6 events and 4 dilemmas this list holds
        // 4 plus 4, giving 4 cards before story card 1 and 4 after it; an odd count such as 9 puts
        // 4 before and 5 after.
        var listToProcess = randomizer.OrderBy(x => System.Guid.NewGuid()).ToList();

        for (int i = 0; i < listToProcess.Count/2; i++)
        {
            startingCards.Enqueue(listToProcess[i]);
        }

        startingCards.Enqueue(saves.stories[selectedStory].storyCards[1]);

        for (int i = listToProcess.Count/2; i < listToProcess.Count; i++)
        {
            startingCards.Enqueue(listToProcess[i]);
        }

        startingCards.Enqueue(saves.stories[selectedStory].storyCards[2]);
        startingCards.Enqueue(defaultEndCard);
    }
}
