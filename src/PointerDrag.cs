/*
 * Calls DateFile.instance.PlayeSE with index 1 whenever a drag on this object ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerDrag : MonoBehaviour, IEndDragHandler, IEventSystemHandler
{
	public void OnEndDrag(PointerEventData eventData)
	{
		DateFile.instance.PlayeSE(1);
	}
}
