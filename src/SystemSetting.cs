/*
 * Runs the settings window. Start fills the resolution dropdown with wide screen modes, loads
 * stored values from DateFile.instance into every toggle, slider and label, hooks the resolution
 * and full-screen controls, then hides the window. The public handlers are UI callbacks that pass
 * each change to DateFile.instance and refresh the matching volume label. Closing the window saves
 * the settings through SaveDateFile.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SystemSetting : MonoBehaviour
{
    public static SystemSetting instance;

    public GameObject SystemSettingWindow;

    public Text[] windowText;

    public Dropdown setResolution;

    public Toggle setFullScreen;

    public GameObject exitButton;

    public Slider BGMVolumeSlider;

    public Slider SEVolumeSlider;

    public Toggle BGMOffToggle;

    public Toggle SEOffToggle;

    public Text BGMVolumeText;

    public Text SEVolumeText;
    
    public Toggle DamageValueToggle;

    public Toggle DamagePartToggle;
    
    public Toggle ShowTaiwuToggle;

    public Toggle HeidTaiwuToggle;
    
    public Toggle[] itemSortToggle;

    private Resolution[] resolutions;

    public void ShowSystemSettingWindow(bool showExit)
    {
        exitButton.SetActive(showExit);
        SystemSettingWindow.SetActive(true);
    }

    public void CloseSettingWindow()
    {
        SystemSettingWindow.SetActive(false);
        SaveDateFile.instance.SaveSystemSetting();
    }

    public void BackToStartMenu()
    {
        CloseSettingWindow();
        YesOrNoWindow.instance.SetYesOrNoWindow(306, DateFile.instance.massageDate[701][0], DateFile.instance.massageDate[701][2], false, true);
    }

    public void SetBGMVolume()
    {
        DateFile.instance.SetBGMVolume(BGMVolumeSlider.value);
        UpdateBGMVolumeText();
    }

    public void SetSEVolume()
    {
        DateFile.instance.SetSEVolume(SEVolumeSlider.value);
        UpdateSEVolumeText();
    }

    public void SetBGMOff()
    {
        DateFile.instance.SetBGMOff(BGMOffToggle.isOn);
        // A muted channel locks its slider, and UpdateBGMVolumeText then shows 0% whatever volume
        // is stored.
        BGMVolumeSlider.interactable = !DateFile.instance.BGMOff;
        UpdateBGMVolumeText();
    }

    public void SetSEOff()
    {
        DateFile.instance.SetSEOff(SEOffToggle.isOn);
        SEVolumeSlider.interactable = !DateFile.instance.SEOff;
        UpdateSEVolumeText();
    }

    public void SetFullScreen()
    {
        DateFile.instance.SetFullScreen(setFullScreen.isOn);
    }

    private void UpdateBGMVolumeText()
    {
        // Convert.ToInt32 rounds to the nearest whole number, so a stored volume of 0.456 reads as
        // 46%.
        BGMVolumeText.text = DateFile.instance.BGMOff ? "0%" : Convert.ToInt32(DateFile.instance.BGMVolume * 100) + "%";
    }

    private void UpdateSEVolumeText()
    {
        SEVolumeText.text = DateFile.instance.SEOff ? "0%" : Convert.ToInt32(DateFile.instance.SEVolume * 100) + "%";
    }


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        resolutions = Screen.resolutions;
        setResolution.ClearOptions();
        DateFile.instance.gameResolutions = new List<Resolution>();
        for (var a = 0; a < resolutions.Length; a++)
        {
            var t = resolutions[a].width;
            var h = resolutions[a].height;
            // This integer aspect test keeps only modes wider than 16:10. 1920×1080 gives 192000 /
            // 1080 = 177 and is kept, 1280×800 gives exactly 160 and is dropped, and 1024×768
            // gives 133 and is dropped.
            if (t * 100 / h > 160)
            {
                
                // The list and the dropdown options are appended in the same branch, so option i
                // describes gameResolutions[i]. The index that SetScreenResolution receives
                // depends on this.
                DateFile.instance.gameResolutions.Add(resolutions[a]);

                setResolution.options.Add(new Dropdown.OptionData()
                {
                    text = string.Format("{0} × {1}", t, h)
                });
            }
        }
        setResolution.onValueChanged.AddListener(DateFile.instance.SetScreenResolution);
        // The caption is written straight from the stored size instead of selecting an option, so
        // the dropdown value stays the same and its listener does not fire.
        setResolution.captionText.text = string.Format("{0} × {1}", DateFile.instance.screenWidth, DateFile.instance.screenheight);
        // isOn is set before the listener is added, so restoring the stored flag does not call
        // SetFullScreen.
        setFullScreen.isOn = DateFile.instance.fullScreen;
        setFullScreen.onValueChanged.AddListener(DateFile.instance.SetFullScreen);
        if (DateFile.instance.showDamage)
        {
            DamagePartToggle.isOn = false;
            DamageValueToggle.isOn = true;
        }
        else
        {
            DamageValueToggle.isOn = false;
            DamagePartToggle.isOn = true;
        }

        if (DateFile.instance.showTaiwuName)
        {
            HeidTaiwuToggle.isOn = false;
            ShowTaiwuToggle.isOn = true;
        }
        else
        {
            ShowTaiwuToggle.isOn = false;
            HeidTaiwuToggle.isOn = true;
        }
        // dontChangeSort stays raised while toggle i is switched on whenever itemSortLists
        // contains i. It is lowered only after one UpdateItemSort call.
        DateFile.instance.dontChangeSort = true;
        for (int i = 0; i < itemSortToggle.Length; i++)
        {
            itemSortToggle[i].isOn = DateFile.instance.itemSortLists.Contains(i);
        }
        DateFile.instance.UpdateItemSort();
        DateFile.instance.dontChangeSort = false;
        // Sliders hold the stored volume times 10 while the labels show it times 100. A volume of
        // 0.5 puts the slider at 5 and the label at 50%.
        BGMVolumeSlider.value = DateFile.instance.BGMVolume * 10;
        SEVolumeSlider.value = DateFile.instance.SEVolume * 10;
        BGMOffToggle.isOn = DateFile.instance.BGMOff;
        SEOffToggle.isOn = DateFile.instance.SEOff;
        BGMVolumeSlider.interactable = !DateFile.instance.BGMOff;
        SEVolumeSlider.interactable = !DateFile.instance.SEOff;
        UpdateBGMVolumeText();
        UpdateSEVolumeText();
        SystemSettingWindow.transform.localPosition = new Vector3(0, 0);
        SystemSettingWindow.SetActive(false);
        for (int i = 0; i < windowText.Length; i++)
        {
            // The entry is split on '|' and piece i labels windowText[i], so it needs at least as
            // many pieces as there are labels.
            windowText[i].text = DateFile.instance.massageDate[14][2].Split('|')[i];
        }
    }
}
