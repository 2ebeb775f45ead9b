using System;
using UnityEngine;
using UnityEngine.UI;

public class MoveToNewMap : MonoBehaviour
{
	/// <summary>
	/// The object name is read as "x,worldId,partId" (the locals below are named one level
	/// down); the region's station place (baseWorldDate slot 1) is the target.
	/// </summary>
	public void moveToNewMapButton()
	{
		int partId = int.Parse(base.name.Split(new char[]
		{
			','
		})[1]);
		int placeId = int.Parse(base.name.Split(new char[]
		{
			','
		})[2]);
		int idleTime = DateFile.instance.baseWorldDate[partId][placeId][1];
		WorldMapSystem.instance.MoveToMap(partId, placeId, idleTime, false, true, true, 0);
	}
}
