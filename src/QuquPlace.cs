/*
 * Plays one cricket's call: a sound on a shared AudioSource, a pulse image that grows, fades and
 * is destroyed, and a shake of the place image that is reset afterward. UpdateBattleQuquCall is a
 * one-shot driven by QuquBox using item fields. UpdateCricketCall is called repeatedly and keeps a
 * per-cricket activity state in GetQuquWindow.instance.cricketDate[id], reading and writing
 * columns 3 to 8 on each call. SetQuquCallVolume, SetQuquCallImage and CallvolumeRest are the
 * shared sound and visual steps, and CallvolumeRest kills earlier volume tweens so fades do not
 * overlap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class QuquPlace : MonoBehaviour {

    public GameObject ququCallImage;
    public Image placeImage;
    public AudioSource ququCall;

    /// <summary>
    /// Used as a 40-tick extra wait at high activity, as a 40% chance and as the lower end of the
    /// re-arm wait range.
    /// </summary>
    private const int minCallSpeed = 40;
    private const int maxCallSpeed = 60;
    /// <summary>
    /// Counts UpdateCricketCall ticks spent at or above highLevel, so a pulse is shown every 40
    /// ticks; it is reset whenever activity drops below that level.
    /// </summary>
    private int quckCall = 0;
    //battle时召唤蛐蛐
    public void UpdateBattleQuquCall(int id)
    {
        int _cricketLevel = int.Parse(DateFile.instance.GetItemDate(id, 8));
        // E.g. SEVolume 1 and field 8 of 4 give 1 - 5 * 0.02 = 0.9.
        ququCall.volume = !DateFile.instance.SEOff ? DateFile.instance.SEVolume - (9 - _cricketLevel) * 0.02f : 0;
        int size = GetQuquWindow.instance.GetQuquDate(id, 10);//大小
        int hp = GetQuquWindow.instance.GetQuquDate(id, 9);//HP
        // HP 100 gives pitch 0.6 and HP 0 gives 1.3.
        ququCall.pitch = (1.3f - 0.7f * hp / 100f);//声音与HP有关系
        GameObject _cricketCall = GameObject.Instantiate(ququCallImage, Vector3.zero, Quaternion.identity);
        _cricketCall.transform.SetParent(transform, false);
        // Moving the image to the last sibling draws it above the other children.
        _cricketCall.transform.SetSiblingIndex(_cricketCall.transform.parent.childCount);
        int shakePower = 10 + _cricketLevel; //越强震感越大
        // Final scale runs from 0.09 at size 0 to 0.3 at size 100.
        _cricketCall.transform.DOScale(0.09f + 0.21f * size / 100f, 1.2f).SetUpdate(true);
        _cricketCall.GetComponent<Image>().DOFade(0, 0.6f).SetDelay(0.6f).SetUpdate(true).OnComplete(delegate
        {
            Destroy(_cricketCall);
        });
        placeImage.rectTransform.DOShakeRotation(0.2f, new Vector3(0, 0, shakePower), 10, 90, true).SetUpdate(true).OnComplete(delegate
        {
            RestPlaceImage();//防止意外
        });
        ququCall.Play();
    }

    //根据活跃度更新蛐蛐鸣叫
    public void UpdateCricketCall(int id)
    {
        int banLevel = GetQuquWindow.instance.cricketDate[id][3];
        int _ququSpeed = GetQuquWindow.instance.cricketDate[id][6];
        if (_ququSpeed > 0)
        {
            int _ququWait = GetQuquWindow.instance.cricketDate[id][7];
            // At or above highLevel the wait is 40 ticks longer, so high activity changes less
            // often.
            int _callSpeed = _ququSpeed < GetQuquWindow.instance.highLevel ? _ququWait : _ququWait + minCallSpeed;
            GetQuquWindow.instance.cricketDate[id][8]++;
            if (GetQuquWindow.instance.cricketDate[id][8] >= _callSpeed)
            {
                GetQuquWindow.instance.cricketDate[id][8] = 0;
                // At high activity a roll below banLevel drops activity to 0; otherwise the chance
                // of rising is 30% if column 5 is above zero, else 40%, with a fall in all other
                // cases.
                if (_ququSpeed >= GetQuquWindow.instance.highLevel)//如果达到了高潮，判定条件跟普通的相反
                {
                    if (UnityEngine.Random.Range(0, 100) < banLevel)//触发败犬条件
                    {
                        _ququSpeed = 0;
                    }
                    else if (UnityEngine.Random.Range(0, 100) < (GetQuquWindow.instance.cricketDate[id][5] > 0 ? 30 : minCallSpeed))
                    {
                        // Each step is 10 + 2 * banLevel, clamped to 0–100; e.g. banLevel 5 moves
                        // activity by 20.
                        _ququSpeed = Mathf.Clamp(_ququSpeed + (10 + banLevel * 2), 0, 100);
                    }
                    else
                    {
                        _ququSpeed = Mathf.Clamp(_ququSpeed - (10 + banLevel * 2), 0, 100);
                    }
                }
                else
                {
                    // Below high activity a roll below banLevel jumps straight to highLevel;
                    // otherwise it falls with a 35% chance (25% when column 5 is zero) and rises
                    // in other cases.
                    if (UnityEngine.Random.Range(0, 100) < banLevel)//触发高潮条件
                    {
                        _ququSpeed = GetQuquWindow.instance.highLevel;
                    }
                    else if (UnityEngine.Random.Range(0, 100) < (GetQuquWindow.instance.cricketDate[id][5] > 0 ? 35 : 25))
                    {
                        _ququSpeed = Mathf.Clamp(_ququSpeed - (10 + banLevel * 2), 0, 100);
                    }
                    else
                    {
                        _ququSpeed = Mathf.Clamp(_ququSpeed + (10 + banLevel * 2), 0, 100);
                    }
                }
            }
            if (_ququSpeed >= GetQuquWindow.instance.highLevel)//超过了高潮临界值
            {
                SetQuquCallVolume(_ququSpeed, id, banLevel);//变化音量
                // This is true only when quckCall is a multiple of 40, so the first high tick
                // shows a pulse and every 40th tick after that.
                if (Math.Abs(quckCall % 40f / 2f) <= 0f)
                {
                    SetQuquCallImage(id, 0.6f, 0.6f, 0.1f, 20);
                }
                quckCall++;
            }
            else//如果没超过高潮临界值
            {
                quckCall = 0;
                // Column 6 still holds the previous activity here, so this compares the new value
                // against the old one.
                if (_ququSpeed > GetQuquWindow.instance.cricketDate[id][6])//如果增加
                {
                    SetQuquCallVolume(_ququSpeed, id, banLevel);
                    SetQuquCallImage(id, 1.2f, 0.3f, 0.2f, 10);
                }
                else//如果减少
                {
                    if (ququCall.isPlaying)
                    {
                        CallvolumeRest(0.2f, 0.1f);//等待，然后迅速减小音量
                    }
                }
            }
            // Written after the comparison so that the next tick can see whether activity rose.
            GetQuquWindow.instance.cricketDate[id][6] = _ququSpeed;
        }
        else
        {
            // When activity is zero, the cricket is re-armed only while getQuquTime is at most
            // column 4 and column 5 still has uses, and one use is consumed each time.
            if (GetQuquWindow.instance.getQuquTime <= GetQuquWindow.instance.cricketDate[id][4] && GetQuquWindow.instance.cricketDate[id][5] > 0 && _ququSpeed <= 0)
            {
                GetQuquWindow.instance.cricketDate[id][5]--;
                // New activity is banLevel*2 up to banLevel*4 - 1, and the new wait is 40 +
                // 5*banLevel up to 59 + 5*banLevel; with banLevel 0 the activity stays 0.
                GetQuquWindow.instance.cricketDate[id][6] = UnityEngine.Random.Range(banLevel * 2, banLevel * 4);
                GetQuquWindow.instance.cricketDate[id][7] = UnityEngine.Random.Range(minCallSpeed + banLevel * 5, maxCallSpeed + banLevel * 5);
            }
        }
    }

    //根据活跃度设置音量，根据名声设置音调
    private void SetQuquCallVolume(int volume, int id, int _cricketLevel)
    {
        float _cricketVol = DateFile.instance.SEVolume;
        //音量被蛐蛐活跃度影响
        ququCall.volume = !DateFile.instance.SEOff ? Mathf.Clamp((_cricketVol * 40 / 100f + _cricketVol * 60 / 100f * volume / 100f) - (9 - _cricketLevel) * 0.025f, 0, 1) : 0;
        int farmId = GetQuquWindow.instance.cricketDate[id][2];
        // Column 9 of DateFile.cricketDate is read for column 1's id, plus for column 2's id when
        // that is above zero.
        int prestige = int.Parse(DateFile.instance.cricketDate[GetQuquWindow.instance.cricketDate[id][1]][9]) + (farmId <= 0 ? 0 : int.Parse(DateFile.instance.cricketDate[farmId][9]));
        //蛐蛐的名声影响声色
        ququCall.pitch = 1.25f - 0.65f * prestige / 100f;
    }

    //经过waitTime时间后,将蛐蛐声慢慢复到0，time是消减时间
    public void CallvolumeRest(float waitTime, float time)
    {
        // Kills tweens targeted at the AudioSource; the new fade sets that target too, so a later
        // call can stop it.
        ququCall.DOKill(false);//别让两个之间冲突
        DOTween.To(() => ququCall.volume, x => ququCall.volume = x, 0f, time).SetTarget(ququCall).SetUpdate(true).SetDelay(waitTime).OnComplete(delegate
        {
            ququCall.Stop();
        });
    }

    /// <summary>
    /// Unlike the battle pulse, this one is parented under placeImage, so it moves with the shake.
    /// </summary>
    private void SetQuquCallImage(int id, float callTime, float scaleSize, float shakeSize, int shakePower)
    {
        GameObject _cricketCall = GameObject.Instantiate(ququCallImage, Vector3.zero, Quaternion.identity);
        _cricketCall.transform.SetParent(placeImage.transform, false);
        _cricketCall.transform.SetSiblingIndex(_cricketCall.transform.parent.childCount);
        int farmId = GetQuquWindow.instance.cricketDate[id][2];
        int size = int.Parse(DateFile.instance.cricketDate[GetQuquWindow.instance.cricketDate[id][1]][10]) + (farmId <= 0 ? 0 : int.Parse(DateFile.instance.cricketDate[farmId][10]));
        // Shake grows by 10% per banLevel; e.g. 20 with banLevel 5 gives 20 + 20 * 5 * 10 / 100 =
        // 30.
        shakePower = shakePower + shakePower * GetQuquWindow.instance.cricketDate[id][3] * 10 / 100;
        // Scale is 30% of scaleSize plus 70% weighted by size; e.g. 0.6 gives 0.18 at size 0 and
        // 0.6 at size 100.
        _cricketCall.transform.DOScale(scaleSize * 30 / 100f + scaleSize * 70 / 100f * size / 100f, callTime).SetUpdate(true);
        _cricketCall.GetComponent<Image>().DOFade(0, callTime / 2).SetDelay(callTime / 2).SetUpdate(true).OnComplete(delegate
        {
            Destroy(_cricketCall);
        });
        placeImage.rectTransform.DOShakeRotation(shakeSize, new Vector3(0, 0, shakePower), 10, 90, true).SetUpdate(true).OnComplete(delegate
        {
            RestPlaceImage();//防止意外
        });
        ququCall.Play();
    }

    /// <summary>
    /// Runs after every shake so the place image's rotation is set back once the shake ends.
    /// </summary>
    private void RestPlaceImage()
    {
        placeImage.rectTransform.localRotation = new Quaternion(0, 0, 0, 0);
    }
}
