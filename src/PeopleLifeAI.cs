/*
 * Runs one turn for every non-player actor and then applies what they did. DoPeopleTrunChange
 * empties the shared queues and walks every place of every part. For each place it sets baseActors
 * and dieActors, then calls DoTrunAIChange for each actor allowed to act. DoTrunAIChange rolls for
 * one action after another. Some actions change DateFile, UIDate or ActorMenu at once; mood, fame,
 * gang changes, moves, player events, resource windfalls and losses and book grants are only
 * queued through the AI* helpers. After the walk the coroutine drains those queues in a fixed
 * order, and AICantMove and cantDoEventActor decide which queued moves and player events survive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PeopleLifeAI : MonoBehaviour
{
	/// <summary>
	/// Puts this component in the static instance field, which the rest of the program uses to
	/// reach it; if several copies wake, the last one wins.
	/// </summary>
	private void Awake()
	{
		PeopleLifeAI.instance = this;
	}

	/// <summary>
	/// The NPC turn, started by UIDate.DoChangeTrun. Every living actor (other than the player) at
	/// every place of every world runs DoTrunAIChange, with DoYearAIChange on the first turn of a
	/// year; the queued results are applied afterwards, in order: random resource wins and losses,
	/// book grants, mood, fame, sect changes, moves of actors not marked busy, one player event per
	/// event type, and the refresh of places that turned bad. The actors that ran are queued in
	/// UIDate.doEquipActors for the gong fa re-equip, the family and the people on places in
	/// UIDate.allActors for AgeChanage, maxXXValue is set to the highest rival value
	/// in tenths of ConstValue.maxXXValue, and UIDate.doAIChange is cleared at the end.
	/// </summary>
	public System.Collections.IEnumerator DoPeopleTrunChange()
	{
		// Every per-turn queue starts empty, so nothing queued last turn is applied again.
		// needHealingActor is not cleared here because DoTrunAIChange replaces it with a new
		// dictionary each time it uses it.
		this.aiTrunEvents.Clear();
		this.getRActorId.Clear();
		this.loseRActorId.Clear();
		this.getGongFaId.Clear();
		this.needUpdatePlace.Clear();
		this.disasters.Clear();
		this.actorMoodChange.Clear();
		this.actorFameChange.Clear();
		this.actorNeedMove.Clear();
		this.actorNeedChangeGong.Clear();
		this.actorNeedChangeGongLevel.Clear();
		this.eventDate.Clear();
		this.cantMoveActor.Clear();
		this.cantDoEventActor.Clear();
		// While the coroutine is between yields, other code reading this field sees 0 instead of
		// last turn's figure; the new value is written only after the walk.
		this.maxXXValue = 0;
		// UIDate gets a new dictionary each turn instead of a cleared one. It is filled only at
		// the very end, from doneActors in acting order.
		UIDate.instance.doEquipActors = new Dictionary<int, List<int>>();
		int mianActorId = DateFile.instance.MianActorID();
		// A fresh copy taken each turn. Membership in it changes DoTrunAIChange: family start
		// their return value at 0 and skip the gang gear, gong fa presets, income and travel
		// blocks. AIGetChildren and AILoseItem also test it.
		this.allFamily = new List<int>(DateFile.instance.GetFamily(true, true));
		// Built once, before any actor acts. Every request an actor makes to the player this turn
		// therefore chooses among the same item ids, even if an earlier actor already changed what
		// the player holds.
		Dictionary<int, List<int>> mianActorItem = this.GetMianActorItem(mianActorId);
		// Only when this is true does DoYearAIChange run, once for each actor that acts.
		bool newYear = DateFile.instance.dayTrun == DateFile.instance.GetMaxTrun();
		// Holds the actors in the order they acted. It keeps an actor met again at a later place
		// from acting twice, paces the frame yields and feeds the re-equip batches at the end.
		List<int> doneActors = new List<int>();
		// Highest value of life entry 501 among the actors that acted. Each value is clamped to
		// 0..ConstValue.maxXXValue before it is compared.
		int xxValue = 0;
		// Everyone AgeChanage ages this turn: the family (off the map), then the people on places.
		UIDate.instance.allActors.AddRange(this.allFamily);
		// A set, so an actor already aged as family, or listed at two places, is added to
		// UIDate.allActors only once; Add returns false for a repeat.
		HashSet<int> agingActors = new HashSet<int>(this.allFamily);
		// The dead keep their place (DateFile.RemoveActor) but HaveActor leaves them out, so the
		// dieActors of each place are gathered here.
		Dictionary<int, Dictionary<int, List<int>>> deadAtPlace = new Dictionary<int, Dictionary<int, List<int>>>();
		// Each life record is visited once. Key 11 holds the place as {partId, placeId}, and
		// records without it are skipped.
		foreach (KeyValuePair<int, Dictionary<int, List<int>>> life in DateFile.instance.actorLife)
		{
			// Only actors whose field 26 is above zero are gathered. The same test later keeps an
			// actor from acting.
			if (life.Value.ContainsKey(11) && int.Parse(DateFile.instance.GetActorDate(life.Key, 26, false)) > 0)
			{
				List<int> place = life.Value[11];
				// Both nested levels are created on first use, so a part or place only gets a list
				// when it has such an actor.
				if (!deadAtPlace.ContainsKey(place[0]))
				{
					deadAtPlace.Add(place[0], new Dictionary<int, List<int>>());
				}
				if (!deadAtPlace[place[0]].ContainsKey(place[1]))
				{
					deadAtPlace[place[0]].Add(place[1], new List<int>());
				}
				deadAtPlace[place[0]][place[1]].Add(life.Key);
			}
		}
		// Keys are copied into lists so the loops index a fixed snapshot; actions taken during the
		// walk cannot change the sequence being walked.
		List<int> worldIds = new List<int>(DateFile.instance.baseWorldDate.Keys);
		for (int i = 0; i < worldIds.Count; i++)
		{
			int worldId = worldIds[i];
			List<int> partIds = new List<int>(DateFile.instance.baseWorldDate[worldId].Keys);
			for (int j = 0; j < partIds.Count; j++)
			{
				int partId = partIds[j];
				// A part listed in baseWorldDate but missing from newWorldDate has no places to
				// walk and is skipped.
				if (!DateFile.instance.newWorldDate.ContainsKey(partId))
				{
					continue;
				}
				List<int> placeIds = new List<int>(DateFile.instance.newWorldDate[partId].Keys);
				for (int k = 0; k < placeIds.Count; k++)
				{
					int placeId = placeIds[k];
					// A place where HaveActor gives nobody is skipped, so the dead gathered for it
					// can be looted by no one this turn.
					List<int> actors = new List<int>(DateFile.instance.HaveActor(partId, placeId, true, true, true, false));
					if (actors.Count <= 0)
					{
						continue;
					}
					// baseActors is the shared "who else is here" list that DoTrunAIChange reads
					// for targets and helpers. It is the same list object as actors, so the player
					// added below appears in both.
					this.baseActors = actors;
					// The looting branches in DoTrunAIChange draw from this list. A place with no
					// gathered dead gets an empty list, so those branches see Count 0 and pass.
					this.dieActors = (deadAtPlace.ContainsKey(partId) && deadAtPlace[partId].ContainsKey(placeId)) ? deadAtPlace[partId][placeId] : new List<int>();
					for (int l = 0; l < actors.Count; l++)
					{
						// Only actors with field 8 equal to 1 are queued for AgeChanage, and the
						// set's Add keeps repeats out.
						if (int.Parse(DateFile.instance.GetActorDate(actors[l], 8, false)) == 1 && agingActors.Add(actors[l]))
						{
							UIDate.instance.allActors.Add(actors[l]);
						}
					}
					// HaveActor never lists the hero (he has no place record): he stands among the people
					// of the place where he is.
					if (partId == DateFile.instance.mianPartId && placeId == DateFile.instance.mianPlaceId)
					{
						this.baseActors.Add(mianActorId);
					}
					// The loop walks a copy, so its length is fixed before the first actor here
					// acts.
					List<int> placeActors = new List<int>(this.baseActors);
					for (int m = 0; m < placeActors.Count; m++)
					{
						int actorId = placeActors[m];
						// Each actor acts once a turn, even if an earlier place moved it here.
						if (actorId == mianActorId || doneActors.Contains(actorId) || int.Parse(DateFile.instance.GetActorDate(actorId, 8, false)) != 1 || int.Parse(DateFile.instance.GetActorDate(actorId, 26, false)) > 0)
						{
							continue;
						}
						// Marked before acting, so an actor that an earlier place moved here is
						// not run twice.
						doneActors.Add(actorId);
						if (newYear)
						{
							this.DoYearAIChange(actorId, partId, placeId);
						}
						this.DoTrunAIChange(actorId, partId, placeId, mianActorId, worldId, mianActorItem);
						// A negative life value counts as 0, and one above ConstValue.maxXXValue
						// counts as that limit, so xxValue stays within 0..ConstValue.maxXXValue.
						xxValue = Mathf.Max(xxValue, Mathf.Clamp(DateFile.instance.GetLifeDate(actorId, 501, 0), 0, ConstValue.maxXXValue));
						// After the 100th, 200th, ... actor the coroutine waits one frame, so a
						// turn with 350 acting actors spreads over three extra frames.
						if (doneActors.Count % 100 == 0)
						{
							yield return DateFile.instance.waitForFrame;
						}
					}
				}
			}
		}
		// Each entry is {actorId, resourceTyp, partId, placeId}, queued near the end of
		// DoTrunAIChange. Windfalls and losses run before the mood loop because GetRandResource
		// and LoseRandResource add their own mood changes to actorMoodChange.
		for (int i = 0; i < this.getRActorId.Count; i++)
		{
			int[] array = this.getRActorId[i];
			this.GetRandResource(array[0], array[1], array[2], array[3]);
		}
		for (int i = 0; i < this.loseRActorId.Count; i++)
		{
			int[] array = this.loseRActorId[i];
			this.LoseRandResource(array[0], array[1], array[2], array[3]);
		}
		// Runs before the mood and move loops because each granted book adds a mood change and an
		// AICantMove mark. show is false, so only books of level 7 or more raise a turn event.
		this.GetRandGongFaBook(this.getGongFaId, false);
		// One SetActorMood call per actor with the summed change: a -2 from a theft and a +5 from
		// a gift arrive as a single +3.
		foreach (KeyValuePair<int, int> mood in this.actorMoodChange)
		{
			DateFile.instance.SetActorMood(mood.Key, mood.Value, 100, false);
		}
		// Fame entries are applied one by one in the order they were queued; unlike mood they are
		// not summed.
		foreach (KeyValuePair<int, List<int[]>> fames in this.actorFameChange)
		{
			for (int i = 0; i < fames.Value.Count; i++)
			{
				// Each entry is {fameId, fameSize, otherActorId}, as AiFameChange stores it.
				DateFile.instance.SetActorFameList(fames.Key, fames.Value[i][0], fames.Value[i][1], fames.Value[i][2]);
			}
		}
		// Gang changes: {baseGangId, baseLevel, toGangId, toLevel} and {gangId, baseLevel, toLevel}.
		foreach (KeyValuePair<int, List<int[]>> gongs in this.actorNeedChangeGong)
		{
			for (int i = 0; i < gongs.Value.Count; i++)
			{
				int[] array = gongs.Value[i];
				// The actor leaves the old gang and level before AddGangDate places it in the new
				// one. Several entries for one actor are applied in the order they were queued.
				DateFile.instance.RemoveGangActor(array[0], array[1], gongs.Key);
				DateFile.instance.AddGangDate(array[2], array[3], gongs.Key, true);
			}
		}
		// At most one level change per actor, because AIChangeGongLevel overwrites an earlier
		// entry for the same actor.
		foreach (KeyValuePair<int, int[]> gongLevel in this.actorNeedChangeGongLevel)
		{
			DateFile.instance.RemoveGangActor(gongLevel.Value[0], gongLevel.Value[1], gongLevel.Key);
			DateFile.instance.AddGangDate(gongLevel.Value[0], gongLevel.Value[2], gongLevel.Key, true);
		}
		// Moves: {toPartId, toPlaceId, toActorId}; actors busy this turn stay where they are.
		foreach (KeyValuePair<int, int[]> move in this.actorNeedMove)
		{
			// An actor marked by AICantMove anywhere this turn keeps its place and its queued move
			// is dropped. This includes marks from the book grants just above.
			if (!this.cantMoveActor.Contains(move.Key))
			{
				DateFile.instance.MoveToPlace(move.Value[0], move.Value[1], move.Key, false);
			}
		}
		// For each event type, the entries of all actors not in cantDoEventActor are pooled. An
		// actor that queued two entries of a type is twice as likely to be chosen as one that
		// queued a single entry.
		foreach (KeyValuePair<int, Dictionary<int, List<int[]>>> events in this.eventDate)
		{
			List<int[]> canDoEvents = new List<int[]>();
			foreach (KeyValuePair<int, List<int[]>> actorEvents in events.Value)
			{
				if (!this.cantDoEventActor.Contains(actorEvents.Key))
				{
					canDoEvents.AddRange(actorEvents.Value);
				}
			}
			if (canDoEvents.Count > 0)
			{
				// At most one event per type reaches SetEvent per turn; a type whose actors were
				// all barred sets none.
				DateFile.instance.SetEvent(canDoEvents[UnityEngine.Random.Range(0, canDoEvents.Count)]);
			}
		}
		if (WorldMapSystem.instance != null)
		{
			// needUpdatePlace only ever receives places of the player's part. The refresh is
			// skipped entirely when WorldMapSystem has no instance.
			for (int i = 0; i < this.needUpdatePlace.Count; i++)
			{
				WorldMapSystem.instance.worldMapPlaces[this.needUpdatePlace[i]].Initialize(this.needUpdatePlace[i]);
			}
		}
		// Integer tenths: a highest value at half of ConstValue.maxXXValue gives 5, and anything
		// below a tenth of the limit gives 0.
		this.maxXXValue = xxValue * 10 / ConstValue.maxXXValue;
		// Re-equip batches of up to 100 actors, keyed 0, 1, 2 ... as UIDate walks them.
		for (int i = 0; i < doneActors.Count; i++)
		{
			// Example: 250 acting actors give keys 0, 1 and 2 holding 100, 100 and 50 actors. A
			// turn where nobody acted leaves the dictionary empty.
			if (i % 100 == 0)
			{
				UIDate.instance.doEquipActors.Add(i / 100, new List<int>());
			}
			UIDate.instance.doEquipActors[i / 100].Add(doneActors[i]);
		}
		// Cleared only after every queue has been applied and the batches are built.
		UIDate.instance.doAIChange = false;
	}

	/// <summary>
	/// The player's tradeable items (field 3 not 0) under the keys DoTrunAIChange asks for: kinds
	/// (field 5) 30, 34, 35 and 37 under their own number; 0 every item except kinds 35 and 37; 17
	/// gong fa books (kind 21 with field 31 = 17); and medicines (kind 31) under 11, 12, 39 and
	/// 61-66 when that field is negative, and under 13 when field 13 is positive.
	/// </summary>
	private Dictionary<int, List<int>> GetMianActorItem(int mianActorId)
	{
		Dictionary<int, List<int>> mianActorItem = new Dictionary<int, List<int>>();
		// Every key that DoTrunAIChange reads is created up front. A lookup such as
		// mianActorItem[61 + slot] then finds an empty list instead of failing when the player
		// holds no such item.
		int[] keys = new int[] { 0, 11, 12, 13, 17, 30, 34, 35, 37, 39, 61, 62, 63, 64, 65, 66 };
		for (int i = 0; i < keys.Length; i++)
		{
			mianActorItem.Add(keys[i], new List<int>());
		}
		List<int> items = new List<int>(DateFile.instance.actorItemsDate[mianActorId].Keys);
		for (int i = 0; i < items.Count; i++)
		{
			int itemId = items[i];
			// Ids of 0 or below and items whose field 3 is 0 are never offered.
			if (itemId <= 0 || int.Parse(DateFile.instance.GetItemDate(itemId, 3, true)) == 0)
			{
				continue;
			}
			// Field 5 picks the bucket. Kinds not named in the switch only become candidates under
			// key 0.
			int itemTyp = int.Parse(DateFile.instance.GetItemDate(itemId, 5, true));
			switch (itemTyp)
			{
			case 21:
				if (int.Parse(DateFile.instance.GetItemDate(itemId, 31, true)) == 17)
				{
					mianActorItem[17].Add(itemId);
				}
				break;
			// A medicine can sit under several keys at once. For example, one with field 11 below
			// 0 and field 13 above 0 is listed under both 11 and 13.
			case 31:
				if (int.Parse(DateFile.instance.GetItemDate(itemId, 11, true)) < 0)
				{
					mianActorItem[11].Add(itemId);
				}
				if (int.Parse(DateFile.instance.GetItemDate(itemId, 12, true)) < 0)
				{
					mianActorItem[12].Add(itemId);
				}
				if (int.Parse(DateFile.instance.GetItemDate(itemId, 13, true)) > 0)
				{
					mianActorItem[13].Add(itemId);
				}
				if (int.Parse(DateFile.instance.GetItemDate(itemId, 39, true)) < 0)
				{
					mianActorItem[39].Add(itemId);
				}
				// Fields 61 to 66 map straight to keys 61 to 66, which DoTrunAIChange reads as 61
				// plus a poison slot.
				for (int j = 0; j < 6; j++)
				{
					if (int.Parse(DateFile.instance.GetItemDate(itemId, 61 + j, true)) < 0)
					{
						mianActorItem[61 + j].Add(itemId);
					}
				}
				break;
			case 30:
			case 34:
			case 35:
			case 37:
				mianActorItem[itemTyp].Add(itemId);
				break;
			}
			// Kinds 35 and 37 are kept out of key 0. DoTrunAIChange adds them to a request
			// separately, and only when the actor's gang fields 7 and 15 allow them.
			if (itemTyp != 35 && itemTyp != 37)
			{
				mianActorItem[0].Add(itemId);
			}
		}
		return mianActorItem;
	}

	/// <summary>
	/// Plays one actor's turn at partId/placeId. Actors with field 6 equal to 1 follow a short
	/// hostile routine. All others go through a long chain of rolls: item self-care, gang gear,
	/// robbing, gifts, gong fa, relations, children, income and travel. Effects on others are
	/// mostly queued. Flag locals limit several chains to one action, and AICantMove marks everyone
	/// taking part. The method needs baseActors, dieActors and allFamily set by DoPeopleTrunChange,
	/// and returns a number built from 100 - actorResources[6].
	/// </summary>
	private int DoTrunAIChange(int actorId, int partId, int placeId, int mianActorId, int worldId, Dictionary<int, List<int>> mianActorItem)
	{
		// Indexes 0 to 6 of this array are added to or subtracted from percentage rolls throughout
		// the method. Index 1 feeds theft and item use, index 3 confronting and pursuit, index 5
		// mishap and enmity scores, and index 6 windfalls and losses.
		int[] actorResources = ActorMenu.instance.GetActorResources(actorId);
		// The return value starts at 100 - actorResources[6]. It drops by one per distinct tie or
		// enemy counted, by 20 outside gangs whose field 2 is 1, and by 50 per child conceived.
		// Family and field-6 actors reset it to 0.
		int num = 100 - actorResources[6];
		List<int> list = new List<int>(DateFile.instance.actorItemsDate[actorId].Keys);
		List<int> list2 = new List<int>();
		// Ties are always gathered when field 6 is 0 or below, but otherwise only on a 35% roll.
		// On the other turns list5 below excludes nobody, so even the actor's own ties can become
		// targets.
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) <= 0 || UnityEngine.Random.Range(0, 100) < 35)
		{
			// Social keys 301 to 312. An actor tied in several ways is added and counted once.
			for (int i = 0; i < 12; i++)
			{
				if (DateFile.instance.HaveLifeDate(actorId, 301 + i))
				{
					List<int> list3 = new List<int>(DateFile.instance.GetActorSocial(actorId, 301 + i, false, false));
					for (int j = 0; j < list3.Count; j++)
					{
						if (!list2.Contains(list3[j]))
						{
							list2.Add(list3[j]);
							num--;
						}
					}
				}
			}
		}
		// Actors with field 6 equal to 1 heal heavily, then make at most one hostile move against
		// non-ties here. When they are alone they loot, wander or drain the place instead.
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 6, false)) == 1)
		{
			// These actors return 0 whatever was subtracted above.
			num = 0;
			// Power 1000 is ten times the healing at a gang home. Each injury loses 3000 to 9000
			// points, and mianQi drops by 4000 to 12000, floored at 0.
			this.AIHealing(actorId, 1000, true, true, true);
			List<int> list4 = new List<int>();
			// Tradeable kind-30 items the actor carries; one of them may be used on a target
			// below.
			for (int k = 0; k < list.Count; k++)
			{
				int num2 = list[k];
				if (num2 > 0 && int.Parse(DateFile.instance.GetItemDate(num2, 3, true)) != 0 && int.Parse(DateFile.instance.GetItemDate(num2, 5, true)) == 30)
				{
					list4.Add(num2);
				}
			}
			List<int> list5 = new List<int>();
			// The targets are the other people here minus this turn's ties. The player counts when
			// he stands here, because DoPeopleTrunChange added him to baseActors.
			for (int l = 0; l < this.baseActors.Count; l++)
			{
				int num3 = this.baseActors[l];
				if (num3 != actorId && !list2.Contains(num3))
				{
					list5.Add(num3);
				}
			}
			// Inside the player's part but not at his place, the actor heads for the player
			// instead of acting, and the method returns at once.
			if (partId == DateFile.instance.mianPartId && placeId != DateFile.instance.mianPlaceId)
			{
				// From an adjacent place (radius 0) the player's place is approached exactly. From
				// farther away there is a 50% chance the target is swapped for a random neighbour
				// of the player's place.
				if (DateFile.instance.GetWorldMapNeighbor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0).Contains(placeId))
				{
					this.AIMoveToActor(actorId, partId, placeId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 0, 0, 0);
				}
				else
				{
					this.AIMoveToActor(actorId, partId, placeId, DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, 50, 0, 0);
				}
				return num;
			}
			// flag is set by any of the three hostile acts and triggers the part alert after the
			// branch.
			bool flag = false;
			if (list5.Count > 0)
			{
				// Half the time, given a kind-30 item, it is used on a random target. Otherwise
				// robbing is tried on 35%, and fighting on 50% of the rest.
				if (list4.Count > 0 && UnityEngine.Random.Range(0, 100) < 50)
				{
					int num5 = list5[UnityEngine.Random.Range(0, list5.Count)];
					int num6 = list4[UnityEngine.Random.Range(0, list4.Count)];
					// Success chance is (field 510 - 30) * 150 / 100 + actorResources[1]. For
					// example, field 510 of 60 and index 1 of 5 give 45 + 5 = 50%.
					if (UnityEngine.Random.Range(0, 100) < (int.Parse(DateFile.instance.GetActorDate(actorId, 510, true)) - 30) * 150 / 100 + actorResources[1])
					{
						// Only a player target raises a turn event; messages and mood changes go
						// to any target.
						if (num5 == mianActorId)
						{
							this.aiTrunEvents.Add(new int[]
							{
								219,
								partId,
								placeId,
								actorId,
								int.Parse(DateFile.instance.GetItemDate(num6, 999, true))
							});
						}
						this.AISetMassage(6, actorId, partId, placeId, new int[]
						{
							int.Parse(DateFile.instance.GetItemDate(num6, 999, true)),
							0
						}, num5, true);
						// The target's mood falls by the item's field 103; on failure below it
						// falls by half that.
						this.AiMoodChange(num5, -int.Parse(DateFile.instance.GetItemDate(num6, 103, true)));
						// The item is spent only on success; a failed attempt costs the actor
						// nothing but fame 105.
						DateFile.instance.AIUseItem(false, actorId, num5, num6, 0, true, true, 1);
					}
					else
					{
						if (num5 == mianActorId)
						{
							this.aiTrunEvents.Add(new int[]
							{
								220,
								partId,
								placeId,
								actorId
							});
						}
						this.AISetMassage(7, actorId, partId, placeId, new int[]
						{
							int.Parse(DateFile.instance.GetItemDate(num6, 999, true)),
							0
						}, num5, true);
						this.AiMoodChange(num5, -(int.Parse(DateFile.instance.GetItemDate(num6, 103, true)) / 2));
						this.AiFameChange(actorId, 105, 1, 0);
					}
					// Both sides are kept where they are this turn whatever the outcome.
					this.AICantMove(actorId);
					this.AICantMove(num5);
					flag = true;
				}
				else if (UnityEngine.Random.Range(0, 100) < 35)
				{
					// Robbing: equal odds of going for resources or for an item of one random
					// target.
					int num7 = list5[UnityEngine.Random.Range(0, list5.Count)];
					if (UnityEngine.Random.Range(0, 100) < 50)
					{
						// Resource type 0 to 6, sized by ResourceSize at 30% to 50% of the
						// target's holding.
						int num8 = UnityEngine.Random.Range(0, 7);
						int num9 = this.ResourceSize(num7, num8, 30, 50);
						// The player is only robbed of resources when at least 250 would be taken;
						// any other target is robbed of any amount.
						if (num7 != mianActorId || num9 >= 250)
						{
							// Against the player, 50% becomes a type-0 player event carrying the
							// resource type and amount instead of an outright theft.
							if (num7 == mianActorId && UnityEngine.Random.Range(0, 100) < 50)
							{
								this.AISetEvent(0, new int[]
								{
									0,
									actorId,
									205,
									actorId,
									num8,
									num9
								});
							}
							else if (UnityEngine.Random.Range(0, 100) < 50)
							{
								// Success moves the resource at once through
								// ChangeTwoActorResource; only the target's mood change waits for
								// the end of the turn.
								if (num7 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										207,
										partId,
										placeId,
										actorId,
										num8
									});
								}
								this.AISetMassage(10, actorId, partId, placeId, new int[]
								{
									0,
									num8
								}, num7, true);
								this.AiMoodChange(num7, -2);
								UIDate.instance.ChangeTwoActorResource(num7, actorId, num8, num9, true);
							}
							else
							{
								// Failure leaves everything in place and only costs the target 1
								// mood.
								if (num7 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										214,
										partId,
										placeId,
										actorId
									});
								}
								this.AISetMassage(11, actorId, partId, placeId, new int[]
								{
									0,
									num8
								}, num7, true);
								this.AiMoodChange(num7, -1);
							}
							// Fame 103 and the no-move marks apply whether the theft succeeded,
							// failed or became a player event.
							this.AiFameChange(actorId, 103, 1, 0);
							this.AICantMove(actorId);
							this.AICantMove(num7);
							flag = true;
						}
					}
					else
					{
						// Item theft picks among the target's tradeable items (field 3 not 0). If
						// there are none nothing happens and flag stays false.
						List<int> list6 = new List<int>();
						List<int> list7 = new List<int>(DateFile.instance.actorItemsDate[num7].Keys);
						for (int m = 0; m < list7.Count; m++)
						{
							int num10 = list7[m];
							if (num10 > 0 && int.Parse(DateFile.instance.GetItemDate(num10, 3, true)) != 0)
							{
								list6.Add(num10);
							}
						}
						if (list6.Count > 0)
						{
							int num11 = list6[UnityEngine.Random.Range(0, list6.Count)];
							// Against the player, 75% becomes a type-0 event carrying the item id.
							if (num7 == mianActorId && UnityEngine.Random.Range(0, 100) < 75)
							{
								this.AISetEvent(0, new int[]
								{
									0,
									actorId,
									202,
									actorId,
									num11
								});
							}
							else if (int.Parse(DateFile.instance.GetItemDate(num11, 6, true)) == 1 || UnityEngine.Random.Range(0, 100) < 50)
							{
								// Items with field 6 equal to 1 are always taken. Others are taken
								// on 50%; otherwise the target's copy is hit by ChangeItemHp(-1).
								if (num7 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										206,
										partId,
										placeId,
										actorId,
										int.Parse(DateFile.instance.GetItemDate(num11, 999, true))
									});
								}
								this.AISetMassage(14, actorId, partId, placeId, new int[]
								{
									0,
									int.Parse(DateFile.instance.GetItemDate(num11, 999, true))
								}, num7, true);
								this.AiMoodChange(num7, -int.Parse(DateFile.instance.GetItemDate(num11, 103, true)));
								DateFile.instance.ChangeTwoActorItem(num7, actorId, num11, 1, -1);
							}
							else
							{
								if (num7 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										208,
										partId,
										placeId,
										actorId,
										int.Parse(DateFile.instance.GetItemDate(num11, 999, true))
									});
								}
								this.AISetMassage(15, actorId, partId, placeId, new int[]
								{
									0,
									int.Parse(DateFile.instance.GetItemDate(num11, 999, true))
								}, num7, true);
								this.AiMoodChange(num7, -int.Parse(DateFile.instance.GetItemDate(num11, 103, true)) / 2);
								DateFile.instance.ChangeItemHp(num7, num11, -1, 0, true);
							}
							// As with resources, fame and the no-move marks follow any of the
							// three item outcomes.
							this.AiFameChange(actorId, 103, 1, 0);
							this.AICantMove(actorId);
							this.AICantMove(num7);
							flag = true;
						}
					}
				}
				else if (UnityEngine.Random.Range(0, 100) < 50)
				{
					int num12;
					// Fighting: the player, if he is among the targets, is picked 75% of the time.
					if (list5.Contains(mianActorId) && UnityEngine.Random.Range(0, 100) < 75)
					{
						num12 = mianActorId;
					}
					else
					{
						num12 = list5[UnityEngine.Random.Range(0, list5.Count)];
					}
					if (num12 == mianActorId)
					{
						// Fights with the player are only queued in UIDate.trunChangeBattleEnemys
						// under battle id 101; they are not resolved here.
						this.AIBattleToPlayer(actorId, 101);
					}
					else
					{
						// Between actors, the attacker fights alone at power 5. The defender is
						// joined by every other non-tie here whose field 11 is above 14, and that
						// side fights at power 1.
						List<int> list8 = new List<int>();
						list8.Add(actorId);
						List<int> list9 = new List<int>();
						list9.Add(num12);
						for (int n = 0; n < list5.Count; n++)
						{
							int num13 = list5[n];
							if (int.Parse(DateFile.instance.GetActorDate(num13, 11, false)) <= 14)
							{
								continue;
							}
							if (!list9.Contains(num13))
							{
								list9.Add(num13);
							}
						}
						this.DoAIBattle(actorId, num12, partId, placeId, list8, list9, 5, 1);
					}
					// Fame 106 is recorded for the attacker whoever the target was.
					this.AiFameChange(actorId, 106, 1, 0);
					this.AICantMove(actorId);
					this.AICantMove(num12);
					flag = true;
				}
			}
			else
			{
				// With nobody to target, the dead here may be looted at 35 + actorResources[2]
				// percent.
				if (this.dieActors.Count > 0 && UnityEngine.Random.Range(0, 100) < 35 + actorResources[2])
				{
					int num14 = this.dieActors[UnityEngine.Random.Range(0, this.dieActors.Count)];
					// Half the time one resource type 0 to 6 is taken from the dead actor, sized
					// at 20% to 30% by ResourceSize. Otherwise one random item is taken, if the
					// dead actor has any.
					if (UnityEngine.Random.Range(0, 100) < 50)
					{
						int num15 = UnityEngine.Random.Range(0, 7);
						this.AISetMassage(9, actorId, partId, placeId, new int[]
						{
							0,
							num15
						}, num14, true);
						this.AiFameChange(actorId, 104, 1, 0);
						// Resources move at once. Only the looter is kept from moving.
						UIDate.instance.ChangeTwoActorResource(num14, actorId, num15, this.ResourceSize(num14, num15, 20, 30), true);
						this.AICantMove(actorId);
					}
					else if (DateFile.instance.actorItemsDate[num14].Count > 0)
					{
						List<int> list10 = new List<int>(DateFile.instance.actorItemsDate[num14].Keys);
						int num16 = list10[UnityEngine.Random.Range(0, list10.Count)];
						this.AISetMassage(13, actorId, partId, placeId, new int[]
						{
							0,
							int.Parse(DateFile.instance.GetItemDate(num16, 999, true))
						}, num14, true);
						this.AiFameChange(actorId, 104, 1, 0);
						DateFile.instance.ChangeTwoActorItem(num14, actorId, num16, 1, -1);
						this.AICantMove(actorId);
					}
				}
				else if (UnityEngine.Random.Range(0, 100) < 50)
				{
					// Same part, so the neighbour radius is 0, and randToPlace 100 picks a
					// neighbour every time. If the pick is the current place, AIMoveToActor queues
					// nothing.
					this.AIMoveToActor(actorId, partId, placeId, partId, placeId, 100, 0, 0);
				}
				else
				{
					// A place of the player's part that is already queued for refresh this turn is
					// not drained again.
					if (partId == DateFile.instance.mianPartId && this.needUpdatePlace.Contains(placeId))
					{
						return num;
					}
					// Draining lowers one of the first eight place resources that is above zero,
					// through ChangePlaceResource(-100). Places already marked bad are left alone.
					if (!DateFile.instance.PlaceIsBad(partId, placeId))
					{
						List<int> list11 = new List<int>();
						int[] placeResource = DateFile.instance.GetPlaceResource(partId, placeId);
						for (int num17 = 0; num17 < 8; num17++)
						{
							if (placeResource[num17] > 0)
							{
								list11.Add(num17);
							}
						}
						if (list11.Count > 0)
						{
							UIDate.instance.ChangePlaceResource(false, -100, partId, placeId, list11[UnityEngine.Random.Range(0, list11.Count)], false);
							// Sum of map fields 1 to 5, compared below with the current first five
							// resources.
							int num18 = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 1)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 2)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 3)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 4)) + int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 5));
							if (num18 > 0)
							{
								int[] placeResource2 = DateFile.instance.GetPlaceResource(partId, placeId);
								// When what is left is 50% or less of that sum, the place is
								// marked bad. For example, a sum of 400 with 180 left gives 45 and
								// marks it; 201 left gives 50 after integer division and still
								// marks it.
								if ((placeResource2[0] + placeResource2[1] + placeResource2[2] + placeResource2[3] + placeResource2[4]) * 100 / num18 <= 50 && DateFile.instance.SetPlaceBad(true, partId, placeId))
								{
									// Only places in the player's part are queued for the map
									// refresh, and only when SetPlaceBad reports a change.
									if (partId == DateFile.instance.mianPartId)
									{
										this.needUpdatePlace.Add(placeId);
									}
								}
							}
							this.AICantMove(actorId);
						}
					}
				}
			}
			if (flag)
			{
				// After a hostile act the part is alerted once: it joins xxPartIds and raises
				// event 248 the first time only.
				if (!DateFile.instance.xxPartIds.Contains(partId))
				{
					DateFile.instance.xxPartIds.Add(partId);
					this.aiTrunEvents.Add(new int[]
					{
						248,
						partId,
						placeId
					});
				}
				// The danger value is 5 * (10 - |field 20|); field 20 of -3 gives 35, and 0 gives
				// 50.
				int num19 = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)));
				DateFile.instance.SetPartDangerValue(worldId, partId, num19 * 5);
			}
		}
		else
		{
			// Field 11 serves as the ageDate index below and is compared with 14 and other limits
			// throughout to include or exclude people.
			int num20 = int.Parse(DateFile.instance.GetActorDate(actorId, 11, false));
			int goodness = DateFile.instance.GetActorGoodness(actorId);
			int num21;
			// Resource type for this turn's robbing, gifts, shopping and income. 5 comes up 25% +
			// 75% / 6 = 37.5% of the time, and each of 0 to 4 comes up 12.5%.
			if (UnityEngine.Random.Range(0, 100) < 25)
			{
				num21 = 5;
			}
			else
			{
				num21 = UnityEngine.Random.Range(0, 6);
			}
			// Field 993 is compared with other actors' field 993 to decide whether the player can
			// be confronted, or a pursuit is worth starting.
			int num22 = int.Parse(DateFile.instance.GetActorDate(actorId, 993, false));
			// flag2 means field 11 is above 14, flag3 that the actor is family, and flag4 that the
			// player stands at this place.
			bool flag2 = num20 > 14;
			bool flag3 = this.allFamily.Contains(actorId);
			bool flag4 = this.baseActors.Contains(mianActorId);
			int[] actorResource = ActorMenu.instance.ActorResource(actorId);
			// Gang id from field 19. num24 is gang field 2, and num27/num28 are the gang's part
			// and place, which serve as the actor's home for healing and travel.
			int num23 = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
			int num24 = int.Parse(DateFile.instance.GetGangDate(num23, 2));
			// Field 20 and its absolute value num26 pick the gangValueId row and scale several
			// amounts below.
			int num25 = int.Parse(DateFile.instance.GetActorDate(actorId, 20, false));
			int num26 = Mathf.Abs(num25);
			int gangValueId = DateFile.instance.GetGangValueId(num23, num25);
			int num27 = int.Parse(DateFile.instance.GetGangDate(num23, 3));
			int num28 = int.Parse(DateFile.instance.GetGangDate(num23, 4));
			int num29 = int.Parse(DateFile.instance.GetActorDate(actorId, 4, false));
			// Preset 712 of the gang row (num30) is the base for gifts, the resource-5 refill and
			// income.
			int num30 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][712]);
			// Family start their return value from 0; members of gangs whose field 2 is not 1 lose
			// 20 more.
			if (flag3)
			{
				num = 0;
			}
			if (num24 != 1)
			{
				num -= 20;
			}
			List<int> list12 = new List<int>();
			// Life keys 401 and 402 give list12; each distinct id lowers the return value by one.
			for (int num31 = 0; num31 < 2; num31++)
			{
				if (DateFile.instance.HaveLifeDate(actorId, 401 + num31))
				{
					List<int> list13 = new List<int>(DateFile.instance.GetActorSocial(actorId, 401 + num31, false, false));
					for (int num32 = 0; num32 < list13.Count; num32++)
					{
						if (!list12.Contains(list13[num32]))
						{
							list12.Add(list13[num32]);
							num--;
						}
					}
				}
			}
			List<int> list14 = new List<int>();
			List<int> list15 = new List<int>();
			List<int> list16 = new List<int>();
			List<int> list17 = new List<int>();
			// Splits the others here into list14 (everyone), list15 (ties from list2), list16
			// (those in 401/402) and list17 (people in neither). Someone in both list15 and list16
			// is kept out of list17.
			for (int num33 = 0; num33 < this.baseActors.Count; num33++)
			{
				int num34 = this.baseActors[num33];
				if (num34 != actorId)
				{
					list14.Add(num34);
					bool flag5 = false;
					bool flag6 = false;
					if (!list15.Contains(num34) && list2.Contains(num34))
					{
						flag5 = true;
						list15.Add(num34);
					}
					if (!list16.Contains(num34) && list12.Contains(num34))
					{
						flag6 = true;
						list16.Add(num34);
					}
					if (!list17.Contains(num34) && !flag5 && !flag6)
					{
						list17.Add(num34);
					}
				}
			}
			// Before anything else, the actor sheds items if over capacity. The 10 caps how many
			// items this one call can drop.
			this.AILoseItem(actorId, partId, placeId, 10);
			// Item field 999 values grouped by slot. Key 0 holds items whose field 4 is not 4;
			// keys 1, 2 and 4 sort the rest by field 1 (1; 2 or 3; 4). The gear checks later
			// compare against these values, not against item ids.
			Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>
			{
				{
					0,
					new List<int>()
				},
				{
					1,
					new List<int>()
				},
				{
					2,
					new List<int>()
				},
				{
					4,
					new List<int>()
				}
			};
			// Per-turn lists: list18 books worth reading, list19 and list20 medicines for the two
			// injury groups, list21 medicines with field 13 above 0, list22 kinds 34 and 35,
			// list23 kind 30, list24 medicines with field 39 below 0, list25 items to repair.
			List<int> list18 = new List<int>();
			List<int> list19 = new List<int>();
			List<int> list20 = new List<int>();
			List<int> list21 = new List<int>();
			List<int> list22 = new List<int>();
			List<int> list23 = new List<int>();
			List<int> list24 = new List<int>();
			// Medicines per poison slot 0 to 5, created on first use, so a slot with none has no
			// key.
			Dictionary<int, List<int>> dictionary2 = new Dictionary<int, List<int>>();
			List<int> list25 = new List<int>();
			// Equipped slots 301 to 311 are checked for repair: field 49 not 0 and field 901 under
			// 60% of field 902. With 902 at 50 the bar is 30, so 29 qualifies and 30 does not.
			for (int num35 = 0; num35 < 11; num35++)
			{
				int num36 = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + num35, false));
				if (num36 > 0 && int.Parse(DateFile.instance.GetItemDate(num36, 49, true)) != 0 && int.Parse(DateFile.instance.GetItemDate(num36, 901, true)) < int.Parse(DateFile.instance.GetItemDate(num36, 902, true)) * 60 / 100)
				{
					list25.Add(num36);
				}
			}
			// Carried items fill the lists. Repair and slot grouping take every item, but
			// medicines and kinds 30, 34 and 35 count only when tradeable (field 3 not 0).
			for (int num37 = 0; num37 < list.Count; num37++)
			{
				int num38 = list[num37];
				if (num38 > 0)
				{
					if (int.Parse(DateFile.instance.GetItemDate(num38, 49, true)) != 0 && int.Parse(DateFile.instance.GetItemDate(num38, 901, true)) < int.Parse(DateFile.instance.GetItemDate(num38, 902, true)) * 60 / 100)
					{
						list25.Add(num38);
					}
					int num39 = int.Parse(DateFile.instance.GetItemDate(num38, 4, true));
					if (num39 != 4)
					{
						dictionary[0].Add(int.Parse(DateFile.instance.GetItemDate(num38, 999, true)));
					}
					else
					{
						switch (int.Parse(DateFile.instance.GetItemDate(num38, 1, true)))
						{
						case 1:
							dictionary[1].Add(int.Parse(DateFile.instance.GetItemDate(num38, 999, true)));
							break;
						case 2:
							dictionary[2].Add(int.Parse(DateFile.instance.GetItemDate(num38, 999, true)));
							break;
						case 3:
							dictionary[2].Add(int.Parse(DateFile.instance.GetItemDate(num38, 999, true)));
							break;
						case 4:
							dictionary[4].Add(int.Parse(DateFile.instance.GetItemDate(num38, 999, true)));
							break;
						}
					}
					if (int.Parse(DateFile.instance.GetItemDate(num38, 3, true)) != 0)
					{
						switch (int.Parse(DateFile.instance.GetItemDate(num38, 5, true)))
						{
						// A book with field 31 equal to 17 is worth reading when the gong fa in
						// field 32 is unknown, or when its GetGongFaFLevel is below the number of
						// 1s in field 33. For example, 1|0|1|1 counts 3.
						case 21:
							if (int.Parse(DateFile.instance.GetItemDate(num38, 31, true)) == 17)
							{
								int num40 = int.Parse(DateFile.instance.GetItemDate(num38, 32, true));
								string[] array = DateFile.instance.GetItemDate(num38, 33, true).Split(new char[]
								{
									'|'
								});
								int num41 = 0;
								for (int num42 = 0; num42 < array.Length; num42++)
								{
									if (int.Parse(array[num42]) == 1)
									{
										num41++;
									}
								}
								if (!list18.Contains(num38))
								{
									if (!DateFile.instance.actorGongFas[actorId].ContainsKey(num40) || DateFile.instance.GetGongFaFLevel(actorId, num40, false) < num41)
									{
										list18.Add(num38);
									}
								}
							}
							break;
						case 31:
							if (int.Parse(DateFile.instance.GetItemDate(num38, 11, true)) < 0)
							{
								list19.Add(num38);
							}
							if (int.Parse(DateFile.instance.GetItemDate(num38, 12, true)) < 0)
							{
								list20.Add(num38);
							}
							if (int.Parse(DateFile.instance.GetItemDate(num38, 13, true)) > 0)
							{
								list21.Add(num38);
							}
							if (int.Parse(DateFile.instance.GetItemDate(num38, 39, true)) < 0)
							{
								list24.Add(num38);
							}
							for (int num43 = 0; num43 < 6; num43++)
							{
								if (int.Parse(DateFile.instance.GetItemDate(num38, 61 + num43, true)) < 0)
								{
									if (dictionary2.ContainsKey(num43))
									{
										dictionary2[num43].Add(num38);
									}
									else
									{
										dictionary2.Add(num43, new List<int>
										{
											num38
										});
									}
								}
							}
							break;
						case 34:
							list22.Add(num38);
							break;
						// Kind 35 is only usable when the gang's field 7 is not 1.
						case 35:
							if (int.Parse(DateFile.instance.GetGangDate(num23, 7)) != 1)
							{
								list22.Add(num38);
							}
							break;
						case 30:
							list23.Add(num38);
							break;
						}
					}
				}
			}
			// flag7 allows the random mishap later. Standing at the xx enemy's place or at the
			// gang home turns it off.
			bool flag7 = true;
			// An actor standing where the xx enemy is takes a level-3 injury at power 300, or 300
			// to 600 poison, and loses 3 mood.
			if (DateFile.instance.xxComeTyp > 0 && partId == DateFile.instance.xxEnemyAtPlace[0] && placeId == DateFile.instance.xxEnemyAtPlace[1])
			{
				flag7 = false;
				switch (UnityEngine.Random.Range(0, 3))
				{
				case 0:
					this.MakeAIInjury(actorId, 0, 3, 300);
					break;
				case 1:
					this.MakeAIInjury(actorId, 10, 3, 300);
					break;
				case 2:
					ActorMenu.instance.ChangePoison(actorId, UnityEngine.Random.Range(0, 6), UnityEngine.Random.Range(300, 601));
					break;
				}
				this.AiMoodChange(actorId, -3);
			}
			// At its own gang home (not gang 16, not family) the actor heals at power 100.
			if (num23 != 16 && !flag3 && partId == num27 && placeId == num28)
			{
				flag7 = false;
				this.AIHealing(actorId, 100, true, true, true);
			}
			// flag8 stays true until a self-care or item action happens. Most later blocks test
			// it, so usually only one such action runs per turn.
			bool flag8 = true;
			if ((list.Count > 0))
			{
				// (field - 30) * 150 / 100 turns a field into a percent: 50 gives 30, 30 gives 0
				// and 20 gives -15.
				int num44 = (int.Parse(DateFile.instance.GetActorDate(actorId, 510, true)) - 30) * 150 / 100;
				int num45 = (int.Parse(DateFile.instance.GetActorDate(actorId, 509, true)) - 30) * 150 / 100;
				// With field 4 at 40 or less, a kind-34/35 item is used on itself with a count of
				// 1 to 3. Without one, and if the goodness row's column 23 roll passes, the player
				// is asked for one when he is here.
				if (num29 <= 40)
				{
					if (list22.Count > 0)
					{
						DateFile.instance.AIUseItem(true, actorId, actorId, list22[UnityEngine.Random.Range(0, list22.Count)], 0, true, true, UnityEngine.Random.Range(1, 4));
					}
					else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]))
					{
						if (flag4)
						{
							List<int> list26 = new List<int>();
							if (mianActorItem[34].Count > 0)
							{
								for (int num46 = 0; num46 < mianActorItem[34].Count; num46++)
								{
									list26.Add(mianActorItem[34][num46]);
								}
							}
							// The player's kind-35 and kind-37 items are only asked for if the
							// gang's fields 7 and 15 respectively are not 1.
							if (int.Parse(DateFile.instance.GetGangDate(num23, 7)) != 1 && mianActorItem[35].Count > 0)
							{
								for (int num47 = 0; num47 < mianActorItem[35].Count; num47++)
								{
									list26.Add(mianActorItem[35][num47]);
								}
							}
							if (int.Parse(DateFile.instance.GetGangDate(num23, 15)) != 1 && mianActorItem[37].Count > 0)
							{
								for (int num48 = 0; num48 < mianActorItem[37].Count; num48++)
								{
									list26.Add(mianActorItem[37][num48]);
								}
							}
							if (list26.Count > 0)
							{
								// Queued as event type 1 with the chosen item; at most one type-1
								// event from all actors is set this turn.
								this.AISetEvent(1, new int[]
								{
									0,
									actorId,
									207,
									actorId,
									list26[UnityEngine.Random.Range(0, list26.Count)]
								});
								this.AICantMove(actorId);
							}
						}
					}
				}
				// Below 80% of MaxHealth a field-13 medicine is used; a MaxHealth of 250 puts the
				// bar at 200.
				if (ActorMenu.instance.Health(actorId) < ActorMenu.instance.MaxHealth(actorId) * 80 / 100)
				{
					if (list21.Count > 0)
					{
						int num49 = list21[UnityEngine.Random.Range(0, list21.Count)];
						// Removed from the local list so the treatment of others below cannot pick
						// the same item again.
						list21.Remove(num49);
						DateFile.instance.AIUseItem(true, actorId, actorId, num49, 0, true, true, 1);
						flag8 = false;
					}
					else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]) && flag4)
					{
						List<int> list27 = new List<int>();
						if (mianActorItem[13].Count > 0)
						{
							for (int num50 = 0; num50 < mianActorItem[13].Count; num50++)
							{
								list27.Add(mianActorItem[13][num50]);
							}
						}
						if (list27.Count > 0)
						{
							this.AISetEvent(10, new int[]
							{
								0,
								actorId,
								208,
								actorId,
								list27[UnityEngine.Random.Range(0, list27.Count)]
							});
							this.AICantMove(actorId);
						}
					}
				}
				// mianQi of 2000 or more calls for a field-39 medicine, unless something was
				// already used.
				if (flag8 && DateFile.instance.GetActorMianQi(actorId) >= 2000)
				{
					if (list24.Count > 0)
					{
						int num51 = list24[UnityEngine.Random.Range(0, list24.Count)];
						list24.Remove(num51);
						DateFile.instance.AIUseItem(true, actorId, actorId, num51, 0, true, true, 1);
						flag8 = false;
					}
					else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]) && flag4)
					{
						List<int> list28 = new List<int>();
						if (mianActorItem[39].Count > 0)
						{
							for (int num52 = 0; num52 < mianActorItem[39].Count; num52++)
							{
								list28.Add(mianActorItem[39][num52]);
							}
						}
						if (list28.Count > 0)
						{
							this.AISetEvent(11, new int[]
							{
								0,
								actorId,
								230,
								actorId,
								list28[UnityEngine.Random.Range(0, list28.Count)]
							});
							this.AICantMove(actorId);
						}
					}
				}
				// Injuries are split by injuryDate columns 1 and 2, and one injury may appear in
				// both lists.
				if (flag8 && DateFile.instance.actorInjuryDate[actorId].Count > 0)
				{
					List<int> list29 = new List<int>();
					List<int> list30 = new List<int>();
					List<int> list31 = new List<int>(DateFile.instance.actorInjuryDate[actorId].Keys);
					for (int num53 = 0; num53 < list31.Count; num53++)
					{
						int key = list31[num53];
						if (int.Parse(DateFile.instance.injuryDate[key][1]) > 0)
						{
							list29.Add(key);
						}
						if (int.Parse(DateFile.instance.injuryDate[key][2]) > 0)
						{
							list30.Add(key);
						}
					}
					if (list29.Count > 0)
					{
						// A random injury of the group is treated with a random matching medicine,
						// by passing the injury id to AIUseItem.
						if (list19.Count > 0)
						{
							int injuryId = list29[UnityEngine.Random.Range(0, list29.Count)];
							int num54 = list19[UnityEngine.Random.Range(0, list19.Count)];
							list19.Remove(num54);
							DateFile.instance.AIUseItem(true, actorId, actorId, num54, injuryId, true, true, 1);
							flag8 = false;
						}
						else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]) && flag4)
						{
							List<int> list32 = new List<int>();
							if (mianActorItem[11].Count > 0)
							{
								for (int num55 = 0; num55 < mianActorItem[11].Count; num55++)
								{
									list32.Add(mianActorItem[11][num55]);
								}
							}
							if (list32.Count > 0)
							{
								// Both injury groups queue under event type 2, so they compete
								// with each other and with every other actor's type-2 request.
								this.AISetEvent(2, new int[]
								{
									0,
									actorId,
									218,
									actorId,
									list32[UnityEngine.Random.Range(0, list32.Count)]
								});
								this.AICantMove(actorId);
							}
						}
					}
					// Not gated by flag8, so an actor can treat one injury of each group in the
					// same turn.
					if (list30.Count > 0)
					{
						if (list20.Count > 0)
						{
							int injuryId2 = list30[UnityEngine.Random.Range(0, list30.Count)];
							int num56 = list20[UnityEngine.Random.Range(0, list20.Count)];
							list20.Remove(num56);
							DateFile.instance.AIUseItem(true, actorId, actorId, num56, injuryId2, true, true, 1);
							flag8 = false;
						}
						else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]) && flag4)
						{
							List<int> list33 = new List<int>();
							if (mianActorItem[12].Count > 0)
							{
								for (int num57 = 0; num57 < mianActorItem[12].Count; num57++)
								{
									list33.Add(mianActorItem[12][num57]);
								}
							}
							if (list33.Count > 0)
							{
								this.AISetEvent(2, new int[]
								{
									0,
									actorId,
									219,
									actorId,
									list33[UnityEngine.Random.Range(0, list33.Count)]
								});
								this.AICantMove(actorId);
							}
						}
					}
				}
				if (flag8)
				{
					// Each of the six poison slots at half of MaxPoison or more may use its own
					// medicine. The loop does not stop after the first one, so several slots can
					// be treated in one turn.
					for (int num58 = 0; num58 < 6; num58++)
					{
						if (ActorMenu.instance.Poison(actorId, num58, true) >= ActorMenu.instance.MaxPoison(actorId, num58) * 50 / 100)
						{
							if (dictionary2.ContainsKey(num58) && dictionary2[num58].Count > 0)
							{
								int num59 = dictionary2[num58][UnityEngine.Random.Range(0, dictionary2[num58].Count)];
								dictionary2[num58].Remove(num59);
								DateFile.instance.AIUseItem(true, actorId, actorId, num59, 0, true, true, 1);
								flag8 = false;
							}
							else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]) && flag4)
							{
								List<int> list34 = new List<int>();
								if (mianActorItem[61 + num58].Count > 0)
								{
									for (int num60 = 0; num60 < mianActorItem[61 + num58].Count; num60++)
									{
										list34.Add(mianActorItem[61 + num58][num60]);
									}
								}
								if (list34.Count > 0)
								{
									// Requests to the player for slot num58 take their items from
									// key 61 + num58.
									this.AISetEvent(3, new int[]
									{
										0,
										actorId,
										220,
										actorId,
										list34[UnityEngine.Random.Range(0, list34.Count)]
									});
									this.AICantMove(actorId);
								}
							}
						}
					}
				}
				// Treating a tie: the chance comes from goodness column 11, and it runs only if
				// nothing above was used. needHealingActor is rebuilt as {type: {patient:
				// injuryId}}; the type is 11, 12, 13, 39 or a poison slot 0 to 5, so the keys
				// never collide.
				if (flag8 && list15.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][11]))
				{
					this.needHealingActor = new Dictionary<int, Dictionary<int, int>>();
					for (int num61 = 0; num61 < list15.Count; num61++)
					{
						int num62 = list15[num61];
						// A patient is listed for a type only when the healer holds a medicine of
						// that type.
						if (list21.Count > 0 && ActorMenu.instance.Health(num62) < ActorMenu.instance.MaxHealth(num62) * 80 / 100)
						{
							this.AddActorToNeedHealing(num62, 13, 0);
						}
						// An injury id is stored for the two injury groups; for the other types it
						// is 0.
						if (DateFile.instance.actorInjuryDate[num62].Count > 0)
						{
							List<int> list35 = new List<int>();
							List<int> list36 = new List<int>();
							List<int> list37 = new List<int>(DateFile.instance.actorInjuryDate[num62].Keys);
							for (int num63 = 0; num63 < list37.Count; num63++)
							{
								int key2 = list37[num63];
								if (int.Parse(DateFile.instance.injuryDate[key2][1]) > 0)
								{
									list35.Add(key2);
								}
								if (int.Parse(DateFile.instance.injuryDate[key2][2]) > 0)
								{
									list36.Add(key2);
								}
							}
							if (list19.Count > 0 && list35.Count > 0)
							{
								this.AddActorToNeedHealing(num62, 11, list35[UnityEngine.Random.Range(0, list35.Count)]);
							}
							if (list20.Count > 0 && list36.Count > 0)
							{
								this.AddActorToNeedHealing(num62, 12, list36[UnityEngine.Random.Range(0, list36.Count)]);
							}
						}
						if (list24.Count > 0 && DateFile.instance.GetActorMianQi(num62) >= 2000)
						{
							this.AddActorToNeedHealing(num62, 39, 0);
						}
						for (int num64 = 0; num64 < 6; num64++)
						{
							if (dictionary2.ContainsKey(num64) && dictionary2[num64].Count > 0 && ActorMenu.instance.Poison(num62, num64, true) >= ActorMenu.instance.MaxPoison(num62, num64) * 50 / 100)
							{
								this.AddActorToNeedHealing(num62, num64, 0);
							}
						}
					}
					if (this.needHealingActor.Count > 0)
					{
						List<int> list38 = new List<int>(this.needHealingActor.Keys);
						// The type is drawn first, then a patient within it, so a type with a
						// single patient gives that patient the same chance that a crowded type
						// gives all of its patients together.
						int key3 = list38[UnityEngine.Random.Range(0, list38.Count)];
						List<int> list39 = new List<int>(this.needHealingActor[key3].Keys);
						int key4 = list39[UnityEngine.Random.Range(0, list39.Count)];
						int num65 = this.needHealingActor[key3][key4];
						int annId = 0;
						// Defaults are turn event 217 and message 5. Type 39 switches to 242 and
						// 108, and poison types to event 218.
						int num66 = 217;
						int tips = 5;
						bool flag9 = true;
						// Success rolls use num45 for injuries, health and mianQi and num44 for
						// poison, each plus actorResources[0]. num45 of 30 and index 0 of 10 give
						// 40%.
						switch (key3)
						{
						case 11:
							flag9 = (UnityEngine.Random.Range(0, 100) < num45 + actorResources[0]);
							annId = list19[UnityEngine.Random.Range(0, list19.Count)];
							// The medicine leaves the local list even when the roll fails; it is
							// simply not offered again this turn.
							list19.Remove(annId);
							break;
						case 12:
							flag9 = (UnityEngine.Random.Range(0, 100) < num45 + actorResources[0]);
							annId = list20[UnityEngine.Random.Range(0, list20.Count)];
							list20.Remove(annId);
							break;
						case 13:
							flag9 = (UnityEngine.Random.Range(0, 100) < num45 + actorResources[0]);
							annId = list21[UnityEngine.Random.Range(0, list21.Count)];
							list21.Remove(annId);
							break;
						case 39:
							flag9 = (UnityEngine.Random.Range(0, 100) < num45 + actorResources[0]);
							num66 = 242;
							tips = 108;
							annId = list24[UnityEngine.Random.Range(0, list24.Count)];
							list24.Remove(annId);
							break;
						default:
							flag9 = (UnityEngine.Random.Range(0, 100) < num44 + actorResources[0]);
							num66 = 218;
							annId = dictionary2[key3][UnityEngine.Random.Range(0, dictionary2[key3].Count)];
							dictionary2[key3].Remove(annId);
							break;
						}
						// Only on success is the item used on the patient and the fame, mood and
						// message recorded.
						if (flag9)
						{
							if (key4 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									num66,
									partId,
									placeId,
									actorId,
									int.Parse(DateFile.instance.GetItemDate(annId, 999, true))
								});
							}
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][101]));
							this.AiMoodChange(key4, int.Parse(DateFile.instance.GetItemDate(annId, 103, true)));
							// Fame 15 of size 2 names the patient as the other actor.
							this.AiFameChange(actorId, 15, 2, key4);
							this.AISetMassage(tips, actorId, partId, placeId, new int[]
							{
								int.Parse(DateFile.instance.GetItemDate(annId, 999, true)),
								0
							}, key4, true);
							DateFile.instance.AIUseItem(true, actorId, key4, annId, num65, true, true, 1);
							flag8 = false;
							this.AICantMove(actorId);
							this.AICantMove(key4);
						}
					}
				}
				// Using kind-30 items needs the gang's field 1 to be non-zero and goodness column
				// 22 to pass. Without such an item, the player may be asked for one.
				if (flag8 && int.Parse(DateFile.instance.GetGangDate(num23, 1)) != 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][22]))
				{
					if (list23.Count > 0)
					{
						bool flag10 = true;
						int num67 = list23[UnityEngine.Random.Range(0, list23.Count)];
						// The outer roll is num44 + actorResources[1]. Against an enemy there is a
						// second roll of plain num44 for the item to take effect.
						if (UnityEngine.Random.Range(0, 100) < num44 + actorResources[1])
						{
							if (list16.Count > 0)
							{
								int num68 = list16[UnityEngine.Random.Range(0, list16.Count)];
								if (UnityEngine.Random.Range(0, 100) < num44)
								{
									if (num68 == mianActorId)
									{
										this.aiTrunEvents.Add(new int[]
										{
											219,
											partId,
											placeId,
											actorId,
											int.Parse(DateFile.instance.GetItemDate(num67, 999, true))
										});
									}
									this.AiMoodChange(num68, -int.Parse(DateFile.instance.GetItemDate(num67, 103, true)));
									this.AISetMassage(6, actorId, partId, placeId, new int[]
									{
										int.Parse(DateFile.instance.GetItemDate(num67, 999, true)),
										0
									}, num68, true);
									DateFile.instance.AIUseItem(false, actorId, num68, num67, 0, true, true, 1);
									// flag10 false stops the gear upgrade below. A failed attempt
									// on an enemy leaves it true, so the same item may still go
									// into the actor's own gear.
									flag10 = false;
								}
								else
								{
									if (num68 == mianActorId)
									{
										this.aiTrunEvents.Add(new int[]
										{
											220,
											partId,
											placeId,
											actorId
										});
									}
									this.AiMoodChange(num68, -int.Parse(DateFile.instance.GetItemDate(num67, 103, true)) / 2);
									this.AISetMassage(7, actorId, partId, placeId, new int[]
									{
										int.Parse(DateFile.instance.GetItemDate(num67, 999, true)),
										0
									}, num68, true);
									this.AiFameChange(actorId, 105, 1, 0);
								}
								// Mood from goodness column 102 and the no-move marks apply on
								// success and failure alike.
								this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
								flag8 = false;
								this.AICantMove(actorId);
								this.AICantMove(num68);
							}
							if (flag10)
							{
								List<int> list40 = new List<int>();
								// Upgrade target: one of slots 301 to 303 with field 53 not 0. If
								// there is none, or on a 50% roll, slots 304, 306 and 307 join the
								// pool; 305 is skipped.
								for (int num69 = 0; num69 < 3; num69++)
								{
									int num70 = int.Parse(DateFile.instance.GetActorDate(actorId, 301 + num69, false));
									if (num70 > 0 && int.Parse(DateFile.instance.GetItemDate(num70, 53, true)) != 0)
									{
										list40.Add(num70);
									}
								}
								if (list40.Count <= 0 || UnityEngine.Random.Range(0, 100) < 50)
								{
									for (int num71 = 0; num71 < 4; num71++)
									{
										if (num71 != 1)
										{
											int num72 = int.Parse(DateFile.instance.GetActorDate(actorId, 304 + num71, false));
											if (num72 > 0 && int.Parse(DateFile.instance.GetItemDate(num72, 53, true)) != 0)
											{
												list40.Add(num72);
											}
										}
									}
								}
								if (list40.Count > 0)
								{
									bool flag11 = false;
									int num73 = list40[UnityEngine.Random.Range(0, list40.Count)];
									// For fields 71 to 76, wherever the kind-30 item's value
									// exceeds the gear's, ChangItemDate is called on the gear with
									// ten times the item's value; 4 against 3 passes 40.
									for (int num74 = 0; num74 < 6; num74++)
									{
										int num75 = 71 + num74;
										int num76 = int.Parse(DateFile.instance.GetItemDate(num73, num75, true));
										int num77 = int.Parse(DateFile.instance.GetItemDate(num67, num75, true));
										if (num77 > num76)
										{
											flag11 = true;
											DateFile.instance.ChangItemDate(num73, num75, num77 * 10, true);
										}
									}
									if (flag11)
									{
										// The item is spent only when at least one field was
										// passed on.
										DateFile.instance.ChangeItemHp(actorId, num67, -1, 0, true);
										flag8 = false;
									}
								}
							}
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]))
					{
						// Without a kind-30 item, the actor asks the player for one as event type
						// 4.
						if (flag4)
						{
							List<int> list41 = new List<int>();
							if (mianActorItem[30].Count > 0)
							{
								for (int num78 = 0; num78 < mianActorItem[30].Count; num78++)
								{
									list41.Add(mianActorItem[30][num78]);
								}
							}
							if (list41.Count > 0)
							{
								this.AISetEvent(4, new int[]
								{
									0,
									actorId,
									221,
									actorId,
									list41[UnityEngine.Random.Range(0, list41.Count)]
								});
								this.AICantMove(actorId);
							}
						}
					}
				}
				// Reading a book succeeds at 50 - field 8 * 5 + actorResources[1] percent; field 8
				// of 6 and index 1 of 4 give 24%.
				if (flag8 && list18.Count > 0)
				{
					int num79 = list18[UnityEngine.Random.Range(0, list18.Count)];
					if (num79 > 0)
					{
						int num80 = int.Parse(DateFile.instance.GetItemDate(num79, 32, true));
						if (UnityEngine.Random.Range(0, 100) < 50 - int.Parse(DateFile.instance.GetItemDate(num79, 8, true)) * 5 + actorResources[1])
						{
							int num81 = int.Parse(DateFile.instance.GetItemDate(num79, 35, true));
							// Field 35 equal to 1 raises mianQi by 100 times the gong fa's field 2
							// on a successful read.
							if (num81 == 1)
							{
								ActorMenu.instance.ChangeMianQi(actorId, 100 * int.Parse(DateFile.instance.gongFaDate[num80][2]), 5);
							}
							// The mood gain and message 85 come only when the gong fa is new to
							// the actor.
							if (!DateFile.instance.actorGongFas[actorId].ContainsKey(num80))
							{
								this.AiMoodChange(actorId, int.Parse(DateFile.instance.GetItemDate(num79, 103, true)));
								this.AISetMassage(85, actorId, partId, placeId, new int[]
								{
									int.Parse(DateFile.instance.GetItemDate(num79, 999, true))
								}, -1, true);
							}
							// A book at field 901 of 1 or less is lost after this read; otherwise
							// ChangeItemHp takes one point. This happens on success and failure
							// alike.
							if (int.Parse(DateFile.instance.GetItemDate(num79, 901, true)) <= 1)
							{
								list18.Remove(num79);
								this.AISetMassage(22, actorId, partId, placeId, new int[]
								{
									int.Parse(DateFile.instance.GetItemDate(num79, 999, true))
								}, -1, true);
								DateFile.instance.LoseItem(actorId, num79, 1, true, true);
							}
							else
							{
								DateFile.instance.ChangeItemHp(actorId, num79, -1, 0, true);
							}
							// Success advances the gong fa through ChangeActorGongFa, passing
							// field 35 on.
							DateFile.instance.ChangeActorGongFa(actorId, num80, 0, 1, num81, true);
						}
						else
						{
							if (!DateFile.instance.actorGongFas[actorId].ContainsKey(num80))
							{
								this.AiMoodChange(actorId, -1);
								this.AISetMassage(86, actorId, partId, placeId, new int[]
								{
									int.Parse(DateFile.instance.GetItemDate(num79, 999, true))
								}, -1, true);
							}
							if (int.Parse(DateFile.instance.GetItemDate(num79, 901, true)) <= 1)
							{
								list18.Remove(num79);
								this.AiMoodChange(actorId, -int.Parse(DateFile.instance.GetItemDate(num79, 103, true)));
								this.AISetMassage(22, actorId, partId, placeId, new int[]
								{
									int.Parse(DateFile.instance.GetItemDate(num79, 999, true))
								}, -1, true);
								DateFile.instance.LoseItem(actorId, num79, 1, true, true);
							}
							else
							{
								DateFile.instance.ChangeItemHp(actorId, num79, -1, 0, true);
							}
						}
						flag8 = false;
					}
				}
			}
			// Asking the player for a book (event type 5) sits outside the items check, so actors
			// that carry nothing can ask too.
			if (flag8 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]))
			{
				if (flag4)
				{
					List<int> list42 = new List<int>();
					if (mianActorItem[17].Count > 0)
					{
						for (int num82 = 0; num82 < mianActorItem[17].Count; num82++)
						{
							int num83 = mianActorItem[17][num82];
							// Only books whose field-32 gong fa the actor does not know yet are
							// requested.
							if (!DateFile.instance.actorGongFas[actorId].ContainsKey(int.Parse(DateFile.instance.GetItemDate(num83, 32, true))))
							{
								list42.Add(num83);
							}
						}
					}
					if (list42.Count > 0)
					{
						this.AISetEvent(5, new int[]
						{
							0,
							actorId,
							222,
							actorId,
							list42[UnityEngine.Random.Range(0, list42.Count)]
						});
						this.AICantMove(actorId);
					}
				}
			}
			// Mishap chance is 10 - actorResources[4] / 3 percent: index 4 of 9 gives 7%, and 30
			// or more gives none.
			if (flag7 && UnityEngine.Random.Range(0, 100) < 10 - actorResources[4] / 3)
			{
				// Case 3 (mianQi) comes up 15% of the time, and cases 0 to 2 about 28.3% each.
				switch ((UnityEngine.Random.Range(0, 100) >= 15) ? UnityEngine.Random.Range(0, 3) : 3)
				{
				case 0:
					this.MakeAIInjury(actorId, 0, -1, 100);
					this.AiMoodChange(actorId, -1);
					this.AISetMassage(18, actorId, partId, placeId, null, -1, true);
					break;
				case 1:
					this.MakeAIInjury(actorId, 10, -1, 100);
					this.AiMoodChange(actorId, -1);
					this.AISetMassage(19, actorId, partId, placeId, null, -1, true);
					break;
				case 2:
					// Poison amount: 10% give 150 to 300, 20% of the rest 100 to 200, otherwise 50
					// to 100.
					ActorMenu.instance.ChangePoison(actorId, UnityEngine.Random.Range(0, 6), (UnityEngine.Random.Range(0, 100) >= 10) ? ((UnityEngine.Random.Range(0, 100) >= 20) ? UnityEngine.Random.Range(50, 101) : UnityEngine.Random.Range(100, 201)) : UnityEngine.Random.Range(150, 301));
					this.AiMoodChange(actorId, -1);
					this.AISetMassage(20, actorId, partId, placeId, null, -1, true);
					break;
				case 3:
					ActorMenu.instance.ChangeMianQi(actorId, UnityEngine.Random.Range(100, 201), 5);
					this.AiMoodChange(actorId, -1);
					this.AISetMassage(111, actorId, partId, placeId, null, -1, true);
					break;
				}
			}
			// Repairs one random candidate. It costs field 45 of resource type field 44 plus field
			// 46 of resource 5, and goes ahead only if both can be paid. ChangeItemHp is then
			// passed field 902.
			if (list25.Count > 0)
			{
				int num84 = list25[UnityEngine.Random.Range(0, list25.Count)];
				int num85 = int.Parse(DateFile.instance.GetItemDate(num84, 44, true));
				int num86 = int.Parse(DateFile.instance.GetItemDate(num84, 45, true));
				if (actorResource[num85] >= num86)
				{
					int num87 = int.Parse(DateFile.instance.GetItemDate(num84, 46, true));
					if (actorResource[5] >= num87)
					{
						UIDate.instance.ChangeResource(actorId, num85, -num86, true);
						UIDate.instance.ChangeResource(actorId, 5, -num87, true);
						DateFile.instance.ChangeItemHp(actorId, num84, int.Parse(DateFile.instance.GetItemDate(num84, 902, true)), 0, true);
					}
				}
			}
			// flag12 ends the gear chain at the first item gained. If nothing is gained, the
			// social chain further down runs.
			bool flag12 = true;
			if (!flag3)
			{
				// Preset 751 of the gang row is given when no carried group-4 item has that
				// field-999 value and slot 305 does not hold it.
				int num88 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][751]);
				if (num88 > 0 && !dictionary[4].Contains(num88) && int.Parse(DateFile.instance.GetItemDate(int.Parse(DateFile.instance.GetActorDate(actorId, 305, false)), 999, true)) != num88)
				{
					DateFile.instance.GetItem(actorId, num88, 1, true, -1, 0);
					flag12 = false;
				}
				// Gangs with field 2 equal to 1 top up their set from gangEquipDate row preset
				// 501. The first seven keys of that row are read as actor fields that name the
				// worn gear, so the row needs at least seven keys.
				if (flag12 && num24 == 1)
				{
					List<int> list43 = new List<int>();
					List<int> list44 = new List<int>(DateFile.instance.gangEquipDate[int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][501])].Keys);
					for (int num89 = 0; num89 < 7; num89++)
					{
						int index = list44[num89];
						int num90 = int.Parse(DateFile.instance.gangEquipDate[int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][501])][index]);
						if (num90 > 0)
						{
							bool flag13 = true;
							int num91 = int.Parse(DateFile.instance.GetActorDate(actorId, index, false));
							// Gear is matched by base id, field 999 - (field 8 - 1); an item of
							// 1005 at grade 5 matches base 1001.
							if (num91 > 0 && int.Parse(DateFile.instance.GetItemDate(num91, 999, true)) - (int.Parse(DateFile.instance.GetItemDate(num91, 8, true)) - 1) == num90)
							{
								flag13 = false;
							}
							if (flag13)
							{
								for (int num92 = 0; num92 < dictionary[2].Count; num92++)
								{
									int num93 = dictionary[2][num92];
									if (num93 > 0 && num93 - (int.Parse(DateFile.instance.GetItemDate(num93, 8, true)) - 1) == num90)
									{
										flag13 = false;
										break;
									}
								}
							}
							if (flag13)
							{
								list43.Add(num90);
							}
						}
					}
					// The chance is 10% per missing piece, so three missing give 30%. The new item
					// is base + GetItemRandLevel(field 20), clamped to 0..8.
					if (UnityEngine.Random.Range(0, 100) < list43.Count * 10)
					{
						DateFile.instance.GetItem(actorId, list43[UnityEngine.Random.Range(0, list43.Count)] + Mathf.Clamp(DateFile.instance.GetItemRandLevel(num25), 0, 8), 1, true, -1, 0);
						flag12 = false;
					}
				}
				if (flag12)
				{
					List<int> list45 = new List<int>();
					Dictionary<int, int[]> actorEquipGongFa = DateFile.instance.GetActorEquipGongFa(actorId);
					// Nine slots of equipped gong fa group 1. Each gong fa's column 101 names a
					// base item, matched against slots 301 to 303 and item group 1.
					for (int num94 = 0; num94 < 9; num94++)
					{
						int num95 = actorEquipGongFa[1][num94];
						if (num95 > 0)
						{
							list45.Add(int.Parse(DateFile.instance.gongFaDate[num95][101]));
						}
					}
					if (list45.Count > 0)
					{
						List<int> list46 = new List<int>();
						for (int num96 = 0; num96 < list45.Count; num96++)
						{
							int num97 = list45[num96];
							if (num97 > 0)
							{
								bool flag14 = true;
								int num98 = int.Parse(DateFile.instance.GetActorDate(actorId, 301, false));
								int num99 = int.Parse(DateFile.instance.GetActorDate(actorId, 302, false));
								int num100 = int.Parse(DateFile.instance.GetActorDate(actorId, 303, false));
								if (((num98 > 0 && int.Parse(DateFile.instance.GetItemDate(num98, 999, true)) - (int.Parse(DateFile.instance.GetItemDate(num98, 8, true)) - 1) == num97) || (num99 > 0 && int.Parse(DateFile.instance.GetItemDate(num99, 999, true)) - (int.Parse(DateFile.instance.GetItemDate(num99, 8, true)) - 1) == num97) || (num100 > 0 && int.Parse(DateFile.instance.GetItemDate(num100, 999, true)) - (int.Parse(DateFile.instance.GetItemDate(num100, 8, true)) - 1) == num97)))
								{
									flag14 = false;
								}
								if (flag14)
								{
									for (int num101 = 0; num101 < dictionary[1].Count; num101++)
									{
										int num102 = dictionary[1][num101];
										if (num102 > 0 && num102 - (int.Parse(DateFile.instance.GetItemDate(num102, 8, true)) - 1) == num97)
										{
											flag14 = false;
											break;
										}
									}
								}
								if (flag14)
								{
									list46.Add(num97);
								}
							}
						}
						if (UnityEngine.Random.Range(0, 100) < list46.Count * 10)
						{
							DateFile.instance.GetItem(actorId, list46[UnityEngine.Random.Range(0, list46.Count)] + Mathf.Clamp(DateFile.instance.GetItemRandLevel(num25), 0, 8), 1, true, -1, 0);
							flag12 = false;
						}
					}
				}
				if (flag12)
				{
					List<int> list47 = new List<int>();
					// Preset 502 is a '|' list of 'base&flag'. Entries with a positive base and
					// flag are wanted unless a carried group-0 item matches the base.
					string[] array2 = DateFile.instance.presetGangGroupDateValue[gangValueId][502].Split(new char[]
					{
						'|'
					});
					for (int num103 = 0; num103 < array2.Length; num103++)
					{
						int num104 = int.Parse(array2[num103].Split(new char[]
						{
							'&'
						})[0]);
						if (num104 > 0 && int.Parse(array2[num103].Split(new char[]
						{
							'&'
						})[1]) > 0)
						{
							bool flag15 = true;
							for (int num105 = 0; num105 < dictionary[0].Count; num105++)
							{
								int num106 = dictionary[0][num105];
								if (num106 > 0 && num106 - (int.Parse(DateFile.instance.GetItemDate(num106, 8, true)) - 1) == num104)
								{
									flag15 = false;
									break;
								}
							}
							if (flag15)
							{
								list47.Add(num104);
							}
						}
					}
					if (UnityEngine.Random.Range(0, 100) < list47.Count * 10)
					{
						int num107 = list47[UnityEngine.Random.Range(0, list47.Count)];
						int randLevel = DateFile.instance.GetItemRandLevel(num25);
						// Grade offset: kind 31 uses GetItemRandLevel / 2 + 1 clamped to 0..5,
						// other kinds the level clamped to 0..8. A level of 6 gives 4 for kind 31
						// and 6 for others.
						int num108 = (int.Parse(DateFile.instance.presetitemDate[num107][5]) != 31) ? Mathf.Clamp(randLevel, 0, 8) : Mathf.Clamp(randLevel / 2 + 1, 0, 5);
						DateFile.instance.GetItem(actorId, num107 + num108, 1, true, -1, 0);
					}
				}
			}
			// Runs only without a gear gain. It tries robbing an enemy, looting the dead, giving
			// to a tie, losing an item, shopping or asking the player, in that order; the first
			// condition that passes wins.
			if (flag12)
			{
				// Robbing an enemy from list16 uses goodness column 4, then equal odds of
				// resources (20% to 30%) or an item.
				if (list16.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][4]))
				{
					int num109 = list16[UnityEngine.Random.Range(0, list16.Count)];
					if (UnityEngine.Random.Range(0, 100) < 50)
					{
						int num110 = this.ResourceSize(num109, num21, 20, 30);
						// As before, the player is spared takings under 250.
						if (num109 != mianActorId || num110 >= 250)
						{
							// The player becomes an event target on 75% when num22 +
							// actorResources[3] * 100 reaches his field 993; for example, 4000 + 5
							// * 100 = 4500 against 4400 qualifies.
							if (num109 == mianActorId && UnityEngine.Random.Range(0, 100) < 75 && num22 + actorResources[3] * 100 >= int.Parse(DateFile.instance.GetActorDate(num109, 993, false)))
							{
								this.AISetEvent(0, new int[]
								{
									0,
									actorId,
									204,
									actorId,
									num21,
									num110
								});
							}
							else if (UnityEngine.Random.Range(0, 100) < 50 + actorResources[3])
							{
								// Reached on 50 + actorResources[3] percent.
								UIDate.instance.ChangeTwoActorResource(num109, actorId, num21, num110, true);
								if (num109 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										207,
										partId,
										placeId,
										actorId,
										num21
									});
								}
								this.AiMoodChange(num109, -2);
								this.AISetMassage(10, actorId, partId, placeId, new int[]
								{
									0,
									num21
								}, num109, true);
							}
							else
							{
								if (num109 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										214,
										partId,
										placeId,
										actorId
									});
								}
								this.AiMoodChange(num109, -1);
								this.AISetMassage(11, actorId, partId, placeId, new int[]
								{
									0,
									num21
								}, num109, true);
							}
							// The robber's mood gain and the marks follow all three outcomes.
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
							this.AiFameChange(actorId, 103, 1, 0);
							this.AICantMove(actorId);
							this.AICantMove(num109);
						}
					}
					else
					{
						List<int> list48 = new List<int>();
						List<int> list49 = new List<int>(DateFile.instance.actorItemsDate[num109].Keys);
						for (int num111 = 0; num111 < list49.Count; num111++)
						{
							int num112 = list49[num111];
							if (num112 > 0 && int.Parse(DateFile.instance.GetItemDate(num112, 3, true)) != 0)
							{
								int num113 = int.Parse(DateFile.instance.GetItemDate(num112, 5, true));
								// Kinds 35 and 37 are left out when the gang's fields 7 or 15
								// forbid them.
								if ((num113 != 35 || int.Parse(DateFile.instance.GetGangDate(num23, 7)) != 1) && (num113 != 37 || int.Parse(DateFile.instance.GetGangDate(num23, 15)) != 1))
								{
									list48.Add(num112);
								}
							}
						}
						if (list48.Count > 0)
						{
							int num114 = list48[UnityEngine.Random.Range(0, list48.Count)];
							if (num109 == mianActorId && UnityEngine.Random.Range(0, 100) < 75 && num22 + actorResources[3] * 100 >= int.Parse(DateFile.instance.GetActorDate(num109, 993, false)))
							{
								this.AISetEvent(0, new int[]
								{
									0,
									actorId,
									201,
									actorId,
									num114
								});
							}
							else if (int.Parse(DateFile.instance.GetItemDate(num114, 6, true)) == 1 || UnityEngine.Random.Range(0, 100) < 25 + actorResources[3])
							{
								// Items with field 6 equal to 1 are always taken; others are taken
								// on 25 + actorResources[3] percent.
								if (num109 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										206,
										partId,
										placeId,
										actorId,
										int.Parse(DateFile.instance.GetItemDate(num114, 999, true))
									});
								}
								this.AiMoodChange(num109, -int.Parse(DateFile.instance.GetItemDate(num114, 103, true)));
								this.AISetMassage(14, actorId, partId, placeId, new int[]
								{
									0,
									int.Parse(DateFile.instance.GetItemDate(num114, 999, true))
								}, num109, true);
								DateFile.instance.ChangeTwoActorItem(num109, actorId, num114, 1, -1);
							}
							else
							{
								if (num109 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										208,
										partId,
										placeId,
										actorId,
										int.Parse(DateFile.instance.GetItemDate(num114, 999, true))
									});
								}
								this.AiMoodChange(num109, -int.Parse(DateFile.instance.GetItemDate(num114, 103, true)) / 2);
								this.AISetMassage(15, actorId, partId, placeId, new int[]
								{
									0,
									int.Parse(DateFile.instance.GetItemDate(num114, 999, true))
								}, num109, true);
								DateFile.instance.ChangeItemHp(num109, num114, -1, 0, true);
							}
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
							this.AiFameChange(actorId, 103, 1, 0);
							this.AICantMove(actorId);
							this.AICantMove(num109);
						}
					}
				}
				else if (dieActors.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][21]) && UnityEngine.Random.Range(0, 100) < 25 + actorResources[2])
				{
					// Looting needs goodness column 21 and then 25 + actorResources[2] to pass.
					// Resources are sized at 20% to 30% of the dead actor's holding.
					int num115 = this.dieActors[UnityEngine.Random.Range(0, this.dieActors.Count)];
					if (UnityEngine.Random.Range(0, 100) < 50)
					{
						this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
						this.AiFameChange(actorId, 104, 1, 0);
						this.AISetMassage(9, actorId, partId, placeId, new int[]
						{
							0,
							num21
						}, num115, true);
						UIDate.instance.ChangeTwoActorResource(num115, actorId, num21, this.ResourceSize(num115, num21, 20, 30), true);
						this.AICantMove(actorId);
					}
					else if (DateFile.instance.actorItemsDate[num115].Count > 0)
					{
						List<int> list50 = new List<int>(DateFile.instance.actorItemsDate[num115].Keys);
						int num116 = list50[UnityEngine.Random.Range(0, list50.Count)];
						this.AiFameChange(actorId, 104, 1, 0);
						this.AISetMassage(13, actorId, partId, placeId, new int[]
						{
							0,
							int.Parse(DateFile.instance.GetItemDate(num116, 999, true))
						}, num115, true);
						this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
						DateFile.instance.ChangeTwoActorItem(num115, actorId, num116, 1, -1);
						this.AICantMove(actorId);
					}
				}
				else if (list15.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][2]))
				{
					// A resource gift needs a 50% roll and more than half of num30 in type num21;
					// num30 of 2000 needs over 1000. ResourceSize sizes the gift from the giver's
					// own holding.
					if (UnityEngine.Random.Range(0, 100) < 50 && actorResource[num21] > num30 * 50 / 100)
					{
						int num117 = list15[UnityEngine.Random.Range(0, list15.Count)];
						int num118 = this.ResourceSize(actorId, num21, 20, 30);
						if (num117 == mianActorId)
						{
							this.aiTrunEvents.Add(new int[]
							{
								205,
								partId,
								placeId,
								actorId,
								num21
							});
						}
						this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][101]));
						this.AiMoodChange(num117, 2);
						this.AiFameChange(actorId, 11, 1, num117);
						this.AISetMassage(12, actorId, partId, placeId, new int[]
						{
							num21,
							0
						}, num117, true);
						UIDate.instance.ChangeTwoActorResource(actorId, num117, num21, num118, true);
						this.AICantMove(actorId);
						this.AICantMove(num117);
					}
					else if (DateFile.instance.actorItemsDate[actorId].Count > int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][713]))
					{
						// An item gift needs more carried items than preset 713. The item must be
						// tradeable, not of the kind in actor field 202, and of grade (field 8) no
						// higher than goodness column 3.
						int num119 = list15[UnityEngine.Random.Range(0, list15.Count)];
						List<int> list51 = new List<int>();
						for (int num120 = 0; num120 < list.Count; num120++)
						{
							int num121 = list[num120];
							if (num121 > 0 && int.Parse(DateFile.instance.GetItemDate(num121, 3, true)) != 0 && int.Parse(DateFile.instance.GetItemDate(num121, 5, true)) != int.Parse(DateFile.instance.GetActorDate(actorId, 202, false)) && int.Parse(DateFile.instance.GetItemDate(num121, 8, true)) <= int.Parse(DateFile.instance.goodnessDate[goodness][3]))
							{
								list51.Add(num121);
							}
						}
						if (list51.Count > 0)
						{
							int num122 = list51[UnityEngine.Random.Range(0, list51.Count)];
							if (num119 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									204,
									partId,
									placeId,
									actorId,
									int.Parse(DateFile.instance.GetItemDate(num122, 999, true))
								});
							}
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][101]));
							this.AiMoodChange(num119, int.Parse(DateFile.instance.GetItemDate(num122, 103, true)));
							this.AiFameChange(actorId, 11, 1, num119);
							this.AISetMassage(16, actorId, partId, placeId, new int[]
							{
								int.Parse(DateFile.instance.GetItemDate(num122, 999, true)),
								0
							}, num119, true);
							DateFile.instance.ChangeTwoActorItem(actorId, num119, num122, 1, -1);
							this.AICantMove(actorId);
							this.AICantMove(num119);
						}
					}
				}
				else if (UnityEngine.Random.Range(0, 100) < 10)
				{
					// 10% chance that one tradeable item is lost or damaged. Field 6 equal to 1
					// means lost outright; otherwise it is lost on 25 - actorResources[6] percent
					// and hit by ChangeItemHp(-1) if not.
					List<int> list52 = new List<int>();
					for (int num123 = 0; num123 < list.Count; num123++)
					{
						int num124 = list[num123];
						if (num124 > 0 && int.Parse(DateFile.instance.GetItemDate(num124, 3, true)) != 0)
						{
							list52.Add(num124);
						}
					}
					if (list52.Count > 0)
					{
						int num125 = list52[UnityEngine.Random.Range(0, list52.Count)];
						if (int.Parse(DateFile.instance.GetItemDate(num125, 6, true)) == 1 || UnityEngine.Random.Range(0, 100) < 25 - actorResources[6])
						{
							this.AiMoodChange(actorId, -int.Parse(DateFile.instance.GetItemDate(num125, 103, true)));
							this.AISetMassage(21, actorId, partId, placeId, new int[]
							{
								int.Parse(DateFile.instance.GetItemDate(num125, 999, true))
							}, -1, true);
							DateFile.instance.LoseItem(actorId, num125, 1, true, true);
						}
						else
						{
							this.AiMoodChange(actorId, -int.Parse(DateFile.instance.GetItemDate(num125, 103, true)) / 2);
							this.AISetMassage(22, actorId, partId, placeId, new int[]
							{
								int.Parse(DateFile.instance.GetItemDate(num125, 999, true))
							}, -1, true);
							DateFile.instance.ChangeItemHp(actorId, num125, -1, 0, true);
						}
					}
				}
				else if (DateFile.instance.actorItemsDate[actorId].Count < int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][713]))
				{
					// Shopping needs the carried item count below preset 713 and at least
					// aiShopingDate[type][1] of the resource.
					int num126 = int.Parse(DateFile.instance.aiShopingDate[num21][1]);
					if ((float)actorResource[num21] >= (float)num126)
					{
						// Rows 102 and 104 replace 2 and 4: type 2 on a 50% roll, type 4 when the
						// gang's field 1 is not 0.
						int num127 = ((num21 == 2 && UnityEngine.Random.Range(0, 100) < 50) || (num21 == 4 && int.Parse(DateFile.instance.GetGangDate(num23, 1)) != 0)) ? (num21 + 100) : num21;
						int num128 = int.Parse(DateFile.instance.aiShopingDate[num127][4]);
						// Column 4 names an actor field turned into a percent as (value - 30) *
						// 150 / 100; when it is 0, column 5 is a fixed chance.
						int num129 = (num128 == 0) ? int.Parse(DateFile.instance.aiShopingDate[num127][5]) : ((int.Parse(DateFile.instance.GetActorDate(actorId, num128, true)) - 30) * 150 / 100);
						if (UnityEngine.Random.Range(0, 100) < num129 + actorResources[0])
						{
							string[] array3 = DateFile.instance.aiShopingDate[num127][101].Split(new char[]
							{
								'|'
							});
							// Column 101 lists base item ids; drawing a 0 means nothing is bought.
							int num130 = int.Parse(array3[UnityEngine.Random.Range(0, array3.Length)]);
							if (num130 > 0)
							{
								int num131 = int.Parse(DateFile.instance.aiShopingDate[num127][3]);
								int num132 = int.Parse(DateFile.instance.aiShopingDate[num127][103]);
								// Upgrade rolls are min((held - minimum) / (minimum * column 3 /
								// 10) + chance / 25, column 102). With 3000 held, a minimum of
								// 1000, column 3 of 5 and a chance of 50 this gives 2000 / 500 + 2
								// = 6 before the cap.
								int num133 = Mathf.Min((actorResource[num21] - num126) / (num126 * num131 / 10) + num129 / 25, int.Parse(DateFile.instance.aiShopingDate[num127][102]));
								int num134 = 0;
								// Each roll succeeds with column 103 * (100 + actorResources[6]) /
								// 100 percent, and each success raises the bought id by one.
								int num135 = num132 * (100 + actorResources[6]) / 100;
								for (int num136 = 0; num136 < num133; num136++)
								{
									if (UnityEngine.Random.Range(0, 100) < num135)
									{
										num134++;
									}
								}
								int id = num130 + num134;
								if (id > 0)
								{
									int num137 = int.Parse(DateFile.instance.GetItemDate(id, 5, true));
									// Gangs with field 7 equal to 1 skip kinds 35 and 37 even
									// after the roll.
									if (int.Parse(DateFile.instance.GetGangDate(num23, 7)) != 1 || (num137 != 35 && num137 != 37))
									{
										int num138 = DateFile.instance.GetItem(actorId, id, 1, true, -1, 0);
										// Grade 8 or more raises turn event 201 and message 17;
										// lower grades get message 60 only.
										if (int.Parse(DateFile.instance.GetItemDate(num138, 8, true)) >= 8)
										{
											this.aiTrunEvents.Add(new int[]
											{
												201,
												partId,
												placeId,
												actorId,
												int.Parse(DateFile.instance.GetItemDate(num138, 999, true))
											});
											this.AISetMassage(17, actorId, partId, placeId, new int[]
											{
												num21,
												int.Parse(DateFile.instance.GetItemDate(num138, 999, true))
											}, -1, true);
										}
										else
										{
											this.AISetMassage(60, actorId, partId, placeId, new int[]
											{
												num21,
												int.Parse(DateFile.instance.GetItemDate(num138, 999, true))
											}, -1, true);
										}
										this.AiMoodChange(actorId, int.Parse(DateFile.instance.GetItemDate(num138, 103, true)));
										// Cost is (column 2 + successes * column 3) percent of the
										// holding; 20 + 2 * 5 = 30% of 3000 is 900.
										UIDate.instance.ChangeResource(actorId, num21, -(actorResource[num21] * (int.Parse(DateFile.instance.aiShopingDate[num127][2]) + num134 * num131) / 100), true);
									}
								}
							}
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]))
					{
						if (flag4)
						{
							// Asking the player for an item caps its grade at max(10 - |field 20|,
							// 3); even |field 20| of 8 still allows grade 3.
							int mianQiLevel = Mathf.Max(10 - num26, 3);
							List<int> list53 = new List<int>();
							if (mianActorItem[0].Count > 0)
							{
								for (int num139 = 0; num139 < mianActorItem[0].Count; num139++)
								{
									int num140 = mianActorItem[0][num139];
									if (int.Parse(DateFile.instance.GetItemDate(num140, 8, true)) <= mianQiLevel)
									{
										list53.Add(num140);
									}
								}
							}
							if (int.Parse(DateFile.instance.GetGangDate(num23, 7)) != 1 && mianActorItem[35].Count > 0)
							{
								for (int num141 = 0; num141 < mianActorItem[35].Count; num141++)
								{
									int num142 = mianActorItem[35][num141];
									if (int.Parse(DateFile.instance.GetItemDate(num142, 8, true)) <= mianQiLevel)
									{
										list53.Add(num142);
									}
								}
							}
							if (int.Parse(DateFile.instance.GetGangDate(num23, 15)) != 1 && mianActorItem[37].Count > 0)
							{
								for (int num143 = 0; num143 < mianActorItem[37].Count; num143++)
								{
									int num144 = mianActorItem[37][num143];
									if (int.Parse(DateFile.instance.GetItemDate(num144, 8, true)) <= mianQiLevel)
									{
										list53.Add(num144);
									}
								}
							}
							if (list53.Count > 0)
							{
								this.AISetEvent(6, new int[]
								{
									0,
									actorId,
									223,
									actorId,
									list53[UnityEngine.Random.Range(0, list53.Count)]
								});
								this.AICantMove(actorId);
							}
						}
					}
				}
			}
			// Field 706 grows toward ten times preset 810 by an eighteenth of that cap per turn.
			// With a cap of 1800 it gains 100, and 1750 stops at 1800.
			int num145 = int.Parse(DateFile.instance.GetActorDate(actorId, 706, false));
			int num146 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][810]) * 10;
			if (num145 < num146)
			{
				DateFile.instance.actorsDate[actorId][706] = Mathf.Clamp(num145 + num146 / 18, 0, num146).ToString();
			}
			// Fields 801 and 802 grow the same way toward presets 815 and 816.
			int num147 = int.Parse(DateFile.instance.GetActorDate(actorId, 801, false));
			int num148 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][815]);
			if (num147 < num148)
			{
				DateFile.instance.actorsDate[actorId][801] = Mathf.Clamp(num147 + num148 / 18, 0, num148).ToString();
			}
			int num149 = int.Parse(DateFile.instance.GetActorDate(actorId, 802, false));
			int num150 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][816]);
			if (num149 < num150)
			{
				DateFile.instance.actorsDate[actorId][802] = Mathf.Clamp(num149 + num150 / 18, 0, num150).ToString();
			}
			// Field 901 grows by one per turn, up to preset 817.
			int num151 = int.Parse(DateFile.instance.GetActorDate(actorId, 901, false));
			int num152 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][817]);
			if (num151 < num152)
			{
				DateFile.instance.actorsDate[actorId][901] = Mathf.Clamp(num151 + 1, 0, num152).ToString();
			}
			// Practice: one gong fa below level 100 gains 30 to 50, and one below GetGongFaFLevel
			// 10 gains 3 to 5.
			List<int> list54 = new List<int>(DateFile.instance.actorGongFas[actorId].Keys);
			if ((list54.Count > 0))
			{
				List<int> list55 = new List<int>();
				List<int> list56 = new List<int>();
				for (int num153 = 0; num153 < list54.Count; num153++)
				{
					int num154 = list54[num153];
					if (num154 > 0)
					{
						if (DateFile.instance.GetGongFaLevel(actorId, num154, 0) < 100)
						{
							list55.Add(num154);
						}
						if (DateFile.instance.GetGongFaFLevel(actorId, num154, false) < 10)
						{
							list56.Add(num154);
						}
					}
				}
				int num155 = (list55.Count <= 0) ? 0 : list55[UnityEngine.Random.Range(0, list55.Count)];
				int num156 = (list56.Count <= 0) ? 0 : list56[UnityEngine.Random.Range(0, list56.Count)];
				if (num155 > 0)
				{
					// Each practice risks a mianQi rise and mood -1 at 15 - actorResources[5] / 3
					// percent; the level gain is applied either way.
					if (UnityEngine.Random.Range(0, 100) < 15 - actorResources[5] / 3)
					{
						ActorMenu.instance.ChangeMianQi(actorId, UnityEngine.Random.Range(100, 201), 5);
						this.AiMoodChange(actorId, -1);
						this.AISetMassage(110, actorId, partId, placeId, new int[]
						{
							num155
						}, -1, true);
					}
					DateFile.instance.ChangeActorGongFa(actorId, num155, UnityEngine.Random.Range(30, 51), 0, 0, false);
				}
				if (num156 > 0)
				{
					int num157 = UnityEngine.Random.Range(3, 6);
					int num158 = 0;
					// On that mishap the same 3 to 5 is also passed on to ChangeActorGongFa, and
					// mianQi rises by 100 times the gong fa's field 2.
					if (UnityEngine.Random.Range(0, 100) < 15 - actorResources[5] / 3)
					{
						num158 = num157;
						ActorMenu.instance.ChangeMianQi(actorId, 100 * int.Parse(DateFile.instance.gongFaDate[num156][2]), 5);
						this.AiMoodChange(actorId, -1);
						this.AISetMassage(113, actorId, partId, placeId, new int[]
						{
							num156
						}, -1, true);
					}
					DateFile.instance.ChangeActorGongFa(actorId, num156, 0, num157, num158, true);
				}
				// Teaching a tie uses goodness column 5. It needs the teacher's |field 20| to be
				// no higher than the student's, and either gang field 6 equal to 1 or a shared
				// gang.
				if (list15.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][5]))
				{
					int num159 = list15[UnityEngine.Random.Range(0, list15.Count)];
					int num160 = list54[UnityEngine.Random.Range(0, list54.Count)];
					if (num160 > 0 && num26 <= Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num159, 20, false))) && (int.Parse(DateFile.instance.GetGangDate(num23, 6)) == 1 || num23 == int.Parse(DateFile.instance.GetActorDate(num159, 19, false))))
					{
						bool flag17 = false;
						// Success chance is 100 - field 2 * 10, so field 2 of 7 gives 30%.
						if (UnityEngine.Random.Range(0, 100) < 100 - int.Parse(DateFile.instance.gongFaDate[num160][2]) * 10)
						{
							// A student who knows it gains 20% of the teacher's level (at least
							// 1), and only if the teacher is higher; 75 gives 15. A student who
							// does not know it learns it.
							if (DateFile.instance.actorGongFas[num159].ContainsKey(num160))
							{
								int gongFaLevel = DateFile.instance.GetGongFaLevel(actorId, num160, 0);
								if (gongFaLevel > DateFile.instance.GetGongFaLevel(num159, num160, 0))
								{
									DateFile.instance.ChangeActorGongFa(num159, num160, Mathf.Max(gongFaLevel * 20 / 100, 1), 0, 0, true);
									flag17 = true;
								}
							}
							else
							{
								DateFile.instance.ChangeActorGongFa(num159, num160, 0, 0, 0, true);
								flag17 = true;
							}
						}
						if (flag17)
						{
							if (num159 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									209,
									partId,
									placeId,
									actorId,
									num160
								});
							}
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][101]));
							this.AiMoodChange(num159, int.Parse(DateFile.instance.gongFaDate[num160][2]));
							this.AiFameChange(actorId, 13, 1, num159);
							this.AISetMassage(25, actorId, partId, placeId, new int[]
							{
								0,
								num160
							}, num159, true);
						}
						else
						{
							if (num159 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									213,
									partId,
									placeId,
									actorId,
									num160
								});
							}
							this.AISetMassage(26, actorId, partId, placeId, new int[]
							{
								0,
								num160
							}, num159, true);
						}
						this.AICantMove(actorId);
						this.AICantMove(num159);
					}
				}
			}
			// Non-family only. Preset 601 is a '|' list of 'start&count'; for each entry the ids
			// start, start + 1, ... are walked until the first one the actor does not know.
			if (!flag3)
			{
				List<int> list57 = new List<int>();
				string[] array4 = DateFile.instance.presetGangGroupDateValue[gangValueId][601].Split(new char[]
				{
					'|'
				});
				for (int num161 = 0; num161 < array4.Length; num161++)
				{
					int num162 = int.Parse(array4[num161].Split(new char[]
					{
						'&'
					})[0]);
					if (num162 > 0)
					{
						int num163 = int.Parse(array4[num161].Split(new char[]
						{
							'&'
						})[1]);
						for (int num164 = 0; num164 < num163; num164++)
						{
							int num165 = num162 + num164;
							// The first unknown id becomes a learning candidate and ends that
							// entry's walk.
							if (!list54.Contains(num165))
							{
								list57.Add(num165);
								break;
							}
							// Each known id passed on the way may add a book record, at 50 - field
							// 2 * 5 percent, but only if actorBookDate holds no book with that
							// field 32.
							if (UnityEngine.Random.Range(0, 100) < 50 - int.Parse(DateFile.instance.gongFaDate[num165][2]) * 5)
							{
								bool flag18 = true;
								if (DateFile.instance.actorBookDate.ContainsKey(actorId))
								{
									for (int num166 = 0; num166 < DateFile.instance.actorBookDate[actorId].Count; num166++)
									{
										int annId2 = DateFile.instance.actorBookDate[actorId][num166];
										int num167 = int.Parse(DateFile.instance.GetItemDate(annId2, 32, true));
										if (num167 == num165)
										{
											flag18 = false;
											break;
										}
									}
								}
								if (flag18)
								{
									// Book ids are the gong fa id + 500000 (80%) or + 700000
									// (20%).
									DateFile.instance.SetActorBook(actorId, DateFile.instance.MakeNewItem(num165 + ((UnityEngine.Random.Range(0, 100) >= 20) ? 500000 : 700000), 0, 0, 50, 20), 15);
								}
							}
						}
					}
				}
				if (list57.Count > 0)
				{
					int num168 = list57[UnityEngine.Random.Range(0, list57.Count)];
					// One candidate is learned outright. A carried copy also comes with chance 10
					// - field 2 * 1.5, so field 2 of 4 gives 4%.
					if (UnityEngine.Random.Range(0, 100) < 10 - int.Parse(DateFile.instance.gongFaDate[num168][2]) * 1.5f)
					{
						DateFile.instance.GetItem(actorId, num168 + ((UnityEngine.Random.Range(0, 100) >= 20) ? 500000 : 700000), 1, true, -1, 0);
					}
					DateFile.instance.SetActorBook(actorId, DateFile.instance.MakeNewItem(num168 + ((UnityEngine.Random.Range(0, 100) >= 20) ? 500000 : 700000), 0, 0, 50, 20), 15);
					DateFile.instance.ChangeActorGongFa(actorId, num168, 0, 0, 0, true);
				}
			}
			// 10% chance to queue a book grant. Its level starts at 1, and nine rolls of 5 +
			// actorResources[6] / 5 percent each add one; index 6 of 25 gives 10% per roll.
			if (UnityEngine.Random.Range(0, 100) < 10)
			{
				int num169 = 1;
				for (int num170 = 0; num170 < 9; num170++)
				{
					if (UnityEngine.Random.Range(0, 100) < 5 + actorResources[6] / 5)
					{
						num169++;
					}
				}
				this.getGongFaId.Add(new int[]
				{
					actorId,
					partId,
					placeId,
					num169
				});
			}
			else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]) && flag4)
			{
				// Otherwise the actor asks the player to teach (event type 7) a gong fa he has at
				// level 80 or more and above the actor's, each passing (10 - field 2) * 10
				// percent.
				List<int> list58 = new List<int>(DateFile.instance.actorGongFas[mianActorId].Keys);
				if ((list58.Count > 0))
				{
					List<int> list59 = new List<int>();
					for (int num171 = 0; num171 < list58.Count; num171++)
					{
						int num172 = list58[num171];
						int gongFaLevel2 = DateFile.instance.GetGongFaLevel(mianActorId, num172, 0);
						if (gongFaLevel2 >= 80 && gongFaLevel2 > DateFile.instance.GetGongFaLevel(actorId, num172, 0) && UnityEngine.Random.Range(0, 100) < (10 - int.Parse(DateFile.instance.gongFaDate[num172][2])) * 10)
						{
							list59.Add(num172);
						}
					}
					if (list59.Count > 0)
					{
						this.AISetEvent(7, new int[]
						{
							0,
							actorId,
							224,
							actorId,
							list59[UnityEngine.Random.Range(0, list59.Count)]
						});
						this.AICantMove(actorId);
					}
				}
			}
			else if (list14.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][6]))
			{
				// Otherwise it watches someone here: goodness column 6, then 25 +
				// actorResources[1]. One random gong fa of each other actor that knows any is a
				// candidate.
				if (UnityEngine.Random.Range(0, 100) < 25 + actorResources[1])
				{
					List<int[]> list60 = new List<int[]>();
					for (int num173 = 0; num173 < list14.Count; num173++)
					{
						if (DateFile.instance.actorGongFas[list14[num173]].Count > 0)
						{
							List<int> list61 = new List<int>(DateFile.instance.actorGongFas[list14[num173]].Keys);
							int num174 = list61[UnityEngine.Random.Range(0, list61.Count)];
							if (num174 > 0)
							{
								list60.Add(new int[]
								{
									list14[num173],
									num174,
									DateFile.instance.GetGongFaLevel(list14[num173], num174, 0)
								});
							}
						}
					}
					if (list60.Count > 0)
					{
						int index2 = UnityEngine.Random.Range(0, list60.Count);
						int num175 = list60[index2][1];
						int num176 = list60[index2][0];
						bool flag19 = false;
						// Same 100 - field 2 * 10 chance as teaching.
						if (UnityEngine.Random.Range(0, 100) < 100 - int.Parse(DateFile.instance.gongFaDate[num175][2]) * 10)
						{
							// If the actor knows it and the other's level is higher, it gains 20%
							// of that level. In every other case ChangeActorGongFa is called with
							// zero gain.
							if (DateFile.instance.actorGongFas[actorId].ContainsKey(num175) && list60[index2][2] > DateFile.instance.GetGongFaLevel(actorId, num175, 0))
							{
								DateFile.instance.ChangeActorGongFa(actorId, num175, Mathf.Max(list60[index2][2] * 20 / 100, 1), 0, 0, true);
								flag19 = true;
							}
							else
							{
								DateFile.instance.ChangeActorGongFa(actorId, num175, 0, 0, 0, true);
								flag19 = true;
							}
						}
						if (flag19)
						{
							if (num176 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									211,
									partId,
									placeId,
									actorId,
									num175
								});
							}
							// On success or failure the watched actor may add the watcher to 401,
							// on its own goodness column 15.
							if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(num176)][15]))
							{
								DateFile.instance.AddSocial(num176, actorId, 401);
							}
							this.AiMoodChange(num176, -int.Parse(DateFile.instance.gongFaDate[num175][2]));
							this.AiFameChange(actorId, 101, 1, 0);
							this.AISetMassage(27, actorId, partId, placeId, new int[]
							{
								0,
								num175
							}, num176, true);
						}
						else
						{
							if (num176 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									212,
									partId,
									placeId,
									actorId,
									num175
								});
							}
							if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(num176)][15]))
							{
								DateFile.instance.AddSocial(num176, actorId, 401);
							}
							this.AiMoodChange(num176, -int.Parse(DateFile.instance.gongFaDate[num175][2]) / 2);
							this.AiFameChange(actorId, 101, 1, 0);
							this.AISetMassage(28, actorId, partId, placeId, new int[]
							{
								0,
								num175
							}, num176, true);
						}
						this.AICantMove(actorId);
						this.AICantMove(num176);
						// The watcher's mood change from goodness column 102 comes on top of
						// either outcome.
						this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
					}
				}
			}
			// Making an enemy uses goodness column 20. Targets are strangers, plus ties when field
			// 4 is 20 or less.
			if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][20]))
			{
				bool flag20 = num29 <= 20;
				List<int> list62 = new List<int>(list17);
				if (flag20)
				{
					list62.AddRange(list15);
				}
				int num177 = 0;
				if ((list62.Count > 0))
				{
					num177 = list62[UnityEngine.Random.Range(0, list62.Count)];
				}
				if (num177 > 0)
				{
					// Score is -actorResources[5] + 30 - field 15 / 30 - fame / 5, then -25 for
					// the same goodness and +25 when one side is 1 or 2 and the other 3 or 4.
					// Field 15 of 600 and fame 50 give 30 - 20 - 10 = 0 before index 5 and
					// goodness.
					int num178 = 0;
					num178 -= actorResources[5];
					num178 += 30 - int.Parse(DateFile.instance.GetActorDate(num177, 15, true)) / 30;
					num178 -= DateFile.instance.GetActorFame(num177) / 5;
					int actorGoodness = DateFile.instance.GetActorGoodness(num177);
					if (goodness == actorGoodness)
					{
						num178 -= 25;
					}
					else if ((goodness == 1 || goodness == 2) && (actorGoodness == 3 || actorGoodness == 4))
					{
						num178 += 25;
					}
					else if ((actorGoodness == 1 || actorGoodness == 2) && (goodness == 3 || goodness == 4))
					{
						num178 += 25;
					}
					// The player is exempt when 10 - |field 20| reaches GetWorldXXLevel + 4.
					if (num177 == mianActorId && 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(actorId, 20, false))) >= DateFile.instance.GetWorldXXLevel(false) + 4)
					{
						num178 = 0;
					}
					// The target's field 11 must also be above 14.
					if (UnityEngine.Random.Range(0, 100) < num178 && int.Parse(DateFile.instance.GetActorDate(num177, 11, false)) > 14)
					{
						DateFile.instance.AddSocial(actorId, num177, 401);
						this.AiMoodChange(actorId, -1);
						this.AiMoodChange(num177, -1);
						this.AiFameChange(actorId, 501, 1, num177);
						this.AISetMassage(38, actorId, partId, placeId, new int[1], num177, true);
						if (num177 == mianActorId)
						{
							this.aiTrunEvents.Add(new int[]
							{
								231,
								partId,
								placeId,
								actorId
							});
						}
						this.AICantMove(actorId);
						this.AICantMove(num177);
					}
				}
				else if (flag20)
				{
					// With no target and field 4 of 20 or less: an enemy in 401 here may be raised
					// to 402 (50%), or a 301 (40%), 308 (30%) or 306 (20%) tie broken.
					if (UnityEngine.Random.Range(0, 100) < 50 && DateFile.instance.HaveLifeDate(actorId, 401))
					{
						List<int> list63 = new List<int>();
						List<int> list64 = new List<int>(DateFile.instance.GetActorSocial(actorId, 401, false, false));
						if (list64.Count > 0)
						{
							for (int num179 = 0; num179 < list16.Count; num179++)
							{
								if (list64.Contains(list16[num179]))
								{
									list63.Add(list16[num179]);
								}
							}
							if (list63.Count > 0)
							{
								int num180 = list63[UnityEngine.Random.Range(0, list63.Count)];
								// The player resists with favor: the chance is (60000 - favor) /
								// 60001, so favor 30000 gives about 50%. The tie breaks below use
								// 30000, so favor at or above it shields him.
								if (num180 != mianActorId || (num180 == mianActorId && UnityEngine.Random.Range(0, 60001) < 60000 - DateFile.instance.GetActorFavor(false, mianActorId, actorId, false, false)))
								{
									DateFile.instance.AddSocial(actorId, num180, 402);
									this.AiMoodChange(actorId, -2);
									this.AiMoodChange(num180, -2);
									this.AiFameChange(actorId, 501, 1, num180);
									this.AISetMassage(39, actorId, partId, placeId, new int[1], num180, true);
									if (num180 == mianActorId)
									{
										this.aiTrunEvents.Add(new int[]
										{
											228,
											partId,
											placeId,
											actorId
										});
									}
									this.AICantMove(actorId);
									this.AICantMove(num180);
								}
							}
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < 40 && DateFile.instance.HaveLifeDate(actorId, 301))
					{
						List<int> list65 = new List<int>();
						List<int> list66 = new List<int>(DateFile.instance.GetActorSocial(actorId, 301, false, false));
						if (list66.Count > 0)
						{
							for (int num181 = 0; num181 < list15.Count; num181++)
							{
								if (list66.Contains(list15[num181]))
								{
									list65.Add(list15[num181]);
								}
							}
							if (list65.Count > 0)
							{
								int num182 = list65[UnityEngine.Random.Range(0, list65.Count)];
								if (num182 != mianActorId || (num182 == mianActorId && UnityEngine.Random.Range(0, 60001) < 30000 - DateFile.instance.GetActorFavor(false, mianActorId, actorId, false, false)))
								{
									DateFile.instance.RemoveActorSocial(actorId, num182, 301);
									this.AiMoodChange(actorId, -5);
									this.AiMoodChange(num182, -5);
									this.AISetMassage(40, actorId, partId, placeId, new int[1], num182, true);
									if (num182 == mianActorId)
									{
										this.aiTrunEvents.Add(new int[]
										{
											230,
											partId,
											placeId,
											actorId
										});
									}
									this.AICantMove(actorId);
									this.AICantMove(num182);
								}
							}
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < 30 && DateFile.instance.HaveLifeDate(actorId, 308))
					{
						List<int> list67 = new List<int>();
						List<int> list68 = new List<int>(DateFile.instance.GetActorSocial(actorId, 308, false, false));
						if (list68.Count > 0)
						{
							for (int num183 = 0; num183 < list15.Count; num183++)
							{
								if (list68.Contains(list15[num183]))
								{
									list67.Add(list15[num183]);
								}
							}
							if (list67.Count > 0)
							{
								int num184 = list67[UnityEngine.Random.Range(0, list67.Count)];
								if (num184 != mianActorId || (num184 == mianActorId && UnityEngine.Random.Range(0, 60001) < 30000 - DateFile.instance.GetActorFavor(false, mianActorId, actorId, false, false)))
								{
									DateFile.instance.RemoveActorSocial(actorId, num184, 308);
									this.AiMoodChange(actorId, -10);
									this.AiMoodChange(num184, -10);
									this.AISetMassage(41, actorId, partId, placeId, new int[1], num184, true);
									if (num184 == mianActorId)
									{
										this.aiTrunEvents.Add(new int[]
										{
											220,
											partId,
											placeId,
											actorId
										});
									}
									this.AICantMove(actorId);
									this.AICantMove(num184);
								}
							}
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < 20 && DateFile.instance.HaveLifeDate(actorId, 306))
					{
						List<int> list69 = new List<int>();
						List<int> list70 = new List<int>(DateFile.instance.GetActorSocial(actorId, 306, false, false));
						if (list70.Count > 0)
						{
							for (int num185 = 0; num185 < list15.Count; num185++)
							{
								if (list70.Contains(list15[num185]))
								{
									list69.Add(list15[num185]);
								}
							}
							if (list69.Count > 0)
							{
								int num186 = list69[UnityEngine.Random.Range(0, list69.Count)];
								if (num186 != mianActorId || (num186 == mianActorId && UnityEngine.Random.Range(0, 60001) < 30000 - DateFile.instance.GetActorFavor(false, mianActorId, actorId, false, false)))
								{
									DateFile.instance.RemoveActorSocial(actorId, num186, 306);
									this.AiMoodChange(actorId, -20);
									this.AiMoodChange(num186, -20);
									this.AISetMassage(42, actorId, partId, placeId, new int[1], num186, true);
									if (num186 == mianActorId)
									{
										this.aiTrunEvents.Add(new int[]
										{
											229,
											partId,
											placeId,
											actorId
										});
									}
									this.AICantMove(actorId);
									this.AICantMove(num186);
								}
							}
						}
					}
				}
			}
			else
			{
				// Reconciling with an enemy uses goodness column 19. Score: actorResources[5] +
				// (field 15 - 300) / 30 + fame / 5, ±25 by goodness, +25 if also a tie.
				if (list16.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][19]))
				{
					int num187 = list16[UnityEngine.Random.Range(0, list16.Count)];
					int num188 = 0;
					num188 += actorResources[5];
					num188 += (int.Parse(DateFile.instance.GetActorDate(num187, 15, true)) - 300) / 30;
					num188 += DateFile.instance.GetActorFame(num187) / 5;
					int actorGoodness2 = DateFile.instance.GetActorGoodness(num187);
					if (goodness == actorGoodness2)
					{
						num188 += 25;
					}
					else if ((goodness == 1 || goodness == 2) && (actorGoodness2 == 3 || actorGoodness2 == 4))
					{
						num188 -= 25;
					}
					else if ((actorGoodness2 == 1 || actorGoodness2 == 2) && (goodness == 3 || goodness == 4))
					{
						num188 -= 25;
					}
					if (list15.Contains(num187))
					{
						num188 += 25;
					}
					if (UnityEngine.Random.Range(0, 100) < num188)
					{
						// A 701 pursuit of this enemy is dropped first.
						if (DateFile.instance.GetLifeDate(actorId, 701, 0) == num187)
						{
							DateFile.instance.SetMoveToActor(actorId, -1, 701, 0);
						}
						// 402 steps down to 401; a plain 401 is removed.
						if (DateFile.instance.GetActorSocial(actorId, 402, false, false).Contains(num187))
						{
							DateFile.instance.RemoveActorSocial(actorId, num187, 402);
							DateFile.instance.AddSocial(actorId, num187, 401);
							if (num187 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									221,
									partId,
									placeId,
									actorId
								});
							}
							this.AiMoodChange(actorId, 5);
							this.AiMoodChange(num187, 5);
							this.AISetMassage(48, actorId, partId, placeId, new int[1], num187, true);
						}
						else
						{
							DateFile.instance.RemoveActorSocial(actorId, num187, 401);
							if (num187 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									222,
									partId,
									placeId,
									actorId
								});
							}
							this.AiMoodChange(actorId, 5);
							this.AiMoodChange(num187, 5);
							this.AISetMassage(49, actorId, partId, placeId, new int[1], num187, true);
						}
						this.AICantMove(actorId);
						this.AICantMove(num187);
					}
				}
				else if (list15.Count > 0)
				{
					// With a tie here, the pair must differ in both life 601 and 602 for any step
					// below.
					int num189 = list15[UnityEngine.Random.Range(0, list15.Count)];
					int num190 = int.Parse(DateFile.instance.GetActorDate(num189, 19, false));
					int gangValueId2 = DateFile.instance.GetGangValueId(num190, int.Parse(DateFile.instance.GetActorDate(num189, 20, false)));
					if (DateFile.instance.GetLifeDate(num189, 601, 0) != DateFile.instance.GetLifeDate(actorId, 601, 0) && DateFile.instance.GetLifeDate(num189, 602, 0) != DateFile.instance.GetLifeDate(actorId, 602, 0))
					{
						// flag21 is the player's consent, favor / 300 percent, so favor 15000
						// gives 50%. Other partners always consent.
						bool flag21 = num189 != mianActorId || (num189 == mianActorId && UnityEngine.Random.Range(0, 100) < DateFile.instance.GetActorFavor(false, mianActorId, actorId, false, false) / 300);
						// Marriage (309) needs, among others: a mutual 306, no 309 on either side,
						// both over 14 in field 11, both field 2 equal to 0, the partner not
						// family and both gang rows allowing it through preset 803.
						if (UnityEngine.Random.Range(0, 100) < 50 && !this.allFamily.Contains(num189) && flag2 && int.Parse(DateFile.instance.GetActorDate(num189, 11, false)) > 14 && DateFile.instance.GetActorSocial(actorId, 306, false, false).Contains(num189) && DateFile.instance.GetActorSocial(num189, 306, false, false).Contains(actorId) && DateFile.instance.GetActorSocial(actorId, 309, false, false).Count <= 0 && DateFile.instance.GetActorSocial(num189, 309, false, false).Count <= 0 && int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][803]) != 0 && int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId2][803]) != 0 && (float)int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) == 0f && (float)int.Parse(DateFile.instance.GetActorDate(num189, 2, false)) == 0f && int.Parse(DateFile.instance.GetActorDate(num189, 6, false)) == 0 && flag21)
						{
							// The player gets a type-8 event instead of the change.
							if (num189 == mianActorId)
							{
								this.AISetEvent(8, new int[]
								{
									0,
									actorId,
									232,
									actorId
								});
							}
							else
							{
								int num191 = int.Parse(DateFile.instance.GetActorDate(actorId, 14, false));
								int num192 = int.Parse(DateFile.instance.GetActorDate(num189, 14, false));
								int num193 = Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(num189, 20, false)));
								// Any 705 love trip between the two is ended.
								if (DateFile.instance.GetLifeDate(actorId, 705, 0) == num189)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, 705, 0);
								}
								if (DateFile.instance.GetLifeDate(num189, 705, 0) == actorId)
								{
									DateFile.instance.SetMoveToActor(num189, -1, 705, 0);
								}
								DateFile.instance.AddSocial(actorId, num189, 309);
								this.AiMoodChange(actorId, 50);
								this.AiMoodChange(num189, 50);
								this.AiFameChange(actorId, 5, 5, num189);
								this.AiFameChange(num189, 5, 5, actorId);
								this.AISetMassage(50, actorId, partId, placeId, new int[1], num189, true);
								DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
								DateFile.instance.ChangeActorFeature(num189, 4001, 4002);
								// A child is tried only when the pair's field 14 differs; the one
								// with field 14 of 1 is passed as father.
								if (num191 != int.Parse(DateFile.instance.GetActorDate(num189, 14, false)) && this.AISetChildren((num191 != 1) ? num189 : actorId, (num191 != 1) ? actorId : num189, 1, 1))
								{
									num -= 50;
								}
								// Different gangs, so one partner moves into the other's gang. The
								// actor moves when its |field 20| + field 14 is higher, or on 50%
								// when equal; the new level is the other's absolute level, negated
								// when the receiving row's preset 802 is not 0.
								if (num23 != num190)
								{
									int gangId = num189;
									int gangId2 = num190;
									int gangId3 = num23;
									int toLevel = (int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][802]) == 0) ? num26 : (-num26);
									if (num193 + num192 < num26 + num191 || (UnityEngine.Random.Range(0, 100) < 50 && num193 + num192 == num26 + num191))
									{
										gangId = actorId;
										gangId2 = num23;
										gangId3 = num190;
										toLevel = ((int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId2][802]) == 0) ? num193 : (-num193));
									}
									this.AIChangeGong(gangId, gangId2, int.Parse(DateFile.instance.GetActorDate(gangId, 20, false)), gangId3, toLevel);
								}
								else if (num26 != num193)
								{
									// Same gang, different |field 20|: the partner with the higher
									// absolute value is moved to the lower one.
									int gangId4 = num189;
									int num194 = num193;
									int toLevel2 = (int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][802]) == 0) ? num26 : (-num26);
									if (num193 < num26)
									{
										gangId4 = actorId;
										num194 = num26;
										toLevel2 = ((int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId2][802]) == 0) ? num193 : (-num193));
									}
									this.AIChangeGongLevel(gangId4, num23, num194, toLevel2);
								}
								// Each shared trait (same field 14, or a 302 to 305, 310 or 311
								// tie either way) adds fame 401 of size 5 to both.
								if (num191 == num192)
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 302, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 302, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 303, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 303, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 304, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 304, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 305, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 305, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 310, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 310, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 311, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 311, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 5, 0);
									this.AiFameChange(num189, 401, 5, 0);
								}
							}
							this.AICantMove(actorId);
							this.AICantMove(num189);
						}
						else if (UnityEngine.Random.Range(0, 100) < 50 && DateFile.instance.GetActorSocial(actorId, 312, false, false).Contains(num189) && DateFile.instance.GetActorSocial(num189, 312, false, false).Contains(actorId) && !DateFile.instance.GetActorSocial(actorId, 306, false, false).Contains(num189) && !DateFile.instance.GetActorSocial(num189, 306, false, false).Contains(actorId) && !DateFile.instance.GetActorSocial(actorId, 309, false, false).Contains(num189) && !DateFile.instance.GetActorSocial(num189, 309, false, false).Contains(actorId) && flag21)
						{
							// Sworn ties (306) need a mutual 312 and neither 306 nor 309 between
							// them. The fame 401 checks below give size 1.
							if (num189 == mianActorId)
							{
								this.AISetEvent(8, new int[]
								{
									0,
									actorId,
									231,
									actorId
								});
							}
							else
							{
								if (DateFile.instance.GetLifeDate(actorId, 705, 0) == num189)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, 705, 0);
								}
								if (DateFile.instance.GetLifeDate(num189, 705, 0) == actorId)
								{
									DateFile.instance.SetMoveToActor(num189, -1, 705, 0);
								}
								DateFile.instance.AddSocial(actorId, num189, 306);
								this.AiMoodChange(actorId, 25);
								this.AiMoodChange(num189, 25);
								this.AiFameChange(actorId, 5, 1, num189);
								this.AiFameChange(num189, 5, 1, actorId);
								this.AISetMassage(51, actorId, partId, placeId, new int[1], num189, true);
								// Fame 401 also comes when either partner's field 2 is not 0.
								if ((float)int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) != 0f || (float)int.Parse(DateFile.instance.GetActorDate(num189, 2, false)) != 0f)
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) == int.Parse(DateFile.instance.GetActorDate(num189, 14, false)))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 302, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 302, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 303, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 303, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 304, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 304, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 305, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 305, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 310, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 310, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
								if (DateFile.instance.GetActorSocial(actorId, 311, false, false).Contains(num189) || DateFile.instance.GetActorSocial(num189, 311, false, false).Contains(actorId))
								{
									this.AiFameChange(actorId, 401, 1, 0);
									this.AiFameChange(num189, 401, 1, 0);
								}
							}
							this.AICantMove(actorId);
							this.AICantMove(num189);
						}
						else if (!DateFile.instance.GetActorSocial(actorId, 312, false, false).Contains(num189) && UnityEngine.Random.Range(0, 100) < this.AIGetLove(actorId, num189))
						{
							// Falling in love needs no 312 yet and a passing AIGetLove roll.
							this.AISetOtherLove(mianActorId, actorId, num189, partId, placeId);
							this.AICantMove(actorId);
							this.AICantMove(num189);
						}
						else if (!flag3 && UnityEngine.Random.Range(0, 100) < 20 && !DateFile.instance.GetActorSocial(actorId, 308, false, false).Contains(num189))
						{
							// 20% chance and no 308 yet: adoption if AIGetChildren allows,
							// otherwise a 308 tie from a 301 (20%) or 307 (40%).
							if (this.AIGetChildren(actorId, num189))
							{
								this.AISetOtherChildren(actorId, num189, partId, placeId);
								this.AICantMove(actorId);
								this.AICantMove(num189);
							}
							else if ((DateFile.instance.GetActorSocial(actorId, 301, false, false).Contains(num189) && UnityEngine.Random.Range(0, 100) < 20) || (DateFile.instance.GetActorSocial(actorId, 307, false, false).Contains(num189) && UnityEngine.Random.Range(0, 100) < 40))
							{
								// Blocked by an existing 309, 304 or 310, or when either side
								// already has nine 308 ties.
								if (!DateFile.instance.GetActorSocial(actorId, 309, false, false).Contains(num189) && !DateFile.instance.GetActorSocial(actorId, 304, false, false).Contains(num189) && !DateFile.instance.GetActorSocial(actorId, 310, false, false).Contains(num189) && DateFile.instance.GetActorSocial(actorId, 308, false, false).Count < 9 && DateFile.instance.GetActorSocial(num189, 308, false, false).Count < 9 && flag21)
								{
									if (num189 == mianActorId)
									{
										this.AISetEvent(8, new int[]
										{
											0,
											actorId,
											233,
											actorId
										});
									}
									else
									{
										if (DateFile.instance.GetLifeDate(actorId, 705, 0) == num189)
										{
											DateFile.instance.SetMoveToActor(actorId, -1, 705, 0);
										}
										if (DateFile.instance.GetLifeDate(num189, 705, 0) == actorId)
										{
											DateFile.instance.SetMoveToActor(num189, -1, 705, 0);
										}
										DateFile.instance.AddSocial(actorId, num189, 308);
										this.AiMoodChange(actorId, 25);
										this.AiMoodChange(num189, 25);
										this.AiFameChange(actorId, 3, 1, num189);
										this.AiFameChange(num189, 3, 1, actorId);
										this.AISetMassage(52, actorId, partId, placeId, new int[1], num189, true);
									}
									this.AICantMove(actorId);
									this.AICantMove(num189);
								}
							}
						}
					}
				}
				else if (list17.Count > 0)
				{
					// Stranger score: (field 15 - 300) / 30 + fame / 5, ±25 by goodness. If it
					// passes, adoption, love (goodness column 18 and AIGetLove) or a 301 tie is
					// tried, in that order.
					int num195 = list17[UnityEngine.Random.Range(0, list17.Count)];
					if (num195 > 0)
					{
						int num196 = 0;
						num196 += (int.Parse(DateFile.instance.GetActorDate(num195, 15, true)) - 300) / 30;
						num196 += DateFile.instance.GetActorFame(num195) / 5;
						int actorGoodness3 = DateFile.instance.GetActorGoodness(num195);
						if (goodness == actorGoodness3)
						{
							num196 += 25;
						}
						else if ((goodness == 1 || goodness == 2) && (actorGoodness3 == 3 || actorGoodness3 == 4))
						{
							num196 -= 25;
						}
						else if ((actorGoodness3 == 1 || actorGoodness3 == 2) && (goodness == 3 || goodness == 4))
						{
							num196 -= 25;
						}
						if (UnityEngine.Random.Range(0, 100) < num196)
						{
							if (this.AIGetChildren(actorId, num195))
							{
								this.AISetOtherChildren(actorId, num195, partId, placeId);
								this.AICantMove(actorId);
								this.AICantMove(num195);
							}
							else if (!DateFile.instance.GetActorSocial(actorId, 312, false, false).Contains(num195) && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][18]) && UnityEngine.Random.Range(0, 100) < this.AIGetLove(actorId, num195))
							{
								this.AISetOtherLove(mianActorId, actorId, num195, partId, placeId);
								this.AICantMove(actorId);
								this.AICantMove(num195);
							}
							else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][8]) && int.Parse(DateFile.instance.GetActorDate(num195, 11, false)) >= 6 && (num195 != mianActorId || (num195 == mianActorId && UnityEngine.Random.Range(0, 100) < DateFile.instance.GetActorFavor(false, mianActorId, actorId, false, false) / 300)))
							{
								// A 301 tie also needs goodness column 8 and the stranger's field
								// 11 at 6 or more.
								DateFile.instance.AddSocial(actorId, num195, 301);
								this.AiMoodChange(actorId, 5);
								this.AiMoodChange(num195, 5);
								this.AiFameChange(actorId, 1, 1, num195);
								this.AiFameChange(num195, 1, 1, actorId);
								if (num195 == mianActorId)
								{
									this.aiTrunEvents.Add(new int[]
									{
										223,
										partId,
										placeId,
										actorId
									});
								}
								this.AISetMassage(45, actorId, partId, placeId, new int[1], num195, true);
								this.AICantMove(actorId);
								this.AICantMove(num195);
							}
						}
					}
				}
			}
			// Intimacy needs field 11 over 14 and a tie here, with ageDate column 96 of the
			// clamped field 11 as the chance.
			if (flag2 && list15.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.ageDate[Mathf.Clamp(num20, 0, 100)][96]))
			{
				int num197 = int.Parse(DateFile.instance.GetActorDate(actorId, 14, false));
				// Skipped when the actor already has feature 1001 (field 14 of 1) or 1002
				// (otherwise); partners with their matching feature are skipped too.
				if (!DateFile.instance.GetActorFeature(actorId).Contains((num197 != 1) ? 1002 : 1001))
				{
					List<int> list71 = new List<int>();
					List<int> list72 = new List<int>();
					List<int> list73 = new List<int>();
					for (int num198 = 0; num198 < list15.Count; num198++)
					{
						int num199 = list15[num198];
						if (!DateFile.instance.GetActorFeature(num199).Contains((int.Parse(DateFile.instance.GetActorDate(num199, 14, false)) != 1) ? 1002 : 1001))
						{
							if (int.Parse(DateFile.instance.GetActorDate(num199, 11, false)) > 14)
							{
								if (int.Parse(DateFile.instance.GetActorDate(num199, 2, false)) == 0)
								{
									if (DateFile.instance.GetActorSocial(actorId, 309, false, false).Contains(num199))
									{
										list71.Add(num199);
									}
									if (DateFile.instance.GetActorSocial(actorId, 306, false, false).Contains(num199))
									{
										list72.Add(num199);
									}
									if (DateFile.instance.GetActorSocial(actorId, 312, false, false).Contains(num199))
									{
										list73.Add(num199);
									}
								}
							}
						}
					}
					bool flag22 = (float)int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) == 0f;
					// Spouses (309) on 80%, then sworn (306) on goodness column 24, both only when
					// the actor's field 2 is 0; then someone in 312 on goodness column 25.
					if (flag22 && list71.Count > 0 && UnityEngine.Random.Range(0, 100) < 80)
					{
						int num200 = list71[UnityEngine.Random.Range(0, list71.Count)];
						if (num200 == mianActorId)
						{
							this.aiTrunEvents.Add(new int[]
							{
								234,
								partId,
								placeId,
								actorId
							});
						}
						this.AiMoodChange(actorId, UnityEngine.Random.Range(-10, 11));
						this.AiMoodChange(num200, UnityEngine.Random.Range(-10, 11));
						DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
						DateFile.instance.ChangeActorFeature(num200, 4001, 4002);
						if (num197 != int.Parse(DateFile.instance.GetActorDate(num200, 14, false)) && this.AISetChildren((num197 != 1) ? num200 : actorId, (num197 != 1) ? actorId : num200, 1, 1))
						{
							num -= 50;
						}
						this.AICantMove(actorId);
						this.AICantMove(num200);
					}
					else if (flag22 && list72.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][24]))
					{
						int num201 = list72[UnityEngine.Random.Range(0, list72.Count)];
						if (num201 == mianActorId)
						{
							this.aiTrunEvents.Add(new int[]
							{
								234,
								partId,
								placeId,
								actorId
							});
						}
						this.AiMoodChange(actorId, UnityEngine.Random.Range(-10, 11));
						this.AiMoodChange(num201, UnityEngine.Random.Range(-10, 11));
						DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
						DateFile.instance.ChangeActorFeature(num201, 4001, 4002);
						if (num197 != int.Parse(DateFile.instance.GetActorDate(num201, 14, false)) && this.AISetChildren((num197 != 1) ? num201 : actorId, (num197 != 1) ? actorId : num201, 1, 1))
						{
							num -= 50;
						}
						this.AICantMove(actorId);
						this.AICantMove(num201);
					}
					else if (list73.Count > 0 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][25]))
					{
						int num202 = list73[UnityEngine.Random.Range(0, list73.Count)];
						// The player, or a partner whose field 993 + 5000 exceeds num22, gets the
						// 401 entry and message 99. Otherwise the actor's mood change is ten times
						// larger, and the partner records message 97 or 96, with 402 added
						// outright or on 50%.
						if (num202 == mianActorId || num22 < int.Parse(DateFile.instance.GetActorDate(num202, 993, false)) + 5000)
						{
							if (num202 == mianActorId)
							{
								this.aiTrunEvents.Add(new int[]
								{
									233,
									partId,
									placeId,
									actorId
								});
							}
							DateFile.instance.AddSocial(num202, actorId, 401);
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]));
							this.AISetMassage(99, actorId, partId, placeId, new int[1], num202, true);
						}
						else
						{
							this.AiMoodChange(actorId, int.Parse(DateFile.instance.goodnessDate[goodness][102]) * 10);
							if (DateFile.instance.GetActorSocial(num202, 312, false, false).Contains(actorId))
							{
								this.AiMoodChange(num202, UnityEngine.Random.Range(-10, 11));
								if (UnityEngine.Random.Range(0, 100) < 50)
								{
									DateFile.instance.AddSocial(num202, actorId, 402);
								}
								this.AISetMassage(97, num202, partId, placeId, new int[1], actorId, true);
							}
							else
							{
								this.AiMoodChange(num202, -50);
								DateFile.instance.AddSocial(num202, actorId, 402);
								this.AISetMassage(96, num202, partId, placeId, new int[1], actorId, true);
							}
							DateFile.instance.ChangeActorFeature(actorId, 4001, 4002);
							DateFile.instance.ChangeActorFeature(num202, 4001, 4002);
							if (num197 != int.Parse(DateFile.instance.GetActorDate(num202, 14, false)))
							{
								int fatherId = (num197 != 1) ? num202 : actorId;
								int motherId = (num197 != 1) ? actorId : num202;
								// Father and mother follow field 14. The setFather/setMother pair
								// given to AISetChildren is 0/1 when the actor's field 14 is 1,
								// and 1/0 otherwise.
								int setFather;
								if (num197 == 1)
								{
									setFather = 0;
								}
								else
								{
									setFather = 1;
								}
								if (this.AISetChildren(fatherId, motherId, setFather, (num197 != 1) ? 0 : 1))
								{
									num -= 50;
								}
							}
						}
						this.AICantMove(actorId);
						this.AICantMove(num202);
					}
				}
			}
			if (!flag3)
			{
				// Resource 5 is topped up by num30 / 10 while below num30 * 10; num30 of 2000 adds
				// 200 while under 20000.
				if (actorResource[5] < num30 * 10)
				{
					UIDate.instance.ChangeResource(actorId, 5, num30 / 10, true);
				}
				// 75% chance to work for income; otherwise the windfall or loss rolls below.
				if (UnityEngine.Random.Range(0, 100) < 75)
				{
					int num203 = ((num21 == 2 && UnityEngine.Random.Range(0, 100) < 50) || (num21 == 4 && int.Parse(DateFile.instance.GetGangDate(num23, 1)) != 0)) ? (num21 + 100) : num21;
					int num204 = int.Parse(DateFile.instance.aiShopingDate[num203][4]);
					int num205 = (num204 == 0) ? int.Parse(DateFile.instance.aiShopingDate[num203][5]) : ((int.Parse(DateFile.instance.GetActorDate(actorId, num204, true)) - 30) * 150 / 100);
					// Work uses the same column 4/5 chance as shopping, plus actorResources[2].
					if (UnityEngine.Random.Range(0, 100) < num205 + actorResources[2])
					{
						string[] array5 = DateFile.instance.presetGangGroupDateValue[gangValueId][711].Split(new char[]
						{
							'|'
						});
						// Income is num30 / 100 * (100 + preset 711[type] / 5) / 100. num30 of
						// 2000 and 50 give 20 * 110 / 100 = 22, and num30 below 100 gives nothing.
						int num206 = num30 / 100 * (100 + int.Parse(array5[num21]) / 5) / 100;
						if (num206 > 0)
						{
							UIDate.instance.ChangeResource(actorId, num21, num206, true);
							// Types other than 6 may also find an item, at 25 + actorResources[2]
							// percent, through WorldMapSystem.GetTimeWorkItem.
							if (num21 != 6)
							{
								if (UnityEngine.Random.Range(0, 100) < 25 + actorResources[2])
								{
									int timeWorkItem = WorldMapSystem.instance.GetTimeWorkItem(actorId, partId, placeId, num21, -1, true, false);
									if (timeWorkItem != 0)
									{
										if (int.Parse(DateFile.instance.GetItemDate(timeWorkItem, 8, true)) >= 8)
										{
											this.aiTrunEvents.Add(new int[]
											{
												201,
												partId,
												placeId,
												actorId,
												int.Parse(DateFile.instance.GetItemDate(timeWorkItem, 999, true))
											});
											this.AISetMassage(8, actorId, partId, placeId, new int[]
											{
												num21,
												int.Parse(DateFile.instance.GetItemDate(timeWorkItem, 999, true))
											}, -1, true);
										}
										else
										{
											this.AISetMassage(59, actorId, partId, placeId, new int[]
											{
												num21,
												int.Parse(DateFile.instance.GetItemDate(timeWorkItem, 999, true))
											}, -1, true);
										}
										this.AiMoodChange(actorId, int.Parse(DateFile.instance.GetItemDate(timeWorkItem, 103, true)));
									}
								}
							}
							int num207 = 0;
							// Work drains the place: 30 when map field 89 is 0, 20 for 4, 10 for 5
							// and none for other values.
							int num208 = int.Parse(DateFile.instance.GetNewMapDate(partId, placeId, 89));
							if (num208 != 0)
							{
								switch (num208)
								{
								case 4:
									num207 = 20;
									break;
								case 5:
									num207 = 10;
									break;
								}
							}
							else
							{
								num207 = 30;
							}
							if (num207 > 0)
							{
								UIDate.instance.ChangePlaceResource(true, -num207, partId, placeId, num21, false);
							}
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][23]))
					{
						if (flag4)
						{
							int num209 = 10 - num26;
							// Asking the player for resources: 100 + (10 - |field 20|)^2 * 15 to
							// 30, tripled for type 5. |field 20| of 4 with a roll of 20 gives 820.
							// Asked only when the player holds that much.
							int num210 = 100 + num209 * num209 * UnityEngine.Random.Range(15, 31);
							if (num21 == 5)
							{
								num210 *= 3;
							}
							if (ActorMenu.instance.ActorResource(mianActorId)[num21] >= num210)
							{
								this.AISetEvent(9, new int[]
								{
									0,
									actorId,
									209,
									actorId,
									num21,
									num210
								});
								this.AICantMove(actorId);
							}
						}
					}
				}
				else
				{
					// A windfall comes on 50% times 5 + actorResources[6] / 10 percent; otherwise
					// a loss on 5 - actorResources[6] / 10, so index 6 of 50 or more rules out
					// losses.
					if (UnityEngine.Random.Range(0, 100) < 50 && UnityEngine.Random.Range(0, 100) < 5 + actorResources[6] / 10)
					{
						this.getRActorId.Add(new int[]
						{
							actorId,
							num21,
							partId,
							placeId
						});
					}
					else if (UnityEngine.Random.Range(0, 100) < 5 - actorResources[6] / 10)
					{
						this.loseRActorId.Add(new int[]
						{
							actorId,
							num21,
							partId,
							placeId
						});
					}
				}
				// flag23 means the actor is away from its gang home.
				bool flag23 = partId != num27 || placeId != num28;
				// Gang-16 members away from home and working are sent home, as is anyone with life
				// key 709, which is cleared.
				bool flag24 = num23 == 16 && flag23 && DateFile.instance.ActorIsWorking(actorId) != null;
				if (DateFile.instance.HaveLifeDate(actorId, 709))
				{
					flag24 = true;
					DateFile.instance.SetMoveToActor(actorId, -1, 709, 0);
				}
				if (flag24)
				{
					// A forced return drops the actor's player events and removes earlier no-move
					// marks, so this move goes through unless an actor acting later marks it
					// again.
					this.cantDoEventActor.Add(actorId);
					this.cantMoveActor.Remove(actorId);
					this.AIMoveToActor(actorId, partId, placeId, num27, num28, 0, 0, 0);
				}
				else if (flag2)
				{
					// For those over 14, AINeedBack for Hp, Sp, mianQi or poison sends an actor
					// that is away back home and ends its turn.
					bool flag25 = false;
					for (int num211 = 0; num211 < 4; num211++)
					{
						if (this.AINeedBack(actorId, num211))
						{
							flag25 = true;
							break;
						}
					}
					if (flag25)
					{
						if (flag23)
						{
							this.AIMoveToActor(actorId, partId, placeId, num27, num28, 0, 0, 0);
							return num;
						}
					}
					// A 708 record reads as {part, place, actor, countdown}. It is dropped if the
					// actor is missing or dead, or with event 245 when GetActorFavor is under 3.
					// At the place the countdown falls by one; below 0 it ends with favor -6000
					// and event 244, otherwise event 243 is raised.
					if (DateFile.instance.HaveLifeDate(actorId, 708))
					{
						int num212 = 708;
						int lifeDate = DateFile.instance.GetLifeDate(actorId, num212, 2);
						if (lifeDate <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate, 26, false)) > 0)
						{
							DateFile.instance.actorLife[actorId].Remove(num212);
						}
						else if (DateFile.instance.GetActorFavor(false, mianActorId, actorId, true, false) < 3)
						{
							DateFile.instance.actorLife[actorId].Remove(num212);
							this.aiTrunEvents.Add(new int[]
							{
								245,
								partId,
								placeId,
								actorId
							});
						}
						else
						{
							int lifeDate2 = DateFile.instance.GetLifeDate(actorId, num212, 0);
							int lifeDate3 = DateFile.instance.GetLifeDate(actorId, num212, 1);
							if (partId == lifeDate2 && placeId == lifeDate3)
							{
								List<int> list74 = DateFile.instance.actorLife[actorId][num212];
								list74[3] = list74[3] - 1;
								if (DateFile.instance.actorLife[actorId][num212][3] < 0)
								{
									DateFile.instance.actorLife[actorId].Remove(num212);
									DateFile.instance.ChangeFavor(actorId, -6000, true, true);
									this.aiTrunEvents.Add(new int[]
									{
										244,
										partId,
										placeId,
										actorId
									});
								}
								else
								{
									this.aiTrunEvents.Add(new int[]
									{
										243,
										partId,
										placeId,
										actorId
									});
								}
							}
							else
							{
								// Not there yet: move, with a 25% chance of a neighbour of the
								// target place.
								this.AIMoveToActor(actorId, partId, placeId, lifeDate2, lifeDate3, 25, 0, 0);
							}
						}
					}
					else if (DateFile.instance.HaveLifeDate(actorId, 704))
					{
						// 704 leads to a gang member; on meeting, a join score decides.
						int num214 = 704;
						int lifeDate4 = DateFile.instance.GetLifeDate(actorId, num214, 0);
						if (lifeDate4 <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate4, 26, false)) > 0)
						{
							DateFile.instance.SetMoveToActor(actorId, -1, num214, 0);
						}
						else
						{
							List<int> list76 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate4));
							if (partId == list76[0] && placeId == list76[1])
							{
								// Score: field 15 / 90 + fame / 10, ±20 by goodness, +10 if a tie,
								// -35 if an enemy, plus the sum of fields 501-516 / 40 and of
								// 601-614 / 35. The chance below is at least 10%.
								int num215 = 0;
								num215 += int.Parse(DateFile.instance.GetActorDate(actorId, 15, true)) / 90;
								num215 += DateFile.instance.GetActorFame(actorId) / 10;
								int actorGoodness4 = DateFile.instance.GetActorGoodness(lifeDate4);
								if (goodness == actorGoodness4)
								{
									num215 += 20;
								}
								else if ((goodness == 1 || goodness == 2) && (actorGoodness4 == 3 || actorGoodness4 == 4))
								{
									num215 -= 20;
								}
								else if ((actorGoodness4 == 1 || actorGoodness4 == 2) && (goodness == 3 || goodness == 4))
								{
									num215 -= 20;
								}
								if (list15.Contains(lifeDate4))
								{
									num215 += 10;
								}
								if (list16.Contains(lifeDate4))
								{
									num215 -= 35;
								}
								int num216 = 0;
								for (int num217 = 0; num217 < 16; num217++)
								{
									num216 += int.Parse(DateFile.instance.GetActorDate(actorId, 501 + num217, true));
								}
								int num218 = 0;
								for (int num219 = 0; num219 < 14; num219++)
								{
									num218 += int.Parse(DateFile.instance.GetActorDate(actorId, 601 + num219, true));
								}
								num215 += num216 / 40 + num218 / 35;
								int num220 = int.Parse(DateFile.instance.GetActorDate(lifeDate4, 19, false));
								int num221 = int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num220, 9)][1]);
								int num222 = DateFile.instance.GetGangActor(num220, 9).Count;
								if (num222 > num221)
								{
									num215 -= (num221 - num222) * 10;
								}
								if (UnityEngine.Random.Range(0, 100) < Mathf.Max(num215, 10))
								{
									// Joining moves the actor to the member's gang at level 9.
									// Meeting a member of its own gang only changes moods.
									if (num220 != num23)
									{
										this.AIChangeGong(actorId, num23, num25, num220, 9);
									}
									this.AiMoodChange(actorId, 10);
									this.AiMoodChange(lifeDate4, 10);
									this.AISetMassage(47, actorId, partId, placeId, new int[1], lifeDate4, true);
								}
								else
								{
									this.AiMoodChange(actorId, -1);
									this.AISetMassage(93, actorId, partId, placeId, new int[1], lifeDate4, true);
								}
								// The 704 record ends after the meeting whatever the result.
								DateFile.instance.SetMoveToActor(actorId, -1, num214, 0);
							}
							else if (DateFile.instance.actorLife[actorId][num214].Count >= 3)
							{
								List<int> list77 = DateFile.instance.actorLife[actorId][num214];
								// Records with a third entry count the turns spent on the road;
								// the tenth increment gives the trip up.
								list77[2] = list77[2] + 1;
								if (DateFile.instance.actorLife[actorId][num214][2] >= 10)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, num214, 0);
								}
								else
								{
									this.AIMoveToActor(actorId, partId, placeId, list76[0], list76[1], 25, 0, 0);
								}
							}
							else
							{
								this.AIMoveToActor(actorId, partId, placeId, list76[0], list76[1], 25, 0, 0);
							}
						}
					}
					else if (DateFile.instance.HaveLifeDate(actorId, 701))
					{
						int num224 = 701;
						int lifeDate5 = DateFile.instance.GetLifeDate(actorId, num224, 0);
						// 701 ends when the target is missing or dead, or when Hp or Sp is at or
						// above MaxHp/MaxSp(..., 40).
						if (lifeDate5 <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate5, 26, false)) > 0 || ActorMenu.instance.Hp(actorId, false) >= ActorMenu.instance.MaxHp(actorId, 40) || ActorMenu.instance.Sp(actorId, false) >= ActorMenu.instance.MaxSp(actorId, 40))
						{
							DateFile.instance.SetMoveToActor(actorId, -1, num224, 0);
						}
						else
						{
							List<int> list79 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate5));
							if (partId == list79[0] && placeId == list79[1])
							{
								// On meeting the target, a fight happens on 50 + actorResources[3]
								// percent. The record is renewed by SetMoveToActor afterwards
								// either way.
								if (UnityEngine.Random.Range(0, 100) < 50 + actorResources[3])
								{
									// list80 holds the target's ties, except the player and the
									// attacker.
									List<int> list80 = new List<int>();
									for (int num225 = 0; num225 < 12; num225++)
									{
										if (DateFile.instance.HaveLifeDate(lifeDate5, 301 + num225))
										{
											List<int> list81 = new List<int>(DateFile.instance.GetActorSocial(lifeDate5, 301 + num225, false, false));
											for (int num226 = 0; num226 < list81.Count; num226++)
											{
												int num227 = list81[num226];
												if (num227 != mianActorId && num227 != actorId)
												{
													list80.Add(num227);
												}
											}
										}
									}
									List<int> list82 = new List<int>
									{
										actorId
									};
									List<int> list83 = new List<int>
									{
										lifeDate5
									};
									// Bystanders over 14, other than the player, take sides. The
									// attacker's ties join it, unless they are also the target's
									// ties and pass goodness columns 12 and 13; then they join the
									// target. Non-ties who are the target's ties join the target.
									for (int num228 = 0; num228 < list14.Count; num228++)
									{
										int num229 = list14[num228];
										if (int.Parse(DateFile.instance.GetActorDate(num229, 11, false)) > 14)
										{
											if (num229 != mianActorId)
											{
												if (list15.Contains(num229))
												{
													if (list80.Contains(num229) && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][12]))
													{
														this.AiMoodChange(actorId, -1);
														this.AiMoodChange(num229, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(num229)][102]));
														if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][13]))
														{
															this.AiMoodChange(actorId, -2);
															this.AiMoodChange(num229, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(num229)][102]));
															this.AISetMassage(29, actorId, partId, placeId, new int[]
															{
																lifeDate5,
																0
															}, num229, true);
															// Column 14 also makes such a defector the
															// attacker's enemy: 401, or 402 if already 401.
															if (UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][14]))
															{
																if (DateFile.instance.GetActorSocial(actorId, 401, false, false).Contains(num229))
																{
																	DateFile.instance.AddSocial(actorId, num229, 402);
																	this.AISetMassage(39, actorId, partId, placeId, new int[1], num229, true);
																}
																else
																{
																	DateFile.instance.AddSocial(actorId, num229, 401);
																	this.AISetMassage(30, actorId, partId, placeId, new int[1], num229, true);
																}
															}
															list83.Add(num229);
														}
													}
													else
													{
														list82.Add(num229);
													}
												}
												else if (list80.Contains(num229) && !list83.Contains(num229))
												{
													list83.Add(num229);
												}
											}
										}
									}
									// Against the player, each attacker-side fighter is queued for
									// battle 102. Otherwise DoAIBattle resolves the fight with
									// power 1 on each side.
									if (lifeDate5 == mianActorId)
									{
										foreach (int num230 in list82)
										{
											this.AIBattleToPlayer(num230, 102);
										}
									}
									else
									{
										this.DoAIBattle(actorId, lifeDate5, partId, placeId, list82, list83, 1, 1);
									}
								}
								DateFile.instance.SetMoveToActor(actorId, lifeDate5, num224, 0);
							}
							else if (DateFile.instance.actorLife[actorId][num224].Count >= 3)
							{
								List<int> list84 = DateFile.instance.actorLife[actorId][num224];
								list84[2] = list84[2] + 1;
								if (DateFile.instance.actorLife[actorId][num224][2] >= 10)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, num224, 0);
								}
								else
								{
									this.AIMoveToActor(actorId, partId, placeId, list79[0], list79[1], 25, 0, 0);
								}
							}
							else
							{
								this.AIMoveToActor(actorId, partId, placeId, list79[0], list79[1], 25, 0, 0);
							}
						}
					}
					else if (DateFile.instance.HaveLifeDate(actorId, 703))
					{
						int num232 = 703;
						int lifeDate6 = DateFile.instance.GetLifeDate(actorId, num232, 0);
						if (lifeDate6 <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate6, 26, false)) > 0 || ActorMenu.instance.Hp(actorId, false) >= ActorMenu.instance.MaxHp(actorId, 40) || ActorMenu.instance.Sp(actorId, false) >= ActorMenu.instance.MaxSp(actorId, 40))
						{
							DateFile.instance.SetMoveToActor(actorId, -1, num232, 0);
						}
						else
						{
							List<int> list86 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate6));
							// 703 guards a target. flag26 is set when someone at the target's
							// place is in a 701 pursuit with it, either way.
							bool flag26 = false;
							List<int> list87 = new List<int>(DateFile.instance.HaveActor(list86[0], list86[1], true, false, false, false));
							for (int num233 = 0; num233 < list87.Count; num233++)
							{
								int num234 = list87[num233];
								if (DateFile.instance.GetLifeDate(num234, 701, 0) == lifeDate6 || DateFile.instance.GetLifeDate(lifeDate6, 701, 0) == num234)
								{
									flag26 = true;
									break;
								}
							}
							if (partId == list86[0] && placeId == list86[1])
							{
								// At the place with no such pursuit the record is renewed. With a
								// pursuit present nothing changes this turn.
								if (!flag26)
								{
									DateFile.instance.SetMoveToActor(actorId, lifeDate6, num232, 0);
								}
							}
							else if (DateFile.instance.actorLife[actorId][num232].Count >= 3)
							{
								List<int> list88 = DateFile.instance.actorLife[actorId][num232];
								list88[2] = list88[2] + 1;
								if (DateFile.instance.actorLife[actorId][num232][2] >= 10)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, num232, 0);
								}
								else
								{
									this.AIMoveToActor(actorId, partId, placeId, list86[0], list86[1], 25, 0, 0);
								}
							}
							else
							{
								this.AIMoveToActor(actorId, partId, placeId, list86[0], list86[1], 25, 0, 0);
							}
						}
					}
					else if (DateFile.instance.HaveLifeDate(actorId, 705))
					{
						int num236 = 705;
						int lifeDate7 = DateFile.instance.GetLifeDate(actorId, num236, 0);
						if (lifeDate7 <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate7, 26, false)) > 0)
						{
							DateFile.instance.SetMoveToActor(actorId, -1, num236, 0);
						}
						else
						{
							List<int> list90 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate7));
							if (partId == list90[0] && placeId == list90[1])
							{
								// 705: on meeting, the target may fall in love back (AIGetLove
								// roll, never for the player). The trip ends on success and is
								// renewed on failure.
								if (lifeDate7 != mianActorId && UnityEngine.Random.Range(0, 100) < this.AIGetLove(lifeDate7, actorId))
								{
									DateFile.instance.AddSocial(lifeDate7, actorId, 312);
									this.AISetMassage(89, actorId, partId, placeId, new int[1], lifeDate7, true);
									this.AiMoodChange(actorId, 10);
									this.AiMoodChange(lifeDate7, 10);
									DateFile.instance.SetMoveToActor(actorId, -1, num236, 0);
								}
								else
								{
									this.AiMoodChange(actorId, -1);
									this.AISetMassage(90, actorId, partId, placeId, new int[1], lifeDate7, true);
									DateFile.instance.SetMoveToActor(actorId, lifeDate7, num236, 0);
								}
							}
							else if (DateFile.instance.actorLife[actorId][num236].Count >= 3)
							{
								List<int> list91 = DateFile.instance.actorLife[actorId][num236];
								list91[2] = list91[2] + 1;
								if (DateFile.instance.actorLife[actorId][num236][2] >= 10)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, num236, 0);
								}
								else
								{
									this.AIMoveToActor(actorId, partId, placeId, list90[0], list90[1], 25, 0, 0);
								}
							}
							else
							{
								this.AIMoveToActor(actorId, partId, placeId, list90[0], list90[1], 25, 0, 0);
							}
						}
					}
					else if (DateFile.instance.HaveLifeDate(actorId, 702))
					{
						int num238 = 702;
						int lifeDate8 = DateFile.instance.GetLifeDate(actorId, num238, 0);
						if (lifeDate8 <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate8, 26, false)) > 0)
						{
							DateFile.instance.SetMoveToActor(actorId, -1, num238, 0);
						}
						else
						{
							List<int> list93 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate8));
							if (partId == list93[0] && placeId == list93[1])
							{
								// 702: arriving just renews the record.
								DateFile.instance.SetMoveToActor(actorId, lifeDate8, num238, 0);
							}
							else if (DateFile.instance.actorLife[actorId][num238].Count >= 3)
							{
								List<int> list94 = DateFile.instance.actorLife[actorId][num238];
								list94[2] = list94[2] + 1;
								if (DateFile.instance.actorLife[actorId][num238][2] >= 10)
								{
									DateFile.instance.SetMoveToActor(actorId, -1, num238, 0);
								}
								else
								{
									this.AIMoveToActor(actorId, partId, placeId, list93[0], list93[1], 25, 0, 0);
								}
							}
							else
							{
								this.AIMoveToActor(actorId, partId, placeId, list93[0], list93[1], 25, 0, 0);
							}
						}
					}
					else
					{
						if (DateFile.instance.HaveLifeDate(actorId, 706))
						{
							int num240 = 706;
							int lifeDate9 = DateFile.instance.GetLifeDate(actorId, num240, 0);
							if (lifeDate9 > 0)
							{
								// The 706 trip set below only targets ties whose field 26 is above
								// 0, so here only a missing place record ends it. The actor moves
								// to the target's place and the turn ends.
								if (!DateFile.instance.HaveLifeDate(lifeDate9, 11))
								{
									DateFile.instance.SetMoveToActor(actorId, -1, num240, 0);
									return num;
								}
								List<int> list96 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate9));
								if (partId == list96[0] && placeId == list96[1])
								{
									DateFile.instance.SetMoveToActor(actorId, lifeDate9, num240, 0);
								}
								else
								{
									this.AIMoveToActor(actorId, partId, placeId, list96[0], list96[1], 25, 0, 0);
								}
								return num;
							}
						}
						// 707: a missing or dead target ends the visit. Otherwise the actor moves
						// exactly to the target (randToPlace 0, toActorId set) and stops; already
						// there, it falls through to plan a new trip.
						if (DateFile.instance.HaveLifeDate(actorId, 707))
						{
							int num241 = 707;
							int lifeDate10 = DateFile.instance.GetLifeDate(actorId, num241, 0);
							if (lifeDate10 <= 0 || int.Parse(DateFile.instance.GetActorDate(lifeDate10, 26, false)) > 0)
							{
								DateFile.instance.SetMoveToActor(actorId, -1, num241, 0);
								return num;
							}
							List<int> list97 = new List<int>(DateFile.instance.GetActorAtPlace(lifeDate10));
							if (partId != list97[0] || placeId != list97[1])
							{
								this.AIMoveToActor(actorId, partId, placeId, list97[0], list97[1], 0, 0, lifeDate10);
								return num;
							}
						}
						// flag27 is a 50% roll that allows planning a new trip; without it only
						// the homeward rules at the end apply.
						bool flag27 = UnityEngine.Random.Range(0, 100) < 50;
						int num242 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][201]);
						if (flag27)
						{
							// Gangs whose preset 201 is 0 roll trips out of 1000 instead of 100,
							// so every trip chance below is ten times smaller; goodness column 7
							// of 20 gives 2% instead of 20%.
							int num243 = (num242 == 0) ? 1000 : 100;
							if (num24 != 1 && !DateFile.instance.GetActorSocial(actorId, 305, false, false).Contains(mianActorId))
							{
								// Seeking a gang (outside gangs with field 2 of 1, and never when
								// the player is in the actor's 305) has chance 401 count * 5 + 402
								// count * 10 + preset 811.
								int num244 = DateFile.instance.GetActorSocial(actorId, 401, false, false).Count * 5 + DateFile.instance.GetActorSocial(actorId, 402, false, false).Count * 10 + int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][811]);
								if (UnityEngine.Random.Range(0, num243) < num244)
								{
									int num245 = 0;
									// Field 9 names the gang. Its level-9 count must be under
									// preset 1 of that row, and the first level-1 member with
									// field 20 of 0 or more becomes the contact.
									int num246 = int.Parse(DateFile.instance.GetActorDate(actorId, 9, false));
									if (num246 > 0 && DateFile.instance.GetGangActor(num246, 9).Count < int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num246, 9)][1]))
									{
										List<int> list98 = new List<int>(DateFile.instance.GetGangActor(num246, 1));
										for (int num247 = 0; num247 < list98.Count; num247++)
										{
											int num248 = list98[num247];
											if (int.Parse(DateFile.instance.GetActorDate(num248, 20, false)) >= 0)
											{
												num245 = num248;
												break;
											}
										}
									}
									if (num245 > 0)
									{
										List<int> list99 = new List<int>(DateFile.instance.GetActorAtPlace(num245));
										this.AIMoveToActor(actorId, partId, placeId, list99[0], list99[1], 25, 0, 0);
										DateFile.instance.SetMoveToActor(actorId, num245, 704, 0);
										this.AISetMassage(55, actorId, partId, placeId, new int[1], num245, true);
										return num;
									}
								}
							}
							// Pursuing an enemy (701): a 402 enemy if any, else a 401 one, and
							// only if num22 + actorResources[3] * 100 reaches the enemy's field
							// 993.
							if (UnityEngine.Random.Range(0, num243) < int.Parse(DateFile.instance.goodnessDate[goodness][7]))
							{
								int num249 = 0;
								List<int> list100 = new List<int>(DateFile.instance.GetActorSocial(actorId, 402, false, false));
								List<int> list101 = new List<int>(DateFile.instance.GetActorSocial(actorId, 401, false, false));
								if (list100.Count > 0)
								{
									num249 = list100[UnityEngine.Random.Range(0, list100.Count)];
									if (num22 + actorResources[3] * 100 < int.Parse(DateFile.instance.GetActorDate(num249, 993, false)))
									{
										num249 = 0;
									}
								}
								else if (list101.Count > 0)
								{
									num249 = list101[UnityEngine.Random.Range(0, list101.Count)];
									if (num22 + actorResources[3] * 100 < int.Parse(DateFile.instance.GetActorDate(num249, 993, false)))
									{
										num249 = 0;
									}
								}
								if (num249 > 0)
								{
									List<int> list102 = new List<int>(DateFile.instance.GetActorAtPlace(num249));
									this.AIMoveToActor(actorId, partId, placeId, list102[0], list102[1], 25, 0, 0);
									DateFile.instance.SetMoveToActor(actorId, num249, 701, 0);
									this.AISetMassage(53, actorId, partId, placeId, new int[1], num249, true);
									return num;
								}
							}
							// Guarding (703) targets a tie that is in a 701 relation with someone
							// at its place. When both are the actor's ties, the pair is skipped on
							// 50 - actorResources[5] percent. A tie is added once per such person,
							// which raises its odds.
							if (UnityEngine.Random.Range(0, num243) < int.Parse(DateFile.instance.goodnessDate[goodness][10]) + actorResources[3])
							{
								int num250 = 0;
								if ((list2.Count > 0))
								{
									List<int> list103 = new List<int>();
									for (int num251 = 0; num251 < list2.Count; num251++)
									{
										int num252 = list2[num251];
										List<int> list104 = new List<int>(DateFile.instance.GetActorAtPlace(num252));
										List<int> list105 = new List<int>(DateFile.instance.HaveActor(list104[0], list104[1], true, false, false, false));
										for (int num253 = 0; num253 < list105.Count; num253++)
										{
											int num254 = list105[num253];
											if (DateFile.instance.GetLifeDate(num254, 701, 0) == num252 || DateFile.instance.GetLifeDate(num252, 701, 0) == num254)
											{
												if (num254 != num252 && list2.Contains(num254) && list2.Contains(num252) && UnityEngine.Random.Range(0, 100) < 50 - actorResources[5])
												{
													continue;
												}
												list103.Add(num252);
											}
										}
									}
									if (list103.Count > 0)
									{
										num250 = list103[UnityEngine.Random.Range(0, list103.Count)];
									}
								}
								if (num250 > 0)
								{
									List<int> list106 = new List<int>(DateFile.instance.GetActorAtPlace(num250));
									this.AIMoveToActor(actorId, partId, placeId, list106[0], list106[1], 25, 0, 0);
									DateFile.instance.SetMoveToActor(actorId, num250, 703, 0);
									this.AISetMassage(54, actorId, partId, placeId, new int[1], num250, true);
									return num;
								}
							}
							// Visiting a loved one (705) uses goodness column 18.
							if (UnityEngine.Random.Range(0, num243) < int.Parse(DateFile.instance.goodnessDate[goodness][18]))
							{
								int num255 = 0;
								if (DateFile.instance.HaveLifeDate(actorId, 312))
								{
									List<int> list107 = new List<int>(DateFile.instance.GetActorSocial(actorId, 312, false, false));
									if (list107.Count > 0)
									{
										num255 = list107[UnityEngine.Random.Range(0, list107.Count)];
									}
								}
								if (num255 > 0)
								{
									List<int> list108 = new List<int>(DateFile.instance.GetActorAtPlace(num255));
									this.AIMoveToActor(actorId, partId, placeId, list108[0], list108[1], 25, 0, 0);
									DateFile.instance.SetMoveToActor(actorId, num255, 705, 0);
									this.AISetMassage(56, actorId, partId, placeId, new int[1], num255, true);
									return num;
								}
							}
							// Visiting any tie (702) uses goodness column 8 - 10.
							if (UnityEngine.Random.Range(0, num243) < int.Parse(DateFile.instance.goodnessDate[goodness][8]) - 10)
							{
								int num256 = 0;
								if ((list2.Count > 0))
								{
									num256 = list2[UnityEngine.Random.Range(0, list2.Count)];
								}
								if (num256 > 0)
								{
									List<int> list109 = new List<int>(DateFile.instance.GetActorAtPlace(num256));
									this.AIMoveToActor(actorId, partId, placeId, list109[0], list109[1], 25, 0, 0);
									DateFile.instance.SetMoveToActor(actorId, num256, 702, 0);
									this.AISetMassage(58, actorId, partId, placeId, new int[1], num256, true);
									return num;
								}
							}
							// Visiting a dead tie (706) uses goodness column 8. GetActorSocial is
							// called with true here, and only ties with a place record and field
							// 26 above 0 qualify.
							if (UnityEngine.Random.Range(0, num243) < int.Parse(DateFile.instance.goodnessDate[goodness][8]))
							{
								int num257 = 0;
								List<int> list110 = new List<int>();
								for (int num258 = 0; num258 < 12; num258++)
								{
									if (DateFile.instance.HaveLifeDate(actorId, 301 + num258))
									{
										List<int> list111 = new List<int>(DateFile.instance.GetActorSocial(actorId, 301 + num258, true, false));
										for (int num259 = 0; num259 < list111.Count; num259++)
										{
											int num260 = list111[num259];
											if (DateFile.instance.HaveLifeDate(num260, 11) && int.Parse(DateFile.instance.GetActorDate(num260, 26, false)) > 0)
											{
												list110.Add(list111[num259]);
											}
										}
									}
								}
								if (list110.Count > 0)
								{
									num257 = list110[UnityEngine.Random.Range(0, list110.Count)];
								}
								if (num257 > 0)
								{
									List<int> list112 = new List<int>(DateFile.instance.GetActorAtPlace(num257));
									this.AIMoveToActor(actorId, partId, placeId, list112[0], list112[1], 25, 0, 0);
									DateFile.instance.SetMoveToActor(actorId, num257, 706, 0);
									this.AISetMassage(57, actorId, partId, placeId, new int[1], num257, true);
									return num;
								}
							}
							// Only for gangs whose preset 201 is not 0: visit someone (707) by a
							// priority list. One list is used below 50 in field 11 and the other
							// from 50 up.
							if (num242 != 0)
							{
								int visitActorId = 0;
								int[] youngSocialOrder = new int[]
								{
									309,
									306,
									312,
									302,
									308,
									305,
									307,
									301,
									303,
									304,
									310,
									311
								};
								int[] oldSocialOrder = new int[]
								{
									310,
									311,
									309,
									306,
									312,
									303,
									304,
									305,
									302,
									308,
									307,
									301
								};
								int[] socialOrder = (num20 >= 50) ? oldSocialOrder : youngSocialOrder;
								for (int orderIndex = 0; orderIndex < socialOrder.Length; orderIndex++)
								{
									// The first key the actor holds stops the search, even when
									// GetActorSocial returns nobody under it. An actor under 50
									// holding key 309 only ever visits someone from 309.
									if (DateFile.instance.HaveLifeDate(actorId, socialOrder[orderIndex]))
									{
										List<int> socialActors = new List<int>(DateFile.instance.GetActorSocial(actorId, socialOrder[orderIndex], false, false));
										if (socialActors.Count > 0)
										{
											visitActorId = socialActors[UnityEngine.Random.Range(0, socialActors.Count)];
										}
										break;
									}
								}
								if (visitActorId > 0)
								{
									List<int> visitPlace = new List<int>(DateFile.instance.GetActorAtPlace(visitActorId));
									this.AIMoveToActor(actorId, partId, placeId, visitPlace[0], visitPlace[1], 0, 0, visitActorId);
									DateFile.instance.SetMoveToActor(actorId, visitActorId, 707, 0);
									return num;
								}
							}
						}
						// Without a new trip, gangs with preset 201 of 0 head home when away.
						// Others head home on goodness column 9, or, if flag27, wander to a place
						// of the home part named in the home place's map field 85.
						if (num242 == 0)
						{
							if (flag23)
							{
								this.AIMoveToActor(actorId, partId, placeId, num27, num28, 0, 0, 0);
							}
						}
						else if (flag23 && UnityEngine.Random.Range(0, 100) < int.Parse(DateFile.instance.goodnessDate[goodness][9]))
						{
							this.AIMoveToActor(actorId, partId, placeId, num27, num28, 0, 0, 0);
						}
						else if (flag27)
						{
							string[] array6 = DateFile.instance.GetNewMapDate(num27, num28, 85).Split(new char[]
							{
								'|'
							});
							if (array6.Length > 0)
							{
								// Only entries after the first in field 85 are drawn; a 0 drawn
								// means staying put.
								int num261 = int.Parse(array6[UnityEngine.Random.Range(1, array6.Length)]);
								if (num261 != 0)
								{
									this.AIMoveToActor(actorId, partId, placeId, num27, num261, 25, 0, 0);
								}
							}
						}
					}
				}
			}
		}
		// Reached by every path that did not return early.
		return num;
	}

	/// <summary>
	/// Applies a queued windfall of 25% to 100% of aiShopingDate column 6 for the type; 400 gives
	/// 100 to 400. It adds turn event 202, mood +5 and message 1.
	/// </summary>
	private void GetRandResource(int actorId, int resourceTyp, int partId, int placeId)
	{
		int num = int.Parse(DateFile.instance.aiShopingDate[resourceTyp][6]);
		UIDate.instance.ChangeResource(actorId, resourceTyp, UnityEngine.Random.Range(num * 25 / 100, num + 1), true);
		this.aiTrunEvents.Add(new int[]
		{
			202,
			partId,
			placeId,
			actorId,
			resourceTyp
		});
		this.AiMoodChange(actorId, 5);
		this.AISetMassage(1, actorId, partId, placeId, new int[]
		{
			resourceTyp
		}, -1, true);
	}

	/// <summary>
	/// Mirror of GetRandResource: takes the same range away, with event 203, mood -5 and message 2.
	/// </summary>
	private void LoseRandResource(int actorId, int resourceTyp, int partId, int placeId)
	{
		int num = int.Parse(DateFile.instance.aiShopingDate[resourceTyp][6]);
		UIDate.instance.ChangeResource(actorId, resourceTyp, -UnityEngine.Random.Range(num * 25 / 100, num + 1), true);
		this.aiTrunEvents.Add(new int[]
		{
			203,
			partId,
			placeId,
			actorId,
			resourceTyp
		});
		this.AiMoodChange(actorId, -5);
		this.AISetMassage(2, actorId, partId, placeId, new int[]
		{
			resourceTyp
		}, -1, true);
	}

	/// <summary>
	/// Grants queued gong fa books. Up to 50 entries are picked at random and removed from the
	/// list; with 70 queued, 20 remain in it.
	/// </summary>
	private void GetRandGongFaBook(List<int[]> getGongFaActor, bool show)
	{
		if (getGongFaActor.Count <= 0)
		{
			return;
		}
		int num = Mathf.Min(getGongFaActor.Count, 50);
		for (int i = 0; i < num; i++)
		{
			int[] array = getGongFaActor[UnityEngine.Random.Range(0, getGongFaActor.Count)];
			getGongFaActor.Remove(array);
			int num2 = array[0];
			// Actors whose field 26 is above 0 get nothing.
			if (int.Parse(DateFile.instance.GetActorDate(num2, 26, false)) <= 0)
			{
				List<int> list = new List<int>();
				for (int j = 0; j < DateFile.instance.allGongFaKey.Count; j++)
				{
					int num3 = DateFile.instance.allGongFaKey[j];
					// Candidates are gong fa with column 15 equal to 1, column 2 equal to the
					// queued level, and not yet known by the actor.
					if (int.Parse(DateFile.instance.gongFaDate[num3][15]) == 1 && int.Parse(DateFile.instance.gongFaDate[num3][2]) == array[3] && !DateFile.instance.actorGongFas[num2].ContainsKey(num3))
					{
						list.Add(num3);
					}
				}
				if (list.Count > 0)
				{
					int num4 = list[UnityEngine.Random.Range(0, list.Count)];
					// Book id is gong fa id + 500000 on 40%, + 700000 on 60%.
					int annid = num4 + ((UnityEngine.Random.Range(0, 100) >= 60) ? 500000 : 700000);
					DateFile.instance.GetItem(num2, annid, 1, true, -1, 0);
					int num5 = int.Parse(DateFile.instance.GetItemDate(annid, 35, true));
					if (num5 == 1)
					{
						ActorMenu.instance.ChangeMianQi(num2, 100 * int.Parse(DateFile.instance.gongFaDate[num4][2]), 5);
					}
					int num6 = int.Parse(DateFile.instance.gongFaDate[num4][2]);
					// Level 7 or more raises turn event 216 whatever show is; lower levels only
					// when show is true.
					if (num6 >= 7)
					{
						this.aiTrunEvents.Add(new int[]
						{
							216,
							array[1],
							array[2],
							num2,
							num4
						});
						this.AISetMassage(3, num2, array[1], array[2], new int[]
						{
							num4
						}, -1, true);
					}
					else
					{
						if (show)
						{
							this.aiTrunEvents.Add(new int[]
							{
								216,
								array[1],
								array[2],
								num2,
								num4
							});
						}
						this.AISetMassage(4, num2, array[1], array[2], new int[]
						{
							num4
						}, -1, true);
					}
					// The gong fa is learned from the book with field 35 passed on, as for a read
					// book in DoTrunAIChange.
					DateFile.instance.ChangeActorGongFa(num2, num4, 0, 1, num5, true);
					this.AiMoodChange(num2, int.Parse(DateFile.instance.GetItemDate(annid, 103, true)));
					// The mark counts because DoPeopleTrunChange applies moves only after this
					// method.
					this.AICantMove(num2);
				}
			}
		}
	}

	/// <summary>
	/// Lowers injuries, mianQi and poison by random amounts scaled by power / 100. Power 100 takes
	/// 300 to 900 from each injury, 400 to 1200 from mianQi (kept within 0..8000) and 200 to 600
	/// from each poison slot (floored at 0). Each part can be switched off; injuries are only
	/// treated while Hp or Sp (with true) is above 0.
	/// </summary>
	public void AIHealing(int actorId, int power, bool healing = true, bool mianQi = true, bool poison = true)
	{
		if (healing && (ActorMenu.instance.Hp(actorId, true) > 0 || ActorMenu.instance.Sp(actorId, true) > 0))
		{
			List<int> list = new List<int>(DateFile.instance.actorInjuryDate[actorId].Keys);
			for (int i = 0; i < list.Count; i++)
			{
				DateFile.instance.RemoveInjury(actorId, list[i], -UnityEngine.Random.Range(300, 901) * power / 100);
			}
		}
		if (mianQi)
		{
			int actorMianQi = DateFile.instance.GetActorMianQi(actorId);
			if (actorMianQi > 0)
			{
				DateFile.instance.actorsDate[actorId][39] = Mathf.Clamp(actorMianQi - UnityEngine.Random.Range(400, 1201) * power / 100, 0, 8000).ToString();
			}
		}
		if (poison)
		{
			for (int j = 0; j < 6; j++)
			{
				int num = ActorMenu.instance.Poison(actorId, j, true);
				if (num > 0)
				{
					// Poison is stored in actor fields 51 to 56 for slots 0 to 5.
					DateFile.instance.actorsDate[actorId][51 + j] = Mathf.Max(0, num - UnityEngine.Random.Range(200, 601) * power / 100).ToString();
				}
			}
		}
	}

	/// <summary>
	/// Tests one reason to go home: 0 Hp at or above MaxHp(..., 50), 1 Sp at or above MaxSp(...,
	/// 50), 2 mianQi of 4000 or more, 3 any poison slot at its MaxPoison. Other typ values give
	/// false.
	/// </summary>
	private bool AINeedBack(int actorId, int typ)
	{
		bool result = false;
		switch (typ)
		{
		case 0:
			if (ActorMenu.instance.Hp(actorId, true) >= ActorMenu.instance.MaxHp(actorId, 50))
			{
				result = true;
			}
			break;
		case 1:
			if (ActorMenu.instance.Sp(actorId, true) >= ActorMenu.instance.MaxSp(actorId, 50))
			{
				result = true;
			}
			break;
		case 2:
			if (DateFile.instance.GetActorMianQi(actorId) >= 4000)
			{
				result = true;
			}
			break;
		case 3:
			for (int i = 0; i < 6; i++)
			{
				if (ActorMenu.instance.Poison(actorId, i, true) >= ActorMenu.instance.MaxPoison(actorId, i))
				{
					result = true;
					break;
				}
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Tries to start a pregnancy by adding life key 901 to the mother, and returns true when it
	/// did.
	/// </summary>
	public bool AISetChildren(int fatherId, int motherId, int setFather, int setMother)
	{
		// The mother's field 14 must be 2, and both parents' field 24 must be positive.
		if (int.Parse(DateFile.instance.GetActorDate(motherId, 14, false)) != 2)
		{
			return false;
		}
		int num = int.Parse(DateFile.instance.GetActorDate(fatherId, 24, true));
		int num2 = int.Parse(DateFile.instance.GetActorDate(motherId, 24, true));
		if (num <= 0 || num2 <= 0)
		{
			return false;
		}
		// Needs no existing 901 and a roll of field 24 product out of 15000; 100 and 75 give 7500,
		// i.e. 50%.
		if (!DateFile.instance.HaveLifeDate(motherId, 901) && UnityEngine.Random.Range(0, 15000) < num * num2)
		{
			int num3 = 100;
			int num4 = DateFile.instance.MianActorID();
			// Pairs with the player skip the gang-size check and lose only half as much for
			// existing 310 ties.
			bool flag = fatherId == num4 || motherId == num4;
			if (!flag)
			{
				int num5 = int.Parse(DateFile.instance.GetActorDate(fatherId, 19, false));
				int actorValue = int.Parse(DateFile.instance.GetActorDate(fatherId, 20, false));
				// The gang checked is the father's, or the mother's when setFather is 0. Gangs 0
				// and 16 are not checked.
				if (setFather == 0)
				{
					num5 = int.Parse(DateFile.instance.GetActorDate(motherId, 19, false));
					actorValue = int.Parse(DateFile.instance.GetActorDate(motherId, 20, false));
				}
				if (num5 != 0 && num5 != 16)
				{
					int gangValueId = DateFile.instance.GetGangValueId(num5, actorValue);
					int num6 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][803]);
					if (num6 > 0)
					{
						int count = DateFile.instance.GetGangActor(num5, num6).Count;
						int num7 = int.Parse(DateFile.instance.presetGangGroupDateValue[gangValueId][1]);
						// Members at the preset 803 level: at twice preset 1 the chance halves,
						// and at three times no child comes.
						if (count >= num7 * 2)
						{
							if (count >= num7 * 3)
							{
								return false;
							}
							num3 = 50;
						}
					}
				}
			}
			// Each 310 tie of either parent removes 50 points, or 25 with the player; two such
			// ties in total without the player leave 0.
			int num8 = (!flag) ? 50 : 25;
			num3 -= DateFile.instance.GetActorSocial(fatherId, 310, false, false).Count * num8;
			num3 -= DateFile.instance.GetActorSocial(motherId, 310, false, false).Count * num8;
			if (UnityEngine.Random.Range(0, 100) < num3)
			{
				DateFile.instance.ChangeActorFeature(motherId, 4002, 4003);
				// With the player, a chance of (getQuquTrun - 100) / 10 percent gives the first
				// value 1042 and resets the counter; 600 gives 50%.
				if (flag && UnityEngine.Random.Range(0, 100) < (DateFile.instance.getQuquTrun - 100) / 10)
				{
					DateFile.instance.getQuquTrun = 0;
					DateFile.instance.actorLife[motherId].Add(901, new List<int>
					{
						1042,
						fatherId,
						motherId,
						setFather,
						setMother
					});
				}
				else
				{
					// Record {7 to 9, father, mother, setFather, setMother}.
					DateFile.instance.actorLife[motherId].Add(901, new List<int>
					{
						UnityEngine.Random.Range(7, 10),
						fatherId,
						motherId,
						setFather,
						setMother
					});
				}
				// Returns true only when the record was added.
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Groups a player event by typ and then by the actor in aiEventDate[1]. A clone is stored, so
	/// callers may reuse their array.
	/// </summary>
	private void AISetEvent(int typ, int[] aiEventDate)
	{
		int num = aiEventDate[1];
		if (this.eventDate.ContainsKey(typ))
		{
			if (this.eventDate[typ].ContainsKey(num))
			{
				this.eventDate[typ][num].Add((int[])aiEventDate.Clone());
			}
			else
			{
				this.eventDate[typ].Add(num, new List<int[]>());
				this.eventDate[typ][num].Add((int[])aiEventDate.Clone());
			}
		}
		else
		{
			Dictionary<int, List<int[]>> dictionary = new Dictionary<int, List<int[]>>();
			dictionary.Add(num, new List<int[]>());
			dictionary[num].Add((int[])aiEventDate.Clone());
			this.eventDate.Add(typ, dictionary);
		}
	}

	/// <summary>
	/// Amount to move: min(100 + held * pct / 100, held), with pct drawn from minSize to maxSize.
	/// 1000 held and 40 give 500, while 50 held gives 50.
	/// </summary>
	public int ResourceSize(int actorId, int resourceId, int minSize, int maxSize)
	{
		int num = ActorMenu.instance.ActorResource(actorId)[resourceId];
		return Mathf.Min(100 + num * UnityEngine.Random.Range(minSize, maxSize + 1) / 100, num);
	}

	/// <summary>
	/// Lists actors to fight the player under battleId in UIDate.trunChangeBattleEnemys; duplicates
	/// are kept.
	/// </summary>
	private void AIBattleToPlayer(int actorId, int battleId)
	{
		if (UIDate.instance.trunChangeBattleEnemys.ContainsKey(battleId))
		{
			UIDate.instance.trunChangeBattleEnemys[battleId].Add(actorId);
		}
		else
		{
			UIDate.instance.trunChangeBattleEnemys.Add(battleId, new List<int>
			{
				actorId
			});
		}
	}

	/// <summary>
	/// Appends a life record {massageId, year, day, part, place, data...} to
	/// actorLifeMassage[actorId]. When otherAdd is set and the message table names a reply in
	/// column 3, it also writes one for otherActorId.
	/// </summary>
	public void AISetMassage(int massageId, int actorId, int partId, int placeId, int[] massageDate = null, int otherActorId = -1, bool otherAdd = true)
	{
		// A working copy, so the caller's array is not changed.
		int[] array = (massageDate == null) ? null : ((int[])massageDate.Clone());
		List<int> list = new List<int>();
		list.Add(massageId);
		list.Add(DateFile.instance.year);
		list.Add(DateFile.instance.GetDayTrun(0));
		list.Add(partId);
		list.Add(placeId);
		List<int> list2 = list;
		// Column 2 lists one kind per data slot: -1 drops the slot, 0 replaces a 0 with
		// otherActorId, 1 turns an item id into its field 999, and other kinds keep the value.
		// massageDate may only be null when every kind is -1.
		string[] array2 = DateFile.instance.actorMassageDate[massageId][2].Split(new char[]
		{
			'|'
		});
		for (int i = 0; i < array2.Length; i++)
		{
			int num = int.Parse(array2[i]);
			if (num != -1)
			{
				switch (num)
				{
				case 0:
					if (massageDate[i] == 0)
					{
						array[i] = otherActorId;
					}
					break;
				case 1:
					array[i] = int.Parse(DateFile.instance.GetItemDate(massageDate[i], 999, true));
					break;
				}
				list2.Add(array[i]);
			}
		}
		if (DateFile.instance.actorLifeMassage.ContainsKey(actorId))
		{
			DateFile.instance.actorLifeMassage[actorId].Add(list2.ToArray());
		}
		else
		{
			DateFile.instance.actorLifeMassage.Add(actorId, new List<int[]>
			{
				list2.ToArray()
			});
		}
		if (otherAdd)
		{
			// When the other actor is the player, alive (field 26 of 0), and the actor's field 3
			// is -1, ChangeFavor is called with 0.
			if (otherActorId != -1 && otherActorId == DateFile.instance.MianActorID() && int.Parse(DateFile.instance.GetActorDate(otherActorId, 26, false)) == 0 && int.Parse(DateFile.instance.GetActorDate(actorId, 3, false)) == -1)
			{
				DateFile.instance.ChangeFavor(actorId, 0, false, false);
			}
			int num2 = int.Parse(DateFile.instance.actorMassageDate[massageId][3]);
			if (num2 != 0)
			{
				// The reply is written with the roles swapped and otherAdd false, so it goes only
				// one level deep; it is rebuilt from the caller's original data.
				this.AISetMassage(num2, otherActorId, partId, placeId, massageDate, actorId, false);
			}
		}
	}

	/// <summary>
	/// Keeps one injury per patient per type; a later call for the same patient and type replaces
	/// it.
	/// </summary>
	private void AddActorToNeedHealing(int actorId, int healingTyp, int injuryId)
	{
		if (this.needHealingActor.ContainsKey(healingTyp))
		{
			if (this.needHealingActor[healingTyp].ContainsKey(actorId))
			{
				this.needHealingActor[healingTyp][actorId] = injuryId;
			}
			else
			{
				this.needHealingActor[healingTyp].Add(actorId, injuryId);
			}
		}
		else
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			dictionary.Add(actorId, injuryId);
			this.needHealingActor.Add(healingTyp, dictionary);
		}
	}

	/// <summary>
	/// Sums mood changes per actor until DoPeopleTrunChange applies them.
	/// </summary>
	private void AiMoodChange(int actorId, int value)
	{
		if (this.actorMoodChange.ContainsKey(actorId))
		{
			this.actorMoodChange[actorId] = this.actorMoodChange[actorId] + value;
		}
		else
		{
			this.actorMoodChange.Add(actorId, value);
		}
	}

	/// <summary>
	/// Appends {fameId, fameSize, otherActorId}; entries for one actor are not merged.
	/// </summary>
	private void AiFameChange(int actorId, int fameId, int fameSize, int otherActorId = 0)
	{
		if (this.actorFameChange.ContainsKey(actorId))
		{
			this.actorFameChange[actorId].Add(new int[]
			{
				fameId,
				fameSize,
				otherActorId
			});
		}
		else
		{
			this.actorFameChange.Add(actorId, new List<int[]>
			{
				new int[]
				{
					fameId,
					fameSize,
					otherActorId
				}
			});
		}
	}

	/// <summary>
	/// Adds one injury of the typ family to a random body part.
	/// </summary>
	private void MakeAIInjury(int actorId, int typ, int damageLevel = -1, int addPower = 100)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < 9; i++)
		{
			// Parts 0-2 and 7-8 always qualify; parts 3-6 only when actor field 31 + part is 1.
			if (i < 3 || i > 6 || int.Parse(DateFile.instance.GetActorDate(actorId, 31 + i, false)) == 1)
			{
				list.Add(i);
			}
		}
		int index = list[UnityEngine.Random.Range(0, list.Count)];
		// The row is typ + damageLevel. With damageLevel -1 it is typ + 3 on 10%, typ + 2 on 18%
		// and typ + 1 on 72%. typ is 0 or 10 in every call here.
		int index2 = (damageLevel != -1) ? (typ + damageLevel) : ((UnityEngine.Random.Range(0, 100) >= 10) ? ((UnityEngine.Random.Range(0, 100) >= 20) ? (typ + 1) : (typ + 2)) : (typ + 3));
		List<string> list2 = new List<string>(DateFile.instance.bodyInjuryDate[index][index2].Split(new char[]
		{
			'|'
		}));
		int annId = int.Parse(list2[UnityEngine.Random.Range(0, list2.Count)]);
		// Size: 10% give 120 to 480, 22.5% give 60 to 240, otherwise 30 to 120, scaled by addPower
		// / 100; 100 at power 300 becomes 300.
		int num = (UnityEngine.Random.Range(0, 100) >= 10) ? ((UnityEngine.Random.Range(0, 100) >= 25) ? UnityEngine.Random.Range(30, 121) : UnityEngine.Random.Range(60, 241)) : UnityEngine.Random.Range(120, 481);
		DateFile.instance.AddInjury(actorId, annId, num * addPower / 100, false);
	}

	/// <summary>
	/// Resolves a fight between two non-player sides through mood, fame, messages and injuries.
	/// </summary>
	private void DoAIBattle(int actorId, int enemyId, int partId, int placeId, List<int> helpActorIds, List<int> helpEnemyIds, int actorPower, int enemyPower)
	{
		int[] array = new int[2];
		int[] array2 = new int[2];
		for (int i = 0; i < helpActorIds.Count; i++)
		{
			int annId = helpActorIds[i];
			// Side power is the sum of field 993 times the side's power argument. Field 994 is
			// averaged and later used as the percent chance that the other side's injuries are of
			// type 10.
			array[0] += int.Parse(DateFile.instance.GetActorDate(annId, 993, false));
			array[1] += int.Parse(DateFile.instance.GetActorDate(annId, 994, false));
		}
		array[0] *= actorPower;
		// Both lists hold at least their leader in each call here, which the averages rely on.
		array[1] /= helpActorIds.Count;
		for (int j = 0; j < helpEnemyIds.Count; j++)
		{
			int annId2 = helpEnemyIds[j];
			array2[0] += int.Parse(DateFile.instance.GetActorDate(annId2, 993, false));
			array2[1] += int.Parse(DateFile.instance.GetActorDate(annId2, 994, false));
		}
		array2[0] *= enemyPower;
		array2[1] /= helpEnemyIds.Count;
		int num = 0;
		int num2 = 0;
		// More than twice the enemy's power is a clear win: injury level 1 for the winners and 3
		// for the losers. 1500 against 600 is such a win.
		if (array[0] > array2[0] * 2)
		{
			num = 1;
			num2 = 3;
			for (int k = 0; k < helpActorIds.Count; k++)
			{
				int annId3 = helpActorIds[k];
				this.AiMoodChange(annId3, 2);
				this.AiFameChange(annId3, 201, 2, 0);
				this.AISetMassage(31, annId3, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int l = 0; l < helpEnemyIds.Count; l++)
			{
				int annId4 = helpEnemyIds[l];
				this.AiMoodChange(annId4, -2);
				this.AiFameChange(annId4, 202, 2, 0);
				this.AISetMassage(32, annId4, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		else if ((float)array[0] > (float)array2[0] * 1.5f)
		{
			// More than 1.5 times gives levels 1 and 2.
			num = 1;
			num2 = 2;
			for (int m = 0; m < helpActorIds.Count; m++)
			{
				int annId5 = helpActorIds[m];
				this.AiMoodChange(annId5, 1);
				this.AiFameChange(annId5, 201, 1, 0);
				this.AISetMassage(33, annId5, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int n = 0; n < helpEnemyIds.Count; n++)
			{
				int annId6 = helpEnemyIds[n];
				this.AiMoodChange(annId6, -1);
				this.AiFameChange(annId6, 202, 1, 0);
				this.AISetMassage(34, annId6, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		else if (array2[0] > array[0] * 2)
		{
			num = 3;
			num2 = 1;
			for (int num3 = 0; num3 < helpActorIds.Count; num3++)
			{
				int annId7 = helpActorIds[num3];
				this.AiMoodChange(annId7, -2);
				this.AiFameChange(annId7, 202, 2, 0);
				this.AISetMassage(32, annId7, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int num4 = 0; num4 < helpEnemyIds.Count; num4++)
			{
				int annId8 = helpEnemyIds[num4];
				this.AiMoodChange(annId8, 2);
				this.AiFameChange(annId8, 201, 2, 0);
				this.AISetMassage(31, annId8, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		else if (array2[0] > array[0] * 1.5f)
		{
			num = 2;
			num2 = 1;
			for (int num5 = 0; num5 < helpActorIds.Count; num5++)
			{
				int annId9 = helpActorIds[num5];
				this.AiMoodChange(annId9, -1);
				this.AiFameChange(annId9, 202, 1, 0);
				this.AISetMassage(34, annId9, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int num6 = 0; num6 < helpEnemyIds.Count; num6++)
			{
				int annId10 = helpEnemyIds[num6];
				this.AiMoodChange(annId10, 1);
				this.AiFameChange(annId10, 201, 1, 0);
				this.AISetMassage(33, annId10, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		else if (UnityEngine.Random.Range(0, 100) < 25)
		{
			// Close fights: 25% both level 3, then 37.5% both level 2 and 37.5% both level 1.
			num = 3;
			num2 = 3;
			for (int num7 = 0; num7 < helpActorIds.Count; num7++)
			{
				int annId11 = helpActorIds[num7];
				this.AiMoodChange(annId11, -3);
				this.AISetMassage(35, annId11, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int num8 = 0; num8 < helpEnemyIds.Count; num8++)
			{
				int annId12 = helpEnemyIds[num8];
				this.AiMoodChange(annId12, -3);
				this.AISetMassage(35, annId12, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		else if (UnityEngine.Random.Range(0, 100) < 50)
		{
			num = 2;
			num2 = 2;
			for (int num9 = 0; num9 < helpActorIds.Count; num9++)
			{
				int annId13 = helpActorIds[num9];
				this.AiMoodChange(annId13, -2);
				this.AISetMassage(36, annId13, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int num10 = 0; num10 < helpEnemyIds.Count; num10++)
			{
				int annId14 = helpEnemyIds[num10];
				this.AiMoodChange(annId14, -2);
				this.AISetMassage(36, annId14, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		else
		{
			num = 1;
			num2 = 1;
			for (int num11 = 0; num11 < helpActorIds.Count; num11++)
			{
				int annId15 = helpActorIds[num11];
				this.AiMoodChange(annId15, -1);
				this.AISetMassage(37, annId15, partId, placeId, new int[]
				{
					enemyId
				}, -1, true);
			}
			for (int num12 = 0; num12 < helpEnemyIds.Count; num12++)
			{
				int annId16 = helpEnemyIds[num12];
				this.AiMoodChange(annId16, -1);
				this.AISetMassage(37, annId16, partId, placeId, new int[]
				{
					actorId
				}, -1, true);
			}
		}
		// Every fighter takes 1 to 3 injuries at its side's level with power 200.
		for (int num13 = 0; num13 < helpActorIds.Count; num13++)
		{
			int actorId2 = helpActorIds[num13];
			int num14 = 1 + UnityEngine.Random.Range(0, 3);
			for (int num15 = 0; num15 < num14; num15++)
			{
				this.MakeAIInjury(actorId2, (UnityEngine.Random.Range(0, 100) >= array2[1]) ? 0 : 10, num, 200);
			}
		}
		for (int num16 = 0; num16 < helpEnemyIds.Count; num16++)
		{
			int actorId3 = helpEnemyIds[num16];
			int num17 = 1 + UnityEngine.Random.Range(0, 3);
			for (int num18 = 0; num18 < num17; num18++)
			{
				this.MakeAIInjury(actorId3, (UnityEngine.Random.Range(0, 100) >= array[1]) ? 0 : 10, num2, 200);
			}
		}
	}

	/// <summary>
	/// Adoption is refused for the player, for field 6 of 1, for family, for actors with field 2
	/// set or the child's 303/304 ties, and across gangs whose field 2 is 1.
	/// </summary>
	private bool AIGetChildren(int actorId, int childrenId)
	{
		if (childrenId == DateFile.instance.MianActorID() || int.Parse(DateFile.instance.GetActorDate(childrenId, 6, false)) == 1 || this.allFamily.Contains(childrenId))
		{
			return false;
		}
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
		int num2 = int.Parse(DateFile.instance.GetActorDate(childrenId, 19, false));
		if (int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) != 0 || DateFile.instance.GetActorSocial(childrenId, 303, false, false).Count > 0 || DateFile.instance.GetActorSocial(childrenId, 304, false, false).Count > 0 || (num2 != num && int.Parse(DateFile.instance.GetGangDate(num2, 2)) == 1))
		{
			return false;
		}
		int num3 = int.Parse(DateFile.instance.GetGangDate(num, 5));
		// The gang's field 5, when not 0, must match the child's field 14; the adopter needs field
		// 11 of 30 or more and the child 14 or less.
		return (num3 == 0 || int.Parse(DateFile.instance.GetActorDate(childrenId, 14, false)) == num3) && int.Parse(DateFile.instance.GetActorDate(actorId, 11, false)) >= 30 && int.Parse(DateFile.instance.GetActorDate(childrenId, 11, false)) <= 14;
	}

	/// <summary>
	/// Adopts childrenId with the actor as father or mother by field 14, and writes messages for
	/// both.
	/// </summary>
	private void AISetOtherChildren(int actorId, int childrenId, int partId, int placeId)
	{
		int fatherId = (int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) != 1) ? -1 : actorId;
		int motherId = (int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) != 2) ? -1 : actorId;
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 19, false));
		int num2 = int.Parse(DateFile.instance.GetActorDate(childrenId, 19, false));
		int actorValue = int.Parse(DateFile.instance.GetActorDate(childrenId, 14, false));
		DateFile.instance.AddActorChildrenSocial(fatherId, motherId, childrenId, 304);
		this.AiMoodChange(actorId, 10);
		this.AiMoodChange(childrenId, 10);
		this.AiFameChange(actorId, 7, 1, childrenId);
		this.AiFameChange(childrenId, 9, 1, actorId);
		this.AISetMassage((actorValue != 1) ? 44 : 43, actorId, partId, placeId, new int[1], childrenId, true);
		this.AISetMassage((int.Parse(DateFile.instance.GetActorDate(actorId, 14, false)) != 1) ? 80 : 79, childrenId, partId, placeId, new int[1], actorId, true);
		// A child from another gang moves into the adopter's gang. The level comes from preset
		// 803, clamped to 0..9, and becomes 9 when 0 or when preset 101 of that level names a
		// different field 14.
		if (num2 != num)
		{
			int num3 = Mathf.Clamp(int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num, int.Parse(DateFile.instance.GetActorDate(actorId, 20, false)))][803]), 0, 9);
			int num4 = int.Parse(DateFile.instance.presetGangGroupDateValue[DateFile.instance.GetGangValueId(num, num3)][101]);
			if (num4 > 0 && actorValue != num4)
			{
				num3 = 9;
			}
			this.AIChangeGong(childrenId, num2, int.Parse(DateFile.instance.GetActorDate(childrenId, 20, false)), num, (num3 == 0) ? 9 : num3);
		}
	}

	/// <summary>
	/// Records actorId's love (312) and may make it mutual through AIGetLove, except toward the
	/// player, who only gets turn event 224.
	/// </summary>
	private void AISetOtherLove(int mianActorId, int actorId, int loveId, int partId, int placeId)
	{
		DateFile.instance.AddSocial(actorId, loveId, 312);
		this.AISetMassage(46, actorId, partId, placeId, new int[1], loveId, true);
		if (loveId != mianActorId && !DateFile.instance.GetActorSocial(loveId, 312, false, false).Contains(actorId) && UnityEngine.Random.Range(0, 100) < this.AIGetLove(loveId, actorId))
		{
			DateFile.instance.AddSocial(loveId, actorId, 312);
			this.AiMoodChange(actorId, 10);
			this.AiMoodChange(loveId, 10);
			this.AISetMassage(46, loveId, partId, placeId, new int[1], actorId, true);
		}
		if (loveId == mianActorId)
		{
			this.aiTrunEvents.Add(new int[]
			{
				224,
				partId,
				placeId,
				actorId
			});
		}
	}

	/// <summary>
	/// Percent chance that actorId falls for loverId. It is 0 when either field 11 is 3 or less,
	/// and when the actor's field 21 is 0 and both share field 14.
	/// </summary>
	private int AIGetLove(int actorId, int loverId)
	{
		int num = int.Parse(DateFile.instance.GetActorDate(actorId, 11, false));
		int num2 = int.Parse(DateFile.instance.GetActorDate(loverId, 11, false));
		if (num <= 3 || num2 <= 3)
		{
			return 0;
		}
		int num3 = DateFile.instance.MianActorID();
		int num4 = int.Parse(DateFile.instance.GetActorDate(actorId, 14, false));
		int num5 = int.Parse(DateFile.instance.GetActorDate(loverId, 14, false));
		int num6 = (int.Parse(DateFile.instance.GetActorDate(actorId, 21, false)) == 0 && num4 == num5) ? 0 : 20;
		if (num6 > 0)
		{
			// The penalty for each existing 306, 309 or 312 is field 209 / 100 + 30.
			int actorValue = int.Parse(DateFile.instance.GetActorDate(actorId, 209, true)) / 100 + 30;
			int actorValue2 = int.Parse(DateFile.instance.GetActorDate(loverId, 209, true)) / 100 + 30;
			// Adds 20 for field 14 of 2, 20 for the same field 14 and 20 if either is the player,
			// then (lover's field 15 - 300) / 10 and 10 - the field 11 gap; field 15 of 500 adds
			// 20.
			num6 += ((num4 != 2) ? 0 : 20);
			num6 += ((num4 != num5) ? 0 : 20);
			num6 += ((actorId != num3 && loverId != num3) ? 0 : 20);
			num6 += (int.Parse(DateFile.instance.GetActorDate(loverId, 15, true)) - 300) / 10;
			num6 += 10 - Mathf.Abs(num - num2);
			if (DateFile.instance.HaveLifeDate(actorId, 312))
			{
				num6 -= actorValue;
			}
			num6 -= ((!DateFile.instance.HaveLifeDate(actorId, 306)) ? 0 : actorValue);
			num6 -= ((!DateFile.instance.HaveLifeDate(loverId, 306)) ? 0 : actorValue2);
			num6 -= ((!DateFile.instance.HaveLifeDate(actorId, 309)) ? 0 : actorValue);
			num6 -= ((!DateFile.instance.HaveLifeDate(loverId, 309)) ? 0 : actorValue2);
			// Subtracts 60 for each side with field 2 not 0 and 30 for each with field 24 of 0.
			num6 -= ((int.Parse(DateFile.instance.GetActorDate(actorId, 2, false)) != 0) ? 60 : 0);
			num6 -= ((int.Parse(DateFile.instance.GetActorDate(loverId, 2, false)) != 0) ? 60 : 0);
			num6 -= ((int.Parse(DateFile.instance.GetActorDate(actorId, 24, true)) != 0) ? 0 : 30);
			num6 -= ((int.Parse(DateFile.instance.GetActorDate(loverId, 24, true)) != 0) ? 0 : 30);
		}
		return num6;
	}

	/// <summary>
	/// Queues a move toward a place, or on randToPlace percent toward a random neighbour of it. The
	/// radius is randSize within a part and randSize + 3 across parts.
	/// </summary>
	private void AIMoveToActor(int actorId, int partId, int placeId, int toPartId, int toPlaceId, int randToPlace = 25, int randSize = 0, int toActorId = 0)
	{
		int num = toPlaceId;
		int num2 = (partId == toPartId) ? randSize : (randSize + 3);
		if (randToPlace > 0 && UnityEngine.Random.Range(0, 100) < randToPlace)
		{
			List<int> list = new List<int>(DateFile.instance.GetWorldMapNeighbor(toPartId, toPlaceId, num2));
			num = list[UnityEngine.Random.Range(0, list.Count)];
		}
		// A move to where the actor already is queues nothing and leaves any earlier entry as it
		// was.
		if (partId == toPartId && placeId == num)
		{
			return;
		}
		this.AINeedMove(actorId, toPartId, num, toActorId);
	}

	/// <summary>
	/// One move per actor: a later call overwrites the part, place and target.
	/// </summary>
	private void AINeedMove(int actorId, int partId, int placeId, int toActorId)
	{
		if (this.actorNeedMove.ContainsKey(actorId))
		{
			this.actorNeedMove[actorId][0] = partId;
			this.actorNeedMove[actorId][1] = placeId;
			this.actorNeedMove[actorId][2] = toActorId;
		}
		else
		{
			this.actorNeedMove.Add(actorId, new int[]
			{
				partId,
				placeId,
				toActorId
			});
		}
	}

	/// <summary>
	/// When used capacity exceeds the maximum (the warehouse size for id -999), drops items with
	/// field 3 equal to 1 from the lowest non-empty grade group.
	/// </summary>
	private void AILoseItem(int actorId, int partId, int placeId, int maxLoseSize)
	{
		int useItemSize = ActorMenu.instance.GetUseItemSize(actorId);
		int num = (actorId != -999) ? ActorMenu.instance.GetMaxItemSize(actorId) : Warehouse.instance.GetWarehouseMaxSize();
		if (useItemSize > num)
		{
			List<int> list = new List<int>(DateFile.instance.actorItemsDate[actorId].Keys);
			Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>();
			dictionary.Add(1, new List<int>());
			dictionary.Add(2, new List<int>());
			dictionary.Add(3, new List<int>());
			Dictionary<int, List<int>> dictionary2 = dictionary;
			for (int i = 0; i < list.Count; i++)
			{
				int num2 = list[i];
				if (int.Parse(DateFile.instance.GetItemDate(num2, 3, true)) == 1)
				{
					// The group is field 8 / 3 clamped to 1..3: grades 1 and 4 land in 1, 7 in 2
					// and 9 in 3.
					dictionary2[Mathf.Clamp(int.Parse(DateFile.instance.GetItemDate(num2, 8, true)) / 3, 1, 3)].Add(num2);
				}
			}
			for (int j = 0; j < dictionary2.Count; j++)
			{
				int num3 = j + 1;
				if (dictionary2[num3].Count > 0)
				{
					// Items dropped: (used - max) / 500 clamped to 1..min(group size,
					// maxLoseSize); 1200 over drops 2.
					int num4 = Mathf.Clamp((useItemSize - num) / 500, 1, Mathf.Min(dictionary2[num3].Count, maxLoseSize));
					for (int k = 0; k < num4; k++)
					{
						int index = UnityEngine.Random.Range(0, dictionary2[num3].Count);
						int num5 = dictionary2[num3][index];
						// Each drop loses 1 up to the whole stack of that item.
						int loseSize = UnityEngine.Random.Range(1, DateFile.instance.GetItemNumber(actorId, num5) + 1);
						DateFile.instance.LoseItem(actorId, num5, loseSize, true, true);
						dictionary2[num3].Remove(dictionary2[num3][index]);
						if (actorId != -999)
						{
							// Only family losses are reported, with mood, message 107 and event
							// 241.
							if (this.allFamily.Contains(actorId))
							{
								this.AiMoodChange(actorId, -int.Parse(DateFile.instance.GetItemDate(num5, 103, true)) * loseSize);
								this.AISetMassage(107, actorId, partId, placeId, new int[]
								{
									num5
								}, -1, true);
								this.aiTrunEvents.Add(new int[]
								{
									241,
									actorId,
									num5
								});
							}
						}
						else
						{
							// Warehouse losses cost the player's mood, raise event 240 and show a
							// tip.
							this.AiMoodChange(DateFile.instance.MianActorID(), -int.Parse(DateFile.instance.GetItemDate(num5, 103, true)) * loseSize);
							this.aiTrunEvents.Add(new int[]
							{
								240,
								num5
							});
							TipsWindow.instance.InRead(18, new string[]
							{
								DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(num5, 8, true)), DateFile.instance.GetItemDate(num5, 0, false), false)
							});
						}
					}
					// Only the first non-empty group loses items in one call.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Appends a gang move {from, level, to, level}, applied after the walk.
	/// </summary>
	private void AIChangeGong(int actorId, int baseGongId, int baseGongLevel, int toGongId, int toGongLevel)
	{
		if (this.actorNeedChangeGong.ContainsKey(actorId))
		{
			this.actorNeedChangeGong[actorId].Add(new int[]
			{
				baseGongId,
				baseGongLevel,
				toGongId,
				toGongLevel
			});
		}
		else
		{
			this.actorNeedChangeGong.Add(actorId, new List<int[]>
			{
				new int[]
				{
					baseGongId,
					baseGongLevel,
					toGongId,
					toGongLevel
				}
			});
		}
	}

	/// <summary>
	/// One level change per actor; a later call overwrites the entry.
	/// </summary>
	private void AIChangeGongLevel(int actorId, int gangId, int baseLevel, int toLevel)
	{
		if (this.actorNeedChangeGongLevel.ContainsKey(actorId))
		{
			this.actorNeedChangeGongLevel[actorId][0] = gangId;
			this.actorNeedChangeGongLevel[actorId][1] = baseLevel;
			this.actorNeedChangeGongLevel[actorId][2] = toLevel;
		}
		else
		{
			this.actorNeedChangeGongLevel.Add(actorId, new int[]
			{
				gangId,
				baseLevel,
				toLevel
			});
		}
	}

	/// <summary>
	/// Marks an actor whose queued move is dropped; repeats are ignored.
	/// </summary>
	private void AICantMove(int actorId)
	{
		if (!this.cantMoveActor.Contains(actorId))
		{
			this.cantMoveActor.Add(actorId);
		}
	}

	public List<int[]> YearAIChange()
	{
		this.aiYearEvents = new List<int[]>();
		if (int.Parse(DateFile.instance.partWorldMapDate[DateFile.instance.mianPartId][101]) != 0)
		{
		}
		return this.aiYearEvents;
	}

	private void DoYearAIChange(int actorId, int partId, int placeId)
	{
	}

	/// <summary>
	/// Set in Awake.
	/// </summary>
	public static PeopleLifeAI instance;

	private List<int[]> aiYearEvents;

	private const int minMianQiRand = 100;

	private const int maxMianQiRand = 200;

	private const int maxDoTime = 10;

	/// <summary>
	/// Turn events for the player. Each array starts with an event number, and most continue with
	/// part, place and actor, some with one more value. 240, 241 and 248 use shorter layouts.
	/// </summary>
	public List<int[]> aiTrunEvents = new List<int[]>();

	/// <summary>
	/// Queued windfalls {actorId, type, partId, placeId}, applied after the walk.
	/// </summary>
	private List<int[]> getRActorId = new List<int[]>();

	/// <summary>
	/// Queued losses, same layout.
	/// </summary>
	private List<int[]> loseRActorId = new List<int[]>();

	/// <summary>
	/// Queued book grants {actorId, partId, placeId, level}, consumed by GetRandGongFaBook.
	/// </summary>
	private List<int[]> getGongFaId = new List<int[]>();

	/// <summary>
	/// Places of the player's part to refresh on the world map.
	/// </summary>
	private List<int> needUpdatePlace = new List<int>();

	/// <summary>
	/// Family ids, copied at the start of each turn.
	/// </summary>
	private List<int> allFamily = new List<int>();

	/// <summary>
	/// People at the current place, set per place before its actors act; it includes the player at
	/// his own place.
	/// </summary>
	private List<int> baseActors = new List<int>();

	/// <summary>
	/// Dead at the current place.
	/// </summary>
	private List<int> dieActors = new List<int>();

	private List<int> disasters = new List<int>();

	/// <summary>
	/// Summed mood change per actor.
	/// </summary>
	private Dictionary<int, int> actorMoodChange = new Dictionary<int, int>();

	/// <summary>
	/// Fame entries per actor, in queue order.
	/// </summary>
	private Dictionary<int, List<int[]>> actorFameChange = new Dictionary<int, List<int[]>>();

	/// <summary>
	/// Moves {partId, placeId, toActorId}, one per actor.
	/// </summary>
	private Dictionary<int, int[]> actorNeedMove = new Dictionary<int, int[]>();

	/// <summary>
	/// Gang moves per actor, in queue order.
	/// </summary>
	private Dictionary<int, List<int[]>> actorNeedChangeGong = new Dictionary<int, List<int[]>>();

	/// <summary>
	/// Level changes {gangId, fromLevel, toLevel}, one per actor.
	/// </summary>
	private Dictionary<int, int[]> actorNeedChangeGongLevel = new Dictionary<int, int[]>();

	/// <summary>
	/// Player events by type, then by actor.
	/// </summary>
	private Dictionary<int, Dictionary<int, List<int[]>>> eventDate = new Dictionary<int, Dictionary<int, List<int[]>>>();

	/// <summary>
	/// Treatment candidates of the current actor by type and patient.
	/// </summary>
	private Dictionary<int, Dictionary<int, int>> needHealingActor = new Dictionary<int, Dictionary<int, int>>();

	/// <summary>
	/// Actors whose queued move is dropped.
	/// </summary>
	private List<int> cantMoveActor = new List<int>();

	/// <summary>
	/// Actors whose queued player events are dropped.
	/// </summary>
	private List<int> cantDoEventActor = new List<int>();

	/// <summary>
	/// Highest rival value in tenths, written at the end of DoPeopleTrunChange.
	/// </summary>
	public int maxXXValue = 0;
}
