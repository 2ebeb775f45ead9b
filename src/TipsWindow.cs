/*
 * Shows short notices in a popup that scales in, stays for a countdown of frames, then scales out.
 * Each notice is built from a tipsMassageDate template and also logged. SetTips fills and sizes
 * the popup, InRead builds the text and records it, and LateUpdate hides the popup once
 * showTipsTime runs out. UpdateTipsRead, ShowTips and SetTipsPage page through the log 25 entries
 * at a time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TipsWindow : MonoBehaviour
{
    public static TipsWindow instance;

    public RectTransform tips;

    public Text tipsMassage;

    /// <summary>
    /// Holds records of the form [id, year, day, args...]. It is a separate copy of
    /// DateFile.instance.tipsTextList, so InRead adds each record to both.
    /// </summary>
    private List<string[]> newTipsDate;

    public GameObject tipsReadWindow;

    public Text tipsReadMassage;

    public Scrollbar tipsReadScrollbar;

    public Toggle showAllTipsRead;
    
    public Text pagSizeText;

    private const int maxTipsSize = 25;

    public Button tipsButton;

    public bool tipsIsShow = false;

    public int showTipsTime = 0;

    private List<string> showTips = new List<string>();
    
    private int showTipsIndex = 0;

    private void SetTipsWindow()
    {
        // One tween is reused for every notice. SetUpdate(true) runs it on unscaled time, and
        // SetAutoKill(false) keeps it alive after finishing, so LateUpdate can play it backwards
        // and SetTips can play it forwards again.
        var setTips = tips.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
        setTips.SetEase(Ease.OutBack);
        setTips.SetUpdate(true);
        setTips.SetAutoKill(false);
        setTips.Pause();
    }

    public void SetTips(int tipsId, string[] textDate, int time, float x = -755, float y = -380, int w = 450, int h = 100)
    {
        tips.sizeDelta = new Vector2(w, h);

        // While the popup is already showing, it only moves and fades in again when the requested
        // position differs.
        if (tipsIsShow)
        {
            var newPos = new Vector3(x, y, tips.transform.localPosition.z);
            if (tips.transform.localPosition != newPos)
            {
                tips.transform.localPosition = newPos;
                // Setting alpha to 0 at once and then fading to 1 over 0.2 seconds, ignoring time
                // scale, replays the fade-in on every Graphic under the popup.
                var tipsMassages = tips.GetComponentsInChildren<Component>();
                foreach (var f in tipsMassages)
                {
                    if (f is Graphic)
                    {
                        (f as Graphic).CrossFadeAlpha(0f,0f,true);
                        (f as Graphic).CrossFadeAlpha(1f, 0.2f, true);
                    }
                }
            }
        }
        else
        {
            tips.transform.localPosition = new Vector3(x, y, tips.transform.localPosition.z);
            var tipsMassages = tips.GetComponentsInChildren<Component>();
            foreach (var f in tipsMassages)
            {
                if (f is Graphic)
                {
                    (f as Graphic).CrossFadeAlpha(0f,0f,true);
                    (f as Graphic).CrossFadeAlpha(1f, 0.2f, true);
                }
            }
        }


        // When column 2 of the tip's row is 1, the text is appended as a new line and the height
        // grows. Three lines give 3 * 20 + 60 = 120, while one line gives 80 and is raised to the
        // minimum of 100.
        if (tipsId != 0 && int.Parse(DateFile.instance.tipsMassageDate[tipsId][2]) == 1)
        {
            if (tipsMassage.text == "")
            {
                tipsMassage.text = InRead(tipsId, textDate);
            }
            else
            {
                tipsMassage.text += "\n" + InRead(tipsId, textDate);
            }

            var newText = tipsMassage.text.Split('\n');

            tips.sizeDelta = new Vector2(w, Mathf.Max(newText.Length * 20 + 60, 100));
        }
        else
        {
            tipsMassage.text = InRead(tipsId, textDate);
            
        }

        // A shorter time never cuts an earlier one short: showing a tip for 60 frames while 120
        // remain keeps 120.
        if (time > showTipsTime)
        {
            showTipsTime = time;
        }

        if (!tipsIsShow)
        {
            tips.DOPlayForward();
            tipsIsShow = true;
        }
    }

    public string InRead(int tipsId, string[] textDate)
    {
        // Id 0 skips both the template and the log and returns the first argument unchanged.
        if (tipsId != 0)
        {
            var newDate = new string[textDate.Length + 3];
            newDate[0] = tipsId.ToString();
            newDate[1] = DateFile.instance.year.ToString();
            newDate[2] = DateFile.instance.GetDayTrun(0).ToString();
            for (int i = 3; i < newDate.Length; i++)
            {
                newDate[i] = textDate[i - 3];
            }

            newTipsDate.Add(newDate);
            // Tips whose column 1 is 3 enter only this session's log, not
            // DateFile.instance.tipsTextList, so Start does not copy them back in later.
            if (int.Parse(DateFile.instance.tipsMassageDate[tipsId][1]) != 3)
            {
                DateFile.instance.tipsTextList.Add(newDate);
            }
            var tipsM = DateFile.instance.tipsMassageDate[tipsId][99];

            for (int i = 0; i < textDate.Length; i++)
            {
                // Each placeholder "D" + i in column 99 is replaced by argument i.
                tipsM = tipsM.Replace("D" + i, textDate[i]);
            }
            return tipsM;
        }
        else
            return textDate[0];
    }


    /// <summary>
    /// Level 0 keeps every logged tip, and any other level keeps only tips whose column 1 equals
    /// it. Each kept tip becomes one line that joins massageDate pieces, the year, the
    /// solarTermsDate name for the stored day and the filled-in template.
    /// </summary>
    public void UpdateTipsRead(int level = 0)
    {
        showTips.Clear();
        for (var i = 0; i < newTipsDate.Count; i++)
        {
            var tipsId = Int32.Parse(newTipsDate[i][0]);
            var tipsLevel = Int32.Parse(DateFile.instance.tipsMassageDate[tipsId][1]);
            if (level == 0 || tipsLevel == level)
            {
                var tipsM = DateFile.instance.tipsMassageDate[tipsId][99];
                for (int j = 3; j < newTipsDate[i].Length; j++)
                {
                    tipsM = tipsM.Replace("D" + (j - 3), newTipsDate[i][j]);
                }

                showTips.Add(string.Format("{0} {1}{2}{3}{4} {5}{6}  </color>{7}\n",
                    DateFile.instance.massageDate[10][1].Split('|')[tipsLevel],
                    DateFile.instance.massageDate[10][0].Split('|')[0],
                    DateFile.instance.massageDate[16][1],
                    Int32.Parse(newTipsDate[i][1]),
                    DateFile.instance.massageDate[16][3],
                    DateFile.instance.solarTermsDate[Int32.Parse(newTipsDate[i][2])][0],
                    DateFile.instance.massageDate[10][0].Split('|')[1],
                    tipsM));
            }
        }

        // The log opens on the last page. 60 entries give 59 / 25 = 2, the third page holding
        // entries 50 to 59, and an empty log gives page 0.
        showTipsIndex = Mathf.Max(showTips.Count - 1, 0) / maxTipsSize;
        ShowTips(showTipsIndex);
    }

    private void ShowTips(int baseIndex)
    {
        tipsReadMassage.text = "";
        // The format string uses absolute indices into the whole showTips array. Page 1 of 30
        // entries becomes "{25}{26}{27}{28}{29}", so String.Format picks only that page's lines.
        var firstIndex = baseIndex * maxTipsSize;
        var lastIndex = Mathf.Min(showTips.Count, firstIndex + maxTipsSize);
        string s = "";
        for (var i = firstIndex; i < lastIndex; i++)
        {
            s += "{" + i + "}";
        }
        for (var i = firstIndex; i < lastIndex; i++)
        {
            tipsReadMassage.text = String.Format(s, showTips.ToArray());
        }

        // The label shows the page number out of a page count of at least 1, so 30 entries on page
        // 1 read "2 / 2".
        pagSizeText.text = String.Format("{0} / {1}", firstIndex / maxTipsSize + 1, Mathf.Max(Mathf.CeilToInt(showTips.Count / 25f), 1));
    }

    /// <summary>
    /// A negative value steps back and a positive one steps forward, wrapping at both ends. With
    /// three pages, forward from index 2 returns to 0, and a value of 0 does nothing.
    /// </summary>
    public void SetTipsPage(int value)
    {
        var lastIndex = Mathf.Max(Mathf.CeilToInt(showTips.Count / 25f), 1) - 1;
        if (value < 0)
        {
            if (showTipsIndex > 0)
            {
                showTipsIndex -= 1;
                ShowTips(showTipsIndex);
            }
            else if (showTipsIndex <= 0)
            {
                showTipsIndex = lastIndex;
                ShowTips(showTipsIndex);
            }
        }

        if (value > 0)
        {
            if (showTipsIndex < lastIndex)
            {
                showTipsIndex += 1;
                ShowTips(showTipsIndex);
            }
            else if (showTipsIndex >= lastIndex)
            {
                showTipsIndex = 0;
                ShowTips(showTipsIndex);
            }
        }
    }

    public void ShowTipsRead()
    {
        YesOrNoWindow.instance.ShwoWindowMask(tipsReadWindow.transform, true, 0.75f, 0.2f, false);
        tipsReadWindow.SetActive(true);
        UpdateTipsRead(0);
    }

    public void ColseTipsRead()
    {
        // The filter toggle is reset to on so it matches the unfiltered list that ShowTipsRead
        // builds the next time it opens.
        showAllTipsRead.isOn = true;
        tipsReadWindow.SetActive(false);
        YesOrNoWindow.instance.ShwoWindowMask(tipsReadWindow.transform, false, 0.75f, 0.2f, false);
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        newTipsDate = new List<string[]>(DateFile.instance.tipsTextList);
        tipsReadWindow.SetActive(false);
        tipsReadWindow.transform.localPosition = new Vector3(0f,60f);
        tips.transform.localPosition = new Vector3(tips.transform.localPosition.x,-360f,tips.transform.localPosition.z);
        tips.transform.localScale = new Vector3(0f, 0f, 0f);
        
        SetTipsWindow();

        tipsMassage.text = "";
        tipsButton.interactable = DateFile.instance.teachingOpening == 0;
        if (tipsReadWindow.activeInHierarchy && Input.GetMouseButtonDown(1))
        {
            ColseTipsRead();
        }
    }

    private void LateUpdate()
    {
        if (tipsIsShow)
        {
            showTipsTime--;
            // At zero the popup scales back and its graphics turn transparent at once. The text is
            // cleared, so the next SetTips starts a fresh message instead of appending.
            if (showTipsTime <= 0)
            {
                tips.DOPlayBackwards();
                var tipsMassages = tips.GetComponentsInChildren<Component>();
                foreach (var f in tipsMassages)
                {
                    if (f is Graphic)
                    {
                        (f as Graphic).CrossFadeAlpha(0f,0f,true);
                        tipsMassage.text = "";
                    }
                }

                tipsIsShow = false;
            }
        }
    }
}
