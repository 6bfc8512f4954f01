/*
 * Shows the text for one swipe direction of a card. Each instance is fixed to Left, Right or Up
 * and starts inactive. Open fills its label from the matching card text before activating it,
 * while IsVisible hides only the background and label and leaves the object active.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Choice : MonoBehaviour
{
    public enum Type
    {
        Left,
        Right,
        Up
    }

    [SerializeField]
    private TextMeshProUGUI description;

    [SerializeField]
    private Image background;

    [Space(10)]
    [SerializeField]
    private Type _type;

    public Type type { get { return _type; } }
    public bool IsActive
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// Toggles only the two child objects; IsActive, by contrast, switches the whole object.
    /// </summary>
    private bool isVisible;
    public bool IsVisible
    {
        get { return isVisible; }

        set
        {
            isVisible = value;
            background.gameObject.SetActive(value);
            description.gameObject.SetActive(value);
        }
    }

    private void Start()
    {
        IsActive = false;
    }

    public void Open(Card card)
    {
        switch (type)
        {
            case Type.Left:
                description.text = card.LeftSwipeText;
                break;
            case Type.Right:
                description.text = card.RightSwipeText;
                break;
            case Type.Up:
                description.text = card.UpSwipeText;
                break;
        }

        IsActive = true;
    }
}
