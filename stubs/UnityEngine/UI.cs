// Plain stand-in for the Unity engine: the UI components, pointer events and text the game's scripts draw on.
namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private System.Action<T0> calls;

        public void AddListener(System.Action<T0> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0)
        {
            calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float _value;
        private float _maxValue = 1;

        public UnityEngine.Events.UnityEvent<float> onValueChanged = new UnityEngine.Events.UnityEvent<float>();

        /// <summary>
        /// Setting minValue here leaves the current value as it is; Unity's Slider clamps the value
        /// again, as maxValue does here.
        /// </summary>
        public float minValue { get; set; }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        /// <summary>
        /// Kept within minValue..maxValue; a change raises onValueChanged.
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == _value)
                    return;
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Image : MonoBehaviour
    {
        private float _fillAmount = 1;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; }
    }
}
