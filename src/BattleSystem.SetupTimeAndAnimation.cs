using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using EventData = Spine.EventData;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using Text = UnityEngine.UI.Text;
using Slider = UnityEngine.UI.Slider;

public partial class BattleSystem : MonoBehaviour
{
	private void Initialize()
	{
		this.getXXPoint = 0;
		this.actorPoisonTrun = new int[2];
		this.enemyPoisonTrun = new int[2];
		this.UpdatePoisonIcon(true, -1, 0);
		this.UpdatePoisonIcon(false, -1, 0);
		this.showActorMenuButton[0].SetActive(false);
		this.showActorMenuButton[1].SetActive(false);
		this.actorCantAttackBack.SetActive(false);
		this.enemyCantAttackBack.SetActive(false);
		// Column 5 of the team data decides whether either side may flee.
		bool flag = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][5]) != 0;
		this.actorBattleCanRun = flag;
		this.enemyBattleCanRun = flag;
		if (StartBattle.instance.battleTyp == 2)
		{
			this.battleDefAttack = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][6]);
		}
		else
		{
			this.battleDefAttack = -1;
		}
		// This battle type bars only the enemy from fleeing.
		if (StartBattle.instance.useFirstTyp == 104)
		{
			this.enemyBattleCanRun = false;
		}
		this.timePauseBack.SetActive(false);
		this.battleGo = false;
		this.battleEnd = false;
		this.timePause = false;
		this.aotoPause = false;
		this.movePause = false;
		this.attackPause = false;
		this.gongFaPause = false;
		this.actorReAttack = false;
		this.enemyReAttack = false;
		this.chooseAttack = false;
		for (int i = 0; i < 4; i++)
		{
			this.actorGongFaSpText[i].text = "";
			this.enemyGongFaSpText[i].text = "";
		}
		this.actorDangerLevel.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		this.enemyDangerLevel.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		this.actorNeedUseWeapon = -1;
		this.actorBattlerAttackTime = new float[5];
		this.enemyBattlerAttackTime = new float[5];
		this.actorBattlerDefTime = new float[5];
		this.enemyBattlerDefTime = new float[5];
		this.maxActorHelpTime = 7500;
		this.maxEnemyHelpTime = 7500;
		if (StartBattle.instance.useFirstTyp == 2)
		{
			this.maxActorHelpTime = 5000;
		}
		if (StartBattle.instance.useFirstTyp == 102)
		{
			this.maxEnemyHelpTime = defDefScore;
		}
		this.battleRange = 90;
		this.battleRangeLine.sizeDelta = new Vector2(0.5f * this.rangeLineXSize, 2f);
		this.battlerActor.localScale = new Vector3(0.5f, 0.5f, 1f);
		this.battlerEnemy.localScale = new Vector3(0.5f, 0.5f, 1f);
		this.BattleBaseBack.localScale = new Vector3(baseFarSize, baseFarSize, 1f);
		this.BattleMiddleBack.localScale = new Vector3(baseBackSize, baseBackSize, 1f);
		this.BattleLeftBack.localScale = new Vector3(baseBackSize, baseBackSize, 1f);
		this.BattleRightBack.localScale = new Vector3(-0.75f, baseBackSize, 1f);
		this.BattleBottomBack.localScale = new Vector3(baseBackSize, baseBackSize, 1f);
		this.BattleLeftBack.localPosition = new Vector3(-500f, -220f, 0f);
		this.BattleRightBack.localPosition = new Vector3(500f, -220f, 0f);
		// A positive value in column 97 of the team data sets the starting distance directly.
		// Otherwise it comes from the battle type data divided by defBaseDefScore.
		int num = 0;
		int num2 = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][97]);
		if (num2 > 0)
		{
			num = num2;
		}
		else
		{
			num = int.Parse(DateFile.instance.battleTypDate[StartBattle.instance.useFirstTyp][2]) / defBaseDefScore;
		}
		this.UpdateBattleRange(num, true, 1f, -1);
		this.SetNeedRange(true, num, true);
		this.SetNeedRange(false, num, true);
		this.showGet = false;
		this.getExperienceP = 0;
		this.getFame = 0;
		this.getPrestige = 0;
		this.newGetExperienceP = 0;
		this.newGetFame = 0;
		this.newGetPrestige = 0;
		this.getExperiencePText.text = "+" + 0;
		this.getFameText.text = "+" + 0;
		this.getPrestigeText.text = "+" + 0;
		// Destroy is deferred to the end of the frame, so childCount stays the same while the loop
		// runs and every child is visited.
		for (int j = 0; j < this.battleRatedHolder.childCount; j++)
		{
			UnityEngine.Object.Destroy(this.battleRatedHolder.GetChild(j).gameObject);
		}
		for (int k = 0; k < this.battleBootyHolder.childCount; k++)
		{
			UnityEngine.Object.Destroy(this.battleBootyHolder.GetChild(k).gameObject);
		}
		for (int l = 0; l < this.bootyActors.Length; l++)
		{
			this.bootyActors[l].SetActive(false);
		}
		// The end window starts at 5x scale, hidden.
		this.battleEndWindow.transform.localScale = new Vector3(5f, 5f, 1f);
		this.battleEndWindow.SetActive(false);
		this.battleRated = new Dictionary<int, int>();
		List<int> list = new List<int>(DateFile.instance.battleRatedDate.Keys);
		for (int m = 0; m < list.Count; m++)
		{
			// Only ratings whose column 71 is 1 are granted at the start.
			if (int.Parse(DateFile.instance.battleRatedDate[list[m]][71]) == 1)
			{
				this.AddBattleRated(list[m]);
			}
		}
		this.actor.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.enemy.transform.localPosition = new Vector3(0f, 0f, 0f);
		// The other fighters wait off-screen at plus and minus 1800.
		this.otherActor.transform.localPosition = new Vector3(-1800f, 0f, 0f);
		this.otherEnemy.transform.localPosition = new Vector3(1800f, 0f, 0f);
		this.actorChangeWeaponPowerText.text = "";
		this.enemyChangeWeaponPowerText.text = "";
		this.actorWeaponUp.SetActive(false);
		this.enemyWeaponUp.SetActive(false);
		this.actorChangeWeaponSizeText.text = "0";
		this.enemyChangeWeaponSizeText.text = "0";
		this.attAndDefValueWindow.SetActive(false);
		this.attackPartChooseWindow.SetActive(false);
		this.attackPartChooseMask.SetActive(false);
		this.attackPartChooseObbs = new int[7];
		this.choosePartGetCost = new int[7];
		this.actorChooseObbs = 0;
		this.enemyChooseObbs = 0;
		this.actorChooseAttackPart = -1;
		this.enemyChooseAttackPart = -1;
		this.changeEnemyIndex = 0;
	}

	private void SetAnimation()
	{
		this.actorChanageWeaponWindow.localScale = new Vector3(0f, 1f, 1f);
		this.enemyChanageWeaponWindow.localScale = new Vector3(0f, 1f, 1f);
		this.actorGongFaNameBack.localScale = new Vector3(0f, 1f, 1f);
		this.enemyGongFaNameBack.localScale = new Vector3(0f, 1f, 1f);
		this.actorGongFaPowerBack.localScale = new Vector3(0f, 0f, 1f);
		this.enemyGongFaPowerBack.localScale = new Vector3(0f, 0f, 1f);
		this.actorGongFaPowerText.transform.localScale = new Vector3(0f, 0f, 1f);
		this.enemyGongFaPowerText.transform.localScale = new Vector3(0f, 0f, 1f);
		for (int i = 1; i < this.teamActorActionIcon.Length; i++)
		{
			this.teamActorActionIcon[i].transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		}
		for (int j = 1; j < this.teamEnemyActionIcon.Length; j++)
		{
			this.teamEnemyActionIcon[j].transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		}
	}

	private void UpdateXXPoint(int enemyId)
	{
		for (int i = 0; i < this.xxPoint.Length; i++)
		{
			this.xxPoint[i].SetActive(false);
		}
		if (int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][maxDoOtherTime]) == 1 && int.Parse(DateFile.instance.GetActorDate(enemyId, 6, false)) == 2)
		{
			int num = int.Parse(DateFile.instance.GetActorDate(enemyId, 997, false));
			for (int j = 0; j < this.xxPoint.Length; j++)
			{
				// A point is shown only where the table value is 0.
				this.xxPoint[j].SetActive(DateFile.instance.xxPointValue[num][j] == 0);
			}
		}
	}

	public void ShowBattleWindow()
	{
		// Reset must run before GetActor and GetEnemy, which fill the per-battle data used below.
		this.Initialize();
		this.SetAnimation();
		this.actorLuck = ActorMenu.instance.GetTeamResources(true)[6];
		this.enemyLuck = ActorMenu.instance.GetTeamResources(false)[6];
		if (StartBattle.instance.actorFirstTyp == 2)
		{
			// When actorFirstTyp is 2, who moves first is a roll out of attackMaxPower, shifted by
			// each team's luck.
			this.battleFirst = UnityEngine.Random.Range(0, attackMaxPower) < defBaseDetackScore + this.actorLuck - this.enemyLuck;
		}
		else
		{
			this.battleFirst = (StartBattle.instance.actorFirstTyp == 0);
		}
		this.GetActor();
		this.GetEnemy(true);
		int num = this.ActorId(true, false);
		Dictionary<int, int> dictionary;
		if (this.GetGongFaFEffect(271, true, num, 0))
		{
			List<int> list = new List<int>(this.actorDoHealSize.Keys);
			for (int i = 0; i < list.Count; i++)
			{
				Dictionary<int, int> dictionary2 = this.actorDoHealSize;
				int key = list[i];
				dictionary = dictionary2;
				int key2 = key;
				// Effect 271 raises each heal size by 33/attackMaxPower, at least 1. With
				// attackMaxPower 100, 50 becomes 66.
				dictionary2[key] = dictionary[key2] + Mathf.Max(this.actorDoHealSize[list[i]] * 33 / attackMaxPower, 1);
			}
		}
		if (this.GetGongFaFEffect(5271, true, num, 0))
		{
			List<int> list2 = new List<int>(this.actorDoRemovePoisonSize.Keys);
			for (int j = 0; j < list2.Count; j++)
			{
				Dictionary<int, int> dictionary3 = this.actorDoRemovePoisonSize;
				int key3 = list2[j];
				dictionary = dictionary3;
				int key4 = key3;
				dictionary3[key3] = dictionary[key4] + Mathf.Max(this.actorDoRemovePoisonSize[list2[j]] * 33 / attackMaxPower, 1);
			}
		}
		int num2 = this.ActorId(false, false);
		if (this.GetGongFaFEffect(271, false, num2, 0))
		{
			List<int> list3 = new List<int>(this.enemyDoHealSize.Keys);
			for (int k = 0; k < list3.Count; k++)
			{
				Dictionary<int, int> dictionary4 = this.enemyDoHealSize;
				int key5 = list3[k];
				dictionary = dictionary4;
				int key6 = key5;
				dictionary4[key5] = dictionary[key6] + Mathf.Max(this.enemyDoHealSize[list3[k]] * 33 / attackMaxPower, 1);
			}
		}
		if (this.GetGongFaFEffect(5271, false, num2, 0))
		{
			List<int> list4 = new List<int>(this.enemyDoRemovePoisonSize.Keys);
			for (int l = 0; l < list4.Count; l++)
			{
				Dictionary<int, int> dictionary5 = this.enemyDoRemovePoisonSize;
				int key7 = list4[l];
				dictionary = dictionary5;
				int key8 = key7;
				dictionary5[key7] = dictionary[key8] + Mathf.Max(this.enemyDoRemovePoisonSize[list4[l]] * 33 / attackMaxPower, 1);
			}
		}
		this.SetAddAttackRange(true);
		this.SetAddAttackRange(false);
		this.EnemyBaseAIDate();
		this.battleWindow.SetActive(true);
		this.BattleAudioPlay();
		// The opening pause runs at timeScale 1 and ends on its own after 2 seconds plus the
		// longer of the two opening skill displays.
		float startTime = 2f + Mathf.Max(this.ShowBaseGongFaState(true, true), this.ShowBaseGongFaState(false, true));
		this.TimePause(1f, true, startTime);
		// The fight itself starts when the opening pause ends (TeachingMove sets battleGo).
		base.StartCoroutine(this.TeachingMove(startTime));
		this.useGongFaMask.CrossFadeAlpha(1f, 0f, true);
		this.useGongFaMask.CrossFadeAlpha(0f, 2f, true);
	}

	public void TimePauseButton()
	{
		if (this.battleEnd)
		{
			return;
		}
		// An automatic pause cannot be lifted by the button.
		if (this.aotoPause)
		{
			return;
		}
		if (this.timePause)
		{
			this.TimeGo();
		}
		else
		{
			this.TimePause(0f, false, 0f);
		}
	}

	private void TimePause(float timeScale = 0f, bool auto = false, float autoTime = 0f)
	{
		this.timePause = true;
		this.timePauseBack.SetActive(true);
		this.timePauseButton.GetComponent<Image>().sprite = GetSprites.instance.timePaseSprite[0];
		Time.timeScale = timeScale;
		if (auto)
		{
			this.aotoPause = true;
			if (autoTime > 0f)
			{
				this.timePauseBar.fillAmount = 1f;
				// SetUpdate(true) and the realtime wait keep the bar and timer running while
				// timeScale may be 0.
				this.timePauseBar.DOFillAmount(0f, autoTime).SetUpdate(true).SetEase(Ease.Linear);
				base.StartCoroutine(this.TimeAutoGo(autoTime));
			}
		}
	}

	private void TimeGo()
	{
		this.timePause = false;
		this.aotoPause = false;
		this.timePauseBack.SetActive(false);
		this.timePauseButton.GetComponent<Image>().sprite = GetSprites.instance.timePaseSprite[1];
		Time.timeScale = this.baseTimeScale;
		if (StartBattle.instance.enemyTeamId == 2)
		{
			Teaching.instance.RemoveTeachingWindow(2);
			Teaching.instance.RemoveTeachingWindow(3);
		}
	}

	private IEnumerator TimeAutoGo(float waitTime)
	{
		yield return new WaitForSecondsRealtime(waitTime);
		// If the player already resumed, nothing is done.
		if (this.timePause)
		{
			this.TimeGo();
		}
		yield break;
	}

	public void ShowBattleActorMenu(bool isEnemy)
	{
		if (StartBattle.instance.enemyTeamId == 2)
		{
			return;
		}
		if (StartBattle.instance.enemyTeamId == 3)
		{
			return;
		}
		if (StartBattle.instance.enemyTeamId == 4)
		{
			return;
		}
		// The actor menu opens only during a manual pause, and never in these three fixed team
		// fights.
		if (!this.timePause)
		{
			return;
		}
		if (this.aotoPause)
		{
			return;
		}
		if (this.battleEnd)
		{
			return;
		}
		ActorMenu.instance.ShowActorMenu(isEnemy);
	}

	private void StopAttackTime(bool on)
	{
		this.attackPause = on;
	}

	private void StopGongFaTime(bool on)
	{
		this.gongFaPause = on;
	}

	private void StopMoveTime()
	{
		this.baseTimeScale = 1.2f;
		Time.timeScale = this.baseTimeScale;
		this.movePause = true;
	}

	private IEnumerator MoveTimeGo(float waitTime)
	{
		yield return new WaitForSecondsRealtime(waitTime);
		this.baseTimeScale = 1f;
		if (!this.timePause)
		{
			Time.timeScale = this.baseTimeScale;
		}
		this.movePause = false;
		yield break;
	}

	private void BattleAudioPlay()
	{
		int num = int.Parse(DateFile.instance.enemyTeamDate[StartBattle.instance.enemyTeamId][98]);
		// Column 98 is a 1-based track. 0 picks a random battle track.
		DateFile.instance.SystemAudioPlay(1, (num != 0) ? (num - 1) : UnityEngine.Random.Range(0, DateFile.instance.randBattleBGM.Length), 1f);
	}

	private void ActorActionEvent(TrackEntry trackEntry, Spine.Event actionEvent)
	{
		this.ActionEvent(trackEntry.Animation.Name, actionEvent.Data.Name, true, false);
	}

	private void OtherActorActionEvent(TrackEntry trackEntry, Spine.Event actionEvent)
	{
		this.ActionEvent(trackEntry.Animation.Name, actionEvent.Data.Name, true, true);
	}

	private void EnemyActionEvent(TrackEntry trackEntry, Spine.Event actionEvent)
	{
		this.ActionEvent(trackEntry.Animation.Name, actionEvent.Data.Name, false, false);
	}

	private void OtherEnemyActionEvent(TrackEntry trackEntry, Spine.Event actionEvent)
	{
		this.ActionEvent(trackEntry.Animation.Name, actionEvent.Data.Name, false, true);
	}

	private void CompleteEvent(string trackName, bool isActor, bool other)
	{
		// After the fight ends, completions from the side given by battleEndTyp are ignored, so
		// its final animation is not replaced by idle.
		if (this.battleEnd)
		{
			if ((isActor && this.battleEndTyp == 1) || (!isActor && this.battleEndTyp == 0))
			{
				return;
			}
		}
		// Names with four or more underscore parts never return to idle or trigger follow-up here.
		if (trackName.Split(new char[]
		{
			'_'
		}).Length >= 4)
		{
			return;
		}
		// C_005 is the one animation that does not fall back to idle when it ends.
		if (!(trackName == "C_005"))
		{
			this.PlayAnimation(0, this.GetIdleTyp(isActor, other), true, isActor, other);
		}
		if (this.battleEnd)
		{
			return;
		}
		// Only "A" (attack) and "S" (skill) prefixed animations finish an attack or skill use.
		if (trackName.Split(new char[]
		{
			'_'
		})[0] == "A")
		{
			this.ActionEventEndAttack(isActor);
		}
		if (trackName.Split(new char[]
		{
			'_'
		})[0] == "S")
		{
			this.ActionEventUseGongFaEnd(isActor);
		}
	}

	private void ActorActionEnd(TrackEntry trackEntry)
	{
		if (!trackEntry.Loop)
		{
			// The track is cleared only when nothing is queued after it, so a chained animation is
			// not cut off.
			if (trackEntry.Next == null)
			{
				this.actor.AnimationState.ClearTrack(trackEntry.TrackIndex);
			}
			this.CompleteEvent(trackEntry.Animation.Name, true, false);
		}
	}

	private void OtherActorActionEnd(TrackEntry trackEntry)
	{
		if (!trackEntry.Loop)
		{
			if (trackEntry.Next == null)
			{
				this.otherActor.AnimationState.ClearTrack(trackEntry.TrackIndex);
			}
			this.CompleteEvent(trackEntry.Animation.Name, true, true);
		}
	}

	private void EnemyActionEnd(TrackEntry trackEntry)
	{
		if (!trackEntry.Loop)
		{
			if (trackEntry.Next == null)
			{
				this.enemy.AnimationState.ClearTrack(trackEntry.TrackIndex);
			}
			this.CompleteEvent(trackEntry.Animation.Name, false, false);
		}
	}

	private void OtherEnemyActionEnd(TrackEntry trackEntry)
	{
		if (!trackEntry.Loop)
		{
			if (trackEntry.Next == null)
			{
				this.otherEnemy.AnimationState.ClearTrack(trackEntry.TrackIndex);
			}
			this.CompleteEvent(trackEntry.Animation.Name, false, true);
		}
	}

	private void ActionEvent(string animationName, string eventName, bool isActor, bool other)
	{
		if (eventName != null)
		{
			switch (eventName)
			{
			// act0 leaves the switch by break and runs the attack code below. Every other event
			// returns inside the switch.
			case "act0":
				break;
			case "act1":
				this.ActionEventDefWindow(isActor, 3);
				return;
			case "act2":
				this.ActionEventDefWindow(isActor, 2);
				return;
			case "act3":
				this.ActionEventDefWindow(isActor, 1);
				return;
			case "act4":
				this.ActionEventGongFaAttack(isActor);
				return;
			case "act5":
				this.UpdateWeaponImage(isActor, other, -1, true);
				return;
			default:
				return;
			}
			if (!other)
			{
				if (isActor)
				{
					// Only attack types flagged 1 can open the hit-part choice. The chance builds
					// up by the weapon's value each hit until it triggers, then resets to 0.
					if (int.Parse(DateFile.instance.attackTypDate[this.actorWeaponCost[this.actorCostDiskIndex]][2]) == 1)
					{
						int weaponId = this.GetWeaponId(isActor, -1, false);
						this.actorChooseObbs += int.Parse(DateFile.instance.GetItemDate(weaponId, 14, true));
						// In that teaching team's fight the player never gets the hit-part choice.
						if (StartBattle.instance.enemyTeamId == 2)
						{
							this.actorChooseObbs = 0;
						}
						// The chance is out of 800. Effect 5219 grants a second roll at the same
						// odds.
						if (UnityEngine.Random.Range(0, 800) < this.actorChooseObbs || (UnityEngine.Random.Range(0, 800) < this.actorChooseObbs && this.GetGongFaFEffect(5219, isActor, this.ActorId(isActor, false), 0)))
						{
							this.actorChooseObbs = 0;
							// The pause is automatic with no timer, so the player must pick a part
							// before time resumes.
							this.TimePause(0f, true, 0f);
							this.SetAttPartChooseButton(weaponId);
							return;
						}
					}
				}
				else if (int.Parse(DateFile.instance.attackTypDate[this.enemyWeaponCost[this.enemyCostDiskIndex]][2]) == 1)
				{
					int weaponId2 = this.GetWeaponId(isActor, -1, false);
					this.enemyChooseObbs += int.Parse(DateFile.instance.GetItemDate(weaponId2, 14, true));
					if (UnityEngine.Random.Range(0, 800) < this.enemyChooseObbs || (UnityEngine.Random.Range(0, 800) < this.enemyChooseObbs && this.GetGongFaFEffect(5219, isActor, this.ActorId(isActor, false), 0)))
					{
						this.enemyChooseObbs = 0;
						// The enemy gets no choice window and just has part 0 set.
						this.enemyChooseAttackPart = 0;
					}
				}
			}
			this.ActionEventAttack(isActor);
		}
	}

