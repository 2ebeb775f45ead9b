/*
 * Passes the number after the first comma in this object's name to BattleSystem.SetUseGongFa.
 */
using System;
using UnityEngine;


public class UseGongFa : MonoBehaviour
{
	public void SetUseGongFa()
	{
		BattleSystem.instance.SetUseGongFa(true, int.Parse(name.Split(',')[1]));
	}
}
