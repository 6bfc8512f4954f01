/*
 * Stat changes, each -100 to 100, that a swipe adds to Stats, with a display flag per stat.
 */
using UnityEngine;

[System.Serializable]
public struct Buffs
{
    [Range(-100, 100)]
    public int environment;
    public bool showEnvironment;

    [Range(-100, 100)]
    public int resources;
    public bool showResources;

    [Range(-100, 100)]
    public int welfare;
    public bool showWelfare;
}
