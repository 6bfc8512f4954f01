/*
 * Global game state: three stats kept within 0 to 100 and a played-events counter. Each setter
 * invokes its delegate so that listeners can react.
 */
using UnityEngine;

public static class Stats
{
    public delegate void OnChange();
    [Range(0, 100)]
    private static int _environment;
    [Range(0, 100)]
    private static int _resources;
    [Range(0, 100)]
    private static int _welfare;
    private static int playedEvents;

    public static OnChange onChangeEnvironment;
    public static OnChange onChangeResources;
    public static OnChange onChangeWelfare;


    public delegate void OnGlobalTimerChange();
    public static OnGlobalTimerChange onGlobalTimerChange;


    /// <summary>
    /// The setter clamps the value and invokes onChangeEnvironment on every assignment, even when
    /// the stored value stays the same.
    /// </summary>
    public static int Environment
    {
        get { return _environment;  }
        set
        {
            _environment = Mathf.Clamp(value, 0, 100);

            onChangeEnvironment?.Invoke();
        }
    }
    public static int Resources
    {
        get { return _resources; }
        set
        {
            _resources = Mathf.Clamp(value, 0, 100);

            onChangeResources?.Invoke();
        }
    }
    public static int Welfare
    {
        get { return _welfare; }
        set
        {
            _welfare = Mathf.Clamp(value, 0, 100);

            onChangeWelfare?.Invoke();
        }
    }

    /// <summary>
    /// Not clamped. Each assignment invokes onGlobalTimerChange.
    /// </summary>
    public static int PlayedEvents
    {
        get { return playedEvents; }
        set
        {
            playedEvents = value;
            onGlobalTimerChange?.Invoke();
        }
    }

    /// <summary>
    /// Zero deltas are skipped, so their callbacks don't fire. For example, Environment at 95 with
    /// a +10 buff becomes 100, because the setter clamps it again.
    /// </summary>
    public static void AddBuffs(Buffs buffs)
    {
        if (buffs.environment != 0)
            Environment = Mathf.Clamp(Environment + buffs.environment, 0, 100);
        if (buffs.resources != 0)
            Resources = Mathf.Clamp(Resources + buffs.resources, 0, 100);
        if (buffs.welfare != 0)
            Welfare = Mathf.Clamp(Welfare + buffs.welfare, 0, 100);
    }
}
