/*
 * Fills one samsara list entry with an actor's name, gang and rank, fame, goodness and face. The
 * rank column is 1001, or 1001 plus field 14 when field 20 is negative. The rank colour is 20011
 * minus the absolute value of field 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSamsaraActor : MonoBehaviour
{
    public Text listActorNameText;
    public Text listActorFameText;
    public Text listActorGoodnessText;
    public Text gangNameText;
    public ActorFace mianActorFace;
    public void SetActor(int key)
    {
        listActorNameText.text = DateFile.instance.GetActorName(key);
        int num = int.Parse(DateFile.instance.GetActorDate(key, 19, false));
        int num2 = int.Parse(DateFile.instance.GetActorDate(key, 20, false));
        int gangValueId = DateFile.instance.GetGangValueId(num, num2);
        int num3 = (num2 < 0) ? (1001 + int.Parse(DateFile.instance.GetActorDate(key, 14, false))) : 1001;
        gangNameText.text = DateFile.instance.SetColoer(10003, DateFile.instance.GetGangDate(num, 0)) + ((num != 0) ? DateFile.instance.SetColoer(20011 - Mathf.Abs(num2), DateFile.instance.presetGangGroupDateValue[gangValueId][num3]) : "");
        listActorFameText.text = ActorMenu.instance.Color7(DateFile.instance.GetActorFame(key));
        // massageDate[9][0] holds '|'-separated labels, and GetActorGoodness picks the index, so
        // it must stay within that list.
        listActorGoodnessText.text = DateFile.instance.massageDate[9][0].Split('|')[DateFile.instance.GetActorGoodness(key)];
        mianActorFace.SetActorFace(key, true);
    }
}