#if false // copied from another code base (GetActIndex, GongFaChangeMoveRange, ActionEventCharge/Def, StopActionPoint, BattleVaule.GetActionPoint/AddAttTime...); ActionEventDefWindow resolves act1-act3 alone
	private IEnumerator CangeGongFaRange(bool isActor, string animationName, int typ)
	{
		// The first wait takes the act index and scales it by 4/(18000 - move speed). After that
		// the coroutine waits until the fight is not paused and then for a speed-based delay before the range change
		// takes effect.
		yield return new WaitForSeconds(4f * this.GetActIndex(isActor, this.ActorId(isActor, false), animationName) / (18000f - BattleVaule.instance.GetMoveSpeed(isActor, this.ActorId(isActor, false), true, 0)));
		yield return new WaitUntil(() => !this.timePause);
		yield return new WaitForSeconds((600 - DateFile.instance.SetSpeed(isActor)) / 400f);
		this.GongFaChangeMoveRange(isActor, typ);
		switch (typ)
		{
		case 501:
			this.ActionEventCharge(isActor);
			break;
		case 502:
			this.ActionEventDef(isActor);
			break;
		case 503:
			this.ActionEventDef(isActor);
			break;
		case 504:
			this.ActionEventDef(isActor);
			break;
		}
		this.UpdateBattleRange(this.GetChangeMoveRange(isActor, typ), isActor, 0.75f, (!isActor) ? 1 : 0);
		(isActor ? this.battlerActor : this.battlerEnemy).DOAnchorPos(isActor ? this.battlerActorPoint : this.battlerEnemyPoint, 0.75f, false).SetEase(Ease.Linear);
		// Effect 10002 skips the action-point stop and the automatic skill pick below.
		if (!this.GetGongFaFEffect(10002, isActor, this.ActorId(isActor, false), 0))
		{
			// A 502 change with fewer than 50 action points uses stop mode 1 instead of 2.
			if (typ == 502 && BattleVaule.instance.GetActionPoint(isActor, 0) < 50)
			{
				this.StopActionPoint(isActor, 1);
			}
			else
			{
				this.StopActionPoint(isActor, 2);
			}
		}
		List<int> gongfaList = this.ActorGongFaList(isActor, true);
		int num = 0;
		// The first of the four skill slots that is non-empty and accepted is used. Empty slots
		// hold 0.
		while (num < 4 && !this.GetGongFaFEffect(10002, isActor, this.ActorId(isActor, false), 0))
		{
			if (gongfaList[num] != 0)
			{
				if (BattleVaule.instance.ActorUseGongFa(isActor, gongfaList[num], false))
				{
					break;
				}
			}
			num++;
		}
		BattleVaule.instance.AddAttTime(isActor, 1.75f);
		this.UpdateAttTime(isActor, true);
		yield break;
	}
