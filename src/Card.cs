/*
 * A card asset holding art, text, a choice time and three swipe options, each pairing a Buffs
 * delta, an enabled flag, a label and a follow-up card. Calling a swipe method applies that
 * option's Buffs to the static Stats and stores its follow-up card in NextCard, so NextCard only
 * means something after a swipe. EndCard overrides the swipe methods to quit or restart instead.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable/Card", fileName = "Card")]
public class Card : ScriptableObject
{
    #region Attributes
    [SerializeField]
    private string id;


    [Space]
    [SerializeField]
    private Theme theme;


    [Space]
    [SerializeField]
    private Sprite cardBackground;
    [SerializeField]
    private Sprite cardSprite;


    [Space]
    [SerializeField]
    private float choiceTime;


    [Space]
    [SerializeField]
    private string title;
    [SerializeField, TextArea]
    private string description;

    [Space]
    [SerializeField]
    private Buffs leftSwipe;
    [SerializeField]
    private bool leftSwipeEnabled;
    [SerializeField]
    private string leftSwipeText;
    [SerializeField]
    private Card leftSwipeCard;

    [Space]
    [SerializeField]
    private Buffs rightSwipe;
    [SerializeField]
    private bool rightSwipeEnabled;
    [SerializeField]
    private string rightSwipeText;
    [SerializeField]
    private Card rightSwipeCard;

    [Space]
    [SerializeField]
    private Buffs upSwipe;
    [SerializeField]
    private bool upSwipeEnabled;
    [SerializeField]
    private string upSwipeText;
    [SerializeField]
    private Card upSwipeCard;
    #endregion

    #region Accessors
    public string ID { get { return id; } }
    public Theme Theme { get { return theme; } }
    public Sprite CardBackground { get { return cardBackground; } }
    public Sprite CardSprite { get { return cardSprite; } }
    public float ChoiceTime { get { return choiceTime; } }
    public string Title { get { return title; } }
    public string Description { get { return description; } }
    public Buffs LeftSwipeBuffs { get { return leftSwipe; } }
    public bool LeftSwipeEnabled { get { return leftSwipeEnabled; } }
    public string LeftSwipeText { get { return leftSwipeText; } }
    public Buffs RightSwipeBuffs { get { return rightSwipe; } }
    public bool RightSwipeEnabled { get { return rightSwipeEnabled; } }
    public string RightSwipeText { get { return rightSwipeText; } }
    public Buffs UpSwipeBuffs { get { return upSwipe; } }
    public bool UpSwipeEnabled { get { return upSwipeEnabled; } }
    public string UpSwipeText { get { return upSwipeText; } }
    /// <summary>
    /// Runtime state kept on the shared asset and not serialized: every holder of this Card sees
    /// the last swipe's result, and it is null before any swipe.
    /// </summary>
    public Card NextCard { get; private set; }
    #endregion

    #region Methods
    /// <summary>
    /// Does not check leftSwipeEnabled, since the enabled flags are only exposed through the
    /// accessors. Stats.AddBuffs runs before NextCard is set, so stat callbacks fire while NextCard
    /// still holds the previous value.
    /// </summary>
    public virtual void LeftSwipe()
    {
        Stats.AddBuffs(leftSwipe);
        NextCard = leftSwipeCard;
    }

    public virtual void RightSwipe()
    {
        Stats.AddBuffs(rightSwipe);
        NextCard = rightSwipeCard;
    }

    public virtual void UpSwipe()
    {
        Stats.AddBuffs(upSwipe);
        NextCard = upSwipeCard;
    }
    #endregion
}
