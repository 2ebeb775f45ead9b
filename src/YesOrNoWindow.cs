/*
 * Runs a shared dimming backdrop for stacked UI windows and one slide-in confirmation dialog.
 * ShwoWindowMask keeps a list of windows that want the main backdrop, fades it in, places it just
 * beneath the most recently added window, and fades it out once the list is empty. A separate item
 * backdrop is handled without the list. SetYesOrNoWindow fills in the dialog text and calls
 * ShowYesOrNoWindow, which opens the backdrop and slides the panel to x 0, or slides it to -1440
 * and then releases the backdrop. SetUpdate(true) makes every tween ignore Time.timeScale.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class YesOrNoWindow : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach it only after this object has woken.
    /// </summary>
    public static YesOrNoWindow instance;

    /// <summary>
    /// The list is in the order windows first requested the mask, and adding a window twice is
    /// skipped.
    /// </summary>
    public List<Transform> onMaskWindow;
    public GameObject windowMask;
    public GameObject getItemWindowMask;
    public RectTransform yesOrNoWindow;
    public Text yesOrNoTitle;
    public Text yesOrNoMassage;
    public Button yes;
    public Button no;

    public float windowMaskCloseTime = 0.2f;

    /// <summary>
    /// Becomes true when opening starts and false only when the close slide finishes.
    /// </summary>
    public bool yesOrNoIsShow = false;

    public bool MaskShow()
    {
        return windowMask.activeSelf || (getItemWindowMask != null && getItemWindowMask.activeSelf);
    }

    public void ShwoWindowMask(Transform window, bool on, float fabe = 0.75f , float showTime = 0.2f, bool getItemMask = false)
    {
        if(getItemMask)
        {
            if (on)
            {
                getItemWindowMask.SetActive(true);
                // DOKill stops a running fade-out, so its OnComplete cannot deactivate the mask
                // just reopened.
                getItemWindowMask.GetComponent<Image>().DOKill();
                getItemWindowMask.GetComponent<Image>().DOFade(fabe, showTime).SetUpdate(true);
            }
            else
            {
                // The item backdrop stays up while the item window is still active.
                if(GetItemWindow.instance.getItemWindow.activeSelf)
                {
                    return;
                }
                getItemWindowMask.GetComponent<Image>().DOFade(0, showTime).SetUpdate(true).OnComplete(() => {
                    getItemWindowMask.SetActive(false);
                });
            }
        }
        else
        {
            if (on)
            {
                if (!onMaskWindow.Contains(window))
                {
                    onMaskWindow.Add(window);
                }
            }
            else
            {
                // Removing a window that is not listed changes nothing, but the count check below
                // still runs.
                onMaskWindow.Remove(window);
            }

            if (onMaskWindow.Count > 0)
            {
                if (on)
                {
                    windowMask.SetActive(true);
                    windowMask.GetComponent<Image>().DOKill();
                    windowMask.GetComponent<Image>().DOFade(fabe, showTime).SetUpdate(true);
                }
                // For example, with the mask at index 2 and the top window at 5, taking the mask
                // out shifts the window to 4, so SetSiblingIndex(4) puts the mask directly beneath
                // it.
                int index = onMaskWindow[onMaskWindow.Count - 1].GetSiblingIndex();
                if (index > windowMask.transform.GetSiblingIndex())
                {
                    index--;
                }
                windowMask.transform.SetSiblingIndex(index);
            }
            else
            {
                // The fade-out uses windowMaskCloseTime, not showTime.
                windowMask.GetComponent<Image>().DOFade(0, windowMaskCloseTime).SetUpdate(true).OnComplete(()=> {
                    windowMask.SetActive(false);
                });
            }
        }
    }

    public void SetYesOrNoWindow(int clickId , string title , string massage, bool backMask = false, bool canClose = true)
    {
        OnClick.instance.ID = clickId;
        yesOrNoTitle.text = title;
        yesOrNoMassage.text = massage;
        // A clickId of -1 always hides the no button.
        ShowYesOrNoWindow(true, backMask, clickId == -1 ? false : canClose);
    }

    static TweenCallback aor;
    bool yesOrNoBackMask = false;
    public void CloseYesOrNoWindow()
    {
        ShowYesOrNoWindow(false);
    }

    void ShowYesOrNoWindow(bool show, bool backMask = false, bool canClose = true)
    {
        // This also runs on close, where canClose defaults to true and re-enables the no button.
        no.gameObject.SetActive(canClose);
        if(show)
        {
            // A repeat show while the panel is idle is ignored, though the text was already
            // replaced. If a slide is running, it is killed before its OnComplete runs, and the
            // panel reopens.
            if(yesOrNoIsShow)
            {
                if (!DOTween.IsTweening(yesOrNoWindow))
                {
                    return;
                }
                yesOrNoWindow.DOKill();
            }
            yesOrNoIsShow = true;
            yesOrNoBackMask = backMask;
            ShwoWindowMask(yesOrNoWindow, true, 0.75f , 0.2f, backMask);
            yesOrNoWindow.gameObject.SetActive(true);
            yesOrNoWindow.DOAnchorPosX(0, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() => {
                OnClick.instance.Over = false;
            });
        }
        else
        {
            if (!yesOrNoIsShow)
                return;
            
            OnClick.instance.Over = true; 
            yesOrNoWindow.DOAnchorPosX(-1440, 0.3f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(()=> {
                yesOrNoIsShow = false;
                yesOrNoWindow.gameObject.SetActive(false);
                // Hides the backdrop that was used on show. The choice of backdrop is recorded
                // when the window is shown.
                ShwoWindowMask(yesOrNoWindow, false, 0.75f, 0.2f, yesOrNoBackMask);
            });
        }
    }

    void Start()
    {
        windowMask.SetActive(false);
    }   

    private void Awake()
    {
        instance = this;
    }
}
