/*
 * Keeps the attached AudioSource's volume equal to DateFile's BGM volume, or zero while BGM is
 * off, checking every frame and writing only when the value differs.
 */
using UnityEngine;

public class SetBGMVolume : MonoBehaviour
{

    private float baseVolume = 0;

    void Start()
    {
        baseVolume = DateFile.instance.BGMOff ? 0 : DateFile.instance.BGMVolume;
        gameObject.GetComponent<AudioSource>().volume = baseVolume;
    }

    void Update()
    {
        if (DateFile.instance == null)
            return;

        if (System.Math.Abs(baseVolume - (DateFile.instance.BGMOff ? 0 : DateFile.instance.BGMVolume)) > 0)
        {
            baseVolume = DateFile.instance.BGMOff ? 0 : DateFile.instance.BGMVolume;
            gameObject.GetComponent<AudioSource>().volume = baseVolume;
        }
    }
}
