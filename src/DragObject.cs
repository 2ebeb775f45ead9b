using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The drag side of DropObject: an icon that can be dragged onto the drop targets whose
/// dropDesImage is listed in dragDes. While it is dragged it is eventData.pointerDrag, which is
/// how DropObject finds it. An icon with no target cannot be dragged.
/// </summary>
public class DragObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IEventSystemHandler
{
	public List<Image> dragDes = new List<Image>();

	public int dragObjectTyp;

	private Vector3 startPosition;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (this.dragDes.Count == 0)
		{
			eventData.pointerDrag = null;
			return;
		}
		this.startPosition = base.transform.localPosition;
	}

	public void OnDrag(PointerEventData eventData)
	{
		base.transform.position = new Vector3(eventData.position.x, eventData.position.y, base.transform.position.z);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		base.transform.localPosition = this.startPosition;
	}
}
