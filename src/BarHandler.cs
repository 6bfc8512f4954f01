/*
 * Animates three stat bars, environment, resources and welfare, each drawn with a main slider and
 * a second change slider. Each Stats change event restarts that stat's coroutine, which moves the
 * sliders one unit per speed seconds toward the new stat value. On a drop the main slider steps
 * down first and the change slider trails it. On a rise the change slider leads and the main
 * slider follows, so the gap between them shows the amount of change while it plays. Show and Hide
 * toggle the three bar containers together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject environmentBarContainer;
    [SerializeField]
    private GameObject resourcesBarContainer;
    [SerializeField]
    private GameObject welfareBarContainer;
    [SerializeField]
    private Slider environment;
    [SerializeField]
    private Slider environmentChange;
    [Space(10)]
    [SerializeField]
    private Slider resources;
    [SerializeField]
    private Slider resourcesChange;
    [Space(10)]
    [SerializeField]
    private Slider welfare;
    [SerializeField]
    private Slider welfareChange;
    [Space(10)]
    [SerializeField]
    private float speed;

    /// <summary>
    /// The stat value that the latest animation of each bar started heading for; used to snap the
    /// sliders when that animation is cut off.
    /// </summary>
    private int precEnvironmentValue;
    private int precResourcesValue;
    private int precWelfareValue;

    private Coroutine environmentAnimation;
    private Coroutine resourcesAnimation;
    private Coroutine welfareAnimation;

    public void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the static Stats events hold no handler
        // of a destroyed bar.
        Stats.onChangeEnvironment += ChangeEnvironmentBar;
        Stats.onChangeResources += ChangeResourcesBar;
        Stats.onChangeWelfare += ChangeWelfareBar;
    }
    private void OnDestroy()
    {
        Stats.onChangeEnvironment -= ChangeEnvironmentBar;
        Stats.onChangeResources -= ChangeResourcesBar;
        Stats.onChangeWelfare -= ChangeWelfareBar;
    }
    public void Show()
    {
        environmentBarContainer.SetActive(true);
        resourcesBarContainer.SetActive(true);
        welfareBarContainer.SetActive(true);
    }
    public void Hide()
    {
        environmentBarContainer.SetActive(false);
        resourcesBarContainer.SetActive(false);
        welfareBarContainer.SetActive(false);
    }

    private void ChangeEnvironmentBar()
    {
        // A change arriving mid-animation stops the old run and snaps both sliders to its target.
        // For example, moving from 50 down to 40 and sitting at 45 when the stat becomes 60: both
        // sliders jump to 40, then the new run climbs to 60.
        if(environmentAnimation != null)
        {
            StopCoroutine(environmentAnimation);
            environmentChange.value = precEnvironmentValue;
            environment.value = precEnvironmentValue;
        }
        environmentAnimation = StartCoroutine(EnvironmentAnimation());
    }
    private void ChangeResourcesBar()
    {
        if (resourcesAnimation != null)
        {
            StopCoroutine(resourcesAnimation);
            resourcesChange.value = precResourcesValue;
            resources.value = precResourcesValue;
        }
        resourcesAnimation = StartCoroutine(ResourcesAnimation());
    }
    private void ChangeWelfareBar()
    {
        if (welfareAnimation != null)
        {
            StopCoroutine(welfareAnimation);
            welfareChange.value = precWelfareValue;
            welfare.value = precWelfareValue;
        }
        welfareAnimation = StartCoroutine(WelfareAnimation());
    }

    private IEnumerator EnvironmentAnimation()
    {
        precEnvironmentValue = Stats.Environment;
        // A negative difference means the stat fell. An equal value takes the rising branch, where
        // both loops exit at once and nothing moves. Slider values are truncated to int before
        // comparing.
        if (Stats.Environment - (int)environment.value < 0)
        {
            while ((int)environment.value > Stats.Environment)
            {
                environment.value--;
                // One unit per wait, so a 10-point drop with speed 0.05 takes about 0.5 s on this
                // slider, then as long again on the change slider.
                yield return new WaitForSeconds(speed);
            }

            while ((int)environmentChange.value > Stats.Environment)
            {
                environmentChange.value--;
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {
            while ((int)environmentChange.value < Stats.Environment)
            {
                environmentChange.value++;
                yield return new WaitForSeconds(speed);
            }

            while ((int)environment.value < Stats.Environment)
            {
                environment.value++;
                yield return new WaitForSeconds(speed);
            }
        }
        // Clearing the handle lets the next change start without the stop-and-snap step.
        environmentAnimation = null;
        yield return null;
    }
    /// <summary>
    /// Same stepping scheme as EnvironmentAnimation, applied to the resources bars.
    /// </summary>
    private IEnumerator ResourcesAnimation()
    {
        precResourcesValue = Stats.Resources;
        if (Stats.Resources - (int)resources.value < 0)
        {
            while ((int)resources.value > Stats.Resources)
            {
                resources.value--;
                yield return new WaitForSeconds(speed);
            }

            while (resourcesChange.value > Stats.Resources)
            {
                resourcesChange.value--;
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {
            while ((int)resourcesChange.value < Stats.Resources)
            {
                resourcesChange.value++;
                yield return new WaitForSeconds(speed);
            }

            while ((int)resources.value < Stats.Resources)
            {
                resources.value++;
                yield return new WaitForSeconds(speed);
            }
        }
        yield return null;
    }

    private IEnumerator WelfareAnimation()
    {
        precWelfareValue = Stats.Welfare;
        if (Stats.Welfare - (int)welfare.value < 0)
        {
            while ((int)welfare.value > Stats.Welfare)
            {
                welfare.value--;
                yield return new WaitForSeconds(speed);
            }

            while (welfareChange.value > Stats.Welfare)
            {
                welfareChange.value--;
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {
            while ((int)welfareChange.value < Stats.Welfare)
            {
                welfareChange.value++;
                yield return new WaitForSeconds(speed);
            }

            while ((int)welfare.value < Stats.Welfare)
            {
                welfare.value++;
                yield return new WaitForSeconds(speed);
            }
        }
        yield return null;
    }
}
