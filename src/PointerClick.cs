/*
 * Plays a click sound through DateFile.instance.PlayeSE, checking Button, Toggle, Slider, then
 * Dropdown on this object and sounding only for the first one found that is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerClick : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	/// <summary>
	/// Any value of 0 or more replaces each control's default sound index; negative values, such as
	/// the default -1, keep the defaults.
	/// </summary>
	public int playSE = -1;

	public void OnPointerClick(PointerEventData eventData)
	{
		Button component = base.GetComponent<Button>();
		if (component != null && component.interactable)
		{
			DateFile.instance.PlayeSE((playSE >= 0) ? playSE : 2);
			return;
		}
		Toggle component2 = base.GetComponent<Toggle>();
		if (component2 != null && component2.interactable)
		{
			DateFile.instance.PlayeSE((playSE >= 0) ? playSE : 4);
			return;
		}
		Slider component3 = base.GetComponent<Slider>();
		if (component3 != null && component3.interactable)
		{
			DateFile.instance.PlayeSE((playSE >= 0) ? playSE : 1);
			return;
		}
		Dropdown component4 = base.GetComponent<Dropdown>();
		if (component4 != null && component4.interactable)
		{
			DateFile.instance.PlayeSE((playSE >= 0) ? playSE : 2);
			return;
		}
	}
}
