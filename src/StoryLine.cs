/*
 * An ordered group of starting cards forming one story. The used flag marks it as consumed, and
 * Saves.Reset clears those flags once every story is used.
 */
using System.Collections.Generic;

[System.Serializable]
public class StoryLine
{
    public List<Card> storyCards;

    public bool used = false;

    public StoryLine()
    {
        storyCards = new List<Card>();
    }

    public StoryLine(List<Card> list, bool use)
    {
        storyCards = new List<Card>();
        used = use;
    }

    public void Add(Card card)
    {
        storyCards.Add(card);
    }


    public bool IsEmpty
    {
        get { return storyCards.Count <= 0; }
    }
}
