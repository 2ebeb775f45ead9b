/*
 * Keeps this AudioSource's volume in step with the sound effect setting, using 0 while SEOff is
 * set. Start applies the setting once. Update compares it with the cached baseVolume and reapplies
 * it only when it has changed, skipping frames where DateFile.instance is null.
 */
using System;
using UnityEngine;

public class SetSEVolume : MonoBehaviour
{
	private float baseVolume = 0f;
	private void Start()
	{
		this.baseVolume = (DateFile.instance.SEOff ? 0f : DateFile.instance.SEVolume);
		base.GetComponent<AudioSource>().volume = this.baseVolume;
	}
	private void Update()
	{
		if (DateFile.instance == null)
		{
			return;
		}
		if (System.Math.Abs(this.baseVolume - (DateFile.instance.SEOff ? 0f : DateFile.instance.SEVolume)) > 0f)
		{
			this.baseVolume = (DateFile.instance.SEOff ? 0f : DateFile.instance.SEVolume);
			base.GetComponent<AudioSource>().volume = this.baseVolume;
		}
	}
}