#endif

	private void PlayAnimation(int index, string animationName, bool loop, bool isActor, bool other = false)
	{
		// Track 0 is cleared and the skeleton reset to setup pose first, so bones from the
		// previous animation do not leak into the new one.
		this.ClearAllAnimation(isActor, other, 0);
		if (isActor)
		{
			if (other)
			{
				this.otherActor.AnimationState.SetAnimation(index, animationName, loop);
			}
			else
			{
				this.actor.AnimationState.SetAnimation(index, animationName, loop);
			}
		}
		else if (other)
		{
			this.otherEnemy.AnimationState.SetAnimation(index, animationName, loop);
		}
		else
		{
			this.enemy.AnimationState.SetAnimation(index, animationName, loop);
		}
		// Only track 1 animations are attacks. Their sound is picked by the attack type column 101
		// plus the weapon's value.
		if (index == 1)
		{
			if (isActor)
			{
				DateFile.instance.PlayeAttackSE(int.Parse(DateFile.instance.attackTypDate[this.actorAttackTyp][101 + int.Parse(DateFile.instance.GetItemDate(this.actorAttackWeaponId, 509, true))]));
			}
			else
			{
				DateFile.instance.PlayeAttackSE(int.Parse(DateFile.instance.attackTypDate[this.enemyAttackTyp][101 + int.Parse(DateFile.instance.GetItemDate(this.enemyAttackWeaponId, 509, true))]));
			}
		}
	}

	private void ClearAllAnimation(bool isActor, bool other = false, int track = -1)
	{
		if (isActor)
		{
			if (other)
			{
				if (track == -1)
				{
					this.otherActor.AnimationState.ClearTracks();
				}
				else
				{
					this.otherActor.AnimationState.ClearTrack(track);
				}
				this.otherActor.Skeleton.SetToSetupPose();
			}
			else
			{
				if (track == -1)
				{
					this.actor.AnimationState.ClearTracks();
				}
				else
				{
					this.actor.AnimationState.ClearTrack(track);
				}
				this.actor.Skeleton.SetToSetupPose();
			}
		}
		else if (other)
		{
			if (track == -1)
			{
				this.otherEnemy.AnimationState.ClearTracks();
			}
			else
			{
				this.otherEnemy.AnimationState.ClearTrack(track);
			}
			this.otherEnemy.Skeleton.SetToSetupPose();
		}
		else
		{
			if (track == -1)
			{
				this.enemy.AnimationState.ClearTracks();
			}
			else
			{
				this.enemy.AnimationState.ClearTrack(track);
			}
			this.enemy.Skeleton.SetToSetupPose();
		}
		this.UpdateWeaponImage(isActor, other, -1, false);
	}

	private string GetIdleTyp(bool isActor, bool other = false)
	{
		// The other fighters always idle with C_000.
		string text = "C_000";
		if (other)
		{
			return text;
		}
		if (isActor)
		{
			if (this.actorUseGongFaId != 0)
			{
				// A skill's stance C_006 maps to idle C_007. Any other stance uses its "_1"
				// variant.
				if (DateFile.instance.gongFaDate[this.actorUseGongFaId][95] != "C_006")
				{
					text = DateFile.instance.gongFaDate[this.actorUseGongFaId][95] + "_1";
				}
				else
				{
					text = "C_007";
				}
				int weaponId = this.GetWeaponId(isActor, -1, false);
				// The two stances swap based on the weapon's field 5. A swap made by the first
				// check cannot be undone by the second, since the two need different weapon
				// values.
				if (text == "C_1308_1" && int.Parse(DateFile.instance.GetItemDate(weaponId, 5, true)) == 4)
				{
					text = "C_1303_1";
				}
				if (text == "C_1303_1" && int.Parse(DateFile.instance.GetItemDate(weaponId, 5, true)) == 12)
				{
					text = "C_1308_1";
				}
			}
			else if (this.actorDoingOtherTyp > 0)
			{
				text = "C_007";
			}
			else if (BattleVaule.instance.actorDefGongFa[0] != 0)
			{
				text = "C_007";
			}
		}
		else if (this.enemyUseGongFaId != 0)
		{
			if (DateFile.instance.gongFaDate[this.enemyUseGongFaId][95] != "C_006")
			{
				text = DateFile.instance.gongFaDate[this.enemyUseGongFaId][95] + "_1";
			}
			else
			{
				text = "C_007";
			}
			int weaponId2 = this.GetWeaponId(isActor, -1, false);
			if (text == "C_1308_1" && int.Parse(DateFile.instance.GetItemDate(weaponId2, 5, true)) == 4)
			{
				text = "C_1303_1";
			}
			if (text == "C_1303_1" && int.Parse(DateFile.instance.GetItemDate(weaponId2, 5, true)) == 12)
			{
				text = "C_1308_1";
			}
		}
		else if (this.enemyDoingOtherTyp > 0)
		{
			text = "C_007";
		}
		else if (BattleVaule.instance.enemyDefGongFa[0] != 0)
		{
			text = "C_007";
		}
		return text;
	}

	private void SetAddAttackRange(bool isActor)
	{
		int num = this.ActorId(isActor, false);
		int num2 = 0;
		if (this.GetGongFaFEffect(20005, isActor, num, 0))
		{
			int hp = ActorMenu.instance.Hp(num, true) * attackMaxPower / ActorMenu.instance.MaxHp(num, StartBattle.instance.battleLoseTyp);
			int hp2 = ActorMenu.instance.Sp(num, true) * attackMaxPower / ActorMenu.instance.MaxSp(num, StartBattle.instance.battleLoseTyp);
			// HP or SP is scaled to attackMaxPower, and the larger one sets the bonus. Effects
			// 30006 and 40006 override it with the full 90.
			int num3 = ((hp > hp2) ? hp : hp2) / maxDoOtherTime * 5;
			if (num3 > num2)
			{
				num2 = num3;
			}
		}
		if (this.GetGongFaFEffect(30006, isActor, num, 0) || this.GetGongFaFEffect(40006, isActor, num, 0))
		{
			num2 = 90;
		}
		if (isActor)
		{
			this.actorAddAttackRange = num2;
		}
		else
		{
			this.enemyAddAttackRange = num2;
		}
	}

	public void UpdateBattleRange(int range, bool isActor, float time, int moveTyp)
	{
		// The distance is always kept within minDamagePower to 90. Every scale below assumes 90 is
		// the farthest point, where the fighters sit at 0.5, the scale Initialize gives them.
		this.battleRange = Mathf.Clamp(range, minDamagePower, 90);
		// Moves briefly speed time up to 1.2. MoveTimeGo puts it back to 1 after the same duration
		// as the tween.
		if (moveTyp != -1)
		{
			this.StopMoveTime();
			base.StartCoroutine(this.MoveTimeGo(time));
		}
		// The displayed range is tweened, so the switch below still compares the old shown value
		// with the new range to decide which way the move animation faces.
		DOTween.To(() => this.showBattlerRange, delegate(int index)
		{
			this.showBattlerRange = index;
		}, this.battleRange, time);
		this.battleRangeLine.DOSizeDelta(new Vector2((float)(this.battleRange * this.rangeLineXSize), 2f), time, false);
		// Fighters grow by one unit of scale for every rangeSize steps closer than 90. If
		// rangeSize were 80, range 50 would give 0.5 + 40/80 = 1.0.
		float num = 0.5f + (float)(90 - this.battleRange) / (float)rangeSize;
		this.battlerActor.DOScale(new Vector3(num, num, 1f), time);
		this.battlerEnemy.DOScale(new Vector3(num, num, 1f), time);
		this.UpdateBattleBack(this.battleRange, time);
		this.UpdateStateSize(num);
		// In that team's teaching fight, a move to 40 or closer starts the teaching step.
		if (StartBattle.instance.enemyTeamId == 2 && DateFile.instance.teachingOpening == maxGongFaPower)
		{
			if (this.battleRange <= 40)
			{
				base.StartCoroutine(this.TeachingMove(time));
				base.StartCoroutine(this.ShowFirstBattleEvent(time));
			}
		}
		// moveTyp -1 means no move animation and no move slowdown. 0 and 1 choose between two
		// animation pairs, and the order within each pair depends on whether the fighters close in
		// or back away.
		switch (moveTyp)
		{
		case 0:
			this.PlayAnimation(0, (this.showBattlerRange <= this.battleRange) ? "C_002" : "C_001", false, isActor, false);
			break;
		case 1:
			this.PlayAnimation(0, (this.showBattlerRange <= this.battleRange) ? "C_004" : "C_003", false, isActor, false);
			break;
		}
	}

	private void ChangeAttackRange(int range, bool isActor, float time, bool move = true, bool other = false)
	{
		// A changeAttackRange of 0 means no preview range is set, so the move is measured from the
		// real battleRange. Only the visuals change here; battleRange stays as it is.
		int num = (this.changeAttackRange != 0) ? this.changeAttackRange : this.battleRange;
		this.changeAttackRange = range;
		this.battleRangeLine.DOSizeDelta(new Vector2((float)(range * this.rangeLineXSize), 2f), time, false);
		float num2 = 0.5f + (float)(90 - range) / (float)rangeSize;
		this.battlerActor.DOScale(new Vector3(num2, num2, 1f), time);
		this.battlerEnemy.DOScale(new Vector3(num2, num2, 1f), time);
		this.UpdateBattleBack(range, time);
		this.UpdateStateSize(num2);
		// The other fighters only get the rescale, never a move animation.
		if (other)
		{
			return;
		}
		if (move)
		{
			// A shift no larger than minDamagePower plays the short step pair, and a larger one
			// plays the other pair.
			if (Mathf.Abs(num - range) <= minDamagePower)
			{
				this.PlayAnimation(0, (num <= range) ? "C_002" : "C_001", false, isActor, false);
			}
			else
			{
				this.PlayAnimation(0, (num <= range) ? "C_004" : "C_003", false, isActor, false);
			}
		}
	}

	private void UpdateBattleBack(int range, float time)
	{
		// The far backdrop grows one unit per rangeSize steps closer, capped at 1, so it never
		// exceeds its natural size.
		float num = Mathf.Min(baseFarSize + (float)(90 - range) / (float)rangeSize, 1f);
		this.BattleBaseBack.DOScale(new Vector3(num, num, 1f), time);
		// The near layers grow more slowly, by 1/280 per step, also capped at 1. Range 20 adds
		// 70/280 = 0.25 to baseBackSize.
		float num2 = Mathf.Min(baseBackSize + (float)(90 - range) / 280f, 1f);
		this.BattleMiddleBack.DOScale(new Vector3(num2, num2, 1f), time);
		this.BattleLeftBack.DOScale(new Vector3(num2, num2, 1f), time);
		// A negative x keeps the right piece mirrored while it scales.
		this.BattleRightBack.DOScale(new Vector3(-num2, num2, 1f), time);
		this.BattleBottomBack.DOScale(new Vector3(num2, num2, 1f), time);
		// The side pieces slide inward 2 units per step closer. At range 20 they sit at -360 and
		// 360, against -500 and 500 at range 90.
		this.BattleLeftBack.DOLocalMoveX((float)(-500 + (90 - range) * 2), time, false);
		this.BattleRightBack.DOLocalMoveX((float)(500 - (90 - range) * 2), time, false);
	}

	private void UpdateStateSize(float battlerSize)
	{
		// Status icons take the inverse of the fighter scale so they keep their on-screen size.
		// The 0.5 floor caps the factor at 2.
		float num = 1f / Mathf.Max(battlerSize, 0.5f);
		for (int i = 0; i < this.battleStateHolder.Length; i++)
		{
			this.battleStateHolder[i].transform.localScale = new Vector3(num, num, 1f);
		}
	}

	private void UpdateMove(bool isActor, int power = 100)
	{
		if (isActor)
		{
			// At the wanted distance the move timer stays full, so no move happens.
			if (this.battleRange == this.actorNeedRange)
			{
				this.actorMoveTime = 18000f;
			}
			else
			{
				// The timer drains from 18000 in proportion to move speed, power and timeScale, so
				// a pause (timeScale 0) freezes it. When it reaches zero it refills and one move
				// step is made.
				this.actorMoveTime -= BattleVaule.instance.GetMoveSpeed(isActor, this.ActorId(isActor, false), true, 0) * power / attackMaxPower * Time.timeScale;
				if (this.actorMoveTime <= 0f)
				{
					this.actorMoveTime = 18000f;
					this.UpdateBattlerMove(isActor, attackMaxPower);
				}
			}
			this.actorMoveTimeBar.fillAmount = (18000f - this.actorMoveTime) / 18000f;
		}
		else
		{
			if (this.battleRange == this.enemyNeedRange)
			{
				this.enemyMoveTime = 18000f;
			}
			else
			{
				this.enemyMoveTime -= BattleVaule.instance.GetMoveSpeed(isActor, this.ActorId(isActor, false), true, 0) * power / attackMaxPower * Time.timeScale;
				if (this.enemyMoveTime <= 0f)
				{
					this.enemyMoveTime = 18000f;
					this.UpdateBattlerMove(isActor, attackMaxPower);
				}
			}
			this.enemyMoveTimeBar.fillAmount = (18000f - this.enemyMoveTime) / 18000f;
		}
	}
}
