/*
 * Drives one tile of the home building grid. Each tile's GameObject name carries comma-separated
 * ids at positions 1, 2 and 3, which every method parses back instead of storing them. SetBuilding
 * opens HomeSystem's building window for those ids, UpdateBack picks one of nine background
 * sprites from the tile's place in a square grid, and UpdateBuilding reads the building's int
 * array from DateFile to set its image, damage bar, level, timers, name colour, worker and message
 * badges.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HomeBuilding : MonoBehaviour
{
	public Image placeBack;

	public GameObject buildingButton;

	public Transform placeImageBack;

	public Image placeImage;

	public Image placeHpBar;

	public Image placeMakeIcon;

	public GameObject placeLevelBack;

	public Text makeTimeText;

	public Text placeName;

	public Text placeLevel;

	public Text placeTime;

	public Text buildingText;

	public GameObject actorIcon;

	public Text pctText;

	public GameObject newMassageIcon;

	public Text newMassageText;

	public void SetBuilding()
	{
		// The name must have at least four comma-separated parts with integers at positions 1 to
		// 3, or parsing throws.
		string[] array = base.name.Split(',');
		int partId = int.Parse(array[1]);
		int placeId = int.Parse(array[2]);
		int buildingId = int.Parse(array[3]);
		HomeSystem.instance.ShowBuildingWindow(partId, placeId, buildingId);
	}

	public void UpdateBack()
	{
		string[] array = base.name.Split(',');
		int partId = int.Parse(array[1]);
		int placeId = int.Parse(array[2]);
		int num = int.Parse(array[3]);
		// Map data field 32 is the grid side length; tiles are indexed row by row from 0 to side²
		// - 1.
		int num2 = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 32));
		// Corners are tested before edges so they never fall into the edge cases. With side 5: 0 →
		// sprite 0, 4 → 2, 20 → 6, 24 → 8, 2 → 1 (first row), 22 → 7 (last row), 10 → 3 (first
		// column), 14 → 5 (last column), 12 → 4 (interior).
		if (num == 0)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[0];
			return;
		}
		if (num == num2 - 1)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[2];
			return;
		}
		if (num == num2 * num2 - num2)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[6];
			return;
		}
		if (num == num2 * num2 - 1)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[8];
			return;
		}
		if (num < num2)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[1];
			return;
		}
		if (num > num2 * num2 - num2)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[7];
			return;
		}
		if (num % num2 == 0)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[3];
			return;
		}
		if ((num + 1) % num2 == 0)
		{
			placeBack.sprite = GetSprites.instance.homeMapSprites[5];
			return;
		}
		placeBack.sprite = GetSprites.instance.homeMapSprites[4];
	}

	public void UpdateBuilding()
	{
		string[] array = base.name.Split(',');
		int num = int.Parse(array[1]);
		int num2 = int.Parse(array[2]);
		int num3 = int.Parse(array[3]);
		int[] array2 = DateFile.instance.homeBuildingsDate[num][num2][num3];
		// Gives the image holder the same id triple so other code can recover the tile from its
		// name.
		placeImageBack.name = string.Format("PlaceImageBack,{0},{1},{2}", num, num2, num3);
		buildingText.text = "";
		placeImage.sprite = GetSprites.instance.buildingSprites[int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][98])];
		if (array2[14] > 0)
		{
			placeHpBar.gameObject.SetActive(true);
			// The ×100 and /100 cancel, so fill is 1 - damage / maxBuildingHp: damage 50 of 200
			// gives 0.75 and the orange-yellow colour; at 0.5 or below the bar turns red.
			placeHpBar.fillAmount = 1f - array2[14] * 100f / HomeSystem.instance.maxBuildingHp / 100f;
			placeHpBar.color = ((placeHpBar.fillAmount > 0.5f) ? new Color(1f, 0.78431374f, 0f) : new Color(1f, 0f, 0f));
		}
		else
		{
			placeHpBar.gameObject.SetActive(false);
		}
		// Field 0 is the building type; 0 means an empty slot, so only the damage bar and
		// visibility updates below apply.
		if (array2[0] > 0)
		{
			if (array2[1] > 0)
			{
				placeLevel.text = array2[1].ToString();
			}
			// Fields 3, 5 and 6 each overwrite the same time and caption text, so if several are
			// positive the later check wins; the caption is one piece of the '|'-separated message
			// 157.
			if (array2[3] > 0)
			{
				placeTime.text = array2[3].ToString();
				buildingText.text = DateFile.instance.massageDate[157][0].Split('|')[0];
			}
			if (array2[4] > 0)
			{
				placeMakeIcon.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.makeItemDate[array2[9]][98])];
				// The counter shows field 4 minus one, and a message string instead when field 4
				// is exactly 1.
				makeTimeText.text = ((array2[4] > 1) ? (array2[4] - 1).ToString() : DateFile.instance.massageDate[303][2]);
			}
			if (array2[5] > 0)
			{
				placeTime.text = array2[5].ToString();
				buildingText.text = DateFile.instance.massageDate[157][0].Split('|')[1];
			}
			if (array2[6] > 0)
			{
				placeTime.text = array2[6].ToString();
				buildingText.text = DateFile.instance.massageDate[157][0].Split('|')[2 + array2[7]];
			}
			int num4 = int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][2]);
			// Field 2 equal to 2 takes colour precedence over the type's field 2 value; field 2
			// equal to 1 only applies when that value is 1.
			if (array2[2] == 2)
			{
				placeName.text = DateFile.instance.SetColoer(20009, DateFile.instance.basehomePlaceDate[array2[0]][0], false);
			}
			else if (num4 >= 2)
			{
				placeName.text = DateFile.instance.SetColoer((num4 == 2) ? 20004 : 20007, DateFile.instance.basehomePlaceDate[array2[0]][0], false);
			}
			else if (num4 == 0)
			{
				placeName.text = DateFile.instance.SetColoer(20002, DateFile.instance.basehomePlaceDate[array2[0]][0], false);
			}
			else if (array2[2] == 1)
			{
				placeName.text = DateFile.instance.SetColoer(20008, DateFile.instance.basehomePlaceDate[array2[0]][0], false);
			}
			else
			{
				placeName.text = DateFile.instance.basehomePlaceDate[array2[0]][0];
			}
		}
		// Texts are not cleared when their fields drop to zero; these lines hide their objects
		// instead.
		placeMakeIcon.gameObject.SetActive(array2[4] > 0);
		placeName.gameObject.SetActive(array2[0] > 0);
		placeTime.gameObject.SetActive(array2[0] > 0 && (array2[3] > 0 || array2[5] > 0 || array2[6] > 0));
		placeLevelBack.SetActive(array2[0] > 0 && array2[1] > 0);
		// Only for types whose field 3 is 1, and only while field 3 of the building is not
		// counting down.
		if (array2[0] > 0 && int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][3]) == 1 && array2[3] <= 0)
		{
			if (array2[12] > 0)
			{
				newMassageIcon.SetActive(true);
				newMassageText.text = array2[12].ToString();
			}
			else
			{
				newMassageIcon.SetActive(false);
			}
			// Worker lookup goes part → place → building in nested dictionaries; all three keys
			// must exist.
			if (DateFile.instance.actorsWorkingDate.ContainsKey(num) && DateFile.instance.actorsWorkingDate[num].ContainsKey(num2) && DateFile.instance.actorsWorkingDate[num][num2].ContainsKey(num3))
			{
				actorIcon.gameObject.SetActive(true);
				int actorId = DateFile.instance.actorsWorkingDate[num][num2][num3];
				int actorFavor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(), actorId, false, true);
				// When the type's field 91 is positive, progress is field 11 as an integer percent
				// of it (30 of 120 gives 25%); otherwise the worker's favour is shown, or a
				// message in colour 20002 when favour is -1.
				pctText.text = ((int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][91]) <= 0) ? ((actorFavor == -1) ? DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false) : ActorMenu.instance.Color5(actorFavor, false, -1)) : (array2[11] * 100 / int.Parse(DateFile.instance.basehomePlaceDate[array2[0]][91]) + "%"));
				return;
			}
			// With no worker, the message badge is hidden too, overriding the count set just
			// above.
			actorIcon.gameObject.SetActive(false);
			newMassageIcon.SetActive(false);
			return;
		}
		else
		{
			// Outside that branch only the actor icon is hidden; the message badge keeps its
			// previous state.
			actorIcon.gameObject.SetActive(false);
		}
	}
}
