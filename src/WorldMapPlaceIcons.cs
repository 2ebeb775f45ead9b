using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The place icons in the world map's lower-right corner: one per place where manpower works
/// (DateFile.manpowerUseList), named "WorkIcon,part,place", whose click calls
/// WorldMapSystem.IconRemoveWorking; and one per story of the hero's region (DateFile.worldMapState),
/// named "StoryIcon,part,place", whose click calls WorldMapSystem.IconOpenToStory. Each icon shows
/// its place's name; the icons are made again whenever the set of places changes.
/// </summary>
public class WorldMapPlaceIcons : MonoBehaviour
{
	public Transform workIconHolder;

	public Transform storyIconHolder;

	public GameObject placeIcon;

	private string drawnWork = "";

	private string drawnStory = "";

	private void Update()
	{
		if (DateFile.instance == null || WorldMapSystem.instance == null)
		{
			return;
		}
		List<int[]> works = new List<int[]>();
		foreach (int partId in DateFile.instance.manpowerUseList.Keys)
		{
			foreach (int placeId in DateFile.instance.manpowerUseList[partId].Keys)
			{
				works.Add(new int[] { partId, placeId });
			}
		}
		List<int[]> stories = new List<int[]>();
		int mianPartId = DateFile.instance.mianPartId;
		if (DateFile.instance.worldMapState.ContainsKey(mianPartId))
		{
			foreach (int placeId in DateFile.instance.worldMapState[mianPartId].Keys)
			{
				if (DateFile.instance.HaveStory(mianPartId, placeId))
				{
					stories.Add(new int[] { mianPartId, placeId });
				}
			}
		}
		this.drawnWork = this.UpdateIcons(this.workIconHolder, "WorkIcon", works, this.drawnWork, WorldMapSystem.instance.IconRemoveWorking);
		this.drawnStory = this.UpdateIcons(this.storyIconHolder, "StoryIcon", stories, this.drawnStory, WorldMapSystem.instance.IconOpenToStory);
	}

	/// <summary>Makes the holder's icons again when the places differ from those drawn; returns the places drawn.</summary>
	private string UpdateIcons(Transform holder, string kind, List<int[]> places, string drawn, Action<int, int> click)
	{
		string names = "";
		foreach (int[] place in places)
		{
			names += kind + "," + place[0] + "," + place[1] + "|";
		}
		if (names == drawn)
		{
			return drawn;
		}
		for (int i = 0; i < holder.childCount; i++)
		{
			Destroy(holder.GetChild(i).gameObject);
		}
		foreach (int[] place in places)
		{
			int partId = place[0];
			int placeId = place[1];
			GameObject icon = Instantiate(this.placeIcon, Vector3.zero, Quaternion.identity);
			icon.name = kind + "," + partId + "," + placeId;
			icon.transform.SetParent(holder, false);
			icon.GetComponentInChildren<Text>().text = DateFile.instance.GetNewMapDate(partId, placeId, 98) + DateFile.instance.massageDate[11][2] + DateFile.instance.GetNewMapDate(partId, placeId, 0);
			icon.GetComponent<Button>().onClick.AddListener(() => click(partId, placeId));
		}
		return names;
	}
}
