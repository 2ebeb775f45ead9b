/*
 * Keeps the on-screen mission list in step with DateFile.missionDate, which maps a mission id to
 * its runtime data; baseMissionDate holds each mission's fixed rows. AddMission, RemoveMission and
 * NewActorRemoveMission change the dictionary and then rebuild the list through
 * UpdateMissionWindow. That rebuild destroys the old rows and makes one row per mission with its
 * text and icon. LateUpdate shows the panel with a fade-in only while UIMove's moveTopIn is set
 * and at least one mission exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MissionSystem : MonoBehaviour
{
	public static MissionSystem instance;
	public RectTransform topUITransform;
	public RectTransform miniMapTransform;
	public GameObject missionBack;
	public Text missionName;
	public Transform missionHolder;
	public GameObject missionGameObject;
	private bool missionShow = false;
	/// <summary>
	/// Drops every mission whose baseMissionDate slot 3 is 1. The keys are copied first because the
	/// dictionary can't be changed while it is being enumerated.
	/// </summary>
	public void NewActorRemoveMission()
	{
		List<int> missionIds = new List<int>(DateFile.instance.missionDate.Keys);
		for (int i = 0; i < missionIds.Count; i++)
		{
			int key = missionIds[i];
			if (int.Parse(DateFile.instance.baseMissionDate[key][3]) == 1)
			{
				DateFile.instance.missionDate.Remove(key);
			}
		}
		this.UpdateMissionWindow();
	}
	public void AddMission(int missionId, int[] missionDate = null)
	{
		// Adding an id that already exists is ignored, and the first data is kept. The array is
		// cloned so later changes by the caller don't reach the stored mission; null is stored as
		// null.
		if (DateFile.instance.missionDate.ContainsKey(missionId))
		{
			return;
		}
		DateFile.instance.missionDate.Add(missionId, (missionDate == null) ? null : ((int[])missionDate.Clone()));
		this.UpdateMissionWindow();
	}
	public void RemoveMission(int missionId)
	{
		DateFile.instance.missionDate.Remove(missionId);
		this.UpdateMissionWindow();
	}
	private void UpdateMissionWindow()
	{
		this.RemoveMission();
		List<int> missionIds = new List<int>(DateFile.instance.missionDate.Keys);
		for (int i = 0; i < missionIds.Count; i++)
		{
			int missionId = missionIds[i];
			int iconTyp = int.Parse(DateFile.instance.baseMissionDate[missionId][1]);
			GameObject missionText = UnityEngine.Object.Instantiate<GameObject>(this.missionGameObject, Vector3.zero, Quaternion.identity);
			missionText.name = "MissionText," + missionId;
			missionText.transform.SetParent(this.missionHolder, false);
			missionText.GetComponent<Text>().text = this.ShowMissionText(missionId);
			// The row prefab holds icons named MissionIcon plus a number, and baseMissionDate slot
			// 1 picks which one to show.
			missionText.transform.Find("MissionIcon" + iconTyp).gameObject.SetActive(true);
		}
	}
	private void RemoveMission()
	{
		// Object.Destroy takes effect at the end of the frame, so childCount and the indices stay
		// stable through this loop.
		for (int i = 0; i < this.missionHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.missionHolder.GetChild(i).gameObject);
		}
	}
	private void ShowMissionWindow(bool show)
	{
		Component[] componentsInChildren = this.missionBack.GetComponentsInChildren<Component>();
		if (show)
		{
			this.missionBack.SetActive(true);
			foreach (Component component in componentsInChildren)
			{
				Graphic graphic = component as Graphic;
				if (graphic != null)
				{
					// On every Graphic in the panel, alpha is set to 0 at once and then faded to 1
					// over half a second.
					graphic.CrossFadeAlpha(0f, 0f, false);
					graphic.CrossFadeAlpha(1f, 0.5f, false);
				}
			}
			return;
		}
		this.missionBack.SetActive(false);
	}
	private void Awake()
	{
		MissionSystem.instance = this;
	}
	private void Start()
	{
		this.missionName.text = DateFile.instance.massageDate[3][3];
		this.missionBack.SetActive(false);
		this.UpdateMissionWindow();
	}
	private void LateUpdate()
	{
		bool showMission = UIMove.instance.moveTopIn && DateFile.instance.missionDate.Count > 0;
		// The panel is toggled only when the wanted state changes, so the fade-in doesn't restart
		// each frame.
		if (this.missionShow != showMission)
		{
			this.missionShow = showMission;
			this.ShowMissionWindow(showMission);
		}
		if (showMission)
		{
			this.UpdateMission();
		}
	}
	private void UpdateMission()
	{
		if (!WorldMapSystem.instance.worldMapSystemHolder.gameObject.activeInHierarchy)
		{
			return;
		}
		List<int> finishedMissions = new List<int>();
		if (finishedMissions.Count > 0)
		{
			for (int j = 0; j < finishedMissions.Count; j++)
			{
				this.RemoveMission(finishedMissions[j]);
			}
		}
	}
	private string ShowMissionText(int missionId)
	{
		// Slot 99 is the template and slot 98 its kind. Kind 1 replaces D0 with the name of actor
		// data[0] and D1 with value 1001 of gang group data[1]. Kind 2 replaces both with actor
		// names, and any other kind returns the template as it is.
		string text = DateFile.instance.baseMissionDate[missionId][99];
		int textTyp = int.Parse(DateFile.instance.baseMissionDate[missionId][98]);
		if (textTyp != 1)
		{
			if (textTyp == 2)
			{
				text = DateFile.instance.baseMissionDate[missionId][99].Replace("D0", DateFile.instance.GetActorName(DateFile.instance.missionDate[missionId][0], false, false)).Replace("D1", DateFile.instance.GetActorName(DateFile.instance.missionDate[missionId][1], false, false));
			}
		}
		else
		{
			text = DateFile.instance.baseMissionDate[missionId][99].Replace("D0", DateFile.instance.GetActorName(DateFile.instance.missionDate[missionId][0], false, false)).Replace("D1", DateFile.instance.presetGangGroupDateValue[DateFile.instance.missionDate[missionId][1]][1001]);
		}
		return text;
	}
}
