/*
 * Fills one candidate entry when picking an actor for work, showing favour, name and goodness,
 * plus either a skill or fixed favour-change headings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetWorkActorIcon : MonoBehaviour
{
    public GameObject isInTeamIcon;
    public GameObject isInBuildingIcon;
    public Text listActorFavorText;
    public Text listActorNameText;
    public Text listActorGoodnessText;
    public Text skillNameText;
    public Text skillLevelText;
    public ActorFace mianActorFace;
    public void SetActor(int key, int skillTyp, bool favorChange)
    {
        if (DateFile.instance.acotrTeamDate.Contains(key))
        {
            isInTeamIcon.SetActive(value: true);
        }
        isInBuildingIcon.SetActive(DateFile.instance.ActorIsWorking(key) != null);
        // favorChange is passed as showMassage to GetActorFavor, and it also replaces the skill
        // columns with fixed favour headings.
        int actorFavor = DateFile.instance.GetActorFavor(markActorDead: false, DateFile.instance.MianActorID(), key, changeFavorIgnore: false, showMassage: favorChange);
        listActorFavorText.text = ((actorFavor == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]) : ActorMenu.instance.Color5(actorFavor));
        listActorNameText.text = DateFile.instance.GetActorName(key);
        listActorGoodnessText.text = DateFile.instance.massageDate[9][0].Split('|')[DateFile.instance.GetActorGoodness(key)];
        if (favorChange)
        {
            skillNameText.text = DateFile.instance.massageDate[303][1];
            skillLevelText.text = DateFile.instance.moodTypDate[0][0];
        }
        else
        {
            int num = int.Parse(DateFile.instance.GetActorDate(key, skillTyp, true));
            // The colour key rises one step per 10 points above 20 and is clamped to 20002 through
            // 20010. A value of 45 gives (45 - 20) / 10 = 2, so 20004; values below 30 give 20002.
            int key2 = 20002 + Mathf.Clamp((num - 20) / 10, 0, 8);
            // Skill types below 501 are attributes named from actorAttrDate[skillTyp + 1] and
            // coloured by Color7. From 501 up, they index baseSkillDate starting at 0 and show a
            // prefix text followed by the value.
            if (skillTyp < 501)
            {
                skillNameText.text = DateFile.instance.actorAttrDate[skillTyp + 1][0];
                skillLevelText.text = ActorMenu.instance.Color7(num);
            }
            else
            {
                skillNameText.text = DateFile.instance.baseSkillDate[skillTyp - 501][0];
                skillLevelText.text = DateFile.instance.SetColoer(key2, DateFile.instance.massageDate[2002][0] + num);
            }
        }
        mianActorFace.SetActorFace(key);
    }
}
