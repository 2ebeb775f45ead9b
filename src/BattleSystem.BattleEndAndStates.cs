using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleSystem : MonoBehaviour
{
	private void UpdateActorInjurys(int actorId, int health)
	{
		// Actors whose field 6 is nonzero keep their stats unchanged.
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) != 0)
		{
			return;
		}
		// Stored health is never negative.
		DateFile.instance.actorsDate[actorId][12] = Mathf.Max(health, 0).ToString();
		// Keys are copied first, so AddInjury never runs while the battle injury dictionary is
		// being enumerated.
		List<int> list = new List<int>(DateFile.instance.battleActorsInjurys[actorId].Keys);
		for (int i = 0; i < list.Count; i++)
		{
			DateFile.instance.AddInjury(actorId, list[i], DateFile.instance.battleActorsInjurys[actorId][list[i]][0], true);
		}
		for (int j = 0; j < DateFile.instance.battleActorsPoisons[actorId].Length; j++)
		{
			ActorMenu.instance.ChangePoison(actorId, j, DateFile.instance.battleActorsPoisons[actorId][j]);
		}
		ActorMenu.instance.ChangeMianQi(actorId, DateFile.instance.battleActorsMianQi[actorId], 5);
	}

	private IEnumerator BattleEndWindow(float waitTime, int enemyLevel)
	{
#if false // the window pop of the copied end window below
		// Window pop time is 0.1 s when the DOTween default ease enum is below 100, and 0.5 s
		// otherwise.
		float num = ((int)DOTween.defaultEaseType < 100) ? 0.1f : 0.5f;
#endif
		yield return new WaitForSeconds(waitTime);
		if (enemyLevel > 0)
		{
			// Medal tier depends on enemy level: 1 and 2 give tier 1, 3 to 8 give tier 2, 9 and
			// above give tier 3. Zero or less gives no medal.
			if (enemyLevel < 3)
			{
				DateFile.instance.AddActorSkillMedalItem(DateFile.instance.MianActorID(), DateFile.instance.medalLevel1[0], 1);
			}
			else if (enemyLevel < 9)
			{
				DateFile.instance.AddActorSkillMedalItem(DateFile.instance.MianActorID(), DateFile.instance.medalLevel2[0], 1);
			}
			else
			{
				DateFile.instance.AddActorSkillMedalItem(DateFile.instance.MianActorID(), DateFile.instance.medalLevel3[0], 1);
			}
		}
		// The end window itself is ShowBattleEnd's (BattleSystem.EffectAndEndCoroutines.cs): ratings, rewards, booty.
		StartCoroutine(ShowBattleEnd(0f, enemyLevel));
#if false // copied from another code base (DisperseCanvas, winWindow, winPanelReviewText, getGongFaId, ShowJoinIcon); ShowBattleEnd does this work
		DisperseCanvas.instance.winRewardNumberText.text = getPrestige.ToString();
		DisperseCanvas.instance.winFameNumberText.text = getFame.ToString();
		DisperseCanvas.instance.winGongFaNumberText.text = getExperienceP.ToString();
		if (getGongFaId > 0)
		{
			DisperseCanvas.instance.winGongFaIcon.name = "GongFaIcon," + getGongFaId;
			DisperseCanvas.instance.winGetGongFaNameText.text = (string)DateFile.instance.gongFaDate[getGongFaId][0];
			DisperseCanvas.instance.winGetGongFaName.SetActive(true);
		}
		else
		{
			DisperseCanvas.instance.winGongFaIcon.name = "None";
			DisperseCanvas.instance.winGetGongFaName.SetActive(false);
		}
		winPanelReviewText.text = DateFile.instance.GetWords(25);
		// The medal text replaces the Addition panel only for positive levels other than 4 and 10.
		// The same test below decides the pulse.
		if (enemyLevel > 0 && (bool)GetComponent<BattleSystem>() && enemyLevel != 4 && enemyLevel != 10)
		{
			winWindow.transform.Find("Addition").gameObject.SetActive(false);
			winWindow.transform.Find("MedalText").gameObject.SetActive(true);
		}
		else
		{
			winWindow.transform.Find("Addition").gameObject.SetActive(true);
			winWindow.transform.Find("MedalText").gameObject.SetActive(false);
		}
		for (int i = 0; i < battleBooty.Count; i++)
		{
			// Icon delays are 0.05 to 0.29 s, since Random.Range with ints excludes 25.
			StartCoroutine(ShowBootyIcon(battleBooty[i][0], (float)(5 + UnityEngine.Random.Range(0, 25)) / 100f, 0f));
		}
		for (int j = 0; j < joinEnemy.Count; j++)
		{
			StartCoroutine(ShowJoinIcon(joinEnemy[j], (float)(5 + UnityEngine.Random.Range(0, 25)) / 100f, 0f));
		}
		yield return new WaitForSeconds(num);
		winWindow.SetActive(true);
		// The window starts at scale zero, so the DOScale tween grows it from nothing.
		winWindow.transform.localScale = Vector3.zero;
		winWindow.transform.DOScale(1f, num);
		if (enemyLevel > 0 && (bool)GetComponent<BattleSystem>() && enemyLevel != 4 && enemyLevel != 10)
		{
			Sequence updateWinTypeMoveSuq = DOTween.Sequence();
			updateWinTypeMoveSuq.Insert(0f, winWindow.transform.Find("MedalText").GetChild(0).DOScale(1.6f, 0.2f));
			updateWinTypeMoveSuq.Insert(0.2f, winWindow.transform.Find("MedalText").GetChild(0).DOScale(1f, 0.2f));
		}
#endif
	}

	/// <summary>
	/// Runs once per battle. The battleEnd flag makes later calls return at once, so rewards and
	/// injuries are never applied twice.
	/// </summary>
	private void BattleEnd(bool actorWin, int actorRun = 0)
	{
		if (battleEnd)
		{
			return;
		}
		battleEnd = true;
		actorNeedUseGongFa = 0;
		enemyNeedUseGongFa = 0;
		actorUseGongFaId = 0;
		enemyUseGongFaId = 0;
		actorNowUseingGongFa = 0;
		enemyNowUseingGongFa = 0;
		if (timePause)
		{
			TimeGo();
		}
		timePause = true;
		useGongFaMask.CrossFadeAlpha(0f, 1f, true);
		int actorId = ActorId(true, false);
		// Enemy level used for fame and prestige: defBaseDefScore minus the main enemy's stored
		// level. A nonzero value in field 7 of the enemy team data replaces it.
		int num = defBaseDefScore - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(mianEnemyId, minDamagePower, false)));
		int num2 = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][7]);
		if (num2 != 0)
		{
			num = num2;
		}
		StopAttackTime(true);
		StopGongFaTime(true);
		int num3 = 0;
		int num4 = 0;
		if (StartBattle.instance.battleTyp == 0)
		{
			AddBattleRated(4);
			for (int i = 0; i < DateFile.instance.actorBattlerIdDate.Count; i++)
			{
				int num5 = DateFile.instance.actorBattlerIdDate[i];
				if (num5 > 0)
				{
					num3++;
					int num6 = ActorMenu.instance.Health(num5);
					int num7 = ActorMenu.instance.Hp(num5, true);
					int num8 = ActorMenu.instance.MaxHp(num5, StartBattle.instance.battleLoseTyp);
					// When Hp reaches MaxHp, health drops by Hp / MaxHp, at least 1. For example,
					// Hp 250 and MaxHp 100 cost 2; Hp 100 and MaxHp 100 cost 1.
					if (num7 >= num8)
					{
						num6 -= Mathf.Max(num7 / num8, 1);
					}
					int num9 = ActorMenu.instance.Sp(num5, true);
					int num10 = ActorMenu.instance.MaxSp(num5, StartBattle.instance.battleLoseTyp);
					if (num9 >= num10)
					{
						num6 -= Mathf.Max(num9 / num10, 1);
					}
					// On the player side, each of the six poison slots at or above its maximum
					// costs exactly one point of health.
					for (int j = 0; j < 6; j++)
					{
						int num11 = ActorMenu.instance.Poison(num5, j, true);
						if (num11 > 0)
						{
							int num12 = ActorMenu.instance.MaxPoison(num5, j);
							if (num11 >= num12)
							{
								num6--;
							}
						}
					}
					int num13 = actorDoHealSize[num5];
					if (num13 > 0)
					{
						AddBattleRated(501);
						// The player side's heal amount is scaled by defBaseDetackScore /
						// attackMaxPower. The enemy side below uses the raw product.
						DoHeal(true, int.Parse(DateFile.instance.GetActorDate(num5, 23, true)) * num13 * defBaseDetackScore / attackMaxPower);
					}
					int num14 = actorDoRemovePoisonSize[num5];
					if (num14 > 0)
					{
						AddBattleRated(502);
						DoRemovePoison(true, int.Parse(DateFile.instance.GetActorDate(num5, 1110, true)) * num14 * defBaseDetackScore / attackMaxPower);
					}
					// Injuries, poison and the new health are written only after the heal and
					// poison removal above have run.
					UpdateActorInjurys(num5, num6);
				}
			}
			num4 += DateFile.instance.enemyBattlerIdDate.Count;
			for (int k = 0; k < DateFile.instance.enemyBattlerIdDate.Count; k++)
			{
				int num15 = DateFile.instance.enemyBattlerIdDate[k];
				if (num15 <= 0)
				{
					continue;
				}
				int num16 = ActorMenu.instance.Health(num15);
				int num17 = ActorMenu.instance.Hp(num15, true);
				int num18 = ActorMenu.instance.MaxHp(num15, StartBattle.instance.battleLoseTyp);
				if (num17 >= num18)
				{
					num16 -= Mathf.Max(num17 / num18, 1);
				}
				int num19 = ActorMenu.instance.Sp(num15, true);
				int num20 = ActorMenu.instance.MaxSp(num15, StartBattle.instance.battleLoseTyp);
				if (num19 >= num20)
				{
					num16 -= Mathf.Max(num19 / num20, 1);
				}
				for (int l = 0; l < 6; l++)
				{
					int num21 = ActorMenu.instance.Poison(num15, l, true);
					if (num21 > 0)
					{
						int num22 = ActorMenu.instance.MaxPoison(num15, l);
						if (num21 >= num22)
						{
							// On the enemy side, a full poison slot costs poison / max points of
							// health, with the divisor at least 1. For example, poison 30 with max
							// 10 costs 3.
							num16 -= num21 / Mathf.Max(num22, 1);
						}
					}
				}
				int num23 = enemyDoHealSize[num15];
				if (num23 > 0)
				{
					DoHeal(false, int.Parse(DateFile.instance.GetActorDate(num15, 23, true)) * num23);
				}
				int num24 = enemyDoRemovePoisonSize[num15];
				if (num24 > 0)
				{
					DoRemovePoison(false, int.Parse(DateFile.instance.GetActorDate(num15, 1110, true)) * num24);
				}
				UpdateActorInjurys(num15, num16);
			}
		}
		// Both lists are cleared before the branches below. EnemyJoin and the loot code fill them,
		// and BattleEndWindow reads them later.
		joinEnemy = new List<int>();
		battleBooty = new List<int[]>();
		// Delay before the victory window opens. Fleeing shortens it to 2 seconds; loot icons
		// lengthen it by damageTextDestroyTime.
		float num25 = 3f;
		if (actorRun == 1)
		{
			battleEndTyp = 2;
			int num26 = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][5]);
			if (num26 != 0)
			{
				AddBattleRated(num26);
			}
			ClearAllAnimation(true);
			PlayAnimation(3, "C_004", false, true, false);
			((Component)actor).transform.DOLocalMoveX(-1800f, 1.2f, false).SetDelay(moveTime);
			num25 = 2f;
		}
		else if (actorRun == 2)
		{
			AddWinBattleRated(num3, num4);
			ClearAllAnimation(false);
			PlayAnimation(3, "C_004", false, false, false);
			((Component)enemy).transform.DOLocalMoveX(1800f, 1.2f, false).SetDelay(moveTime);
			num25 = 2f;
		}
		else if (actorWin)
		{
			if (int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][maxDoOtherTime]) == 1)
			{
				AddBattleRated(602);
				DateFile.instance.SetWorldXXLevel(int.Parse(DateFile.instance.GetActorDate(mianEnemyId, 997, false)), 1, ((DateFile.instance.GetWorldXXLevel(false) >= 6) ? 4 : 2));
			}
			int num27 = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][17]);
			if (num27 > 0 && int.Parse(DateFile.instance.GetActorDate(actorId, 901, false)) <= num27)
			{
				DateFile.instance.AddActorScore(102, attackMaxPower);
			}
			if (StartBattle.instance.battleTyp == 0)
			{
				EnemyJoin();
				int num28 = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][3]);
				if (num28 > 0)
				{
					int num29 = int.Parse(DateFile.instance.GetActorDate(actorId, 311, false));
					// Loot luck starts at attackMaxPower. It is raised by field 92 of the item in
					// slot 311 and of the items in slots 308 to 310, then by actorLuck and the net
					// story buff at key -3.
					int num30 = ((num29 <= 0) ? attackMaxPower : (attackMaxPower + int.Parse(DateFile.instance.GetItemDate(num29, 92, true))));
					for (int l = 0; l < 3; l++)
					{
						int num31 = int.Parse(DateFile.instance.GetActorDate(actorId, 308 + l, false));
						if (num31 > 0)
						{
							num30 += int.Parse(DateFile.instance.GetItemDate(num31, 92, true));
						}
					}
					num30 += actorLuck;
					num30 += (DateFile.instance.storyBuffs[-3] - DateFile.instance.storyDebuffs[-3]);
					// Enemies who joined the player's side are not looted.
					for (int m = 0; m < DateFile.instance.enemyBattlerIdDate.Count; m++)
					{
						int num32 = DateFile.instance.enemyBattlerIdDate[m];
						if (joinEnemy.Contains(num32))
						{
							continue;
						}
						// The main enemy drops at the full attackMaxPower rate. Every other enemy
						// drops at the defBaseDetackScore rate.
						int num33 = ((num32 != mianEnemyId) ? defBaseDetackScore : attackMaxPower);
						List<int> list = new List<int>();
						// Pass one: only equipped slots 301 to 312 holding items whose field 3 is
						// 1 are candidates. At most one of them is taken, picked at random.
						for (int n = 0; n < 12; n++)
						{
							int num34 = int.Parse(DateFile.instance.GetActorDate(num32, 301 + n, false));
							if (num34 <= 0 || int.Parse(DateFile.instance.GetItemDate(num34, 3, true)) != 1)
							{
								continue;
							}
							// Integer math runs left to right, so each division truncates. For
							// example, if attackMaxPower is 100, item value 50, luck 120 and team
							// rate 100 give 50*120/100 = 60, then 60*100/100 = 60.
							int num35 = int.Parse(DateFile.instance.GetItemDate(num34, 997, true)) * num30 / attackMaxPower * num28 / attackMaxPower;
							if (UnityEngine.Random.Range(0, attackMaxPower) < num35 * num33 / attackMaxPower)
							{
								list.Add(num34);
							}
						}
						if (list.Count > 0)
						{
							int num36 = list[UnityEngine.Random.Range(0, list.Count)];
							DateFile.instance.ChangeTwoActorItem(num32, actorId, num36, 1);
							battleBooty.Add(new int[2] { num36, 1 });
						}
						// Pass two covers the rest of the inventory. Keys come from a dictionary,
						// so Add never sees a duplicate.
						Dictionary<int, int> dictionary = new Dictionary<int, int>();
						List<int> list2 = new List<int>(DateFile.instance.actorItemsDate[num32].Keys);
						for (int num37 = 0; num37 < list2.Count; num37++)
						{
							int num38 = list2[num37];
							if (num38 > 0 && int.Parse(DateFile.instance.GetItemDate(num38, 3, true)) == 1)
							{
								int num39 = int.Parse(DateFile.instance.GetItemDate(num38, 997, true)) * num30 / attackMaxPower * num28 / attackMaxPower;
								if (UnityEngine.Random.Range(0, attackMaxPower) < num39 * num33 / attackMaxPower)
								{
									int itemNumber = DateFile.instance.GetItemNumber(num32, num38);
									// Quantity taken is a random amount from a fifth of the stack
									// up to the whole stack, clamped to 1 through the stack size.
									// For example, a stack of 12 gives 2 to 12.
									dictionary.Add(num38, Mathf.Clamp(UnityEngine.Random.Range(itemNumber / 5, itemNumber + 1), 1, itemNumber));
								}
							}
						}
						if (dictionary.Count > 0)
						{
							List<int> list3 = new List<int>(dictionary.Keys);
							// At most three stacks are taken from one enemy. Each later pick
							// succeeds with a chance lowered by minDamagePower per step.
							int num40 = Mathf.Min(3, list3.Count);
							for (int num41 = 0; num41 < num40; num41++)
							{
								if (UnityEngine.Random.Range(0, attackMaxPower) < attackMaxPower - num41 * minDamagePower)
								{
									int index = UnityEngine.Random.Range(0, list3.Count);
									int num42 = list3[index];
									int num43 = dictionary[num42];
									// Item ids are unique keys, so removing by value removes the
									// entry at that index. This stops the same stack being taken
									// twice.
									list3.Remove(list3[index]);
									DateFile.instance.ChangeTwoActorItem(num32, actorId, num42, num43);
									battleBooty.Add(new int[2] { num42, num43 });
								}
							}
						}
						// Enemies with negative ids have every equip slot emptied and every
						// remaining item removed after looting.
						if (num32 < 0)
						{
							for (int num44 = 0; num44 < 12; num44++)
							{
								DateFile.instance.SetActorEquip(num32, 301 + num44, 0);
							}
							List<int> list4 = new List<int>(DateFile.instance.actorItemsDate[num32].Keys);
							for (int num45 = 0; num45 < list4.Count; num45++)
							{
								int num46 = list4[num45];
								DateFile.instance.LoseItem(num32, num46, DateFile.instance.GetItemNumber(num32, num46), true, true);
							}
						}
					}
					if (int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][maxDoOtherTime]) == 1)
					{
						// Field 997 of the main enemy, less 2001, offsets a base item id of 20101.
						// The resulting item is given to the player and shown as loot.
						int itemId = int.Parse(DateFile.instance.GetActorDate(mianEnemyId, 997, false)) - 2001;
						int item = DateFile.instance.GetItem(actorId, 20101 + itemId, 1);
						battleBooty.Add(new int[2] { item, 1 });
					}
					if (battleBooty.Count > 0)
					{
						// The window waits for the loot icons. Each icon starts within 0.25 s of
						// damageTextDestroyTime.
						num25 += damageTextDestroyTime;
						for (int num47 = 0; num47 < battleBooty.Count; num47++)
						{
							StartCoroutine(ShowBooty(damageTextDestroyTime + UnityEngine.Random.Range(0f, 0.25f), battleBooty[num47][0], num25 + 1f));
						}
					}
				}
			}
			// Ratings for a win are added after all loot is handled. The fled-enemy branch above
			// adds them too, but gives no loot.
			AddWinBattleRated(num3, num4);
			ClearAllAnimation(false);
			PlayAnimation(3, "C_005", false, false, false);
		}
		else
		{
			battleEndTyp = 1;
			AddBattleRated(0);
			ClearAllAnimation(true);
			PlayAnimation(3, "C_005", false, true, false);
		}
		int num48 = 0;
		int num49 = 0;
		int num50 = 0;
		bool flag = false;
		List<int> list5 = new List<int>(battleRated.Keys);
		for (int num51 = 0; num51 < list5.Count; num51++)
		{
			int num52 = list5[num51];
			// Only ratings whose value is 1 add fame, prestige and experience. Field 5 of the
			// rating data sets the score flag either way.
			if (battleRated[num52] == 1)
			{
				num48 += int.Parse(DateFile.instance.battleRatedDate[num52][1]);
				num49 += int.Parse(DateFile.instance.battleRatedDate[num52][4]);
				num50 += int.Parse(DateFile.instance.battleRatedDate[num52][7]);
				// Fame, favour and prestige are counted only when the current map part has a
				// nonzero field 101.
				if (int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) != 0)
				{
					int favorabilityTyp = int.Parse(DateFile.instance.battleRatedDate[num52][2]);
					if (favorabilityTyp != 0)
					{
						DateFile.instance.SetActorFameList(actorId, favorabilityTyp, 1, 0);
					}
					// Fame grows with the square of the enemy level. For example, a level of 3 and
					// a rating factor of 2 give 18, plus defBaseDefScore.
					int num53 = num * num * int.Parse(DateFile.instance.battleRatedDate[num52][6]);
					if (num53 > 0)
					{
						getFame += defBaseDefScore + num53;
					}
					int num54 = int.Parse(DateFile.instance.battleRatedDate[num52][3]);
					// A negative prestige entry is not added directly. Its absolute value goes to
					// GetPrestinge together with the enemy level.
					if (num54 >= 0)
					{
						getPrestige += int.Parse(DateFile.instance.battleRatedDate[num52][3]);
					}
					else
					{
						getPrestige += DateFile.instance.GetPrestinge(Mathf.Abs(num54), num);
					}
				}
			}
			if (int.Parse(DateFile.instance.battleRatedDate[num52][5]) == 1)
			{
				flag = true;
			}
		}
		if (flag)
		{
			DateFile.instance.AddActorScore(101, attackMaxPower);
		}
		// Negative rating sums give no experience, never a loss.
		getExperienceP = StartBattle.instance.battleGetExp * Mathf.Max(num48, 0) / attackMaxPower;
		// The pool gain is scaled by the net story buff at key -4, with the multiplier floored at
		// zero.
		DateFile.instance.gongFaExperienceP += getExperienceP * Mathf.Max(attackMaxPower + DateFile.instance.storyBuffs[-4] - DateFile.instance.storyDebuffs[-4], 0) / attackMaxPower;
		UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), 6, getPrestige);
		if (getFame > 0)
		{
			DateFile.instance.SetGangValue(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, getFame);
			// The full fame value goes to SetGangValue first. After that getFame is divided by
			// defBaseDefScore for display only.
			getFame /= defBaseDefScore;
		}
		if (getXXPoint > 0)
		{
			DateFile.instance.actorsDate[actorId][901] = (int.Parse(DateFile.instance.GetActorDate(actorId, 901, false)) + getXXPoint).ToString();
		}
		// Study bonus keeps the highest value seen, not a sum.
		if (num49 > DateFile.instance.addGongFaStudyValue)
		{
			DateFile.instance.addGongFaStudyValue = num49;
		}
		if (actorWin && num50 > 0)
		{
			bool flag2 = false;
			// Only items in slots 308 to 310 whose field 31 equals 17 advance book study. Each
			// such book has its pages created on first use.
			for (int num55 = 0; num55 < 3; num55++)
			{
				int num56 = int.Parse(DateFile.instance.GetActorDate(actorId, 308 + num55, false));
				int num57 = int.Parse(DateFile.instance.GetItemDate(num56, 31, true));
				if (num56 <= 0 || num57 != 17)
				{
					continue;
				}
				int num58 = int.Parse(DateFile.instance.GetItemDate(num56, 32, true));
				if (!DateFile.instance.gongFaBookPages.ContainsKey(num58))
				{
					DateFile.instance.gongFaBookPages.Add(num58, new int[defBaseDefScore]);
				}
				for (int num59 = 0; num59 < DateFile.instance.gongFaBookPages[num58].Length; num59++)
				{
					int num60 = DateFile.instance.gongFaBookPages[num58][num59];
					// A page equal to 1 is finished. Progress counts down toward -100. The break
					// below means one page per book advances per battle.
					if (num60 != 1 && num60 > -100)
					{
						bool flag3 = DateFile.instance.GetBookPage(num56)[num59] == 0;
						int num61 = int.Parse(DateFile.instance.GetItemDate(num56, 8, true));
						int gongFaBookAddValue = DateFile.instance.GetGongFaBookAddValue(num56, num58, num50, num59);
						// A page not yet read in this copy, where GetBookPage is 0, gains only
						// gongFaBookAddValue / minDamagePower.
						int num62 = ((!flag3) ? gongFaBookAddValue : (gongFaBookAddValue / minDamagePower));
						if (num62 > 0)
						{
							int num63 = int.Parse(DateFile.instance.GetItemDate(num56, 35, true));
							if (num63 != 0)
							{
								ActorMenu.instance.ChangeMianQi(actorId, defBaseDetackScore * gongFaBookAddValue / attackMaxPower * num61, 5);
							}
							DateFile.instance.gongFaBookPages[num58][num59] = Mathf.Max(num60 - num62, -100);
							// At -100 the page becomes 1, which is final. The skill is then
							// granted, together with score entries for level and for unread pages.
							if (DateFile.instance.gongFaBookPages[num58][num59] <= -100)
							{
								DateFile.instance.gongFaBookPages[num58][num59] = 1;
								DateFile.instance.ChangeActorGongFa(actorId, num58, 0, 0, num63, true);
								DateFile.instance.AddActorScore(303, num61 * attackMaxPower);
								if (DateFile.instance.GetGongFaLevel(actorId, num58, 0) >= attackMaxPower && DateFile.instance.GetGongFaFLevel(actorId, num58, false) >= defBaseDefScore)
								{
									DateFile.instance.AddActorScore(304, num61 * attackMaxPower);
								}
								if (flag3)
								{
									DateFile.instance.AddActorScore(305, num61 * attackMaxPower);
								}
							}
							flag2 = true;
						}
						break;
					}
				}
			}
			if (flag2)
			{
				AddBattleRated(701);
			}
		}
		DateFile.instance.SystemAudioStop(num25);
		StartCoroutine(BattleEndWindow(num25, num));
	}

	/// <summary>
	/// Queues one state popup per active effect, 0.5 s apart. Returns the time after the last one.
	/// </summary>
	private float ShowBaseGongFaState(bool isActor, bool showState = true)
	{
		float num = 0.5f;
		int num2 = ActorId(isActor, false);
		float num3 = num;
		if (GetGongFaFEffect(212, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(212, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5212, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5212, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(229, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(229, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5229, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5229, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(231, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(231, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5231, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5231, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(241, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(241, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5241, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5241, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(257, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(257, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5257, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5257, isActor, num3));
			}
			num3 += num;
		}
		// Effects 264 and 5264 count only when equip slots 301 to 303 hold three items with
		// distinct field 5. They add delay only when showState is true.
		if (GetGongFaFEffect(264, isActor, num2))
		{
			if (showState)
			{
				int num4 = int.Parse(DateFile.instance.GetActorDate(num2, 301, false));
				int num5 = int.Parse(DateFile.instance.GetActorDate(num2, 302, false));
				int num6 = int.Parse(DateFile.instance.GetActorDate(num2, 303, false));
				if (num4 > 0 && num5 > 0 && num6 > 0)
				{
					int num7 = int.Parse(DateFile.instance.GetItemDate(num4, 5, true));
					int num8 = int.Parse(DateFile.instance.GetItemDate(num5, 5, true));
					int num9 = int.Parse(DateFile.instance.GetItemDate(num6, 5, true));
					if (num7 != num8 && num7 != num9 && num8 != num9)
					{
						StartCoroutine(WaitShowBattleState(264, isActor, num3));
						num3 += num;
					}
				}
			}
		}
		if (GetGongFaFEffect(5264, isActor, num2))
		{
			if (showState)
			{
				int num10 = int.Parse(DateFile.instance.GetActorDate(num2, 301, false));
				int num11 = int.Parse(DateFile.instance.GetActorDate(num2, 302, false));
				int num12 = int.Parse(DateFile.instance.GetActorDate(num2, 303, false));
				if (num10 > 0 && num11 > 0 && num12 > 0)
				{
					int num13 = int.Parse(DateFile.instance.GetItemDate(num10, 5, true));
					int num14 = int.Parse(DateFile.instance.GetItemDate(num11, 5, true));
					int num15 = int.Parse(DateFile.instance.GetItemDate(num12, 5, true));
					if (num13 != num14 && num13 != num15 && num14 != num15)
					{
						StartCoroutine(WaitShowBattleState(5264, isActor, num3));
						num3 += num;
					}
				}
			}
		}
		if (GetGongFaFEffect(267, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(267, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5267, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5267, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(270, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(270, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5270, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5270, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(271, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(271, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5271, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5271, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(301, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(301, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5301, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5301, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(302, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(302, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5302, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5302, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(308, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(308, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(5308, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(5308, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(20001, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(20001, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(20002, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(20002, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(20003, isActor, num2))
		{
			// Effect 20003 also damages one random body part of the opponent that is below its
			// maximum, but only when showState is true.
			if (showState)
			{
				int num16 = ActorId(!isActor, false);
				List<int> list = new List<int>();
				for (int i = 0; i < battlerDamagePart[num16].Length; i++)
				{
					if (battlerDamagePart[num16][i] < BattleVaule.instance.GetMaxDamagePart(num16))
					{
						list.Add(i);
					}
				}
				if (list.Count > 0)
				{
					ChangeDamagePart(!isActor, num16, list[UnityEngine.Random.Range(0, list.Count)], 3);
				}
				StartCoroutine(WaitShowBattleState(20003, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(20004, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(20004, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(20005, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(20005, isActor, num3));
			}
			num3 += num;
		}
		if (GetGongFaFEffect(20008, isActor, num2))
		{
			if (showState)
			{
				StartCoroutine(WaitShowBattleState(20008, isActor, num3));
			}
			num3 += num;
		}
		return num3;
	}

	private void UpdateXXStateIcon(bool isActor)
	{
		bool flag = false;
		int num = ActorId(isActor, false);
		// Hp and Sp as fractions of attackMaxPower. The icon shows when either reaches
		// defBaseDetackScore.
		int num2 = ActorMenu.instance.Hp(num, true) * attackMaxPower / ActorMenu.instance.MaxHp(num, StartBattle.instance.battleLoseTyp);
		int num3 = ActorMenu.instance.Sp(num, true) * attackMaxPower / ActorMenu.instance.MaxSp(num, StartBattle.instance.battleLoseTyp);
		if (isActor)
		{
			if (num2 >= defBaseDetackScore || num3 >= defBaseDetackScore)
			{
				// The first matching effect id in range wins. Player ids start at 40001 and enemy
				// ids at 30001.
				for (int i = 0; i < defBaseDefScore; i++)
				{
					int num4 = 40001 + i;
					if (actorOtherEffect.Contains(num4))
					{
						flag = true;
						actorXXStateIcon.name = "ActorBattleState," + num4;
						actorXXStateName.text = DateFile.instance.gongFaFPowerDate[num4][0];
						break;
					}
				}
			}
			for (int j = 0; j < actorXXStateBack.Length; j++)
			{
				actorXXStateBack[j].SetActive(flag);
			}
			return;
		}
		if (num2 >= defBaseDetackScore || num3 >= defBaseDetackScore)
		{
			for (int k = 0; k < defBaseDefScore; k++)
			{
				int num5 = 30001 + k;
				if (enemyOtherEffect.Contains(num5))
				{
					flag = true;
					enemyXXStateIcon.name = "EnemyBattleState," + num5;
					enemyXXStateName.text = DateFile.instance.gongFaFPowerDate[num5][0];
					break;
				}
			}
		}
		for (int l = 0; l < enemyXXStateBack.Length; l++)
		{
			enemyXXStateBack[l].SetActive(flag);
		}
	}

	/// <summary>
	/// Adding an existing state overwrites its power. A nonzero field 1 chains to a linked state
	/// that gets the same power.
	/// </summary>
	private void AddBattleState(int actorId, int typ, int stateId, int power)
	{
		if (DateFile.instance.battleStateDate.ContainsKey(stateId) && DateFile.instance.battlerStates.ContainsKey(actorId))
		{
			if (DateFile.instance.battlerStates[actorId][typ].ContainsKey(stateId))
			{
				DateFile.instance.battlerStates[actorId][typ][stateId] = power;
			}
			else
			{
				DateFile.instance.battlerStates[actorId][typ].Add(stateId, power);
			}
			int num = int.Parse(DateFile.instance.battleStateDate[stateId][1]);
			if (num != 0)
			{
				AddBattleState(actorId, typ, num, power);
			}
			// Fields 50032 and 50033 change the bars, so both sides are redrawn.
			if (int.Parse(DateFile.instance.battleStateDate[stateId][50032]) != 0 || int.Parse(DateFile.instance.battleStateDate[stateId][50033]) != 0)
			{
				UpdateActorHpSpBar(0, true, true);
				UpdateActorHpSpBar(0, false, true);
			}
		}
		UpdateBattleStateIcon();
	}

	/// <summary>
	/// Removal follows the same field 1 chain as AddBattleState.
	/// </summary>
	private void RemoveBattleState(int actorId, int typ, int stateId)
	{
		if (DateFile.instance.battleStateDate.ContainsKey(stateId) && DateFile.instance.battlerStates.ContainsKey(actorId) && DateFile.instance.battlerStates[actorId][typ].ContainsKey(stateId))
		{
			DateFile.instance.battlerStates[actorId][typ].Remove(stateId);
			int num = int.Parse(DateFile.instance.battleStateDate[stateId][1]);
			if (num != 0)
			{
				RemoveBattleState(actorId, typ, num);
			}
		}
		UpdateBattleStateIcon();
	}

	private void ChangeBattleState(int actorId, int typ, int stateId, int power)
	{
		if (DateFile.instance.battleStateDate.ContainsKey(stateId) && DateFile.instance.battlerStates.ContainsKey(actorId) && DateFile.instance.battlerStates[actorId][typ].ContainsKey(stateId))
		{
			// Power is rescaled by power / attackMaxPower, so attackMaxPower leaves it unchanged.
			// Icons are not refreshed here.
			DateFile.instance.battlerStates[actorId][typ][stateId] = DateFile.instance.battlerStates[actorId][typ][stateId] * power / attackMaxPower;
		}
	}

	private void ReChangeBattleState(int actorId, int typ, int size)
	{
		// Type 1 states move to type 2, and every other type moves to 1, with power negated.
		int typ2 = ((typ != 1) ? 1 : 2);
		for (int i = 0; i < size; i++)
		{
			List<int> list = new List<int>(DateFile.instance.battlerStates[actorId][typ].Keys);
			if (list.Count > 0)
			{
				int num = list[UnityEngine.Random.Range(0, list.Count)];
				AddBattleState(actorId, typ2, num, -DateFile.instance.battlerStates[actorId][typ][num]);
				RemoveBattleState(actorId, typ, num);
				continue;
			}
			// Returns early once the list is empty. Each removal has already refreshed the icons.
			return;
		}
		UpdateBattleStateIcon();
	}

	private void RandRemoveBattleState(int actorId, int typ, int size)
	{
		for (int i = 0; i < size; i++)
		{
			List<int> list = new List<int>(DateFile.instance.battlerStates[actorId][typ].Keys);
			if (list.Count > 0)
			{
				RemoveBattleState(actorId, typ, list[UnityEngine.Random.Range(0, list.Count)]);
				continue;
			}
			return;
		}
		UpdateBattleStateIcon();
	}

	private void UpdateBattleStateIcon()
	{
		int id = ActorId(true, false);
		int id2 = ActorId(false, false);
		// One icon per state type, 0 to 2, for each side. An id missing from battlerStates hides
		// all of its icons.
		for (int i = 0; i < 3; i++)
		{
			actorBattleStateIcon[i].SetActive(DateFile.instance.battlerStates.ContainsKey(id) && DateFile.instance.battlerStates[id][i].Count > 0);
			enemyBattleStateIcon[i].SetActive(DateFile.instance.battlerStates.ContainsKey(id2) && DateFile.instance.battlerStates[id2][i].Count > 0);
		}
	}
}
