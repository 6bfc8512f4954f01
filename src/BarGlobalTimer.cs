/*
 * Drives a slider that counts played events against the deck size. Awake sets maxValue from
 * GameManager.TotalStartingCards and subscribes to Stats.onGlobalTimerChange, and each
 * notification copies Stats.PlayedEvents into the slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
class BarGlobalTimer : MonoBehaviour
{
	private GameManager gameManager;
	private Slider slider;

	private float valueToReach;
	private float currentValue ;

	private void Awake()
	{
		slider = GetComponent<Slider>();
		gameManager = FindObjectOfType<GameManager>();
		Stats.onGlobalTimerChange += SetSlider;
		slider.maxValue = gameManager.TotalStartingCards;
	}

	private void OnDestroy()
	{
		Stats.onGlobalTimerChange -= SetSlider;
	}

	private void SetSlider()
	{
		slider.value = Stats.PlayedEvents;
	}
}
