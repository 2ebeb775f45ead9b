/*
 * Shows one gang's martial-art panel. The three public openers each raise the window behind a
 * shared mask and pass a gang id and standing value to SetGangGongFa. The id comes from the
 * selected map place, the new character's birthplace, or the mini map world index. SetGangGongFa
 * clears old rows, records the id, fills the header, then spawns one SetGongFaTree row per listed
 * id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GongFaTreeWindow : MonoBehaviour
{
    public GameObject gongFaTreeWindow;

    public GameObject gongFaList;

    public Transform gongFaListHolder;

    public Image gangPlaceImage;

    public Text gangNameText;

    public Text gangMassageText;

    public Text gangVluaeText;

    public Text gangPowerNameText;

    public Image gangPowerIcon;

    public Image gangValueLevelBar;

    public RectTransform gangVluaeBack;

    /// <summary>
    /// Static, so the last gang shown stays readable by other code after the window closes;
    /// overwritten on every SetGangGongFa call.
    /// </summary>
    public static int showGangId = 0;

    public void ShowGongFaTreeWindow()
    {
        TipsWindow.instance.showTipsTime = -100;
        WorldMapSystem.instance.CloseWorkWindow(true);
        YesOrNoWindow.instance.ShwoWindowMask(gongFaTreeWindow.transform, true, 0.75f, 0.2f, false);
        gongFaTreeWindow.SetActive(true);
        // The selected place's map data field 94 is parsed as the gang id, so it must hold an
        // integer string.
        int num = int.Parse(DateFile.instance.GetNewMapDate(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId, 94));
        SetGangGongFa(num, DateFile.instance.GetGangPartValue(num));
    }

    public void NewGameGongFaTreeWindow()
    {
        YesOrNoWindow.instance.ShwoWindowMask(gongFaTreeWindow.transform, true, 0.75f, 0.2f, false);
        gongFaTreeWindow.SetActive(true);
        // A new game passes standing 0, so the text reads 0.0% and the bar stays empty.
        SetGangGongFa(DateFile.instance.newActorBirthPlaceId, 0);
    }

    public void MapGongFaTreeWindow()
    {
        YesOrNoWindow.instance.ShwoWindowMask(gongFaTreeWindow.transform, true, 0.75f, 0.2f, false);
        gongFaTreeWindow.SetActive(true);
        // The gang id is taken as the mini map world index plus one.
        int num = WorldMapSystem.instance.miniShowWorldId + 1;
        SetGangGongFa(num, DateFile.instance.GetGangPartValue(num));
    }

    public void CloseGongFaTreeWindow()
    {
        gongFaTreeWindow.SetActive(false);
        YesOrNoWindow.instance.ShwoWindowMask(gongFaTreeWindow.transform, false, 0.75f, 0.2f, false);
    }

    private void SetGangGongFa(int gangId, int gangValue)
    {
        RemoveAllGongFa();
        showGangId = gangId;
        gangPowerNameText.text = DateFile.instance.readBookDate[showGangId + 1000][0];
        // The sprite array is zero-based while gang ids start at one here, so gang 1 uses the
        // first icon.
        gangPowerIcon.sprite = GetSprites.instance.gangPowerIcon[showGangId - 1];
        // Place rows for gangs sit at gangId + 100 in placeWorldDate.
        int num = gangId + 100;
        gangPlaceImage.sprite = GetSprites.instance.placeBack[int.Parse(DateFile.instance.placeWorldDate[num][83])][0];
        gangNameText.text = DateFile.instance.placeWorldDate[num][0];
        gangMassageText.text = DateFile.instance.placeWorldDate[num][99];
        // Standing is out of 1000 and shown as a percent with one decimal: 600 gives 60.0%.
        gangVluaeText.text = (gangValue * 100 / 1000f).ToString("f1") + "%";
        // The bar fills only above 200 and is full at 1000: 600 gives (600 - 200) / 800 = 0.5, so
        // the marker below moves to x = 1328 × 0.5 = 664.
        gangValueLevelBar.fillAmount = Mathf.Clamp((gangValue - 200) / 800f, 0f, 1f);
        gangVluaeBack.localPosition = new Vector3(1328f * gangValueLevelBar.fillAmount, 25f, 0f);

        // Preset field 9 holds '|'-separated skill ids; each must parse as an int or int.Parse
        // throws mid-loop.
        string[] array = DateFile.instance.presetGangDate[gangId][9].Split('|');
        foreach (string s in array)
        {
            int num2 = int.Parse(s);
            GameObject gameObject = Instantiate(gongFaList, Vector3.zero, Quaternion.identity);
            gameObject.transform.SetParent(gongFaListHolder, false);
            gameObject.GetComponent<SetGongFaTree>().SetGongFaIcon(num2, gangId, gangValue);
        }
    }


    private void RemoveAllGongFa()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop and every existing row is visited.
        for (int i = 0; i < gongFaListHolder.childCount; i++)
        {
            Destroy(gongFaListHolder.GetChild(i).gameObject);
        }
    }

    private void Start()
    {
        gongFaTreeWindow.SetActive(false);
        gongFaTreeWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
    }
}
