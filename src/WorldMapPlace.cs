using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One cell of the region map. WorldMapSystem names it "WorldMapPlace,world,part,place" and binds
/// it to a place with Initialize; the cell draws the place picture and a count of the people there,
/// and a click on it selects the place.
/// </summary>
public class WorldMapPlace : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	/// <summary>
	/// The cell picture. The player icon, the selection marker and the path markers are parented to it.
	/// </summary>
	public Image placeImage;

	public Text placeNameText;

	public GameObject placeActorIcon;

	public Text placeActorText;

	public int placeId;

	private int drawnShow;

	private readonly Color hideColor = new Color(0.2f, 0.2f, 0.2f, 1f);

	private readonly Color badColor = new Color(0.6f, 0.6f, 0.6f, 1f);

	public void Initialize(int placeId)
	{
		this.placeId = placeId;
		this.UpdatePlaceImage();
		this.UpdatePlaceActors();
	}

	/// <summary>
	/// Picture from the place's column 83; dark while the place is not shown, grey while it is bad.
	/// </summary>
	public void UpdatePlaceImage()
	{
		int partId = this.GetPartId();
		this.drawnShow = DateFile.instance.HaveShow(partId, this.placeId);
		bool show = this.drawnShow > 0;
		this.placeImage.sprite = GetSprites.instance.placeBack[int.Parse(DateFile.instance.GetNewMapDate(partId, this.placeId, 83))][0];
		this.placeImage.color = (!show) ? this.hideColor : (DateFile.instance.PlaceIsBad(partId, this.placeId) ? this.badColor : Color.white);
		this.placeNameText.text = (!show) ? "" : DateFile.instance.GetNewMapDate(partId, this.placeId, 0);
	}

	/// <summary>
	/// Shows how many people are at the place; nothing while the place is not shown.
	/// </summary>
	public void UpdatePlaceActors()
	{
		int partId = this.GetPartId();
		int count = (DateFile.instance.HaveShow(partId, this.placeId) > 0) ? DateFile.instance.HaveActor(partId, this.placeId, true, true, true, true).Count : 0;
		this.placeActorIcon.SetActive(count > 0);
		this.placeActorText.text = (count > 0) ? count.ToString() : "";
	}

	/// <summary>
	/// A place shown or hidden since it was drawn (the hero's arrival reveals it and its
	/// neighbours) is drawn again; not while the world is being cleared for another scene.
	/// </summary>
	private void LateUpdate()
	{
		if (base.name.Split(',').Length == 4 && DateFile.instance.newWorldDate.ContainsKey(this.GetPartId()) && DateFile.instance.HaveShow(this.GetPartId(), this.placeId) != this.drawnShow)
		{
			this.UpdatePlaceImage();
			this.UpdatePlaceActors();
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		string[] names = base.name.Split(',');
		WorldMapSystem.instance.ShowChoosePlaceMenu(int.Parse(names[1]), int.Parse(names[2]), this.placeId, this.placeImage.transform);
	}

	private int GetPartId()
	{
		return int.Parse(base.name.Split(',')[2]);
	}
}
