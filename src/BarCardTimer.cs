/*
 * Shows a draining bar and fades it: SetSlider sets the fill, then gives both images an alpha read
 * from fadeInCurve at 1 minus the fill, so a value of 0.25 samples the curve at 0.75. The red,
 * green and blue channels are kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarCardTimer : MonoBehaviour
{
    [SerializeField]
    private Image filler;

    [SerializeField]
    private Image background;

    [Space(10)]
    [SerializeField]
    private AnimationCurve fadeInCurve;

    [SerializeField]
    private float fillAmount;

    public void SetSlider(float value)
    {
        filler.fillAmount = value;
        fillAmount = value;
        var curveValue = fadeInCurve.Evaluate(1 - filler.fillAmount);
        filler.color = new Color(filler.color.r, filler.color.g, filler.color.b, curveValue);
        background.color = new Color(background.color.r, background.color.g, background.color.b, curveValue);
    }
}
