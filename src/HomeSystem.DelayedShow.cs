/*
 * Opens the home panel after an optional delay, fills either the home list or the map-choose list,
 * and hides the world map; LateUpdate separately resets the shop message scrollbar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public partial class HomeSystem : MonoBehaviour
{
	public IEnumerator ShowHomeSystem(float waitTime = 0f, bool baseHome = true)
	{
		yield return new WaitForSeconds(waitTime);
		homeSystemButton.interactable = false;
		isShowHomeSystem = false;
		TipsWindow.instance.showTipsTime = -100;
		homeSystem.SetActive(true);
		if (baseHome)
		{
			SetHomeList();
		}
		else
		{
			SetMapChooseList();
		}
		UIMove.instance.HomeListUimove(true);
		WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(value: false);
	}

	private void LateUpdate()
	{
		if (scrollbarChange > 0)
		{
			scrollbarChange--;
			if (scrollbarChange <= 0)
			{
				// Fires once, on the frame scrollbarChange drops to zero; unscaled timing lets
				// this 0.1-second tween run even when timeScale is zero.
				DOTween.To(() => shopMassageScrollbar.value, delegate(float i)
				{
					shopMassageScrollbar.value = i;
				}, 0f, 0.1f).SetUpdate(isIndependentUpdate: true).SetEase(Ease.Linear);
			}
		}
	}
}
