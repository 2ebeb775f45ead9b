using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of a sect's gong fa tree (GongFaTreeWindow.gongFaList). The entry is dimmed while the
/// sect's standing is too low for the sect to teach it: a standing of v teaches grades up to
/// max(v / 100 - 1, 1) from 100 on, and nothing below 100 (as a sect teacher does in MassageWindow).
/// </summary>
public class SetGongFaTree : MonoBehaviour
{
	public GameObject gongFaIcon;

	public Text gongFaNameText;

	private readonly Color cantStudyColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	public void SetGongFaIcon(int gongFaId, int gangId, int gangValue)
	{
		int grade = int.Parse(DateFile.instance.gongFaDate[gongFaId][2]);
		int maxGrade = (gangValue >= 100) ? Mathf.Max(gangValue / 100 - 1, 1) : 0;
		Image icon = this.gongFaIcon.GetComponent<Image>();
		this.gongFaIcon.name = "GongFaIcon," + gongFaId;
		icon.sprite = GetSprites.instance.gongFaSprites[int.Parse(DateFile.instance.gongFaDate[gongFaId][98])];
		icon.color = (grade <= maxGrade) ? Color.white : this.cantStudyColor;
		this.gongFaNameText.text = DateFile.instance.SetColoer(20001 + grade, DateFile.instance.gongFaDate[gongFaId][0]);
	}
}
