using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hover information window. PointerEnter calls WindowSwitch(true, go) and the window is
/// filled from go.name, whose first part names the kind of thing hovered and whose next parts
/// carry its ids ("Item,id", "GongFaIcon,id", "NeedIcon,eventId", "LifeFaceIcon,525,actorId",
/// "WorldMapPlace,world,part,place" ...). A few buttons show why they are disabled. Anything else
/// hides the window.
/// </summary>
public class WindowManage : MonoBehaviour
{
	public static WindowManage instance;

	public GameObject informationWindow;

	public Text informationName;

	public Text informationMassage;

	private void Awake()
	{
		WindowManage.instance = this;
	}

	private void Start()
	{
		this.informationWindow.SetActive(false);
	}

	public void WindowSwitch(bool show = false, GameObject target = null)
	{
		this.informationWindow.SetActive(show && target != null && this.SetWindow(target));
	}

	/// <summary>
	/// The separator written after a speaker's or a title's name.
	/// </summary>
	public string Mut()
	{
		return ": ";
	}

	/// <summary>
	/// The prefix of one line of a list in the information texts.
	/// </summary>
	public string Dit()
	{
		return DateFile.instance.SetColoer(20002, " · ");
	}

	/// <summary>
	/// A section title: part `part` of massageDate[massageId][index], in colour colorId, on its own
	/// line.
	/// </summary>
	public string SetMassageTitle(int massageId, int index, int part, int colorId)
	{
		return DateFile.instance.SetColoer(colorId, DateFile.instance.massageDate[massageId][index].Split('|')[part]) + "\n";
	}

	/// <summary>
	/// Fills the window with the place: region and place name, description, stock against caps and
	/// population. A place not yet shown gives only the region name.
	/// </summary>
	public void UpdateMianPlaceMassage(int partId, int placeId)
	{
		this.informationName.text = DateFile.instance.partWorldMapDate[partId][0];
		if (DateFile.instance.HaveShow(partId, placeId) <= 0)
		{
			this.informationMassage.text = "";
			return;
		}
		this.informationName.text += " " + DateFile.instance.SetColoer(10003, DateFile.instance.GetNewMapDate(partId, placeId, 0));
		string text = DateFile.instance.GetNewMapDate(partId, placeId, 99) + "\n";
		int[] placeResource = DateFile.instance.GetPlaceResource(partId, placeId);
		for (int i = 0; i < 6; i++)
		{
			text += string.Format("{0}{1}{2}{3} / {4}\n", this.Dit(), DateFile.instance.resourceDate[i][0], this.Mut(), placeResource[i], DateFile.instance.GetNewMapDate(partId, placeId, i + 1));
		}
		this.informationMassage.text = text;
	}

