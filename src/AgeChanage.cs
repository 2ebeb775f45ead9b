/*
 * Advances every actor and cricket item by one step of game time. AllActorAgeChanage is a
 * coroutine that scans UIDate.instance.allActors in one pass, updating health, pregnancies, child
 * placement, birthdays and shops for each actor, and collecting the dead into a dictionary. It
 * removes those actors only after a frame wait. QuquAgeAdd ages each live cricket item toward its
 * lifespan and hands any that reach it to SetQuquDie. Awake publishes the component through the
 * static instance field, which both other entry points need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AgeChanage : MonoBehaviour
{
	public static AgeChanage instance;

	/// <summary>
	/// Yields a frame before and after the per-actor scan. Removals are gathered in removeActors
	/// and applied only after the loop, so the actor list is never changed while it is being
	/// indexed.
	/// </summary>
	public IEnumerator AllActorAgeChanage(int solarTerms)
	{
		yield return DateFile.instance.waitForFrame;
		int mainActorId = DateFile.instance.MianActorID();
		Dictionary<int, bool> removeActors = new Dictionary<int, bool>();
		List<int> family = DateFile.instance.GetFamily(true, true);
		for (int i = 0; i < UIDate.instance.allActors.Count; i++)
		{
			int actorId = UIDate.instance.allActors[i];
			List<int> place = new List<int>(DateFile.instance.GetActorAtPlace(actorId));
			bool isAlive = int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) == 0;
			// The actor's birthday counts when field 25 maps through GetDayTrun to the solarTerms
			// value passed in.
			bool isBirthday = DateFile.instance.GetDayTrun(int.Parse(DateFile.instance.GetActorDate(actorId, 25, false))) == solarTerms;
			// Health is read once here, lowered by the checks below, and written back into field
			// 12 at the end, clamped at zero.
			int health = ActorMenu.instance.Health(actorId);
			if (isAlive && health > 0)
			{
				if (int.Parse(DateFile.instance.GetActorDate(actorId, 27, false)) == 1)
				{
					DateFile.instance.SetActorMood(actorId, -20, 0, false);
					DateFile.instance.SetActorXXChange(actorId, 20, false, true);
					health--;
				}
				if (isBirthday)
				{
					health--;
				}
				if (DateFile.instance.GetActorMianQi(actorId) >= 8000)
				{
					health--;
				}
				ActorMenu.instance.MianQiAutoChange(actorId);
				int hp = ActorMenu.instance.Hp(actorId, true);
				int maxHp = ActorMenu.instance.MaxHp(actorId, 100);
				// Integer division means a point is lost only when hp reaches maxHp; for example,
				// with maxHp 100, hp 150 gives 150/100 = 1, while hp 80 passes the half check but
				// costs 150/100's counterpart 80/100 = 0.
				if (hp > maxHp / 2)
				{
					health -= hp / maxHp;
				}
				int sp = ActorMenu.instance.Sp(actorId, true);
				int maxSp = ActorMenu.instance.MaxSp(actorId, 100);
				if (sp > maxSp / 2)
				{
					health -= sp / maxSp;
				}
				// Checks six poison slots; a slot at or over its maximum costs poison/maxPoison
				// points, so 250 against a maximum of 100 costs 2.
				for (int j = 0; j < 6; j++)
				{
					int poison = ActorMenu.instance.Poison(actorId, j, true);
					if (poison > 0)
					{
						int maxPoison = ActorMenu.instance.MaxPoison(actorId, j);
						if (poison >= maxPoison)
						{
							health -= poison / maxPoison;
						}
					}
				}
			}
			int gangLevel = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)));
			int age = int.Parse(DateFile.instance.GetActorDate(actorId, 11, false));
			// An actor over 14 whose name equals killActorName is forced to zero health with a
			// chance of 10 + gangLevel squared percent, so gangLevel 3 gives 19%. The name is then
			// cleared, so at most one actor per pass is hit.
			if (DateFile.instance.killActorName != "" && age > 14 && DateFile.instance.GetActorName(actorId, false, true) == DateFile.instance.killActorName && UnityEngine.Random.Range(0, 100) < 10 + gangLevel * gangLevel)
			{
				health = 0;
				DateFile.instance.killActorName = "";
				UIDate.instance.changTrunEvents.Add(new int[] { 246, place[0], place[1], actorId });
			}
			DateFile.instance.actorsDate[actorId][12] = Mathf.Max(health, 0).ToString();
			if (health <= 0)
			{
				if (family.Contains(actorId))
				{
					UIDate.instance.changTrunEvents.Add(new int[] { 215, place[0], place[1], actorId });
				}
				// The two Add calls into removeActors sit on exclusive branches, so each actor is
				// added at most once; a repeated id in allActors would make Add throw. The bool
				// stored here is passed on to RemoveActor later.
				removeActors.Add(actorId, true);
				PeopleLifeAI.instance.AISetMassage(95, actorId, place[0], place[1], null, -1, true);
			}
			else
			{
				DateFile.instance.actorTalkFavor.Remove(actorId);
				if (isAlive)
				{
					// Shop stock is deleted item by item and the shop entry dropped only on solar
					// terms 4, 10, 16 and 22.
					if (solarTerms == 22 || solarTerms == 16 || solarTerms == 10 || solarTerms == 4)
					{
						if (DateFile.instance.actorShopDate.ContainsKey(actorId))
						{
							List<int> shopItems = new List<int>(DateFile.instance.actorShopDate[actorId].Keys);
							for (int j = 0; j < shopItems.Count; j++)
							{
								DateFile.instance.DeleteItemDate(shopItems[j]);
							}
							DateFile.instance.actorShopDate.Remove(actorId);
						}
					}
				}
				else if (family.Contains(actorId))
				{
					UIDate.instance.changTrunEvents.Add(new int[] { 235, place[0], place[1], actorId });
					removeActors.Add(actorId, false);
				}
				if (DateFile.instance.HaveLifeDate(actorId, 901))
				{
					int motherId = DateFile.instance.GetLifeDate(actorId, 901, 2);
					// The chance grows as health falls: (100 - health*100/maxHealth)*33/100
					// percent, so 30 of 60 health gives 50*33/100 = 16%. Health is reread here
					// rather than taken from the local copy.
					if (UnityEngine.Random.Range(0, 100) < (100 - ActorMenu.instance.Health(actorId) * 100 / ActorMenu.instance.MaxHealth(actorId)) * 33 / 100)
					{
						int fatherId = DateFile.instance.GetLifeDate(actorId, 901, 1);
						bool fatherFlag = DateFile.instance.GetLifeDate(actorId, 901, 3) == 1;
						if ((fatherId == mainActorId && fatherFlag) || motherId == mainActorId || family.Contains(motherId))
						{
							UIDate.instance.changTrunEvents.Add(new int[] { 254, place[0], place[1], motherId });
						}
						if (fatherFlag)
						{
							PeopleLifeAI.instance.AISetMassage(106, fatherId, place[0], place[1], new int[] { motherId }, -1, true);
							DateFile.instance.SetActorMood(fatherId, -25, 100, false);
						}
						PeopleLifeAI.instance.AISetMassage(105, motherId, place[0], place[1], null, -1, true);
						DateFile.instance.SetActorMood(motherId, -50, 100, false);
						DateFile.instance.actorLife[actorId].Remove(901);
						DateFile.instance.ChangeActorFeature(actorId, 4003, 4002);
					}
					else
					{
						// Slot 0 of life entry 901 is decremented in place and then read back, so
						// the checks below see the new value.
						DateFile.instance.actorLife[actorId][901][0] = DateFile.instance.actorLife[actorId][901][0] - 1;
						int months = DateFile.instance.GetLifeDate(actorId, 901, 0);
						// Only the exact value 1000 takes this branch, which ends entry 901 the
						// same way as the other two branches.
						if (months == 1000)
						{
							UIDate.instance.changTrunEvents.Add(new int[] { 247 });
							DateFile.instance.SetEvent(new int[] { 0, motherId, 243, motherId }, false, true);
							DateFile.instance.actorLife[actorId].Remove(901);
							DateFile.instance.ChangeActorFeature(actorId, 4003, 4002);
							DateFile.instance.AddActorScore(4, 500);
						}
						else if (months <= 0)
						{
							// At zero or below, the whole 901 record is handed to MakeNewChildren,
							// and every returned child raises events and moods for the mother and,
							// when fatherFlag is set, the father.
							int fatherId = DateFile.instance.GetLifeDate(actorId, 901, 1);
							bool fatherFlag = DateFile.instance.GetLifeDate(actorId, 901, 3) == 1;
							bool childFlag = DateFile.instance.GetLifeDate(actorId, 901, 4) == 1;
							List<int> children = new List<int>(DateFile.instance.MakeNewChildren(fatherId, motherId, fatherFlag, childFlag, 0, 0, 0, DateFile.instance.actorLife[actorId][901]));
							for (int j = 0; j < children.Count; j++)
							{
								if (fatherId == mainActorId || motherId == mainActorId)
								{
									DateFile.instance.AddActorScore(4, 100);
								}
								int childId = children[j];
								// Field 14 minus one becomes an offset, so a value of 1 or 2 picks
								// the first or second id in each event pair such as 236/237.
								int gender = int.Parse(DateFile.instance.GetActorDate(childId, 14, false)) - 1;
								if ((fatherId == mainActorId && fatherFlag) || motherId == mainActorId)
								{
									UIDate.instance.changTrunEvents.Add(new int[] { 236 + gender });
									DateFile.instance.SetEvent(new int[] { 0, motherId, 226 + gender, motherId, childId }, false, false);
								}
								else if (family.Contains(motherId))
								{
									UIDate.instance.changTrunEvents.Add(new int[] { 252 + gender, place[0], place[1], motherId });
								}
								if (fatherFlag)
								{
									PeopleLifeAI.instance.AISetMassage(103 + gender, fatherId, place[0], place[1], new int[] { childId }, -1, true);
									DateFile.instance.SetActorMood(fatherId, 25, 100, false);
								}
								PeopleLifeAI.instance.AISetMassage(101 + gender, motherId, place[0], place[1], new int[] { childId }, -1, true);
								DateFile.instance.SetActorMood(motherId, 50, 100, false);
							}
							DateFile.instance.actorLife[actorId].Remove(901);
							DateFile.instance.ChangeActorFeature(actorId, 4003, 4002);
						}
						else if (mainActorId == motherId)
						{
							if (months == 1036)
							{
								DateFile.instance.SetEvent(new int[] { 0, motherId, 245 }, false, true);
							}
							else if (UnityEngine.Random.Range(0, 100) < 75 && (months == 5 || months == 3 || months == 1))
							{
								DateFile.instance.SetEvent(new int[] { 0, motherId, 248 }, false, true);
							}
						}
					}
				}
				// Actors of 14 or under outside the family are moved each pass. gangLevel 1 sends
				// them to their gang's coordinates; otherwise they follow a guardian.
				if (!family.Contains(actorId) && age <= 14)
				{
					int placeX = 0;
					int placeY = 0;
					if (gangLevel == 1)
					{
						int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
						placeX = int.Parse(DateFile.instance.GetGangDate(gangId, 3));
						placeY = int.Parse(DateFile.instance.GetGangDate(gangId, 4));
					}
					else
					{
						int guardianId = 0;
						int[] socialTypes = new int[] { 303, 304, 305 };
						// The first social type the actor has ends the search even if its list is
						// empty. In that case guardianId stays 0 and the gang location is used.
						for (int j = 0; j < socialTypes.Length; j++)
						{
							if (DateFile.instance.HaveLifeDate(actorId, socialTypes[j]))
							{
								List<int> guardians = new List<int>(DateFile.instance.GetActorSocial(actorId, socialTypes[j], false, false));
								if (guardians.Count > 0)
								{
									guardianId = guardians[UnityEngine.Random.Range(0, guardians.Count)];
								}
								break;
							}
						}
						if (guardianId > 0)
						{
							// A guardian in the family sends the child to the coordinates of gang
							// 16 instead of the guardian's own position.
							if (family.Contains(guardianId))
							{
								placeX = int.Parse(DateFile.instance.GetGangDate(16, 3));
								placeY = int.Parse(DateFile.instance.GetGangDate(16, 4));
							}
							else
							{
								List<int> guardianPlace = new List<int>(DateFile.instance.GetActorAtPlace(guardianId));
								placeX = guardianPlace[0];
								placeY = guardianPlace[1];
							}
						}
						else
						{
							int gangId = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
							placeX = int.Parse(DateFile.instance.GetGangDate(gangId, 3));
							placeY = int.Parse(DateFile.instance.GetGangDate(gangId, 4));
						}
					}
					DateFile.instance.MoveToPlace(placeX, placeY, actorId, true);
				}
				if (isBirthday)
				{
					// Favor changes only for actors other than the main actor whose field 3 is not
					// -1.
					if (actorId != mainActorId && int.Parse(DateFile.instance.GetActorDate(actorId, 3, false)) != -1)
					{
						DateFile.instance.ChangeFavor(actorId, int.Parse(DateFile.instance.GetActorDate(actorId, 209, true)), true, true);
					}
					int newAge = age + 1;
					DateFile.instance.actorsDate[actorId][11] = newAge.ToString();
					// The cached features are dropped after the age change.
					DateFile.instance.actorsFeatureCache.Remove(actorId);
					DateFile.instance.SetMoveToActor(actorId, -1, 706, 0);
					// Field 205 is a countdown. When it reaches zero or below, hobbies are
					// rerolled and a life-1001 slot-1 value of 100 or more is reset to 90;
					// otherwise the decremented value is stored.
					int hobbyTime = int.Parse(DateFile.instance.GetActorDate(actorId, 205, false)) - 1;
					if (hobbyTime <= 0)
					{
						DateFile.instance.ChangeHobbyAndAbhor(actorId);
						if (DateFile.instance.HaveLifeDate(actorId, 1001))
						{
							int value = DateFile.instance.GetLifeDate(actorId, 1001, 1);
							if (value >= 100)
							{
								DateFile.instance.actorLife[actorId][1001][1] = 90;
							}
						}
					}
					else
					{
						DateFile.instance.actorsDate[actorId][205] = hobbyTime.ToString();
					}
				}
				if (solarTerms == 24)
				{
					DateFile.instance.ChangeActorGeneration(actorId);
				}
				DateFile.instance.RemoveActorFameTime(actorId, false, 1, 1);
			}
		}
		yield return DateFile.instance.waitForFrame;
		// Every other actor is removed first; the main actor, if marked, is removed last with its
		// own stored flag.
		if (removeActors.Count > 0)
		{
			int mainActorRemove = 0;
			List<int> removeIds = new List<int>(removeActors.Keys);
			for (int i = 0; i < removeIds.Count; i++)
			{
				int removeId = removeIds[i];
				if (removeId == mainActorId)
				{
					mainActorRemove = mainActorId;
				}
				else
				{
					DateFile.instance.RemoveActor(new List<int> { removeId }, removeActors[removeId], false, true);
				}
			}
			if (mainActorRemove != 0)
			{
				DateFile.instance.RemoveActor(new List<int> { mainActorRemove }, removeActors[mainActorRemove], false, true);
			}
		}
		UIDate.instance.UpdateManpower();
		// Clears the flag only after removals and the manpower update have finished.
		UIDate.instance.doAllAgeChange = false;
	}

	/// <summary>
	/// Only items with field 2001 equal to 1 and field 901 above zero age here. Field 2007 rises by
	/// one, capped at the lifespan from GetQuquDate slot 98, so a limit of 10 with 9 stored becomes
	/// 10 and triggers SetQuquDie.
	/// </summary>
	public void QuquAgeAdd()
	{
		List<int> list = new List<int>(DateFile.instance.itemsDate.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num = list[i];
			if (int.Parse(DateFile.instance.GetItemDate(num, 2001, true)) == 1 && int.Parse(DateFile.instance.GetItemDate(num, 901, true)) > 0)
			{
				int ququDate = GetQuquWindow.instance.GetQuquDate(num, 98, true);
				int num2 = Mathf.Min(int.Parse(DateFile.instance.GetItemDate(num, 2007, true)) + 1, ququDate);
				DateFile.instance.itemsDate[num][2007] = num2.ToString();
				if (num2 >= ququDate)
				{
					this.SetQuquDie(num);
				}
			}
		}
	}

	/// <summary>
	/// Setting field 901 to "0" also excludes the item from later QuquAgeAdd passes. The tip is
	/// shown only when the item is held by the main actor, matches the main actor's field 312, or
	/// sits in slot 0 of any cricket box.
	/// </summary>
	private void SetQuquDie(int ququId)
	{
		DateFile.instance.itemsDate[ququId][901] = "0";
		bool flag = false;
		int num = DateFile.instance.MianActorID();
		if (DateFile.instance.actorItemsDate[DateFile.instance.MianActorID()].ContainsKey(ququId) || int.Parse(DateFile.instance.GetActorDate(num, 312, false)) == ququId)
		{
			flag = true;
		}
		List<int> list = new List<int>(DateFile.instance.cricketBoxDate.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			if (DateFile.instance.cricketBoxDate[list[i]][0] == ququId)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			TipsWindow.instance.SetTips(1, new string[]
			{
				DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(ququId, 8, true)), DateFile.instance.GetItemDate(ququId, 0, false), false)
			}, 300, -755f, -380f, 450, 100);
		}
	}

	/// <summary>
	/// Assigns the static instance that the other entry points rely on.
	/// </summary>
	private void Awake()
	{
		AgeChanage.instance = this;
	}
}
