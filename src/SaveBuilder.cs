/*
 * Rebuilds the assigned Saves asset on Awake, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SaveBuilder : MonoBehaviour
{
    public Saves saves;

    private void Awake()
    {
        saves.Reset();
        saves.FirstLoad();
        Debug.Log("Saves object built.");
    }
}
