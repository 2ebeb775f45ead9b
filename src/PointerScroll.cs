/*
 * Zooms a Transform with the mouse wheel while the pointer is over this element. Start builds one
 * paused, reusable scale tween on parent, and the wheel then plays it forward or backward. When
 * skillView is set, the skill-name graphics of ActorMenu or HomeSystem (chosen by homeSkillView)
 * are shown and faded in with the zoom-in, and hidden with the zoom-out. The pointer handlers only
 * set a flag that Update reads each frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerScroll : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	public void OnPointerEnter(PointerEventData date)
	{
		this.isOnPointerEnter = true;
	}

	public void OnPointerExit(PointerEventData date)
	{
		this.isOnPointerEnter = false;
	}

	private void SetTweener()
	{
		// The tween is kept alive and paused so DOPlayForward and DOPlayBackwards on parent can
		// replay it from either end any number of times.
		Tweener tweener = this.parent.DOScale(new Vector3(this.changeSize, this.changeSize, 1f), 0.3f).SetEase(Ease.Linear).SetUpdate(true);
		tweener.SetAutoKill(false);
		tweener.Pause<Tweener>();
		// Names start fully transparent so the first zoom-in can fade them in from zero.
		if (this.skillView)
		{
			Component[] componentsInChildren = ActorMenu.instance.skillNames.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					(component as Graphic).CrossFadeAlpha(0f, 0f, true);
				}
			}
		}
	}

	public void ViewInSize()
	{
		this.parent.DOPlayForward();
		if (this.skillView)
		{
			// The object is activated before fading so its graphics are live during the 0.3 second
			// fade-in.
			ActorMenu.instance.skillNames.SetActive(true);
			Component[] componentsInChildren = ActorMenu.instance.skillNames.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					(component as Graphic).CrossFadeAlpha(1f, 0.3f, true);
				}
			}
		}
	}

	public void ViewOutSize()
	{
		this.parent.DOPlayBackwards();
		if (this.skillView)
		{
			// Alpha drops to zero at once, and then the object is deactivated, so nothing is left
			// half-faded for the next zoom-in.
			Component[] componentsInChildren = ActorMenu.instance.skillNames.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					(component as Graphic).CrossFadeAlpha(0f, 0f, true);
				}
			}
			ActorMenu.instance.skillNames.SetActive(false);
		}
	}

	public void HomeSkillViewInSize()
	{
		this.parent.DOPlayForward();
		if (this.skillView)
		{
			HomeSystem.instance.skillNames.SetActive(true);
			Component[] componentsInChildren = HomeSystem.instance.skillNames.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					(component as Graphic).CrossFadeAlpha(1f, 0.3f, true);
				}
			}
		}
	}

	public void HomeSkillViewOutSize()
	{
		this.parent.DOPlayBackwards();
		if (this.skillView)
		{
			Component[] componentsInChildren = HomeSystem.instance.skillNames.GetComponentsInChildren<Component>();
			foreach (Component component in componentsInChildren)
			{
				if (component is Graphic)
				{
					(component as Graphic).CrossFadeAlpha(0f, 0f, true);
				}
			}
			HomeSystem.instance.skillNames.SetActive(false);
		}
	}

	private void Start()
	{
		this.SetTweener();
	}

	/// <summary>
	/// The direction depends on whether changeSize enlarges or shrinks. With changeSize 1.5 and
	/// scale 1, scrolling up zooms in, and at 1.5 or more, scrolling down zooms out. With
	/// changeSize 0.5 and scale 1, scrolling down plays the tween toward 0.5, and at 0.5 or less,
	/// scrolling up rewinds it.
	/// </summary>
	private void Update()
	{
		if (this.isOnPointerEnter)
		{
			if (this.changeSize > 1f)
			{
				// The scale is read mid-tween as well, so a wheel input during the animation picks
				// the branch from the current size.
				if (this.parent.localScale.x < this.changeSize)
				{
					if (Input.GetAxis("Mouse ScrollWheel") > 0f)
					{
						if (this.homeSkillView)
						{
							this.HomeSkillViewInSize();
						}
						else
						{
							this.ViewInSize();
						}
					}
				}
				else if (this.parent.localScale.x >= this.changeSize)
				{
					if (Input.GetAxis("Mouse ScrollWheel") < 0f)
					{
						if (this.homeSkillView)
						{
							this.HomeSkillViewOutSize();
						}
						else
						{
							this.ViewOutSize();
						}
					}
				}
			}
			else if (this.parent.localScale.x > this.changeSize)
			{
				if (Input.GetAxis("Mouse ScrollWheel") < 0f)
				{
					if (this.homeSkillView)
					{
						this.HomeSkillViewInSize();
					}
					else
					{
						this.ViewInSize();
					}
				}
			}
			else if (this.parent.localScale.x <= this.changeSize)
			{
				if (Input.GetAxis("Mouse ScrollWheel") > 0f)
				{
					if (this.homeSkillView)
					{
						this.HomeSkillViewOutSize();
					}
					else
					{
						this.ViewOutSize();
					}
				}
			}
		}
	}

	/// <summary>
	/// The Transform that is scaled; it also serves as the tween target that the play calls
	/// address.
	/// </summary>
	public Transform parent;

	/// <summary>
	/// The target scale for both x and y, and the threshold that Update compares against to pick a
	/// direction.
	/// </summary>
	public float changeSize;

	public bool skillView = false;

	public bool homeSkillView = false;

	private bool isOnPointerEnter = false;
}