	private bool SetWindow(GameObject target)
	{
		string[] names = target.name.Split(',');
		switch (names[0])
		{
		case "Item":
		case "ItemIcon":
		case "ActorItem":
		case "ActorItemIcon":
		case "EnemyItemIcon":
		case "WarehouseItem":
		case "Equip":
		case "EquipIcon":
		case "DorpDes":
		case "Ququ":
		case "ActorQuqu":
		case "EnemyQuqu":
			return this.SetItemMassage(int.Parse(names[1]));
		case "GongFa":
		case "GongFaIcon":
		case "BattleGongFa":
		{
			int gongFaId = int.Parse(names[1]);
			this.informationName.text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.gongFaDate[gongFaId][2]), DateFile.instance.gongFaDate[gongFaId][0]);
			this.informationMassage.text = DateFile.instance.gongFaDate[gongFaId][99];
			return true;
		}
		case "Skill":
		case "SkillIcon":
		{
			int skillId = int.Parse(names[1]);
			this.informationName.text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.skillDate[skillId][2]), DateFile.instance.skillDate[skillId][0]);
			this.informationMassage.text = DateFile.instance.skillDate[skillId][99];
			return true;
		}
		case "Actor":
		case "ActorIcon":
		case "MianPeopleActor":
			return this.SetActorMassage(int.Parse(names[1]));
		case "ResourceIcon":
			if (UIDate.instance == null)
			{
				return false;
			}
			UIDate.instance.UpdateResourceText(target);
			return true;
		case "injury":
		{
			int injuryId = int.Parse(names[1]);
			this.informationName.text = DateFile.instance.injuryDate[injuryId][0];
			this.informationMassage.text = DateFile.instance.injuryDate[injuryId][99];
			return true;
		}
		case "ActorFeatureIcon":
		{
			int featureId = int.Parse(names[1]);
			this.informationName.text = DateFile.instance.actorFeaturesDate[featureId][0];
			this.informationMassage.text = DateFile.instance.actorFeaturesDate[featureId][99];
			return true;
		}
		case "ActorAttr":
		{
			int attrId = int.Parse(names[1]);
			Dictionary<int, string> row = this.FieldRow(attrId, attrId);
			this.informationName.text = row[0];
			this.informationMassage.text = row[99];
			return true;
		}
		case "NeedIcon":
			return this.SetNeedMassage(int.Parse(names[1]));
		case "FameIcon":
		case "LifeFaceIcon":
		case "LikeIcon":
		{
			// The second part is the massageDate row that names and explains the icon; a third
			// part is the actor it is about.
			int massageId = int.Parse(names[1]);
			this.informationName.text = DateFile.instance.massageDate[massageId][0];
			string text = DateFile.instance.massageDate[massageId][1];
			if (names.Length > 2)
			{
				int actorId = int.Parse(names[2]);
				text += "\n" + this.Dit() + DateFile.instance.GetActorName(actorId, false, false) + this.Mut() + ((names[0] == "FameIcon") ? DateFile.instance.GetActorFame(actorId).ToString() : (DateFile.instance.GetLifeDate(actorId, 1001, 1) + "%"));
			}
			this.informationMassage.text = text;
			return true;
		}
		case "WorldMapPlace":
			this.UpdateMianPlaceMassage(int.Parse(names[2]), int.Parse(names[3]));
			return true;
		case "partWorldButton":
		{
			int partId = int.Parse(names[2]);
			this.informationName.text = DateFile.instance.allWorldDate[int.Parse(names[1])][0] + " " + DateFile.instance.partWorldMapDate[partId][0];
			this.informationMassage.text = DateFile.instance.partWorldMapDate[partId][99];
			return true;
		}
		}
		return this.SetButtonMassage(target);
	}

	private bool SetItemMassage(int itemId)
	{
		if (itemId <= 0)
		{
			return false;
		}
		this.informationName.text = DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(itemId, 8, true)), DateFile.instance.GetItemDate(itemId, 0, false));
		string text = DateFile.instance.GetItemDate(itemId, 99, true);
		int maxHp = int.Parse(DateFile.instance.GetItemDate(itemId, 902, true));
		if (maxHp > 0)
		{
			text += string.Format("\n{0}{1} / {2}", this.Dit(), DateFile.instance.GetItemDate(itemId, 901, true), maxHp);
		}
		this.informationMassage.text = text;
		return true;
	}

	private bool SetActorMassage(int actorId)
	{
		this.informationName.text = DateFile.instance.GetActorName(actorId, false, false);
		int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
		string text = this.Dit() + DateFile.instance.ShowActorAge(actorId) + "\n";
		text += this.Dit() + DateFile.instance.GetGangDate(gangId, 0) + "\n";
		text += this.Dit() + DateFile.instance.massageDate[9][0].Split('|')[DateFile.instance.GetActorGoodness(actorId)];
		this.informationMassage.text = text;
		return true;
	}

	/// <summary>
	/// The row that names an actor's field: 501-516 a life skill and 601-614 a gong-fa kind
	/// (BaseSkill rows 0-15 and 101-114), any other the attribute row given.
	/// </summary>
	private Dictionary<int, string> FieldRow(int key, int attrRow)
	{
		if (key >= 501 && key <= 516)
		{
			return DateFile.instance.baseSkillDate[key - 501];
		}
		if (key >= 601 && key <= 614)
		{
			return DateFile.instance.baseSkillDate[key - 601 + 101];
		}
		return DateFile.instance.actorAttrDate[attrRow];
	}

	/// <summary>
	/// Lists the condition of a reply, one line for each alternative, in the tags GetEventIF reads.
	/// </summary>
	private bool SetNeedMassage(int eventId)
	{
		this.informationName.text = "";
		string text = "";
		foreach (string group in DateFile.instance.eventDate[eventId][6].Split('|'))
		{
			foreach (string alternative in group.Split('#'))
			{
				string[] need = alternative.Split('&');
				switch (need[0])
				{
				case "ATT":
				{
					int key = int.Parse(need[1]);
					text += string.Format("{0}{1}{2}{3}\n", this.Dit(), this.FieldRow(key, key - 61)[0], this.Mut(), need[2]);
					break;
				}
				case "RES":
					text += string.Format("{0}{1}{2}{3}\n", this.Dit(), DateFile.instance.resourceDate[int.Parse(need[1])][0], this.Mut(), need[2]);
					break;
				case "ITEM":
					text += string.Format("{0}{1} x{2}\n", this.Dit(), DateFile.instance.GetItemDate(int.Parse(need[1]), 0, false), need[2]);
					break;
				case "FAVOR":
					text += this.Dit() + ActorMenu.instance.Color5(0, true, int.Parse(need[1])) + "\n";
					break;
				case "TIME":
					text += this.Dit() + DateFile.instance.SetColoer(20005, need[1]) + "\n";
					break;
				}
			}
		}
		this.informationMassage.text = text;
		return text != "";
	}

	/// <summary>
	/// Buttons that tell why they cannot be used: building, upgrading, entering a story, making.
	/// </summary>
	private bool SetButtonMassage(GameObject target)
	{
		string text = "";
		if (HomeSystem.instance != null && target == HomeSystem.instance.canBuildingButton.gameObject)
		{
			text = HomeSystem.instance.UpdateCanBuildingButtonMassage();
		}
		else if (HomeSystem.instance != null && target == HomeSystem.instance.buildingUpCanBuildingButton.gameObject)
		{
			text = HomeSystem.instance.UpdateCanUpButtonMassage();
		}
		else if (StorySystem.instance != null && target == StorySystem.instance.openStoryButton.gameObject)
		{
			text = StorySystem.instance.UpdateToStoryButtonMassage();
		}
		else if (MakeSystem.instance != null && new List<Button>(MakeSystem.instance.startWorkButton).Exists((Button button) => button.gameObject == target) && !target.GetComponent<Button>().interactable)
		{
			text = MakeSystem.instance.buttonMassage;
		}
		if (text == "")
		{
			return false;
		}
		Text label = target.GetComponentInChildren<Text>();
		this.informationName.text = (label != null) ? label.text : "";
		this.informationMassage.text = text;
		return true;
	}
}
