/*
 * Rebuilds a save asset from the cards under Resources/StartingCards, sorting them into dilemmas,
 * events and story cards by the prefix of their dash-separated ID. Story cards are ordered by
 * numeric group and split into one StoryLine per group. Reset clears the story used flags only
 * once every story is used.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable/Saves", fileName = "Saves")]
public class Saves : ScriptableObject
{
    public List<StoryLine> stories = new List<StoryLine>();
    public List<Card> dilemmas = new List<Card>();
    public List<Card> events = new List<Card>();

    public bool haveDoneTutorial = false;

    public void FirstLoad()
    {
        stories.Clear();
        dilemmas.Clear();
        events.Clear();

        List<Card> loadedCards = new List<Card>(Resources.LoadAll<Card>("StartingCards"));

        List<Card> startingCards = new List<Card>();
        foreach (Card card in loadedCards)
        {
            // The ID text before the first dash picks the list. Any other prefix throws, which
            // aborts the load.
            switch (card.ID.Split('-')[0])
            {
                case "S":
                    startingCards.Add(card);
                    break;

                case "D":
                    dilemmas.Add(card);
                    break;

                case "E":
                    events.Add(card);
                    break;

                default:
                    throw new System.Exception();
            }
        }

        // Sort the list by group number, then by ID
        startingCards.Sort((card, card1) =>
        {
            // Groups compare as integers, so S-2-a sorts before S-10-a, although an ordinal
            // comparison alone would reverse them.
            int byGroup = int.Parse(card.ID.Split('-')[1]).CompareTo(int.Parse(card1.ID.Split('-')[1]));
            return byGroup != 0 ? byGroup : string.Compare(card.ID, card1.ID, System.StringComparison.Ordinal);
        });

        // Répartir les histoires
        int looped = 0;
        StoryLine storyLine = new StoryLine();
        foreach (Card card in startingCards)
        {
            string[] ids = card.ID.Split('-');
            // For S-0-a, S-0-b and S-1-a, group 0 matches looped, so both of the first two cards
            // join the current story. S-1-a differs, so that story is stored and a new one begins.
            if (looped != int.Parse(ids[1]))
            {
                stories.Add(storyLine);
                looped++;
                storyLine = new StoryLine();
                storyLine.Add(card);
            }
            else
            {
                storyLine.Add(card);
            }
        }
        if (!storyLine.IsEmpty)
            stories.Add(storyLine);
    }

    public void Reset()
    {
        // If any story is still unused, this returns without changing the flags. With an empty
        // list nothing changes.
        foreach (StoryLine storyLine in stories)
            if (!storyLine.used)
                return;

        foreach (StoryLine storyLine in stories)
            storyLine.used = false;
    }
}
