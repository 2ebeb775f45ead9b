/*
 * Slides seven HUD panels between an on-screen anchored position of 0 and a stored off-screen
 * offset, using DOTween tweens that wait 0.3 s, run 0.3 s and ignore Time.timeScale. Each panel
 * has a bool holding its last requested state, and its method returns early when asked for that
 * state again, so repeated calls start no extra tween. ShowGUI brings in the top and bottom bars
 * plus one context group picked by which system root is active, and CloseGUI sends every panel
 * out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class UIMove : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; holds whichever instance woke last.
	/// </summary>
	public static UIMove instance;
	public GameObject moveTopUI;
	public GameObject moveBottomUI;
	public GameObject moveMiniMapUI;
	public GameObject moveStoryUI;
	public GameObject moveHomeListUI;
	public GameObject moveChoosePlaceUI;
	public GameObject movePlaceActorUI;
	/// <summary>
	/// Hidden anchored Y offsets; the shown position is 0. movePlaceActorPoint is an X offset
	/// instead.
	/// </summary>
	public float moveTopPoint;
	public float moveBottomPoint;
	public float moveMiniMapPoint;
	public float moveStoryPoint;
	public float moveHomeListPoint;
	public float moveChoosePlacePoint;
	public float movePlaceActorPoint;
	/// <summary>
	/// Requested state per panel, set as soon as a tween starts rather than when it finishes, so it
	/// reflects the target, not what is on screen yet.
	/// </summary>
	public bool moveTopIn;
	public bool moveBottomIn;
	public bool moveMiniMapIn;
	public bool moveStoryIn;
	public bool moveHomeListIn;
	public bool moveChoosePlaceIn;
	public bool movePlaceActorIn;

	public void CloseGUI()
	{
		TopUimove(false);
		BottomUimove(false);
		HomeListUimove(false);
		StoryUimove(false);
		MiniMapUimove(false);
		ChoosePlaceUimove(false);
		PlaceActorUimove(false);
	}

	public void ShowGUI()
	{
		TopUimove(true);
		BottomUimove(true);
		// Only one context group comes in: the home list wins over the story panel, and the world
		// map group appears only when neither root is active.
		if (HomeSystem.instance.homeSystem.activeSelf)
		{
			HomeListUimove(true);
		}
		else if (StorySystem.instance.storySystem.activeSelf)
		{
			StoryUimove(true);
		}
		else
		{
			// Activating the holder first lets the activeInHierarchy check in PlaceActorUimove
			// enable the actor panel.
			WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(true);
			MiniMapUimove(true);
			if (WorldMapSystem.instance.showChoosePlaceButton)
			{
				ChoosePlaceUimove(true);
			}
			// The !movePlaceActorIn test also skips the SetActive refresh at the top of
			// PlaceActorUimove when the panel is already in.
			if (DateFile.instance.HaveActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId, true, true, true, true).Count > 0 && !movePlaceActorIn)
			{
				PlaceActorUimove(true);
			}
		}
	}

	/// <summary>
	/// In: anchored Y tweens to 0 with OutBack, overshooting slightly; out: it tweens linearly to
	/// moveTopPoint. The sibling methods below share this shape.
	/// </summary>
	public void TopUimove(bool inTo)
	{
		if (moveTopIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			moveTopUI.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			moveTopIn = true;
		}
		else
		{
			moveTopUI.GetComponent<RectTransform>().DOAnchorPosY(moveTopPoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			moveTopIn = false;
		}
	}

	public void BottomUimove(bool inTo)
	{
		if (moveBottomIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			// Runs only on an actual slide-in, because the early return skips it when the bar is
			// already in.
			DateFile.instance.UpdateHomeMapShow();
			moveBottomUI.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			moveBottomIn = true;
		}
		else
		{
			moveBottomUI.GetComponent<RectTransform>().DOAnchorPosY(moveBottomPoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			moveBottomIn = false;
		}
	}

	public void MiniMapUimove(bool inTo = true)
	{
		if (moveMiniMapIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			moveMiniMapUI.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			moveMiniMapIn = true;
		}
		else
		{
			moveMiniMapUI.GetComponent<RectTransform>().DOAnchorPosY(moveMiniMapPoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			moveMiniMapIn = false;
		}
	}

	public void StoryUimove(bool inTo = true)
	{
		if (moveStoryIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			moveStoryUI.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			moveStoryIn = true;
		}
		else
		{
			moveStoryUI.GetComponent<RectTransform>().DOAnchorPosY(moveStoryPoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			moveStoryIn = false;
		}
	}

	public void HomeListUimove(bool inTo)
	{
		if (moveHomeListIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			moveHomeListUI.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			moveHomeListIn = true;
		}
		else
		{
			moveHomeListUI.GetComponent<RectTransform>().DOAnchorPosY(moveHomeListPoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			moveHomeListIn = false;
		}
	}

	public void ChoosePlaceUimove(bool inTo = true)
	{
		if (moveChoosePlaceIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			moveChoosePlaceUI.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			moveChoosePlaceIn = true;
		}
		else
		{
			// Hiding this panel also closes the world map work window if it is showing.
			if (WorldMapSystem.instance.workWindowIsShow)
			{
				WorldMapSystem.instance.CloseWorkWindow(true);
			}
			moveChoosePlaceUI.GetComponent<RectTransform>().DOAnchorPosY(moveChoosePlacePoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			moveChoosePlaceIn = false;
		}
	}

	public void PlaceActorUimove(bool inTo = true)
	{
		// Runs before the early return, so even a no-op call syncs the panel's active state to the
		// world map holder; while that holder is inactive the panel stays disabled whatever
		// movePlaceActorIn says.
		movePlaceActorUI.gameObject.SetActive(WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeInHierarchy);
		if (movePlaceActorIn == inTo)
		{
			return;
		}
		if (inTo)
		{
			movePlaceActorUI.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.OutBack);
			movePlaceActorIn = true;
		}
		else
		{
			// The hide position comes from movePlaceActorPoint on the X axis.
			movePlaceActorUI.GetComponent<RectTransform>().DOAnchorPosX(movePlaceActorPoint, 0.3f).SetUpdate(isIndependentUpdate: true)
				.SetDelay(0.3f)
				.SetEase(Ease.Linear);
			movePlaceActorIn = false;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// movePlaceActorIn is not reset here and keeps its serialized value.
		moveTopIn = false;
		moveBottomIn = false;
		moveMiniMapIn = false;
		moveStoryIn = false;
		moveHomeListIn = false;
		moveChoosePlaceIn = false;
		TopUimove(inTo: true);
		BottomUimove(inTo: true);
		MiniMapUimove(inTo: true);
	}
}
