/*
 * Animates a UI element on hover: on enter it can slide to a set local position, move to the top
 * of the draw order and scale up; on exit it slides back, restores its sibling slot and rescales.
 * Both handlers also notify WindowManage.instance, passing this object on enter and null on exit.
 * Tweens use SetUpdate(true), so they run even while Time.timeScale is zero.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerEnter : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	public void OnPointerEnter(PointerEventData date)
	{
		if (this.move)
		{
			if (this.moveSize != 0)
			{
				if (this.moveX)
				{
					base.transform.DOLocalMoveX((float)this.moveSize, 0.1f, false).SetUpdate(true);
				}
				else
				{
					base.transform.DOLocalMoveY((float)this.moveSize, 0.1f, false).SetUpdate(true);
				}
			}
			// A sibling index of childCount puts this element last among its siblings, so it draws
			// above them until OnPointerExit puts it back at the index saved in Start.
			base.transform.SetSiblingIndex(base.transform.parent.childCount);
		}
		// A changeSize of zero skips scaling entirely, and restSize works the same way on exit.
		if (Math.Abs(this.changeSize) > 0f)
		{
			// A mirror flag negates that axis, e.g. changeSize 1.2 with xMirror gives a scale of
			// (-1.2, 1.2, 1), so flipped art stays flipped.
			base.transform.DOScale(new Vector3(this.changeSize * ((!this.xMirror) ? 1 : -1), this.changeSize * ((!this.yMirror) ? 1 : -1), 1f), 0.1f).SetUpdate(true);
		}
		WindowManage.instance.WindowSwitch(true, base.gameObject);
	}

	public void OnPointerExit(PointerEventData date)
	{
		if (this.move)
		{
			if (this.moveSize != 0)
			{
				if (this.moveX)
				{
					base.transform.DOLocalMoveX((float)this.restMoveSize, 0.2f, false).SetEase(Ease.Linear).SetUpdate(true);
				}
				else
				{
					base.transform.DOLocalMoveY((float)this.restMoveSize, 0.2f, false).SetEase(Ease.Linear).SetUpdate(true);
				}
			}
			base.transform.SetSiblingIndex(this.index);
		}
		if (Math.Abs(this.restSize) > 0f)
		{
			base.transform.DOScale(new Vector3(this.restSize * ((!this.xMirror) ? 1 : -1), this.restSize * ((!this.yMirror) ? 1 : -1), 1f), 0.2f).SetEase(Ease.Linear).SetUpdate(true);
		}
		WindowManage.instance.WindowSwitch(false, null);
	}

	private void Start()
	{
		// The index is taken once, so later sibling reordering is not reflected when exit restores
		// it.
		this.index = base.transform.GetSiblingIndex();
	}

	public float changeSize;

	public float restSize;

	public bool xMirror;

	public bool yMirror;

	public bool move;

	public bool moveX;

	public int moveSize;

	public int restMoveSize;

	private int index;
}
