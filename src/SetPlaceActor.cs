/*
 * Fills one actor entry in a place's actor list and handles clicks on it. The actor id is read
 * back from the object's name, after the first comma. SetActor shows full details when show is
 * true; otherwise it shows placeholder text and uses actor data only to colour the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPlaceActor : MonoBehaviour
{
    public Text listActorFavorText;
    public Text listActorNameText;
    public Text gangNameText;
    public GameObject partValueIcon;
    public Text actorPartValue;
    public ActorFace mianActorFace;
    public GameObject isWorker;
    public void ShowEventMassage()
    {
        // Logs the actor id together with life date fields 601 and 602.
        Debug.Log("血缘：" + int.Parse(name.Split(',')[1]) + "|" + DateFile.instance.GetLifeDate(int.Parse(name.Split(',')[1]), 601, 0) + "|" + DateFile.instance.GetLifeDate(int.Parse(name.Split(',')[1]), 602, 0));
        // Clicks do nothing until the place-actor panel has moved in. If the chosen place is not
        // the current place, a tip appears instead of the actor message.
        if (!UIMove.instance.movePlaceActorIn)
        {
            return;
        }
        if (DateFile.instance.mianPlaceId != WorldMapSystem.instance.choosePlaceId)
        {
            TipsWindow.instance.SetTips(0, new string[]
            {
                DateFile.instance.massageDate[1][2]
            }, 60, -755f, -380f, 450, 100);
        }
		else MassageWindow.instance.SetActorMassage(int.Parse(name.Split(',')[1]));
    }
    public void SetActor(int key, bool show)
    {
        if (show)
        {
            int actorFavor = DateFile.instance.GetActorFavor(markActorDead: false, DateFile.instance.MianActorID(), key, changeFavorIgnore: false, showMassage: false);
            listActorFavorText.text = ((actorFavor == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]) : ActorMenu.instance.Color5(actorFavor));
            // The name is uncoloured when actor field 8 is 1. Otherwise it is coloured 20005 if
            // field 19 is 18, else 20010.
            listActorNameText.text = ((int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1) ? DateFile.instance.GetActorName(key) : DateFile.instance.SetColoer(int.Parse(DateFile.instance.GetActorDate(key, 19, false)) == 18 ? 20005 : 20010, DateFile.instance.GetActorName(key)));
            int num = int.Parse(DateFile.instance.GetActorDate(key, 19, false));
            int num2 = int.Parse(DateFile.instance.GetActorDate(key, 20, false));
            // num3 picks the column in presetGangGroupDateValue: 1001 when field 20 is not
            // negative, otherwise 1001 plus field 14, so field 14 = 1 gives 1002.
            int num3 = (num2 < 0) ? (1001 + int.Parse(DateFile.instance.GetActorDate(key, 14, false))) : 1001;
            int gangValueId = DateFile.instance.GetGangValueId(num, num2);
            // Part value is stored in tenths of a percent, so 125 shows "+12.5%".
            if (int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1 && int.Parse(DateFile.instance.GetGangDate(num, 2)) == 1 && int.Parse(DateFile.instance.GetActorDate(key, 47, false)) > 0)
            {
                partValueIcon.SetActive(value: true);
                actorPartValue.text = "+" + (DateFile.instance.GetActorPartValue(key) / 10f).ToString("f1") + "%";
            }
            else
            {
                partValueIcon.SetActive(value: false);
            }
            // The colour key is 20011 minus the absolute value of field 20, so -3 or 3 gives
            // 20008. Gang 0 shows only the gang name, with no rank.
            gangNameText.text = DateFile.instance.SetColoer(10003, DateFile.instance.GetGangDate(num, 0)) + ((num != 0) ? DateFile.instance.massageDate[11][2] + DateFile.instance.SetColoer(20011 - Mathf.Abs(num2), DateFile.instance.presetGangGroupDateValue[gangValueId][num3]) : "");
            isWorker.SetActive(DateFile.instance.ActorIsWorking(key) != null);
            mianActorFace.gameObject.SetActive(true);
            mianActorFace.SetActorFace(key);
        }
        else
        {
            listActorFavorText.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[1][0]);
            listActorNameText.text = DateFile.instance.SetColoer((int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1) ? 20002 : ((int.Parse(DateFile.instance.GetActorDate(key, 19, false)) == 18) ? 20005 : 20010), DateFile.instance.massageDate[1][0]);
            gangNameText.text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[1][0]);
            isWorker.SetActive(value: false);
            partValueIcon.SetActive(value: false);
            mianActorFace.gameObject.SetActive(value: false);
        }
    }
}
