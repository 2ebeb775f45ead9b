using System;
using UnityEngine;
using UnityEngine.UI;

public class MoveToNewMap : MonoBehaviour
{
	/// <summary>
	/// The object name is read as "x,partId,placeId". Field 1 of the place data is passed as the
	/// travel time.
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
