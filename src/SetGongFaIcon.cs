/*
 * Fills one UI entry from DateFile's gongFaDate row for an id: the icon sprite, the name, the
 * actor's level as a percentage, an optional coloured size label and a book-level line.
 * SetEquipIcon separately toggles an equipped marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGongFaIcon : MonoBehaviour
{

	[SerializeField] public GameObject gongFaIcon;
	[SerializeField] public Text gongFaNameText;
	[SerializeField] public Text gongFaLevelText;
	[SerializeField] public Text gongFaSizeText;
	[SerializeField] public GameObject gongFaEquipIngIcon;
	[SerializeField] public Text gongFaBookLevelText;


	public void SetGongFa(int gongFaId, int actorId)
	{
		// The id follows a comma in the object name, so it can be read back from the name.
		gongFaIcon.name = "GongFaIcon," + gongFaId;
		gongFaIcon.GetComponent<Image>().sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[gongFaId][98])];
		gongFaNameText.text = DateFile.instance.gongFaDate[gongFaId][0];
		gongFaLevelText.text = DateFile.instance.GetGongFaLevel(actorId, gongFaId) + "%";
		if (int.Parse(DateFile.instance.gongFaDate[gongFaId][7]) > 0)
		{
			// When field 7 is above zero, it picks a label from the '|'-separated list in
			// massageDate[2003][1], clamped to the first three entries (for example, 5 gives index
			// 2), and colours it with the entry of massageDate[2003][2] selected by field 6.
			gongFaSizeText.text = DateFile.instance.SetColoer(int.Parse(DateFile.instance.massageDate[2003][2].Split('|')[int.Parse(DateFile.instance.gongFaDate[gongFaId][6])])
			, DateFile.instance.massageDate[2003][1].Split('|')[Mathf.Clamp(int.Parse(DateFile.instance.gongFaDate[gongFaId][7]) - 1, 0, 2)]);
		}
		else
		{
			gongFaSizeText.text = "";
		}
		gongFaBookLevelText.text = DateFile.instance.massageDate[2003][0] + DateFile.instance.GetGongFaFLevel(actorId, gongFaId);
	}

	public void SetEquipIcon(bool show)
	{
		gongFaEquipIngIcon.SetActive(show);
	}

}
