/*
 * Keeps each side's weapon and energy state for a battle and mirrors it on screen. Magic and
 * strength are clamped to 0..18000 and drawn as fill bars. Weapons sit in slots with a 0..30000
 * cooldown, and the active weapon drives the attack time, cost icons, durability label, skeleton
 * attachments and the attack range shown against battleRange. Most methods take isActor and run
 * the same steps on either the actor fields or the enemy fields, using ActorId(isActor, false) for
 * the data lookups. ChangeWeapon is the hub: it starts a cooldown on the old slot, switches the
 * index, retimes the attack and finishes by calling UpdateWeaponImage.
 */
using DG.Tweening;

public partial class BattleSystem : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Copies one side's four GongFa SP values into their labels and pulses each label: it scales
	/// to 2.4 over 0.1s, then back to 1 over moveRunTime after a 0.1s delay.
	/// </summary>
	private void UpdateActorGongFaSp(bool isActor)
	{
		if (isActor)
		{
			for (int i = 0; i < 4; i++)
			{
				actorGongFaSpText[i].text = actorGongFaSp[ActorId(true, false)][i].ToString();
				DG.Tweening.ShortcutExtensions.DOScale(actorGongFaSpText[i].rectTransform, new UnityEngine.Vector3(2.4f, 2.4f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
				DG.Tweening.ShortcutExtensions.DOScale(actorGongFaSpText[i].rectTransform, new UnityEngine.Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
			}
		}
		else
		{
			for (int j = 0; j < 4; j++)
			{
				enemyGongFaSpText[j].text = enemyGongFaSp[ActorId(false, false)][j].ToString();
				DG.Tweening.ShortcutExtensions.DOScale(enemyGongFaSpText[j].rectTransform, new UnityEngine.Vector3(2.4f, 2.4f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
				DG.Tweening.ShortcutExtensions.DOScale(enemyGongFaSpText[j].rectTransform, new UnityEngine.Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
			}
		}
	}

	/// <summary>
	/// Fills magic first. Only once magic reaches the 18000 cap does gain go to strength (speed
	/// mode 1 instead of 0), and it stops when strength is also full. Gain is speed * power /
	/// attackMaxPower * timeScale, so with speed 100, power 50 and attackMaxPower 100 it adds 50
	/// per call at normal time scale.
	/// </summary>
	private void UpdateBattlerMagicAndStrength(bool isActor, int power)
	{
		int num = ActorId(isActor, false);
		if (isActor)
		{
			if (actorMagic >= 18000f)
			{
				if (actorStrength < 18000f)
				{
					UpdateStrength(isActor, BattleVaule.instance.GetMagicSpeed(isActor, num, true, 1) * (float)power / (float)attackMaxPower * UnityEngine.Time.timeScale);
				}
			}
			else
			{
				UpdateMagic(isActor, BattleVaule.instance.GetMagicSpeed(isActor, num, true, 0) * (float)power / (float)attackMaxPower * UnityEngine.Time.timeScale);
			}
		}
		else if (enemyMagic >= 18000f)
		{
			if (enemyStrength < 18000f)
			{
				UpdateStrength(isActor, BattleVaule.instance.GetMagicSpeed(isActor, num, true, 1) * (float)power / (float)attackMaxPower * UnityEngine.Time.timeScale);
			}
		}
		else
		{
			UpdateMagic(isActor, BattleVaule.instance.GetMagicSpeed(isActor, num, true, 0) * (float)power / (float)attackMaxPower * UnityEngine.Time.timeScale);
		}
	}

	/// <summary>
	/// A negative change first triggers the poison effect with code 2, and the sign is checked
	/// before any scaling. The value is then added and clamped to 0..18000, and the bar either
	/// tweens over baseLoopTime while battleGo is set or is set at once.
	/// </summary>
	private void UpdateMagic(bool isActor, float vaule)
	{
		if (vaule < 0f)
		{
			SetPoisonEffect(isActor, ActorId(isActor, false), 2, 0, true);
		}
		if (isActor)
		{
			actorMagic = UnityEngine.Mathf.Clamp(actorMagic + vaule, 0f, 18000f);
			if (battleGo)
			{
				DG.Tweening.TweenSettingsExtensions.SetEase(DG.Tweening.DOTweenModuleUI.DOFillAmount(actorMagicBar, actorMagic / 18000f, baseLoopTime), DG.Tweening.Ease.Linear);
			}
			else
			{
				actorMagicBar.fillAmount = actorMagic / 18000f;
			}
		}
		else
		{
			// The enemy's change is multiplied tenfold while battleDefAttack is positive, for
			// drains as well as gains: -30 becomes -300 before the clamp.
			if (battleDefAttack > 0)
			{
				vaule *= 10f;
			}
			enemyMagic = UnityEngine.Mathf.Clamp(enemyMagic + vaule, 0f, 18000f);
			if (battleGo)
			{
				DG.Tweening.TweenSettingsExtensions.SetEase(DG.Tweening.DOTweenModuleUI.DOFillAmount(enemyMagicBar, enemyMagic / 18000f, baseLoopTime), DG.Tweening.Ease.Linear);
			}
			else
			{
				enemyMagicBar.fillAmount = enemyMagic / 18000f;
			}
		}
	}

	/// <summary>
	/// Same flow as UpdateMagic for the strength gauge, except that a negative change triggers
	/// poison effect code 3 instead of 2.
	/// </summary>
	private void UpdateStrength(bool isActor, float vaule)
	{
		if (vaule < 0f)
		{
			SetPoisonEffect(isActor, ActorId(isActor, false), 3, 0, true);
		}
		if (isActor)
		{
			actorStrength = UnityEngine.Mathf.Clamp(actorStrength + vaule, 0f, 18000f);
			if (battleGo)
			{
				DG.Tweening.TweenSettingsExtensions.SetEase(DG.Tweening.DOTweenModuleUI.DOFillAmount(actorStrengthBar, actorStrength / 18000f, baseLoopTime), DG.Tweening.Ease.Linear);
			}
			else
			{
				actorStrengthBar.fillAmount = actorStrength / 18000f;
			}
		}
		else
		{
			if (battleDefAttack > 0)
			{
				vaule *= 10f;
			}
			enemyStrength = UnityEngine.Mathf.Clamp(enemyStrength + vaule, 0f, 18000f);
			if (battleGo)
			{
				DG.Tweening.TweenSettingsExtensions.SetEase(DG.Tweening.DOTweenModuleUI.DOFillAmount(enemyStrengthBar, enemyStrength / 18000f, baseLoopTime), DG.Tweening.Ease.Linear);
			}
			else
			{
				enemyStrengthBar.fillAmount = enemyStrength / 18000f;
			}
		}
	}

	/// <summary>
	/// Reports whether a move can be paid for. With a gongFaId above 0, column 1 equal to 1 passes
	/// at once. Column 6 equal to 1 with column 40 equal to 0 also passes when at least 7 action
	/// costs are queued and effect 217 is active. Otherwise both gauges must be at 18000 and both
	/// bars fully filled.
	/// </summary>
	private bool StrengthMax(bool isActor, int gongFaId = 0)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		int num5 = 0;
		if (isActor)
		{
			num5 = actorActionCost.Count;
			num = actorMagic;
			num2 = actorStrength;
			// Bar fill amounts are checked as well as raw values. While battleGo is set the bars
			// tween over baseLoopTime, so a gauge that just hit 18000 does not count until its bar
			// catches up.
			num3 = actorMagicBar.fillAmount;
			num4 = actorStrengthBar.fillAmount;
		}
		else
		{
			num5 = enemyActionCost.Count;
			num = enemyMagic;
			num2 = enemyStrength;
			num3 = enemyMagicBar.fillAmount;
			num4 = enemyStrengthBar.fillAmount;
		}
		if (gongFaId > 0)
		{
			if (int.Parse(DateFile.instance.gongFaDate[gongFaId][1]) == 1)
			{
				return true;
			}
			if (num5 >= 7 && int.Parse(DateFile.instance.gongFaDate[gongFaId][6]) == 1 && int.Parse(DateFile.instance.gongFaDate[gongFaId][40]) == 0 && GetGongFaFEffect(217, isActor, ActorId(isActor, false), 0))
			{
				return true;
			}
		}
		return (num3 >= 1f && num4 >= 1f && num >= 18000f && num2 >= 18000f) ? true : false;
	}

	/// <summary>
	/// Ignored while a GongFa is queued. Otherwise it only records the wanted slot in
	/// actorNeedUseWeapon, and the swap itself happens elsewhere.
	/// </summary>
	public void ChangeWeaponToggle(int index)
	{
		if (actorNeedUseGongFa != 0)
		{
			return;
		}
		actorNeedUseWeapon = index;
	}

	/// <summary>
	/// Item columns 18 and 19 give the right-hand and left-hand attachment names. With showFly,
	/// both hand slots are cleared and the right-hand sprite goes to Weapons_Fly_R. Without it, the
	/// hands get the sprites and the fly slot is cleared. The other flag targets otherActor or
	/// otherEnemy instead of the main skeleton.
	/// </summary>
	private void UpdateWeaponImage(bool isActor, bool other, int weaponId = -1, bool showFly = false)
	{
		//引数 weaponID をもとに武器スプライトを取得して、actor またはenemy の武器を変更
		if (weaponId == -1)
		{
			weaponId = GetWeaponId(isActor, -1, other);
		}
		string text = DateFile.instance.GetItemDate(weaponId, 18, true);
		string text2 = DateFile.instance.GetItemDate(weaponId, 19, true);
		// A "0" in the item data is swapped for the "Null" attachment name, and the item's column
		// 0 is logged.
		if (text == "0")
		{
			text = "Null";
			UnityEngine.Debug.Log(DateFile.instance.GetItemDate(weaponId, 0, true));
		}
		if (text2 == "0")
		{
			text2 = "Null";
			UnityEngine.Debug.Log(DateFile.instance.GetItemDate(weaponId, 0, true));
		}
		if (showFly)
		{
			if (isActor)
			{
				if (other)
				{
					otherActor.Skeleton.SetAttachment("Weapons_R", "Null");
					otherActor.Skeleton.SetAttachment("Weapons_L", "Null");
					otherActor.Skeleton.SetAttachment("Weapons_Fly_R", text);
				}
				else
				{
					actor.Skeleton.SetAttachment("Weapons_R", "Null");
					actor.Skeleton.SetAttachment("Weapons_L", "Null");
					actor.Skeleton.SetAttachment("Weapons_Fly_R", text);
				}
			}
			else if (other)
			{
				otherEnemy.Skeleton.SetAttachment("Weapons_R", "Null");
				otherEnemy.Skeleton.SetAttachment("Weapons_L", "Null");
				otherEnemy.Skeleton.SetAttachment("Weapons_Fly_R", text);
			}
			else
			{
				enemy.Skeleton.SetAttachment("Weapons_R", "Null");
				enemy.Skeleton.SetAttachment("Weapons_L", "Null");
				enemy.Skeleton.SetAttachment("Weapons_Fly_R", text);
			}
		}
		else if (isActor)
		{
			if (other)
			{
				otherActor.Skeleton.SetAttachment("Weapons_R", text);
				otherActor.Skeleton.SetAttachment("Weapons_L", text2);
				otherActor.Skeleton.SetAttachment("Weapons_Fly_R", "Null");
			}
			else
			{
				actor.Skeleton.SetAttachment("Weapons_R", text);
				actor.Skeleton.SetAttachment("Weapons_L", text2);
				actor.Skeleton.SetAttachment("Weapons_Fly_R", "Null");
			}
		}
		else if (other)
		{
			otherEnemy.Skeleton.SetAttachment("Weapons_R", text);
			otherEnemy.Skeleton.SetAttachment("Weapons_L", text2);
			otherEnemy.Skeleton.SetAttachment("Weapons_Fly_R", "Null");
		}
		else
		{
			enemy.Skeleton.SetAttachment("Weapons_R", text);
			enemy.Skeleton.SetAttachment("Weapons_L", text2);
			enemy.Skeleton.SetAttachment("Weapons_Fly_R", "Null");
		}
	}

	/// <summary>
	/// For the other fighters the stored id comes back as is, and index is ignored.
	/// </summary>
	public int GetWeaponId(bool isActor, int index = -1, bool other = false)
	{
		//isActor と index をもとに武器IDを取得	
		//index==-1 なら現在使ってる武器のIDを返す
		if (other)
		{
			return (!isActor) ? otherEnemyUseWeaponId : otherActorUseWeaponId;
		}
		int num = (index == -1) ? ((!isActor) ? enemyUseWeaponIndex : actorUseWeaponIndex) : index;
		// Slots 0..2 return the slot number itself as the weapon id. From slot 3 up the id is read
		// from actor data column 298 + index, so slot 3 reads column 301.
		return (num < 3) ? num : int.Parse(DateFile.instance.GetActorDate(ActorId(isActor, false), 298 + num, false));
	}

	/// <summary>
	/// Each call lowers every slot's cooldown by that weapon's GetWeaponCd rate times timeScale and
	/// clamps it to 0..30000. Enemy cooldowns drop five times as fast and have no mask to update.
	/// The actor's masks tween to cooldown / 30000, so a full 30000 shows as a fully covered slot.
	/// </summary>
	private void UpdateBattlerWeaponCd(bool isActor)
	{
		if (isActor)
		{
			for (int i = 0; i < actorWeaponCd.Length; i++)
			{
				int weaponId = GetWeaponId(isActor, i);
				if (actorWeaponCd[i] > 0f)
				{
					actorWeaponCd[i] = UnityEngine.Mathf.Clamp(actorWeaponCd[i] - BattleVaule.instance.GetWeaponCd(isActor, weaponId) * UnityEngine.Time.timeScale, 0f, 30000f);
					DG.Tweening.TweenSettingsExtensions.SetEase(DG.Tweening.DOTweenModuleUI.DOFillAmount(chanageWeaponCdMask[i], actorWeaponCd[i] / 30000f, baseLoopTime), DG.Tweening.Ease.Linear);
				}
			}
		}
		else
		{
			for (int j = 0; j < enemyWeaponCd.Length; j++)
			{
				int weaponId2 = GetWeaponId(isActor, j);
				if (enemyWeaponCd[j] > 0f)
				{
					enemyWeaponCd[j] = UnityEngine.Mathf.Clamp(enemyWeaponCd[j] - BattleVaule.instance.GetWeaponCd(isActor, weaponId2) * 5 * UnityEngine.Time.timeScale, 0f, 30000f);
				}
			}
		}
	}

	/// <summary>
	/// Pass weaponCd = false to switch without starting a cooldown, which also skips the same-slot
	/// check and the SP effects 240/5240.
	/// </summary>
	private void ChangeWeapon(bool isActor, int index, bool weaponCd = true)
	{
		//武器変更時の処理
		int weaponId = GetWeaponId(isActor);
		int weaponId2 = GetWeaponId(isActor, index);
		// gongFaPower is the new weapon's column 501 minus maxGongFaPower, integer-divided by
		// minDamagePower. It is only passed to the 240/5240 effect checks.
		int gongFaPower = (int.Parse(DateFile.instance.GetItemDate(weaponId2, 501, true)) - maxGongFaPower) / minDamagePower;
		// A copy of the new weapon's cost list. The loop below reads one entry per cost slot, so
		// the list must be at least as long as actorWeaponCost.
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(BattleVaule.instance.GetWeaponCost(weaponId2));
		int num = ActorId(isActor, false);
		if (isActor)
		{
			if (weaponCd)
			{
				// Picking the slot already in use does nothing when a cooldown would apply.
				if (actorUseWeaponIndex == index)
				{
					return;
				}
				// The slot being left gets the full 30000 cooldown, a full mask and is made
				// unclickable until UpdateWeaponToggle frees it again.
				actorWeaponCd[actorUseWeaponIndex] = 30000f;
				chanageWeaponCdMask[actorUseWeaponIndex].fillAmount = 1f;
				actorWeapons[actorUseWeaponIndex].interactable = false;
				if (GetGongFaFEffect(240, isActor, num, gongFaPower))
				{
					ChangeActorSp(isActor, 0, 1);
				}
				else if (GetGongFaFEffect(5240, isActor, num, gongFaPower))
				{
					ChangeActorSp(isActor, 2, 1);
				}
			}
			// The index changes only after the old slot's cooldown is set. Reversing these steps
			// would put the cooldown on the new weapon.
			actorUseWeaponIndex = index;
			actorMaxAttackTime = BattleVaule.instance.GetAttackNeedTime(weaponId2);
			actorChanageWeaponWindowText.text = DateFile.instance.GetItemDate(weaponId2, 0, false);
			DG.Tweening.ShortcutExtensions.DOScale(actorChanageWeaponWindow, new UnityEngine.Vector3(1f, 1f, 1f), moveTime).SetEase(DG.Tweening.Ease.OutBack);
			StartCoroutine(CloseActorChanageWeaponWindow(moveTime));
			float num2 = actorMaxAttackTime;
			// Effect 5237 carries attack progress over as a percentage of the old weapon's time.
			// With 30 of 60 done, num3 is 50, and a new weapon needing 80 starts at 40, never
			// below 1. Otherwise effect 237 halves the new weapon's time.
			if (GetGongFaFEffect(5237, isActor, num, 0))
			{
				int num3 = System.Convert.ToInt32(actorAttackTime * 100f / BattleVaule.instance.GetAttackNeedTime(weaponId));
				num2 = UnityEngine.Mathf.Max(num2 * (float)num3 / 100f, 1f);
			}
			else if (GetGongFaFEffect(237, isActor, num, 0))
			{
				num2 = num2 * 50f / 100f;
			}
			SetWeaponChangePower(isActor, int.Parse(DateFile.instance.GetActorDate(num, 1108, true)));
			ChangeAttackTime(isActor, num2);
			actorUseWeaponImage.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(weaponId2, 98, true))];
			DG.Tweening.ShortcutExtensions.DOScale(actorUseWeaponImage.GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(2f, 2f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
			DG.Tweening.ShortcutExtensions.DOScale(actorUseWeaponImage.GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(1f, 1f, 1f), colseGongFaNameTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
			int num4 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 901, true));
			int num5 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 902, true));
			// Column 901 is shown, coloured by Color3 against column 902. The label stays empty
			// when 902 is not positive, and the break icon appears when 902 is positive and 901
			// has reached 0 or below.
			actorUseWeaponHpText.text = ((num5 <= 0) ? "" : (ActorMenu.instance.Color3(num4, num5) + num4 + "</color>"));
			actorUseWeaponBreakIcon.SetActive(num5 > 0 && num4 <= 0);
			for (int i = 0; i < actorWeaponCost.Length; i++)
			{
				int num6 = list[i];
				actorWeaponMoveObbsText[i].text = "";
				actorWeaponCost[i] = num6;
				// Each cost's icon comes from attackTypDate column 98 for that cost type, and old
				// odds text is cleared.
				actorWeaponCostIcon[i].sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[num6][98])];
				DG.Tweening.ShortcutExtensions.DOScale(actorWeaponCostIcon[i].GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(2f, 2f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
				DG.Tweening.ShortcutExtensions.DOScale(actorWeaponCostIcon[i].GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(1f, 1f, 1f), colseGongFaNameTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
			}
		}
		else
		{
			// Mirrors the actor branch, except the enemy has no cooldown mask or slot button to
			// update.
			if (weaponCd)
			{
				if (enemyUseWeaponIndex == index)
				{
					return;
				}
				enemyWeaponCd[enemyUseWeaponIndex] = 30000f;
				if (GetGongFaFEffect(240, isActor, num, gongFaPower))
				{
					ChangeActorSp(isActor, 0, 1);
				}
				else if (GetGongFaFEffect(5240, isActor, num, gongFaPower))
				{
					ChangeActorSp(isActor, 2, 1);
				}
			}
			enemyUseWeaponIndex = index;
			enemyMaxAttackTime = BattleVaule.instance.GetAttackNeedTime(weaponId2);
			enemyChanageWeaponWindowText.text = DateFile.instance.GetItemDate(weaponId2, 0, false);
			DG.Tweening.ShortcutExtensions.DOScale(enemyChanageWeaponWindow, new UnityEngine.Vector3(1f, 1f, 1f), moveTime).SetEase(DG.Tweening.Ease.OutBack);
			StartCoroutine(CloseEnemyChanageWeaponWindow(moveTime));
			float num7 = enemyMaxAttackTime;
			if (GetGongFaFEffect(5237, isActor, num, 0))
			{
				int num8 = System.Convert.ToInt32(enemyAttackTime * 100f / BattleVaule.instance.GetAttackNeedTime(weaponId));
				num7 = UnityEngine.Mathf.Max(num7 * (float)num8 / 100f, 1f);
			}
			else if (GetGongFaFEffect(237, isActor, num, 0))
			{
				num7 = num7 * 50f / 100f;
			}
			SetWeaponChangePower(isActor, int.Parse(DateFile.instance.GetActorDate(num, 1108, true)));
			ChangeAttackTime(isActor, num7);
			enemyUseWeaponImage.sprite = GetSprites.instance.itemSprites[int.Parse(DateFile.instance.GetItemDate(weaponId2, 98, true))];
			DG.Tweening.ShortcutExtensions.DOScale(enemyUseWeaponImage.GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(2f, 2f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
			DG.Tweening.ShortcutExtensions.DOScale(enemyUseWeaponImage.GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(1f, 1f, 1f), colseGongFaNameTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
			int num9 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 901, true));
			int num10 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 902, true));
			enemyUseWeaponHpText.text = ((num10 <= 0) ? "" : (ActorMenu.instance.Color3(num9, num10) + num9 + "</color>"));
			enemyUseWeaponBreakIcon.SetActive(num10 > 0 && num9 <= 0);
			for (int j = 0; j < enemyWeaponCost.Length; j++)
			{
				int num11 = list[j];
				enemyWeaponMoveObbsText[j].text = "";
				enemyWeaponCost[j] = num11;
				enemyWeaponCostIcon[j].sprite = GetSprites.instance.gongFaCostSprites[int.Parse(DateFile.instance.attackTypDate[num11][98])];
				DG.Tweening.ShortcutExtensions.DOScale(enemyWeaponCostIcon[j].GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(2f, 2f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
				DG.Tweening.ShortcutExtensions.DOScale(enemyWeaponCostIcon[j].GetComponent<UnityEngine.RectTransform>(), new UnityEngine.Vector3(1f, 1f, 1f), colseGongFaNameTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
			}
		}
		// Attachments are refreshed last, with the new weapon id passed explicitly, so the
		// skeleton matches the slot chosen above.
		UpdateWeaponImage(isActor, false, weaponId2);
	}

	/// <summary>
	/// The weapon name window opens over waitTime, stays up for baseFarSize and then folds back to
	/// its closed scale (0, 1, 1), as Initialize sets it.
	/// </summary>
	private System.Collections.IEnumerator CloseActorChanageWeaponWindow(float waitTime)
	{
		yield return new UnityEngine.WaitForSeconds(waitTime + baseFarSize);
		DG.Tweening.ShortcutExtensions.DOScale(actorChanageWeaponWindow, new UnityEngine.Vector3(0f, 1f, 1f), moveTime).SetEase(DG.Tweening.Ease.OutBack);
	}

	/// <summary>
	/// Enemy counterpart of CloseActorChanageWeaponWindow, started by ChangeWeapon with moveTime so
	/// the fold begins after the opening tween plus baseFarSize.
	/// </summary>
	private System.Collections.IEnumerator CloseEnemyChanageWeaponWindow(float waitTime)
	{
		yield return new UnityEngine.WaitForSeconds(waitTime + baseFarSize);
		DG.Tweening.ShortcutExtensions.DOScale(enemyChanageWeaponWindow, new UnityEngine.Vector3(0f, 1f, 1f), moveTime).SetEase(DG.Tweening.Ease.OutBack);
	}

	/// <summary>
	/// Slot buttons open only while the actor is idle: no other action pending or running, no
	/// GongFa queued or in use, and no swap requested. Enemy team ids 2, 3 and 4 lock every slot.
	/// </summary>
	private void UpdateWeaponToggle()
	{
		bool flag = actorDoOtherTyp == 0 && actorDoingOtherTyp == 0 && actorNeedUseGongFa == 0 && actorUseGongFaId == 0 && actorNeedUseWeapon == -1;
		if (StartBattle.instance.enemyTeamId == 2 || StartBattle.instance.enemyTeamId == 3 || StartBattle.instance.enemyTeamId == 4)
		{
			flag = false;
		}
		for (int i = 0; i < actorWeaponCd.Length; i++)
		{
			// A slot also needs zero cooldown, and slots from 3 up need a real weapon id above 0.
			// Slots 0..2 return their index as the id, so they are exempt.
			actorWeapons[i].interactable = (flag && actorWeaponCd[i] <= 0f && (i < 3 || (i > 2 && GetWeaponId(true, i) > 0)));
		}
	}

	/// <summary>
	/// Falls back to 90 unless the side is defending with a defence GongFa whose column 51, 52 or
	/// 53 is positive. In that case it returns column 55 integer-divided by defBaseDefScore, so 900
	/// over 10 gives 90.
	/// </summary>
	private int GetActorDefRange(bool isActor)
	{
		// 戦闘中の防御範囲を計算
		int result = 90;
		if (isActor)
		{
			int num = BattleVaule.instance.actorDefGongFa[0];
			if (actorIsDefing)
			{
				if (float.Parse(DateFile.instance.gongFaDate[num][51]) > 0f || float.Parse(DateFile.instance.gongFaDate[num][52]) > 0f || float.Parse(DateFile.instance.gongFaDate[num][53]) > 0f)
				{
					return int.Parse(DateFile.instance.gongFaDate[num][55]) / defBaseDefScore;
				}
			}
		}
		else
		{
			int num2 = BattleVaule.instance.enemyDefGongFa[0];
			if (enemyIsDefing)
			{
				if (float.Parse(DateFile.instance.gongFaDate[num2][51]) > 0f || float.Parse(DateFile.instance.gongFaDate[num2][52]) > 0f || float.Parse(DateFile.instance.gongFaDate[num2][53]) > 0f)
				{
					return int.Parse(DateFile.instance.gongFaDate[num2][55]) / defBaseDefScore;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Ranges are stored in tenths and shown with one decimal, so 20 and 45 display as "2.0~4.5".
	/// The text is coloured 20008 when battleRange lies within the range and 20010 otherwise, and
	/// the cannot-attack-back marker follows that colour.
	/// </summary>
	private void UpdateActorRangeShow()
	{
		int weaponId = GetWeaponId(true);
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		if (actorIsDefing)
		{
			int num4 = BattleVaule.instance.actorDefGongFa[0];
			int num5 = int.Parse(DateFile.instance.gongFaDate[num4][55]) / defBaseDefScore;
			if (num5 != 0)
			{
				// The defence range label starts at a fixed "2.0" and is coloured 20010 once
				// battleRange passes the defence reach. It is left untouched when that reach is 0.
				actorDefRangeText.text = DateFile.instance.SetColoer((battleRange > num5) ? 20010 : 20008, string.Format("{0}~{1}", "2.0", ((float)num5 / 10f).ToString("f1")), false);
			}
		}
		if (actorUseGongFaId != 0 || actorNowUseingGongFa != 0)
		{
			// Passes the sum of the queued and running GongFa ids. When only one is set, the sum
			// is that id.
			num = GetGongFaMinRange(true, weaponId, actorUseGongFaId + actorNowUseingGongFa);
			num2 = GetGongFaMaxRange(true, weaponId, actorUseGongFaId + actorNowUseingGongFa);
		}
		else
		{
			num = BattleVaule.instance.GetWeaponMinRange(true, weaponId);
			num2 = BattleVaule.instance.GetWeaponMaxRange(true, weaponId);
		}
		num3 = ((battleRange >= num && battleRange <= num2) ? 20008 : 20010);
		actorCantAttackBack.SetActive(num3 == 20010);
		actorAttackRangeText.text = DateFile.instance.SetColoer(num3, string.Format("{0}~{1}", ((float)num / 10f).ToString("f1"), ((float)num2 / 10f).ToString("f1")), false);
		// The cached bounds and colour stop the state popups and the pulse from repeating every
		// call. They fire only when min, max or colour changes.
		if (num != actorAttackMinRange || num2 != actorAttackMaxRange || num3 != actorRangeColor)
		{
			if (GetGongFaFEffect(30006, true, ActorId(true, false), 0))
			{
				ShowBattleState(30006, true);
			}
			if (GetGongFaFEffect(40006, true, ActorId(true, false), 0))
			{
				ShowBattleState(40006, true);
			}
			actorAttackMinRange = num;
			actorAttackMaxRange = num2;
			actorRangeColor = num3;
			DG.Tweening.ShortcutExtensions.DOScale(actorAttackRangeText.rectTransform, new UnityEngine.Vector3(2.4f, 2.4f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
			DG.Tweening.ShortcutExtensions.DOScale(actorAttackRangeText.rectTransform, new UnityEngine.Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
		}
	}

	/// <summary>
	/// Enemy mirror of UpdateActorRangeShow, using the enemy's GongFa ids, defence GongFa and
	/// cached range fields.
	/// </summary>
	private void UpdateEnemyRangeShow()
	{
		int weaponId = GetWeaponId(false);
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		if (enemyIsDefing)
		{
			int num4 = BattleVaule.instance.enemyDefGongFa[0];
			int num5 = int.Parse(DateFile.instance.gongFaDate[num4][55]) / defBaseDefScore;
			if (num5 != 0)
			{
				enemyDefRangeText.text = DateFile.instance.SetColoer((battleRange > num5) ? 20010 : 20008, string.Format("{0}~{1}", "2.0", ((float)num5 / 10f).ToString("f1")), false);
			}
		}
		if (enemyUseGongFaId != 0 || enemyNowUseingGongFa != 0)
		{
			num = GetGongFaMinRange(false, weaponId, enemyUseGongFaId + enemyNowUseingGongFa);
			num2 = GetGongFaMaxRange(false, weaponId, enemyUseGongFaId + enemyNowUseingGongFa);
		}
		else
		{
			num = BattleVaule.instance.GetWeaponMinRange(false, weaponId);
			num2 = BattleVaule.instance.GetWeaponMaxRange(false, weaponId);
		}
		num3 = ((battleRange >= num && battleRange <= num2) ? 20008 : 20010);
		enemyCantAttackBack.SetActive(num3 == 20010);
		enemyAttackRangeText.text = DateFile.instance.SetColoer(num3, string.Format("{0}~{1}", ((float)num / 10f).ToString("f1"), ((float)num2 / 10f).ToString("f1")), false);
		if (num != enemyAttackMinRange || num2 != enemyAttackMaxRange || num3 != enemyRangeColor)
		{
			if (GetGongFaFEffect(30006, false, ActorId(false, false), 0))
			{
				ShowBattleState(30006, false);
			}
			if (GetGongFaFEffect(40006, false, ActorId(false, false), 0))
			{
				ShowBattleState(40006, false);
			}
			enemyAttackMinRange = num;
			enemyAttackMaxRange = num2;
			enemyRangeColor = num3;
			DG.Tweening.ShortcutExtensions.DOScale(enemyAttackRangeText.rectTransform, new UnityEngine.Vector3(2.4f, 2.4f, 1f), 0.1f).SetEase(DG.Tweening.Ease.OutBack);
			DG.Tweening.ShortcutExtensions.DOScale(enemyAttackRangeText.rectTransform, new UnityEngine.Vector3(1f, 1f, 1f), moveRunTime).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutBack);
		}
	}

	/// <summary>
	/// Items whose column 5 is 36 never break. Otherwise the hit succeeds when Random.Range(0,
	/// attackMaxPower) falls below breakObbs, so 20 out of an attackMaxPower of 100 is a 20%
	/// chance. It returns true only when durability was reduced by value.
	/// </summary>
	private bool EquipBreak(int actorId, int itemId, int value = 1, int breakObbs = 20)
	{
		if (int.Parse(DateFile.instance.GetItemDate(itemId, 5, true)) != 36)
		{
			// Passing breakObbs equal to attackMaxPower forces the break, since Random.Range with
			// ints never returns its upper bound. Any other odds drop to 5 once column 901 is at 1
			// or below.
			if (breakObbs != attackMaxPower)
			{
				breakObbs = ((int.Parse(DateFile.instance.GetItemDate(itemId, 901, true)) <= 1) ? 5 : breakObbs);
			}
			if (UnityEngine.Random.Range(0, attackMaxPower) < breakObbs)
			{
				DateFile.instance.ChangeItemHp(actorId, itemId, -value, 0, true);
				// The item is compared with both sides' weapons in use, so either durability label
				// refreshes whoever owned it.
				int weaponId = GetWeaponId(true);
				if (itemId == weaponId)
				{
					int num = int.Parse(DateFile.instance.GetItemDate(weaponId, 901, true));
					int num2 = int.Parse(DateFile.instance.GetItemDate(weaponId, 902, true));
					actorUseWeaponHpText.text = ((num2 <= 0) ? "" : (ActorMenu.instance.Color3(num, num2) + num + "</color>"));
					actorUseWeaponBreakIcon.SetActive(num2 > 0 && num <= 0);
				}
				int weaponId2 = GetWeaponId(false);
				if (itemId == weaponId2)
				{
					int num3 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 901, true));
					int num4 = int.Parse(DateFile.instance.GetItemDate(weaponId2, 902, true));
					enemyUseWeaponHpText.text = ((num4 <= 0) ? "" : (ActorMenu.instance.Color3(num3, num4) + num3 + "</color>"));
					enemyUseWeaponBreakIcon.SetActive(num4 > 0 && num3 <= 0);
				}
				// Slots 3 and up hold real item ids, so each of them gets its durability display
				// refreshed after any break.
				for (int i = 3; i < actorWeaponIcon.Length; i++)
				{
					UpdateWeaponHp(i);
				}
				return true;
			}
		}
		return false;
	}
}
