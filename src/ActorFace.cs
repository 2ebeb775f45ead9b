/*
 * Builds a layered portrait on a set of UI Image layers from an actor's stored face data.
 * SetActorFace reads the actor's numeric entries and '|'-separated face and color lists from
 * DateFile, resolves a clothing index from the equipped item, and passes everything to UpdateFace,
 * which can also be called directly with ready-made arrays. UpdateFace picks one of four looks: a
 * single whole sprite when the face list has one entry, the NPCFace_Dead sprite, a reduced layout
 * for ages 14 and under, or the full layered layout with age overlays. Sprites come from
 * GetSprites dictionaries keyed by a sex index and a clamped shape index, and tints come from
 * DateFile.faceColor rows picked by the color list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActorFace : MonoBehaviour
{
	public void SetActorFace(int actorId, bool life = false)
	{
		// Every entry read here goes through int.Parse, so a missing or non-numeric value throws
		// instead of falling back to a default.
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 11, false));
		// A stored list with no '|' splits into one element, which later sends UpdateFace down the
		// single-sprite path.
		string[] array = DateFile.instance.GetActorDate(actorId, 995, false).Split(new char[] { '|' });
		string[] array2 = DateFile.instance.GetActorDate(actorId, 996, false).Split(new char[] { '|' });
		int[] array3 = new int[array.Length];
		int[] array4 = new int[array2.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array3[i] = int.Parse(array[i]);
		}
		for (int j = 0; j < array2.Length; j++)
		{
			array4[j] = int.Parse(array2[j]);
		}
		int num2 = int.Parse(DateFile.instance.GetActorDate(actorId, 305, false));
		// A value of zero or less means no item, giving -1, which UpdateFace maps to clothing
		// sprite slot 0.
		int clotheIndex = (num2 <= 0) ? -1 : int.Parse(DateFile.instance.GetItemDate(num2, 15, true));
		this.UpdateFace(actorId, num, int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)), int.Parse(DateFile.instance.GetActorDate(actorId, 17, false)), array3, array4, clotheIndex, life);
	}

	public void UpdateFace(int actorId, int age, int gender, int actorGenderChange, int[] faceDate, int[] faceColor, int clotheIndex, bool life = false)
	{
		// A one-entry face list holds only a sprite number, so every layer but body is hidden and
		// body shows that whole sprite untinted.
		if (faceDate.Length == 1)
		{
			this.ageImage.gameObject.SetActive(false);
			this.nose.gameObject.SetActive(false);
			this.faceOther.gameObject.SetActive(false);
			this.eye.gameObject.SetActive(false);
			this.eyePupil.gameObject.SetActive(false);
			this.eyebrows.gameObject.SetActive(false);
			this.mouth.gameObject.SetActive(false);
			this.beard.gameObject.SetActive(false);
			this.hair1.gameObject.SetActive(false);
			this.hair2.gameObject.SetActive(false);
			this.hairOther.gameObject.SetActive(false);
			this.clothes.gameObject.SetActive(false);
			this.clothesColor.gameObject.SetActive(false);
			this.body.gameObject.SetActive(true);
			if (this.smallSize)
			{
				this.body.sprite = Resources.Load<Sprite>("Graphics/ActorFaceSmall/NPCFace/NPCFace_" + faceDate[0].ToString());
			}
			else
			{
				this.body.sprite = Resources.Load<Sprite>("Graphics/ActorFace/NPCFace/NPCFace_" + faceDate[0].ToString());
			}
			this.body.color = new Color(1f, 1f, 1f, 1f);
			return;
		}
		// Rendering as a live face is forced when life is true or actorId is -1, so callers
		// without a stored actor skip the DateFile lookup of entry 26.
		bool flag = life || actorId == -1 || int.Parse(DateFile.instance.GetActorDate(actorId, 26, false)) == 0;
		if (!flag)
		{
			this.ageImage.gameObject.SetActive(false);
			this.nose.gameObject.SetActive(false);
			this.faceOther.gameObject.SetActive(false);
			this.eye.gameObject.SetActive(false);
			this.eyePupil.gameObject.SetActive(false);
			this.eyebrows.gameObject.SetActive(false);
			this.mouth.gameObject.SetActive(false);
			this.beard.gameObject.SetActive(false);
			this.hair1.gameObject.SetActive(false);
			this.hair2.gameObject.SetActive(false);
			this.hairOther.gameObject.SetActive(false);
			this.clothes.gameObject.SetActive(false);
			this.clothesColor.gameObject.SetActive(false);
			this.body.gameObject.SetActive(true);
			if (this.smallSize)
			{
				this.body.sprite = Resources.Load<Sprite>("Graphics/ActorFaceSmall/NPCFace/NPCFace_Dead");
			}
			else
			{
				this.body.sprite = Resources.Load<Sprite>("Graphics/ActorFace/NPCFace/NPCFace_Dead");
			}
			this.body.color = new Color(1f, 1f, 1f, 1f);
			return;
		}
		// Maps gender to sprite set 0 or 1, swapped when actorGenderChange is nonzero: gender 1
		// gives 0 normally and 1 when changed, gender 2 gives 1 normally and 0 when changed.
		int num = (actorGenderChange == 0) ? (gender - 1) : ((gender != 1) ? 0 : 1);
		// Clamps the shape index to the last available shape for this set; if entry 98 is "3" and
		// faceDate[0] is 5, num2 becomes 2. num2 indexes the young layouts, num3 (bounded by entry
		// 99) the older ones.
		int num2 = Mathf.Min(faceDate[0], int.Parse(GetSprites.instance.actorFaceDate[num][98]) - 1);
		int num3 = Mathf.Min(faceDate[0], int.Parse(GetSprites.instance.actorFaceDate[num][99]) - 1);
		this.ageImage.gameObject.SetActive(flag);
		this.body.gameObject.SetActive(true);
		this.nose.gameObject.SetActive(flag);
		this.faceOther.gameObject.SetActive(flag);
		this.eye.gameObject.SetActive(flag);
		this.eyePupil.gameObject.SetActive(flag);
		this.eyebrows.gameObject.SetActive(flag);
		this.mouth.gameObject.SetActive(flag);
		// The beard layer is shown only for gender 1 drawn with set 0 at age 20 or more; later
		// steps test activeSelf, so this must run before them.
		this.beard.gameObject.SetActive(gender == 1 && num == 0 && age >= 20);
		this.hair1.gameObject.SetActive(flag || (!flag && faceDate[7] == 15));
		this.hair2.gameObject.SetActive(flag || (!flag && faceDate[7] == 15));
		this.hairOther.gameObject.SetActive(flag || (!flag && faceDate[7] == 15));
		this.clothes.gameObject.SetActive(true);
		this.clothesColor.gameObject.SetActive(true);
		// Ages 0 to 3 use four sprites from slots 0 to 3, ages 4 to 14 use slots 4 to 9, and each
		// band hides the layers it does not draw.
		if (age <= 14)
		{
			Dictionary<int, Dictionary<int, Sprite[]>> dictionary = (!this.smallSize) ? GetSprites.instance.childFace : GetSprites.instance.childFaceSmall;
			if (age <= 3)
			{
				this.body.sprite = dictionary[num][num2][2];
				this.nose.sprite = dictionary[num][num2][0];
				this.eyePupil.sprite = dictionary[num][num2][1];
				this.clothesColor.sprite = dictionary[num][num2][3];
				this.body.color = new Color(1f, 1f, 1f);
				this.nose.color = DateFile.instance.faceColor[0][faceColor[0]];
				this.eyePupil.color = new Color(1f, 1f, 1f);
				this.clothesColor.color = DateFile.instance.faceColor[7][faceColor[7]];
				this.faceOther.gameObject.SetActive(false);
				this.eye.gameObject.SetActive(false);
				this.eyebrows.gameObject.SetActive(false);
				this.mouth.gameObject.SetActive(false);
				this.beard.gameObject.SetActive(false);
				this.hair1.gameObject.SetActive(false);
				this.hair2.gameObject.SetActive(false);
				this.hairOther.gameObject.SetActive(false);
				this.clothes.gameObject.SetActive(false);
				return;
			}
			this.body.sprite = dictionary[num][num2][4];
			this.nose.sprite = dictionary[num][num2][5];
			this.eye.sprite = dictionary[num][num2][6];
			this.eyePupil.sprite = dictionary[num][num2][7];
			this.hair1.sprite = dictionary[num][num2][9];
			this.clothesColor.sprite = dictionary[num][num2][8];
			this.body.color = new Color(1f, 1f, 1f);
			this.nose.color = DateFile.instance.faceColor[0][faceColor[0]];
			this.eyePupil.color = DateFile.instance.faceColor[2][faceColor[2]];
			this.hair1.color = DateFile.instance.faceColor[6][faceColor[6]];
			this.clothesColor.color = DateFile.instance.faceColor[7][faceColor[7]];
			this.faceOther.gameObject.SetActive(false);
			this.eyebrows.gameObject.SetActive(false);
			this.mouth.gameObject.SetActive(false);
			this.beard.gameObject.SetActive(false);
			this.hair2.gameObject.SetActive(false);
			this.hairOther.gameObject.SetActive(false);
			this.clothes.gameObject.SetActive(false);
			return;
		}
		else
		{
			Dictionary<int, Dictionary<int, List<Sprite[]>>> dictionary2 = (!this.smallSize) ? GetSprites.instance.actorFace : GetSprites.instance.actorFaceSmall;
			// The age overlay uses slot 0 below 40, slot 1 from 40 to 59 and slot 2 from 60 up.
			if (age >= 60)
			{
				this.ageImage.sprite = dictionary2[num][num3][0][2];
			}
			else if (age >= 40)
			{
				this.ageImage.sprite = dictionary2[num][num3][0][1];
			}
			else
			{
				this.ageImage.sprite = dictionary2[num][num3][0][0];
			}
			this.body.sprite = dictionary2[num][num3][1][flag ? 0 : 1];
			this.nose.sprite = dictionary2[num][num3][2][faceDate[1]];
			this.faceOther.sprite = dictionary2[num][num3][3][faceDate[2]];
			this.eye.sprite = dictionary2[num][num3][4][faceDate[3]];
			// The pupil shares the eye's index faceDate[3], so the two layers always stay paired.
			this.eyePupil.sprite = dictionary2[num][num3][5][faceDate[3]];
			this.eyebrows.sprite = dictionary2[num][num3][6][faceDate[4]];
			this.mouth.sprite = dictionary2[num][num3][7][faceDate[5]];
			if (this.beard.gameObject.activeSelf)
			{
				// Reads set 0 directly; this matches num because the beard is active only when num
				// is 0.
				this.beard.sprite = dictionary2[0][num3][8][faceDate[6]];
			}
			this.hair1.sprite = dictionary2[num][num3][9][faceDate[7]];
			this.hair2.sprite = dictionary2[num][num3][12][faceDate[7]];
			this.hairOther.sprite = dictionary2[num][num3][13][faceDate[7]];
			if (clotheIndex != -1)
			{
				this.clothes.sprite = dictionary2[num][num3][10][clotheIndex];
				this.clothesColor.sprite = dictionary2[num][num3][11][clotheIndex];
			}
			else
			{
				this.clothes.sprite = dictionary2[num][num3][10][0];
				this.clothesColor.sprite = dictionary2[num][num3][11][0];
			}
			this.body.color = (flag ? DateFile.instance.faceColor[0][faceColor[0]] : new Color(1f, 1f, 1f, 1f));
			this.nose.color = DateFile.instance.faceColor[0][faceColor[0]];
			this.eyebrows.color = DateFile.instance.faceColor[1][faceColor[1]];
			this.eyePupil.color = DateFile.instance.faceColor[2][faceColor[2]];
			this.mouth.color = DateFile.instance.faceColor[3][faceColor[3]];
			// From 70 up, beard, hair1 and hair2 get one fixed pale tint in place of their stored
			// colors; hairOther keeps color row 7.
			if (age >= 70)
			{
				Color c = new Color(0.92156863f, 0.9490196f, 0.9647059f);
				if (this.beard.gameObject.activeSelf)
				{
					this.beard.color = c;
				}
				this.hair1.color = c;
				this.hair2.color = c;
			}
			else
			{
				if (this.beard.gameObject.activeSelf)
				{
					this.beard.color = DateFile.instance.faceColor[4][faceColor[4]];
				}
				this.hair1.color = DateFile.instance.faceColor[6][faceColor[6]];
				this.hair2.color = DateFile.instance.faceColor[6][faceColor[6]];
			}
			// Each tint uses DateFile.faceColor row k at the index stored in faceColor[k], so each
			// faceColor entry must be in range for its row.
			this.faceOther.color = DateFile.instance.faceColor[5][faceColor[5]];
			this.clothesColor.color = DateFile.instance.faceColor[7][faceColor[7]];
			this.hairOther.color = DateFile.instance.faceColor[7][faceColor[7]];
			return;
		}
	}

	/// <summary>
	/// Selects the ActorFaceSmall resource paths and the small sprite dictionaries.
	/// </summary>
	public bool smallSize;

	/// <summary>
	/// Age overlay layer, only given a sprite for ages 15 and up.
	/// </summary>
	public Image ageImage;

	/// <summary>
	/// Base layer; it holds the whole sprite on the single-sprite and NPCFace_Dead paths.
	/// </summary>
	public Image body;

	public Image nose;

	public Image faceOther;

	public Image eye;

	public Image eyePupil;

	public Image eyebrows;

	public Image mouth;

	public Image beard;

	public Image hair1;

	public Image hair2;

	public Image hairOther;

	public Image clothes;

	/// <summary>
	/// Tinted clothing layer; the only clothing layer shown at ages 14 and under.
	/// </summary>
	public Image clothesColor;
}
