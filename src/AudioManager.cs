/*
 * Crossfades between two looping music tracks and plays a one-shot card sound. Awake starts the
 * normal loop and wires two volume listeners. BlendToTense and BlendToMain each start a coroutine
 * that moves volume from one loop to the other over blendDuration seconds, then stops the faded
 * loop and flips IsTense and IsNormal. The two coroutine handles act as a shared lock: while
 * either is non-null, new blend requests are ignored, and the listener for the source being faded
 * in leaves that source alone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public delegate void OnVolumeChange();

    [SerializeField]
    private AudioSource mainLoop;

    [SerializeField]
    private AudioSource mainLoopTense;

    [SerializeField]
    private AudioSource cardEFX;

    [Space(10)]
    [SerializeField]
    private float blendDuration;

    /// <summary>
    /// Non-null only while the matching blend runs; each routine clears its own handle when it
    /// finishes.
    /// </summary>
    private Coroutine blendToTenseRoutine = null;
    private Coroutine blendToMainRoutine = null;

    public OnVolumeChange onVolumeChange;
    public float volume;

    public bool IsTense { get; private set; }

    public bool IsNormal { get; private set; } = true;

    public float Volume
    {
        get { return volume; }
        // Clamps to 0..1, so setting 1.5 stores 1, then notifies every listener.
        set
        {
            volume = Mathf.Clamp01(value);
            onVolumeChange?.Invoke();
        }
    }

    private void Awake()
    {
        mainLoop.Play();
        mainLoopTense.Stop();
        // Skipped while fading back to the main loop, so the coroutine keeps control of that
        // source's volume until it ends.
        onVolumeChange += () =>
        {
            if (blendToMainRoutine == null)
            {
                mainLoop.volume = Volume;
            }
        };
        onVolumeChange += () =>
        {
            if (blendToTenseRoutine == null)
            {
                mainLoopTense.volume = Volume;
            }
        };
    }

    public void PlayCardEFX()
    {
        cardEFX.Play();
    }

    public void BlendToTense()
    {
        // A request that arrives during any blend is dropped, not queued; a caller that asks every
        // frame gets the blend started once the running one ends.
        if(IsTense)
        {
            return;
        }
        if(blendToTenseRoutine != null)
        {
            return;
        }
        if(blendToMainRoutine != null)
        {   
            return;
        }

        blendToTenseRoutine = StartCoroutine(BlendToTenseRoutine());
    }
    public void BlendToMain()
    {
        if (IsNormal)
        {
            return;
        }
        if (blendToTenseRoutine != null)
        {
            return;
        }
        if (blendToMainRoutine != null)
        {
            return;
        }

        blendToMainRoutine = StartCoroutine(BlendToMainRoutine());
    }

    private IEnumerator BlendToTenseRoutine()
    {
        var timer = blendDuration;
        mainLoopTense.Play();
        mainLoopTense.time = 10;
        mainLoopTense.volume = 0;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            // min falls from volume to 0. With blendDuration 2 and volume 0.8, after 0.5 s timer
            // is 1.5, min is 0.6, the tense loop becomes 0.2 and the main loop 0.3, half of min.
            var min = timer / blendDuration * volume;
            mainLoopTense.volume = volume - min;
            mainLoop.volume = min / 2;
            yield return null;
        }
        mainLoop.Stop();
        IsTense = true;
        IsNormal = false;
        blendToTenseRoutine = null;

    }

    private IEnumerator BlendToMainRoutine()
    {
        var timer = blendDuration;
        mainLoop.Play();
        mainLoop.time = 10;
        mainLoop.volume = 0;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            var min = timer / blendDuration * volume;
            mainLoop.volume = volume - min;
            mainLoopTense.volume = min/2;
            yield return null;
        }
        mainLoopTense.Stop();
        IsNormal = true;
        IsTense = false;
        blendToMainRoutine = null;

    }
}
