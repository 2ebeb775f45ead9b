/*
 * Builds a list of actors for the player to pick from, applies the picked actor's effect, and
 * resolves an event's reward string and its closing action. GetActor fills actorHolder with one
 * toggle icon per candidate, chosen by massageItemTyp against the event actor in mianEventDate[1].
 * ChooseActor records the pick and enables the use button, and SetActor then applies the effect
 * for the same massageItemTyp and starts BackToMassageWindow with a follow-up message id.
 * GetEventBooty parses a choice's reward string, and the values from its END entries are stored in
 * eventValue, which EndEvent reads to pick a numbered handler before clearing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MassageWindow : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the picker from scratch: old icons are dropped, then a candidate list is built by
	/// massageItemTyp and one icon is made per id in list order. Every type except 941000001
	/// filters the player's team, and 941000001 draws from the event actor's gang instead.
	/// </summary>
	private void GetActor()
	{
		// Runs first so icons from an earlier opening do not stay next to the new ones.
		this.RemoveActor();
		// actorid is the main actor and massageActorId is the event actor; most filters below
		// compare team members against one or both.
		int actorid = DateFile.instance.MianActorID();
		int massageActorId = this.mianEventDate[1];
		List<int> tempActorList = new List<int>();
		// The GetFamily result is copied into a new list, so the loops below work on a snapshot.
		List<int> playerTeam = new List<int>(DateFile.instance.GetFamily(false, true));
		switch (this.massageItemTyp)
		{
		// Every team member except the main actor.
		case 900600010:
			for (int i = 0; i < playerTeam.Count; i++)
			{
				int actorId = playerTeam[i];
				if (actorId != actorid)
				{
					tempActorList.Add(actorId);
				}
			}
			break;
		case 900600011:
		{
			// Keeps team members, other than the main actor, found in either of the event actor's
			// social lists 401 or 402. An actor in both lists is still added only once, because
			// the test is one combined condition.
			List<int> hates = new List<int>(DateFile.instance.GetActorSocial(massageActorId, 401, false, false));
			List<int> beiHates = new List<int>(DateFile.instance.GetActorSocial(massageActorId, 402, false, false));
			for (int j = 0; j < playerTeam.Count; j++)
			{
				int actorId2 = playerTeam[j];
				if (actorId2 != actorid && (hates.Contains(actorId2) || beiHates.Contains(actorId2)))
				{
					tempActorList.Add(actorId2);
				}
			}
			break;
		}
		case 900600012:
		{
			// These three values come from the event actor and are the same for every candidate.
			// rank is taken as an absolute value, so a stored -3 and 3 give the same gang preset
			// lookup.
			int sectId = int.Parse(DateFile.instance.GetActorDate(massageActorId, 14, false));
			int gangValueId = int.Parse(DateFile.instance.GetActorDate(massageActorId, 19, false));
			int rank = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(massageActorId, 20, false)));
			for (int k = 0; k < playerTeam.Count; k++)
			{
				int actorId3 = playerTeam[k];
				// Every clause must hold: the main actor's favor toward the candidate is at least
				// 4; the candidate's social list 309 is empty; its field 11 is above 14; its field
				// 14 differs from sectId; preset column 803 for the event actor's gang and rank is
				// non-zero; both actors have field 2 equal to 0; the candidate's lists 304, 308
				// and 311 lack the event actor; and both life values 601 and 602 differ. If the
				// 803 column is 0 or the event actor's field 2 is non-zero, no one qualifies.
				if (actorId3 != actorid && DateFile.instance.GetActorFavor(false, actorid, actorId3, true, false) >= 4 && DateFile.instance.GetActorSocial(actorId3, 309, false, false).Count <= 0 && int.Parse(DateFile.instance.GetActorDate(actorId3, 11, false)) > 14 && int.Parse(DateFile.instance.GetActorDate(actorId3, 14, false)) != sectId && int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(gangValueId, rank)][803]) != 0 && int.Parse(DateFile.instance.GetActorDate(actorId3, 2, false)) == 0 && int.Parse(DateFile.instance.GetActorDate(massageActorId, 2, false)) == 0 && !DateFile.instance.GetActorSocial(actorId3, 304, false, false).Contains(massageActorId) && !DateFile.instance.GetActorSocial(actorId3, 308, false, false).Contains(massageActorId) && !DateFile.instance.GetActorSocial(actorId3, 311, false, false).Contains(massageActorId) && DateFile.instance.GetLifeDate(actorId3, 601, 0) != DateFile.instance.GetLifeDate(massageActorId, 601, 0) && DateFile.instance.GetLifeDate(actorId3, 602, 0) != DateFile.instance.GetLifeDate(massageActorId, 602, 0))
				{
					tempActorList.Add(actorId3);
				}
			}
			break;
		}
		case 941000001:
		{
			// Scans the event actor's gang from linkRank up to 9. Example: field 20 = -3 gives
			// linkRank 3 + 2 = 5, so levels 5 to 9 are read. A linkRank of 10 or more gives an
			// empty list.
			int gangId = int.Parse(DateFile.instance.GetActorDate(massageActorId, 19, true));
			int linkRank = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(massageActorId, 20, false))) + 2;
			for (int l = linkRank; l < 10; l++)
			{
				List<int> gangActors = new List<int>(DateFile.instance.GetGangActor(gangId, l));
				for (int m = 0; m < gangActors.Count; m++)
				{
					int actorId4 = gangActors[m];
					// Only gang actors whose field 11 is above 3 are offered; the main actor is
					// not excluded here.
					if (int.Parse(DateFile.instance.GetActorDate(actorId4, 11, true)) > 3)
					{
						tempActorList.Add(actorId4);
					}
				}
			}
			break;
		}
		default:
			// Any other item type offers the whole team, main actor included.
			for (int n = 0; n < playerTeam.Count; n++)
			{
				tempActorList.Add(playerTeam[n]);
			}
			break;
		}
		for (int num = 0; num < tempActorList.Count; num++)
		{
			int actorId5 = tempActorList[num];
			// Each icon is created at the origin and then parented with worldPositionStays false,
			// so the holder's layout sets its place.
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.actorIcon, Vector3.zero, Quaternion.identity);
			// The actor id is carried in the object name after the "Actor," prefix.
			gameObject.name = "Actor," + actorId5;
			gameObject.transform.SetParent(this.actorHolder, false);
			// Joining the holder's ToggleGroup keeps at most one icon switched on at a time.
			gameObject.GetComponent<Toggle>().group = this.actorHolder.GetComponent<ToggleGroup>();
			// This only switches the team marker on and never switches it off, so non-team icons
			// keep the prefab's default state.
			if (DateFile.instance.acotrTeamDate.Contains(actorId5))
			{
				gameObject.transform.Find("IsInTeamIcon").gameObject.SetActive(true);
			}
			// The building marker is shown exactly when ActorIsWorking returns a non-null value.
			gameObject.transform.Find("IsInBuildingIcon").gameObject.SetActive(DateFile.instance.ActorIsWorking(actorId5) != null);
			int favor = DateFile.instance.GetActorFavor(false, actorid, actorId5, false, false);
			// A colored favor value is shown only for someone other than the main actor with a
			// favor other than -1. Otherwise the fixed text from massageDate[303][2] is shown in
			// color 20002.
			gameObject.transform.Find("ListActorFavorText").GetComponent<Text>().text = ((actorId5 != actorid && favor != -1) ? ActorMenu.instance.Color5(favor, true, -1) : DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false));
			gameObject.transform.Find("ListActorNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(actorId5, false, false);
			Transform face = gameObject.transform.Find("ListActorFaceHolder").Find("FaceMask").Find("MianActorFace");
			face.GetComponent<ActorFace>().SetActorFace(actorId5, false);
		}
	}
	/// <summary>
	/// Destroys every child icon. Counting upward works because Object.Destroy is deferred to the
	/// end of the frame, so childCount and the indices do not shift during the loop.
	/// </summary>
	private void RemoveActor()
	{
		for (int i = 0; i < this.actorHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.actorHolder.GetChild(i).gameObject);
		}
	}
	/// <summary>
	/// SetActor acts on chooseActorId, so this must run before the use button is pressed, and the
	/// button stays disabled until then.
	/// </summary>
	public void ChooseActor(int id)
	{
		this.chooseActorId = id;
		this.useActorButton.interactable = true;
	}
	/// <summary>
	/// Applies the effect of massageItemTyp to chooseActorId, with the event actor as the other
	/// party, and picks the message id shown afterwards. changeFavor stays 0 except for 941000001,
	/// and any type not listed leaves massageId at 0.
	/// </summary>
	public void SetActor()
	{
		int massageActorId = this.mianEventDate[1];
		// The event actor's field 19, used by the 900600010 and 900600012 branches.
		int gangValueId = int.Parse(DateFile.instance.GetActorDate(massageActorId, 19, false));
		int massageId = 0;
		int changeFavor = 0;
		switch (this.massageItemTyp)
		{
		case 900600010:
			// The chosen actor leaves the family and is moved to the main actor's current part and
			// place. The place display is then refreshed for the world map's chosen part and
			// place, which is a separate pair of ids.
			DateFile.instance.FamilyActorLeave(this.chooseActorId, gangValueId);
			DateFile.instance.MoveToPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, this.chooseActorId, false);
			UIDate.instance.UpdateManpower();
			WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
			massageId = 9281;
			break;
		case 900600011:
			// Each direction is checked on its own. If the other actor is in list 402, it moves to
			// 401 with message 48. Otherwise, if it is in 401, it is removed with message 49.
			// Because of the else-if, an entry moved from 402 to 401 is not also removed in the
			// same call.
			if (DateFile.instance.GetActorSocial(massageActorId, 402, false, false).Contains(this.chooseActorId))
			{
				DateFile.instance.RemoveActorSocial(massageActorId, this.chooseActorId, 402);
				DateFile.instance.AddSocial(massageActorId, this.chooseActorId, 401);
				PeopleLifeAI.instance.AISetMassage(48, massageActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], this.chooseActorId, true);
			}
			else if (DateFile.instance.GetActorSocial(massageActorId, 401, false, false).Contains(this.chooseActorId))
			{
				DateFile.instance.RemoveActorSocial(massageActorId, this.chooseActorId, 401);
				PeopleLifeAI.instance.AISetMassage(49, massageActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], this.chooseActorId, true);
			}
			if (DateFile.instance.GetActorSocial(this.chooseActorId, 402, false, false).Contains(massageActorId))
			{
				DateFile.instance.RemoveActorSocial(this.chooseActorId, massageActorId, 402);
				DateFile.instance.AddSocial(this.chooseActorId, massageActorId, 401);
				PeopleLifeAI.instance.AISetMassage(48, this.chooseActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], massageActorId, true);
			}
			else if (DateFile.instance.GetActorSocial(this.chooseActorId, 401, false, false).Contains(massageActorId))
			{
				DateFile.instance.RemoveActorSocial(this.chooseActorId, massageActorId, 401);
				PeopleLifeAI.instance.AISetMassage(49, this.chooseActorId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, new int[1], massageActorId, true);
			}
			// A 701 move target pointing at the other actor is reset to -1 for either side.
			if (DateFile.instance.GetLifeDate(massageActorId, 701, 0) == this.chooseActorId)
			{
				DateFile.instance.SetMoveToActor(massageActorId, -1, 701, 0);
			}
			if (DateFile.instance.GetLifeDate(this.chooseActorId, 701, 0) == massageActorId)
			{
				DateFile.instance.SetMoveToActor(this.chooseActorId, -1, 701, 0);
			}
			// Both actors get the same mood call with 5 and 100.
			DateFile.instance.SetActorMood(massageActorId, 5, 100, false);
			DateFile.instance.SetActorMood(this.chooseActorId, 5, 100, false);
			massageId = 9282;
			break;
		case 900600012:
			// SetSpouseSocial runs for every gang value. When gangValueId is not 16, the chosen
			// actor is also taken out of its own gang and rank and added to the event actor's
			// gang.
			this.SetSpouseSocial(massageActorId, this.chooseActorId, 0);
			if (gangValueId != 16)
			{
				DateFile.instance.RemoveGangActor(int.Parse(DateFile.instance.GetActorDate(this.chooseActorId, 19, false)), int.Parse(DateFile.instance.GetActorDate(this.chooseActorId, 20, false)), this.chooseActorId);
				int rank = int.Parse(DateFile.instance.GetActorDate(massageActorId, 20, false));
				int presetValueId = DateFile.instance.GetGangValueId(gangValueId, rank);
				// Preset column 802 decides the sign of the added rank. Example: rank -3 with
				// column 802 equal to 0 adds 3; a non-zero column adds -3.
				int add = (int.Parse(DateFile.instance.presetGangGroupDateValue[presetValueId][802]) == 0) ? Mathf.Abs(rank) : (-Mathf.Abs(rank));
				DateFile.instance.AddGangDate(gangValueId, add, this.chooseActorId, true);
			}
			// The chosen actor leaves the family and moves to the main place only when the event
			// actor is not in GetFamily(true, true).
			if (!DateFile.instance.GetFamily(true, true).Contains(massageActorId))
			{
				DateFile.instance.FamilyActorLeave(this.chooseActorId, gangValueId);
				DateFile.instance.MoveToPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, this.chooseActorId, false);
			}
			// Each actor gains favor toward the other equal to the other's worth.
			DateFile.instance.ChangeFavor(massageActorId, DateFile.instance.GetActorWorth(this.chooseActorId), true, true);
			DateFile.instance.ChangeFavor(this.chooseActorId, DateFile.instance.GetActorWorth(massageActorId), true, true);
			UIDate.instance.UpdateManpower();
			WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
			massageId = 9283;
			break;
		case 932100001:
		{
			// healPower is 100 plus 5 times the event actor's value 509; for example, value 20
			// gives 200. The chosen actor must have Hp or Sp above 0.
			int healPower = 100 + DateFile.instance.GetActorValue(massageActorId, 509, false) * 5;
			if (healPower > 0 && (ActorMenu.instance.Hp(this.chooseActorId, true) > 0 || ActorMenu.instance.Sp(this.chooseActorId, true) > 0))
			{
				// The keys are copied first so RemoveInjury can change the dictionary while the
				// loop runs.
				List<int> injurys = new List<int>(DateFile.instance.actorInjuryDate[this.chooseActorId].Keys);
				for (int num = 0; num < injurys.Count; num++)
				{
					int injuryId = injurys[num];
					// Only injuries with a value at or below healPower are removed, each by
					// -healPower. With healPower 200, an injury of 150 is treated and one of 250
					// is left untouched.
					if (healPower >= DateFile.instance.actorInjuryDate[this.chooseActorId][injuryId])
					{
						DateFile.instance.RemoveInjury(this.chooseActorId, injuryId, -healPower);
					}
				}
			}
			massageId = 9339;
			break;
		}
		case 936600001:
		{
			// Works like the injury branch, using value 510 and the six poison slots stored in
			// actor fields 51 to 56.
			int healPower2 = 100 + DateFile.instance.GetActorValue(massageActorId, 510, false) * 5;
			if (healPower2 > 0)
			{
				for (int num2 = 0; num2 < 6; num2++)
				{
					int poisonPower = ActorMenu.instance.Poison(this.chooseActorId, num2, true);
					// Only slots with poison in the range 1 to healPower2 are touched. Since
					// healPower2 >= poisonPower, the Max expression always writes "0" to them.
					if (poisonPower > 0 && healPower2 >= poisonPower)
					{
						DateFile.instance.actorsDate[this.chooseActorId][51 + num2] = Mathf.Max(0, poisonPower - healPower2).ToString();
					}
				}
			}
			massageId = 9339;
			break;
		}
		case 930100001:
			DateFile.instance.RemoveActorFameTime(this.chooseActorId, true, 1, 1);
			massageId = 9341;
			break;
		case 930300001:
			// Removes every injury at its full value, again only if Hp or Sp is above 0.
			if (ActorMenu.instance.Hp(this.chooseActorId, true) > 0 || ActorMenu.instance.Sp(this.chooseActorId, true) > 0)
			{
				List<int> injurys2 = new List<int>(DateFile.instance.actorInjuryDate[this.chooseActorId].Keys);
				for (int num3 = 0; num3 < injurys2.Count; num3++)
				{
					int injuryId2 = injurys2[num3];
					DateFile.instance.RemoveInjury(this.chooseActorId, injuryId2, -DateFile.instance.actorInjuryDate[this.chooseActorId][injuryId2]);
				}
			}
			massageId = 9343;
			break;
		case 930400001:
			// Drops field 39 from the chosen actor's data entirely rather than setting it to a
			// value.
			DateFile.instance.actorsDate[this.chooseActorId].Remove(39);
			massageId = 9344;
			break;
		case 930500001:
			DateFile.instance.SetActorXXChange(this.chooseActorId, -50, false, false);
			massageId = 9345;
			break;
		// These two types change no data here; they only choose the follow-up message.
		case 930700001:
			massageId = 9360;
			break;
		case 930800001:
			massageId = 9348;
			break;
		case 931000001:
			// Each of the six poison slots gets a random change from 0 to 1199, since Random.Range
			// with ints excludes its upper bound. Field 13 is then raised by 6.
			for (int num4 = 0; num4 < 6; num4++)
			{
				ActorMenu.instance.ChangePoison(this.chooseActorId, num4, UnityEngine.Random.Range(0, 1200));
			}
			DateFile.instance.actorsDate[this.chooseActorId][13] = (int.Parse(DateFile.instance.actorsDate[this.chooseActorId][13]) + 6).ToString();
			massageId = 9353;
			break;
		case 931200001:
			// Removes poison fields 51 to 56 outright.
			for (int num5 = 0; num5 < 6; num5++)
			{
				DateFile.instance.actorsDate[this.chooseActorId].Remove(51 + num5);
			}
			massageId = 9355;
			break;
		case 931500001:
			DateFile.instance.SetActorXXChange(this.chooseActorId, 100, true, true);
			massageId = 9359;
			break;
		case 941000001:
		{
			// rank3 is 10 minus the chosen actor's absolute field 20, and worth is 50 + 50 ×
			// rank3². Example: field 20 = 7 gives rank3 3 and worth 50 + 450 = 500, which is
			// passed on as changeFavor.
			int rank3 = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(this.chooseActorId, 20, false)));
			int worth = 50 + rank3 * rank3 * 50;
			changeFavor = worth;
			massageId = 9535;
			break;
		}
		}
		// The picker window is closed first; the coroutine then returns to the message window
		// after 0.2 seconds with the chosen id, massageId and changeFavor.
		this.CloseActorsWidow();
		base.StartCoroutine(this.BackToMassageWindow(0.2f, this.chooseActorId, massageId, changeFavor));
	}
	/// <summary>
	/// Applies the reward string in column 8 of eventDate[chooseId]. Entries are split by '|' and
	/// their fields by '&amp;', with the first field as the keyword. Example:
	/// "RES&amp;3&amp;-10|END&amp;42" changes the main actor's resource 3 by -10 and leaves
	/// eventValue = [42]. A malformed number makes int.Parse throw, which stops the remaining
	/// entries.
	/// </summary>
	public void GetEventBooty(int actorId, int chooseId)
	{
		// eventValue is reset first so END values from an earlier choice cannot reach EndEvent.
		this.eventValue = new List<int>();
		string eventBooty = DateFile.instance.eventDate[chooseId][8];
		// An empty string or "0" means no entries, leaving eventValue empty.
		if (eventBooty != "" && eventBooty != "0")
		{
			string[] boots = eventBooty.Split(new char[]
			{
				'|'
			});
			foreach (string booty in boots)
			{
				string[] bootys = booty.Split(new char[]
				{
					'&'
				});
				switch (bootys[0])
				{
				// BATT overwrites the actor's field with the given value. Writing field 11 also
				// resets dayTime to the new maximum and refreshes its display.
				case "BATT":
				{
					int typ = int.Parse(bootys[1]);
					int change = int.Parse(bootys[2]);
					DateFile.instance.actorsDate[actorId][typ] = change.ToString();
					if (typ == 11)
					{
						DateFile.instance.dayTime = DateFile.instance.GetMaxDayTime();
						UIDate.instance.UpdateMaxDayTime();
					}
					continue;
				}
				case "GANGV":
				{
					int gangValueId = int.Parse(bootys[1]);
					// The preset id for GANGV comes from column 102 of the world entry for the
					// given gang value.
					int presetValueId = int.Parse(DateFile.instance.allWorldDate[gangValueId][102]);
					DateFile.instance.SetGangValue(gangValueId, presetValueId, int.Parse(bootys[2]));
					continue;
				}
				case "AGV":
				{
					// AGV targets the event actor's gang (field 19), with the gang's fields 11 and
					// 3 as the SetGangValue arguments, and only the amount is taken from the
					// entry.
					int gangValueId2 = int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[1], 19, false));
					DateFile.instance.SetGangValue(int.Parse(DateFile.instance.GetGangDate(gangValueId2, 11)), int.Parse(DateFile.instance.GetGangDate(gangValueId2, 3)), int.Parse(bootys[1]));
					continue;
				}
				case "ATT":
				{
					int typ2 = int.Parse(bootys[1]);
					int change2 = int.Parse(bootys[2]);
					Dictionary<int, string> dictionary2 = DateFile.instance.actorsDate[actorId];
					int key = typ2;
					// ATT adds to the current value instead of overwriting it. For example, 5 plus
					// -2 is stored as "3". Field 11 gets the same dayTime refresh as BATT.
					int newValue = int.Parse(DateFile.instance.GetActorDate(actorId, typ2, false)) + change2;
					dictionary2[key] = newValue.ToString();
					if (typ2 == 11)
					{
						DateFile.instance.dayTime = DateFile.instance.GetMaxDayTime();
						UIDate.instance.UpdateMaxDayTime();
					}
					continue;
				}
				case "GN":
				{
					int changeGoodness = int.Parse(bootys[1]);
					this.ChangeGoodnees(changeGoodness, actorId, 50);
					continue;
				}
				case "RES":
				{
					int typ3 = int.Parse(bootys[1]);
					int change3 = int.Parse(bootys[2]);
					// RES always changes the main actor's resources, whatever actorId was passed.
					UIDate.instance.ChangeResource(DateFile.instance.MianActorID(), typ3, change3, true);
					continue;
				}
				case "ITEM":
				{
					// A non-zero eventItmeId replaces the id written in the entry. A positive
					// count gives items, a negative count is passed to LoseItem as is, and 0 does
					// nothing. The override is reset afterwards so it applies to one ITEM entry
					// only.
					int itemId = (this.eventItmeId == 0) ? int.Parse(bootys[1]) : this.eventItmeId;
					int count = int.Parse(bootys[2]);
					if (count > 0)
					{
						DateFile.instance.GetItem(actorId, itemId, count, true, 0, 0);
					}
					else if (count < 0)
					{
						DateFile.instance.LoseItem(actorId, itemId, count, true, true);
					}
					this.eventItmeId = 0;
					continue;
				}
				case "ITEMS":
				{
					// A non-empty eventItemIds list is used directly and is not cleared here.
					// Otherwise the entry is parsed as "id^count*id^count", so "5^2*6^1" becomes
					// [[5,2],[6,1]].
					List<int[]> getItems = (this.eventItemIds.Count > 0) ? this.eventItemIds : new List<int[]>();
					if (getItems.Count <= 0)
					{
						string[] getItemData = bootys[1].Split(new char[]
						{
							'*'
						});
						for (int j = 0; j < getItemData.Length; j++)
						{
							getItems.Add(new int[]
							{
								int.Parse(getItemData[j].Split(new char[]
								{
									'^'
								})[0]),
								int.Parse(getItemData[j].Split(new char[]
								{
									'^'
								})[1])
							});
						}
					}
					if (getItems.Count > 0)
					{
						// The first pair's count sets the direction for the whole list: positive
						// gives everything in one call, and negative loses each pair in turn.
						if (getItems[0][1] > 0)
						{
							DateFile.instance.GetItem(actorId, getItems, true, 0, 0);
						}
						else if (getItems[0][1] < 0)
						{
							for (int k = 0; k < getItems.Count; k++)
							{
								DateFile.instance.LoseItem(actorId, getItems[k][0], getItems[k][1], true, true);
							}
						}
					}
					continue;
				}
				case "GF":
				{
					int gongFaId = int.Parse(bootys[1]);
					int enemyId = int.Parse(bootys[2]);
					// The fourth and fifth fields are optional and default to 0; the result always
					// applies to the main actor.
					int needRepute = (bootys.Length <= 3) ? 0 : int.Parse(bootys[3]);
					int needLv = (bootys.Length <= 4) ? 0 : int.Parse(bootys[4]);
					DateFile.instance.ChangeActorGongFa(DateFile.instance.MianActorID(), gongFaId, enemyId, needRepute, needLv, false);
					continue;
				}
				case "SKILL":
				{
					int mainSkillId = int.Parse(bootys[1]);
					int nextSkillCount = int.Parse(bootys[2]);
					// An optional fourth field defaults to 0.
					int extraSkillCount = (bootys.Length <= 3) ? 0 : int.Parse(bootys[3]);
					DateFile.instance.ChangeMianSkill(mainSkillId, nextSkillCount, extraSkillCount, false);
					continue;
				}
				case "ACTOR":
				{
					// Follows the same rules as ITEM: a non-zero eventActorId overrides the listed
					// id, a positive value adds the actor, a negative value removes it, and the
					// override is then reset.
					int newNpcId = (this.eventActorId == 0) ? int.Parse(bootys[1]) : this.eventActorId;
					int change4 = int.Parse(bootys[2]);
					if (change4 > 0)
					{
						DateFile dateFile = DateFile.instance;
						List<int> list = new List<int>();
						list.Add(newNpcId);
						dateFile.GetActor(list, -1);
					}
					else if (change4 < 0)
					{
						DateFile dateFile2 = DateFile.instance;
						List<int> list2 = new List<int>();
						list2.Add(newNpcId);
						dateFile2.RemoveActor(list2, false, true, true);
					}
					this.eventActorId = 0;
					continue;
				}
				case "SBAT":
				{
					int skillBattleId = int.Parse(bootys[1]);
					SkillBattleSystem skillBattleSystem = SkillBattleSystem.instance;
					int skillId = skillBattleId;
					List<int> list3 = new List<int>();
					// The skill battle is opened against a list holding only the event actor.
					list3.Add(this.mianEventDate[1]);
					skillBattleSystem.ShowSkillBattleWindow(skillId, list3, null, -1);
					continue;
				}
				case "BAT":
				{
					int massageEnemyId = int.Parse(bootys[1]);
					int isRight = int.Parse(bootys[2]);
					this.MakeEventBattel(massageEnemyId, isRight);
					continue;
				}
				case "RM":
					// The choice id is queued in removeChooseIds; nothing else happens for RM
					// here.
					this.removeChooseIds.Add(chooseId);
					continue;
				case "SEND":
				{
					// A value of 1 resets the current story slot with zeros. A value of 2 writes
					// the current story id with -1 and calls RemoveMapXX. StoryEnd runs for any
					// value.
					if (int.Parse(bootys[1]) == 1)
					{
						DateFile.instance.SetStory(false, StorySystem.instance.storySystemPartId, StorySystem.instance.storySystemPlaceId, 0, 0);
					}
					if (int.Parse(bootys[1]) == 2)
					{
						DateFile.instance.SetStory(false, StorySystem.instance.storySystemPartId, StorySystem.instance.storySystemPlaceId, StorySystem.instance.storySystemStoryId, -1);
						this.RemoveMapXX();
					}
					StorySystem.instance.StoryEnd();
					continue;
				}
				case "END":
				{
					// Every field after the keyword is appended in order. eventValue[0] later
					// picks the EndEvent handler and the rest serve as its arguments. Several END
					// entries all add to the same list.
					for (int l = 1; l < bootys.Length; l++)
					{
						this.eventValue.Add(int.Parse(bootys[l]));
					}
					continue;
				}
				case "TIME":
				{
					int changeTime = int.Parse(bootys[1]);
					UIDate.instance.ChangeTime(false, changeTime);
					continue;
				}
				case "INPUTSIZE":
					// Sets the input field's maximum length to the given value.
					this.inputTextField.characterLimit = int.Parse(bootys[1]);
					continue;
				// Unknown keywords are skipped without error.
				default:
					continue;
				}
			}
		}
	}
	/// <summary>
	/// Runs only when eventValue holds a non-zero first value. Most codes join a handler's two
	/// numbers, so 1131 calls EndEvent113_1 and 90069 calls EndEvent9006_9. Codes without a case
	/// call nothing.
	/// </summary>
	private void EndEvent()
	{
		if (this.eventValue.Count > 0 && this.eventValue[0] != 0)
		{
			switch (this.eventValue[0])
			{
			case 42:
				this.EndEvent4_2();
				break;
			case 111:
				this.EndEvent11_1();
				break;
			case 181:
				this.EndEvent18_1();
				break;
			case 1131:
				this.EndEvent113_1();
				break;
			case 1132:
				this.EndEvent113_2();
				break;
			case 1133:
				this.EndEvent113_3();
				break;
			case 1141:
				this.EndEvent114_1();
				break;
			case 1151:
				this.EndEvent115_1();
				break;
			case 1171:
				this.EndEvent117_1();
				break;
			case 1021:
				this.EndEvent102_1();
				break;
			case 1022:
				this.EndEvent102_2();
				break;
			case 1211:
				this.EndEvent121_1();
				break;
			case 1241:
				this.EndEvent124_1();
				break;
			case 1281:
				this.EndEvent128_1();
				break;
			case 2011:
				this.EndEvent201_1();
				break;
			case 2071:
				this.EndEvent207_1();
				break;
			case 2072:
				this.EndEvent207_2();
				break;
			case 2264:
				this.EndEvent226_4();
				break;
			case 2291:
				this.EndEvent229_1();
				break;
			case 2311:
				this.EndEvent231_1();
				break;
			case 2431:
				this.EndEvent243_1();
				break;
			case 2452:
				this.EndEvent245_2();
				break;
			case 2481:
				this.EndEvent248_1();
				break;
			case 2521:
				this.EndEvent252_1();
				break;
			case 2531:
				this.EndEvent253_1();
				break;
			case 2532:
				this.EndEvent253_2();
				break;
			case 1031:
				this.EndEvent103_1();
				break;
			case 1071:
				this.EndEvent107_1();
				break;
			case 1471:
				this.EndEvent147_1();
				break;
			case 1661:
				this.EndEvent166_1();
				break;
			case 1671:
				this.EndEvent167_1();
				break;
			case 1761:
				this.EndEvent176_1();
				break;
			case 1851:
				this.EndEvent185_1();
				break;
			case 1861:
				this.EndEvent186_1();
				break;
			case 1110:
				this.EndEvent111_1();
				break;
			case 10023:
				this.EndEvent1002_3();
				break;
			case 10451:
				this.EndEvent1045_1();
				break;
			case 10082:
				this.EndEvent1008_2();
				break;
			case 10083:
				this.EndEvent1008_3();
				break;
			case 10221:
				this.EndEvent1022_1();
				break;
			case 10231:
				this.EndEvent1023_1();
				break;
			case 10311:
				this.EndEvent1031_1();
				break;
			case 10321:
				this.EndEvent1032_1();
				break;
			case 10331:
				this.EndEvent1033_1();
				break;
			case 10411:
				this.EndEvent1041_1();
				break;
			case 10481:
				this.EndEvent1048_1();
				break;
			case 10851:
				this.EndEvent1085_1();
				break;
			case 11001:
				this.EndEvent1100_1();
				break;
			case 12281:
				this.EndEvent1228_1();
				break;
			case 12541:
				this.EndEvent1254_1();
				break;
			case 12621:
				this.EndEvent1262_1();
				break;
			case 12631:
				this.EndEvent1263_1();
				break;
			case 12651:
				this.EndEvent1265_1();
				break;
			case 10741:
				this.EndEvent1074_1();
				break;
			case 12761:
				this.EndEvent1276_1();
				break;
			case 12771:
				this.EndEvent1277_1();
				break;
			case 12801:
				this.EndEvent1280_1();
				break;
			case 12831:
				this.EndEvent1283_1();
				break;
			case 10661:
				this.EndEvent1066_1();
				break;
			case 12081:
				this.EndEvent1208_1();
				break;
			case 12241:
				this.EndEvent1224_1();
				break;
			case 13041:
				this.EndEvent1304_1();
				break;
			case 13101:
				this.EndEvent1310_1();
				break;
			case 13131:
				this.EndEvent1313_1();
				break;
			case 22011:
				this.EndEvent2201_1();
				break;
			case 50011:
				this.EndEvent5001_1();
				break;
			case 90011:
				this.EndEvent9001_1();
				break;
			case 90021:
				this.EndEvent9002_1();
				break;
			case 90024:
				this.EndEvent9002_4();
				break;
			case 90031:
				this.EndEvent9003_1();
				break;
			case 90041:
				this.EndEvent9004_1();
				break;
			case 90051:
				this.EndEvent9005_1();
				break;
			case 90061:
				this.EndEvent9006_1();
				break;
			case 90069:
				this.EndEvent9006_9();
				break;
			case 90071:
				this.EndEvent9007_1();
				break;
			case 90081:
				this.EndEvent9008_1();
				break;
			case 90131:
				this.EndEvent9013_1();
				break;
			case 90101:
				this.EndEvent9010_1();
				break;
			case 90138:
				this.EndEvent9013_8();
				break;
			case 91071:
				this.EndEvent9107_1();
				break;
			case 91201:
				this.EndEvent9120_1();
				break;
			case 92791:
				this.EndEvent9279_1();
				break;
			case 91231:
				this.EndEvent9123_1();
				break;
			case 91331:
				this.EndEvent9133_1();
				break;
			case 91381:
				this.EndEvent9138_1();
				break;
			case 91431:
				this.EndEvent9143_1();
				break;
			case 91581:
				this.EndEvent9158_1();
				break;
			case 91671:
				this.EndEvent9167_1();
				break;
			case 91691:
				this.EndEvent9169_1();
				break;
			case 91781:
				this.EndEvent9178_1();
				break;
			case 91811:
				this.EndEvent9181_1();
				break;
			case 91821:
				this.EndEvent9182_1();
				break;
			case 92601:
				this.EndEvent9260_1();
				break;
			case 92681:
				this.EndEvent9268_1();
				break;
			case 92691:
				this.EndEvent9269_1();
				break;
			case 92901:
				this.EndEvent9290_1();
				break;
			case 93181:
				this.EndEvent9318_1();
				break;
			case 93201:
				this.EndEvent9320_1();
				break;
			case 93311:
				this.EndEvent9331_1();
				break;
			case 93481:
				this.EndEvent9348_1();
				break;
			case 93511:
				this.EndEvent9351_1();
				break;
			case 94021:
				this.EndEvent9402_1();
				break;
			case 95041:
				this.EndEvent9504_1();
				break;
			case 95121:
				this.EndEvent9512_1();
				break;
			case 95471:
				this.EndEvent9547_1();
				break;
			case 95561:
				this.EndEvent9556_1();
				break;
			case 95731:
				this.EndEvent9573_1();
				break;
			case 130031:
				this.EndEvent13003_1();
				break;
			case 130071:
				this.EndEvent13007_1();
				break;
			case 130161:
				this.EndEvent13016_1();
				break;
			case 131081:
				this.EndEvent13108_1();
				break;
			case 131131:
				this.EndEvent13113_1();
				break;
			case 131141:
				this.EndEvent13114_1();
				break;
			case 132061:
				this.EndEvent13206_1();
				break;
			case 132071:
				this.EndEvent13207_1();
				break;
			case 132091:
				this.EndEvent13209_1();
				break;
			case 132131:
				this.EndEvent13213_1();
				break;
			case 132141:
				this.EndEvent13214_1();
				break;
			case 132221:
				this.EndEvent13222_1();
				break;
			case 133021:
				this.EndEvent13302_1();
				break;
			case 133081:
				this.EndEvent13308_1();
				break;
			case 134101:
				this.EndEvent13410_1();
				break;
			case 134141:
				this.EndEvent13414_1();
				break;
			case 134201:
				this.EndEvent13420_1();
				break;
			case 134221:
				this.EndEvent13422_1();
				break;
			case 134231:
				this.EndEvent13423_1();
				break;
			case 134241:
				this.EndEvent13424_1();
				break;
			case 134281:
				this.EndEvent13428_1();
				break;
			}
			// Cleared after the switch so handlers can still read their arguments, and for any
			// code, matched or not, so the same end action cannot run twice.
			this.eventValue = new List<int>();
		}
	}
	/// <summary>
	/// Queues event 13310 only when teachingOpening is non-zero; the study window is closed either
	/// way.
	/// </summary>
	private void EndEvent4_2()
	{
		if (DateFile.instance.teachingOpening != 0)
		{
			DateFile.instance.SetEvent(new int[]
			{
				0,
				-1,
				13310
			}, true, true);
		}
		StudyWindow.instance.CloseStudyWindow();
	}
	/// <summary>
	/// Requires a second eventValue entry. A value of 0 fills massageActors with the family and
	/// opens the actor menu, 1 calls SetNewMianActor, and 2 ends the game and returns to the start
	/// menu. Any other value does nothing.
	/// </summary>
	private void EndEvent11_1()
	{
		int index = this.eventValue[1];
		switch (index)
		{
		case 0:
			// The list is cleared first so actors from an earlier use are not kept.
			this.massageActors.Clear();
			{
				List<int> family = new List<int>(DateFile.instance.GetFamily(false, false));
				for (int i = 0; i < family.Count; i++)
				{
					this.massageActors.Add(family[i]);
				}
				ActorMenu.instance.ShowActorMenu(true);
			}
			break;
		case 1:
			DateFile.instance.SetNewMianActor(true);
			break;
		case 2:
			DateFile.instance.gameOver = true;
			DateFile.instance.setNewMianActor = false;
			DateFile.instance.BackToStartMenu(false);
			break;
		default:
			return;
		}
	}
	private void EndEvent18_1()
	{
		// The score window is shown for oldMianActorId, not the current main actor.
		ActorScore.instance.ShowActorScoreWindow(DateFile.instance.oldMianActorId);
	}
	/// <summary>
	/// If the event actor's field 47 is -1, the handler shows message 117. Otherwise it reads the
	/// actor id in field 8, and when that id is a key in enemyRandDate there is a 20 in 100 chance
	/// of message 127. Every other outcome starts battle 105.
	/// </summary>
	private void EndEvent113_1()
	{
		if (int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[1], 47, false)) == -1)
		{
			this.EndEventChangeMassageWindow(117);
		}
		else
		{
			int burialActorId = int.Parse(DateFile.instance.GetActorDate(this.mianEventDate[1], 8, false));
			if (DateFile.instance.enemyRandDate.ContainsKey(burialActorId) && UnityEngine.Random.Range(0, 100) < 20)
			{
				this.EndEventChangeMassageWindow(127);
			}
			else
			{
				this.MakeEventBattel(105, 0);
			}
		}
	}
	/// <summary>
	/// An enemyBorn value of 3 or more goes straight to message 115. Otherwise enemyBorn 0 sets the
	/// event actor's speed to 0, 1 halves it, and 2 leaves it unchanged.
	/// </summary>
	private void EndEvent113_2()
	{
		if (DateFile.instance.enemyBorn >= 3)
		{
			this.EndEventChangeMassageWindow(115);
		}
		else
		{
			int massageActorId = this.mianEventDate[1];
			int massageActorMoveSpeed = BattleVaule.instance.GetMoveSpeed(false, massageActorId, false, 0);
			int mainActorMoveSpeed = BattleVaule.instance.GetMoveSpeed(true, DateFile.instance.MianActorID(), false, 0);
			switch (DateFile.instance.enemyBorn)
			{
			case 0:
				massageActorMoveSpeed = 0;
				break;
			case 1:
				massageActorMoveSpeed = massageActorMoveSpeed * 50 / 100;
				break;
			}
			int mainResource = ActorMenu.instance.GetTeamResources(true)[6];
			int massageResource = ActorMenu.instance.GetActorResources(massageActorId)[6];
			// Any one of three tests passes: the event actor's speed is 0 or less; a roll under
			// main speed × 50 / event speed, where speeds 100 and 200 give 25 in 100; or a roll
			// under the gap between the team's and the event actor's resource 6.
			if (massageActorMoveSpeed <= 0 || UnityEngine.Random.Range(0, 100) < mainActorMoveSpeed * 50 / Mathf.Max(massageActorMoveSpeed, 1) || UnityEngine.Random.Range(0, 100) < mainResource - massageResource)
			{
				List<int> canMovePlaceId = new List<int>();
				List<int> moveNeighbors = new List<int>(DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0));
				for (int i = 0; i < moveNeighbors.Count; i++)
				{
					int placeId = moveNeighbors[i];
					// Only neighbours whose move cost is no more than the remaining dayTime count,
					// and one is enough for message 114.
					if (DateFile.instance.dayTime >= DateFile.instance.GetMapMoveNeed(DateFile.instance.mianPartId, placeId))
					{
						canMovePlaceId.Add(placeId);
					}
				}
				if (canMovePlaceId.Count > 0)
				{
					this.EndEventChangeMassageWindow(114);
					return;
				}
			}
			// Reached when every test fails or no neighbour is affordable.
			this.EndEventChangeMassageWindow(115);
		}
	}
}
