/*
 * Shows one Card as a draggable UI card that the player moves with the pointer toward Choice
 * trigger zones. While the card is visible a countdown runs. When it expires, or when the pointer
 * is released over a choice, the card applies the matching swipe to its Card, plays a sound,
 * counts the event and hides itself. The 2D trigger callbacks set or clear currentChoice and
 * switch the three effect icons on from that choice's buff flags. The GameManager found in Awake
 * supplies the seconds per card, the audio and the choice hiding.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CardViewer : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private TextMeshProUGUI id;

    [SerializeField] private Image background;
    [SerializeField] private Image sprite;

    [Space]
    [SerializeField] private Image iconForest;
    [SerializeField] private Image iconMoney;
    [SerializeField] private Image iconSmile;

    [Space]
    [SerializeField] private BarCardTimer barCardTimer;

    [Space]
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private TextMeshProUGUI description;

    [Space]
    [SerializeField] private float movementSmoothing;

    private GameManager gameManager;

    private Card card;

    private bool isBeingDragged;
    private Vector3 startPosition;

    /// <summary>
    /// Refreshed every frame while not dragging, so the first drag delta is measured from where the
    /// press happened rather than from a stale position.
    /// </summary>
    private Vector2 oldMousePosition;
    private Vector3 positionToReach;

    private Choice currentChoice;

    private float timer;


    public bool IsVisible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public Card CurrentCard
    {
        get { return card; }
    }


    void Awake()
    {
        // Awake depends on a GameManager existing in the scene, since the timer setup below reads
        // it straight away.
        gameManager = FindObjectOfType<GameManager>();

        IsVisible = false;

        startPosition = transform.position;

        timer = gameManager.SecondsPerCard;
    }

    void Start()
    {
        oldMousePosition = Input.mousePosition;

        iconForest.enabled = false;
        iconMoney.enabled = false;
        iconSmile.enabled = false;
    }

    void Update()
    {
        if (IsVisible)
        {
            // The slider shows timer / SecondsPerCard. Open adds ChoiceTime to the first
            // countdown, so with 10 s per card and 2 s choice time the fraction starts at 1.2 and
            // only drops below 1 after 2 s.
            timer -= Time.deltaTime;
            barCardTimer.SetSlider(timer / gameManager.SecondsPerCard);

            // On timeout the drag is cancelled and the card snaps home before Advance. With no
            // choice selected, Advance falls back to the up swipe.
            if (timer <= 0)
            {
                timer = gameManager.SecondsPerCard;
                isBeingDragged = false;

                transform.position = startPosition;
                Advance();
            }

            if (isBeingDragged)
            {
                Drag();
                // Each frame closes the fraction movementSmoothing of the remaining gap. At 0.5
                // the card covers half the distance to the target per frame, so it trails the
                // pointer, and at 1 it lands exactly on it.
                transform.position = Vector3.Lerp(transform.position, positionToReach, movementSmoothing);
            }
            else
                oldMousePosition = Input.mousePosition;
        }
        else
        {
            // A hidden card keeps its countdown full, so the time only starts running once Open
            // shows it.
            timer = gameManager.SecondsPerCard;
            oldMousePosition = Input.mousePosition;
        }
    }

    public void Open(Card card)
    {
        this.card = card;

        transform.position = startPosition;

        id.text = card.ID;

        background.sprite = card.CardBackground;
        sprite.sprite = card.CardSprite;

        title.text = card.Title;
        description.text = card.Description;

        timer = gameManager.SecondsPerCard + card.ChoiceTime;

        IsVisible = true;
    }

    public void Close()
    {
        IsVisible = false;
    }

    private void Advance()
    {
        // Uses Unity's object-to-bool conversion, so a missing or destroyed Choice counts as no
        // choice.
        if (!currentChoice)
            card.UpSwipe();
        else
        {
            switch (currentChoice.type)
            {
                case Choice.Type.Left:
                    card.LeftSwipe();
                    break;

                case Choice.Type.Right:
                    card.RightSwipe();
                    break;

                case Choice.Type.Up:
                    card.UpSwipe();
                    break;

                default:
                    Debug.LogError("CardViewer [OnPointerUp]: Invalid enum value.");
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        gameManager.AudioManager_.PlayCardEFX();

        Stats.PlayedEvents++;

        // The reset matters little here, because the hidden card keeps resetting the timer in
        // Update until the next Open.
        timer = gameManager.SecondsPerCard;

        gameManager.HideChoices();

        IsVisible = false;
    }

    private void Drag()
    {
        Vector2 currentMousePosition = Input.mousePosition;

        float deltaX = currentMousePosition.x - oldMousePosition.x;
        float deltaY = currentMousePosition.y - oldMousePosition.y;

        // The deltas are screen-pixel offsets from Input.mousePosition, added directly to the
        // target position.
        positionToReach = positionToReach + new Vector3(deltaX, deltaY);

        oldMousePosition = Input.mousePosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isBeingDragged = true;
        // Starting the target at the current position stops the card from jumping on the first
        // dragged frame.
        positionToReach = transform.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isBeingDragged = false;

        // Releasing over a selected choice commits it. Otherwise the card returns to where it
        // started.
        if (currentChoice)
            Advance();
        else
            transform.position = startPosition;
    }

    /// <summary>
    /// A choice is taken only when the card enables that swipe direction. Icons are only switched
    /// on here, and OnTriggerExit2D is what clears them.
    /// </summary>
    private void SetChoice(Choice choice)
    {
        switch (choice.type)
        {
            case Choice.Type.Left:
                if (card.LeftSwipeEnabled)
                {
                    currentChoice = choice;
                    choice.IsVisible = true;

                    if (card.LeftSwipeBuffs.showEnvironment)
                        iconForest.enabled = true;

                    if (card.LeftSwipeBuffs.showResources)
                        iconMoney.enabled = true;

                    if (card.LeftSwipeBuffs.showWelfare)
                        iconSmile.enabled = true;
                }
                break;

            case Choice.Type.Right:
                if (card.RightSwipeEnabled)
                {
                    currentChoice = choice;
                    choice.IsVisible = true;

                    if (card.RightSwipeBuffs.showEnvironment)
                        iconForest.enabled = true;

                    if (card.RightSwipeBuffs.showResources)
                        iconMoney.enabled = true;

                    if (card.RightSwipeBuffs.showWelfare)
                        iconSmile.enabled = true;
                }
                break;

            case Choice.Type.Up:
                if (card.UpSwipeEnabled)
                {
                    currentChoice = choice;
                    choice.IsVisible = true;

                    if (card.UpSwipeBuffs.showEnvironment)
                        iconForest.enabled = true;

                    if (card.UpSwipeBuffs.showResources)
                        iconMoney.enabled = true;

                    if (card.UpSwipeBuffs.showWelfare)
                        iconSmile.enabled = true;
                }
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Choice choice = other.gameObject.GetComponent<Choice>();

        if (choice && !currentChoice)
            SetChoice(choice);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        Choice choice = other.gameObject.GetComponent<Choice>();

        // Repeating the check while overlapping lets the card pick up a zone it already touches
        // once the previously held choice is exited, without needing a fresh enter event.
        if (choice && !currentChoice)
            SetChoice(choice);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Choice choice = other.gameObject.GetComponent<Choice>();

        // Leaving a zone that is not the current choice changes nothing.
        if (choice == currentChoice)
        {
            choice.IsVisible = false;
            currentChoice = null;

            iconForest.enabled = false;
            iconMoney.enabled = false;
            iconSmile.enabled = false;
        }
    }
}
