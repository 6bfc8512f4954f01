/*
 * Pause menu whose panel visibility follows IsOpen. Awake closes it so the panel starts hidden,
 * and pressing P toggles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPause : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Slider volumeSlider;

    public bool IsOpen { get; private set; }

    private void Awake()
    {
        Close();
    }

    private void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding P toggles just once.
        if (Input.GetKeyDown(KeyCode.P))
            ToggleOpen();     
    }

    public void Open()
    {
        IsOpen = true;
        panel.SetActive(IsOpen);
    }

    public void Close()
    {
        IsOpen = false;
        panel.SetActive(IsOpen);
    }

    public void ToggleOpen()
    {
        if (IsOpen)
            Close();
        else
            Open();
    }

}
