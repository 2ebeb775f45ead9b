/*
 * Fills one row of an actor list. For the main actor it hides the favour and samsara icons and
 * moves the name to x = 25. For other actors it shows favour, with fixed text when favour is -1,
 * and the count of life date entries under 801. Mood faces are hidden on every refresh and
 * whenever the team or building icon is toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetListActor : MonoBehaviour
{
    public GameObject listActorFavorIcon;
    public GameObject listActorSamsaraIcon;
    public Text listActorNameText;
    public Text listActorFavorText;
    public Text listActorSamsaraText;
    public ActorFace mianActorFace;
    public GameObject[] moodFace;
    public GameObject isInTeamIcon;
    public GameObject isInBuildingIcon;
    public void SetActor(int key)
    {
        if (key == DateFile.instance.MianActorID())
        {
            listActorFavorIcon.SetActive(value: false);
            listActorSamsaraIcon.SetActive(value: false);
            listActorNameText.transform.localPosition = new Vector3(25f, 0f, 0f);
        }
        else
        {
            int actorFavor = DateFile.instance.GetActorFavor(markActorDead: false, DateFile.instance.MianActorID(), key, changeFavorIgnore: false, showMassage: false);
            listActorFavorText.text = ((actorFavor == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2]) : ActorMenu.instance.Color5(actorFavor));
            // Shows only the size of the list returned for key 801.
            listActorSamsaraText.text = DateFile.instance.GetLifeDateList(key, 801).Count.ToString();
        }
        RestMoodFace();
        listActorNameText.text = DateFile.instance.GetActorName(key);
        mianActorFace.SetActorFace(key);
    }
    public void RestMoodFace()
    {
        for (int i = 0; i < moodFace.Length; i++)
        {
            moodFace[i].SetActive(value: false);
        }
    }
    public void SetInTeamIcon(bool show)
    {
        isInTeamIcon.SetActive(show);
        RestMoodFace();
    }
    public void SetInBuildingIcon(bool show)
    {
        isInBuildingIcon.SetActive(show);
        RestMoodFace();
    }
}
