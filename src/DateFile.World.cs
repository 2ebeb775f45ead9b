using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world: worlds (0..15) hold parts (region maps), a part holds places on a side×side grid
/// (side = partWorldMapDate[part][98], placeId = row * side + column). Kept here: the generated
/// places, their stock, visibility, stories and work; gangs and their rank lists; home villages,
/// their buildings and labour; the event queue; the calendar; and the player's position.
/// </summary>
public partial class DateFile
{
    //Tables read from Data/ by src/Loading.cs and the world generators
    public Dictionary<int, Dictionary<int, string>> eventDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> villageNameDate = new Dictionary<int, Dictionary<int, string>>();

    //The calendar and the player's position
    public int year = 0;
    public int dayTrun = 0;
    public int dayTime = 0;
    public int mianWorldId = 0;
    public int mianPartId = 0;
    public int mianPlaceId = 0;
    public int birthWorldId = 0;
    public bool playerMoveing = false;
    public bool doMapMoveing = false;
    public bool mapHealing1 = true;
    public bool mapHealing2 = true;

    //World settings chosen at character creation
    public int ageTime = 1;
    public int worldResource = 1;
    public int homeTypId = 0;
    public int homeFavorAdd = 0;

    //The generated world: per-place overrides of the place templates, and per-part slots
    //{0 station reached, 1 station place, 2 danger ‰, 3 part value ‰, ...}
    public Dictionary<int, Dictionary<int, Dictionary<int, string>>> newWorldDate = new Dictionary<int, Dictionary<int, Dictionary<int, string>>>();
    public Dictionary<int, Dictionary<int, int[]>> baseWorldDate = new Dictionary<int, Dictionary<int, int[]>>();
    //Place state: stock (9 slots), bad places, visibility, stories {storyId, turnsLeft}, timed work
    public Dictionary<int, Dictionary<int, int[]>> placeResource = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, List<int>> badPlaceIds = new Dictionary<int, List<int>>();
    public Dictionary<int, Dictionary<int, int>> mapPlaceShowDate = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<int, Dictionary<int, int[]>> worldMapState = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, Dictionary<int, int>> worldMapWorkState = new Dictionary<int, Dictionary<int, int>>();

    //Gangs: per-gang overrides of presetGangDate, and rank lists part → place → rank → actors
    public Dictionary<int, Dictionary<int, string>> gangDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, List<int>>>> gangGroupDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<int>>>>();

    //Home villages: owned flag, buildings (20 ints a slot), workers, labour bookings, income bookings
    public Dictionary<int, Dictionary<int, int>> baseHomeDate = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, int[]>>> homeBuildingsDate = new Dictionary<int, Dictionary<int, Dictionary<int, int[]>>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, int>>> actorsWorkingDate = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
    public Dictionary<int, Dictionary<int, int[]>> manpowerUseList = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, int>>> manpowerHomeUseList = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, int>>> manpowerHomeUpList = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, int>>> manpowerHomeRemoveList = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
    public Dictionary<int, Dictionary<int, int[]>> foodUPList = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, Dictionary<int, int[]>> woodUPList = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, Dictionary<int, int[]>> stoneUPList = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, Dictionary<int, int[]>> silkUPList = new Dictionary<int, Dictionary<int, int[]>>();
    public Dictionary<int, Dictionary<int, int[]>> herbalUPList = new Dictionary<int, Dictionary<int, int[]>>();

    //Pending events {delay, actorId, eventDate id, payload...}, missions, actor life logs
    public List<int[]> eventId = new List<int[]>();
    public Dictionary<int, int[]> missionDate = new Dictionary<int, int[]>();
    public Dictionary<int, List<int[]>> actorLifeMassage = new Dictionary<int, List<int[]>>();

    //Story modifiers: attribute keys 61..66 and 81..86, and -1..-N for the N rows of storyBuffDate
    public Dictionary<int, int> storyBuffs = NewStoryBuffs(0);
    public Dictionary<int, int> storyDebuffs = NewStoryBuffs(0);

    private static Dictionary<int, int> NewStoryBuffs(int storyBuffCount)
    {
        Dictionary<int, int> buffs = new Dictionary<int, int>();
        for (int i = 0; i < 6; i++)
        {
            buffs[61 + i] = 0;
            buffs[81 + i] = 0;
        }
        for (int j = 0; j < storyBuffCount; j++)
        {
            buffs[-(j + 1)] = 0;
        }
        return buffs;
    }

    /// <summary>
    /// Loads the two tables that no loader in src reads: massageDate (UI texts, read from the
    /// first screen on) and storyBuffDate, then gives the story modifiers one zero key per story
    /// buff row, since battles and cricket catching read them before any story has run. DateFile's
    /// start-up calls it once GetSprites can read tables.
    /// </summary>
    public void LoadMassageDate()
    {
        massageDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Massage_Date", massageDate);
        storyBuffDate = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("StoryBuff_Date", storyBuffDate);
        storyBuffs = NewStoryBuffs(storyBuffDate.Count);
        storyDebuffs = NewStoryBuffs(storyBuffDate.Count);
    }

    // ---------------------------------------------------------------- calendar

    /// <summary>
    /// With 0, the current turn (dayTrun: 2..GetMaxTrun(), even). Otherwise the turn that holds
    /// a solar term (birthday) id: each turn covers two terms, so 1 and 2 give 2, 23 and 24 give 24.
    /// </summary>
    public int GetDayTrun(int trun = 0)
    {
        if (trun == 0)
        {
            return dayTrun;
        }
        return (trun + 1) / 2 * 2;
    }

    /// <summary>The turn a year starts on: the calendar counts down two a turn, 24 terms a year.</summary>
    public int GetMaxTrun()
    {
        return 24;
    }

    /// <summary>Day time the main actor gets each turn, from Age_Date column 1 at the actor's age.</summary>
    public int GetMaxDayTime()
    {
        return int.Parse(ageDate[Mathf.Clamp(MianAge(), 0, 100)][1]);
    }

    /// <summary>Percentage (100 = normal) of base attribute attrIndex (0..5) at the actor's age, from Age_Date column 11 + attrIndex.</summary>
    public int GetAttrAgeVaule(int actorId, int attrIndex)
    {
        int age = Mathf.Clamp(int.Parse(GetActorDate(actorId, 11, false)), 0, 100);
        return int.Parse(ageDate[age][11 + attrIndex]);
    }

    public int MianAge()
    {
        return int.Parse(GetActorDate(MianActorID(), 11, false));
    }

    /// <summary>Age text for labels: the age with the year unit of the character screen.</summary>
    public string ShowActorAge(int actorId)
    {
        return GetActorDate(actorId, 11, false) + massageDate[7004][2];
    }

    // ---------------------------------------------------------------- events

    /// <summary>
    /// Queues an event {delay turns, actorId (-1 none), eventDate id, payload...}; MassageWindow
    /// plays the first entry whose delay is 0. first puts it ahead of the queue (events that
    /// follow the player's own actions), otherwise it waits behind the others (events of a turn
    /// change). single skips an event whose id is already queued for the same actor.
    /// </summary>
    public void SetEvent(int[] newEvent, bool first = true, bool single = true)
    {
        if (single)
        {
            for (int i = 0; i < eventId.Count; i++)
            {
                if (eventId[i][1] == newEvent[1] && eventId[i][2] == newEvent[2])
                {
                    return;
                }
            }
        }
        if (first)
        {
            eventId.Insert(0, newEvent);
        }
        else
        {
            eventId.Add(newEvent);
        }
    }

    /// <summary>Once a turn: one turn less to wait for every delayed event.</summary>
    public void DoEventTrun()
    {
        for (int i = 0; i < eventId.Count; i++)
        {
            if (eventId[i][0] > 0)
            {
                eventId[i][0]--;
            }
        }
    }

    // ---------------------------------------------------------------- map and places

    /// <summary>
    /// A place's value for key: the place's own entry in newWorldDate, else its template's
    /// (placeWorldDate row newWorldDate[part][place][999]), else "0".
    /// </summary>
    public string GetNewMapDate(int partId, int placeId, int key)
    {
        Dictionary<int, string> place = newWorldDate[partId][placeId];
        string value;
        if (place.TryGetValue(key, out value))
        {
            return value;
        }
        if (placeWorldDate[int.Parse(place[999])].TryGetValue(key, out value))
        {
            return value;
        }
        return "0";
    }

    /// <summary>
    /// The places around a place, by orthogonal steps on the part's grid, without the place
    /// itself: size 0 and 1 give the adjacent places, size n those within n steps.
    /// </summary>
    public List<int> GetWorldMapNeighbor(int partId, int placeId, int size = 0)
    {
        int side = int.Parse(partWorldMapDate[partId][98]);
        int range = Mathf.Max(size, 1);
        int row = placeId / side;
        int column = placeId % side;
        List<int> neighbors = new List<int>();
        for (int r = Mathf.Max(row - range, 0); r <= Mathf.Min(row + range, side - 1); r++)
        {
            int columnRange = range - Mathf.Abs(r - row);
            for (int c = Mathf.Max(column - columnRange, 0); c <= Mathf.Min(column + columnRange, side - 1); c++)
            {
                if (r != row || c != column)
                {
                    neighbors.Add(r * side + c);
                }
            }
        }
        return neighbors;
    }

    /// <summary>Day time to step onto a place: its template's key 86, at least 1.</summary>
    public int GetMapMoveNeed(int partId, int placeId)
    {
        return Mathf.Max(int.Parse(GetNewMapDate(partId, placeId, 86)), 1);
    }

    /// <summary>
    /// What a place shows: 0 hidden, 1 shown, above 1 shown with a place event that opens when
    /// the player stands there, below 0 hidden with that event (minus) waiting.
    /// </summary>
    public int HaveShow(int partId, int placeId)
    {
        int show;
        if (mapPlaceShowDate.ContainsKey(partId) && mapPlaceShowDate[partId].TryGetValue(placeId, out show))
        {
            return show;
        }
        return 0;
    }

    /// <summary>
    /// Shows or hides a place and sets its place event: showEventId 0 clears the event, -1 keeps
    /// the one waiting there (a hidden place keeps it until it is shown and entered).
    /// updatePlace redraws the place now when it is on the map in view.
    /// </summary>
    public void SetMapPlaceShow(int partId, int placeId, bool show, int showEventId = -1, bool updatePlace = false)
    {
        int placeEvent = showEventId;
        if (placeEvent == -1)
        {
            placeEvent = Mathf.Abs(HaveShow(partId, placeId));
            if (placeEvent == 1)
            {
                placeEvent = 0;
            }
        }
        mapPlaceShowDate[partId][placeId] = show ? Mathf.Max(placeEvent, 1) : -placeEvent;
        if (updatePlace)
        {
            UpdateMapPlace(partId, placeId);
        }
    }

    /// <summary>Clears a place event from every place of a part; what the places show stays.</summary>
    public void AllMapRemoveEvent(int partId, int showEventId)
    {
        Dictionary<int, int> placeShow = mapPlaceShowDate[partId];
        List<int> placeIds = new List<int>(placeShow.Keys);
        for (int i = 0; i < placeIds.Count; i++)
        {
            int placeId = placeIds[i];
            if (placeShow[placeId] == showEventId)
            {
                placeShow[placeId] = 1;
            }
            else if (placeShow[placeId] == -showEventId)
            {
                placeShow[placeId] = 0;
            }
        }
    }

    /// <summary>Redraws one place of the map in view.</summary>
    private void UpdateMapPlace(int partId, int placeId)
    {
        if (WorldMapSystem.instance != null && partId == mianPartId)
        {
            WorldMapSystem.instance.worldMapPlaces[placeId].UpdatePlaceImage();
        }
    }

    /// <summary>Redraws the places of the map in view (homes and stories), once the map has been entered.</summary>
    public void UpdateHomeMapShow()
    {
        if (WorldMapSystem.instance != null && WorldMapSystem.instance.showChoosePlaceButton)
        {
            WorldMapSystem.instance.UpdateWorldMap();
        }
    }

    /// <summary>
    /// Plays the music of a place (type 0, index = the place's key 88) unless it already plays;
    /// Loading sets setBgmTyp/setBgmIndex to -1 to have it started again.
    /// </summary>
    public void UpdatePlaceBgm(int partId, int placeId)
    {
        int bgmIndex = int.Parse(GetNewMapDate(partId, placeId, 88));
        if (setBgmTyp != 0 || setBgmIndex != bgmIndex)
        {
            SystemAudioPlay(0, bgmIndex, 2f);
            setBgmTyp = 0;
            setBgmIndex = bgmIndex;
        }
    }

    /// <summary>A place's stock (9 slots); places without stock (key 89 = 6) give zeros.</summary>
    public int[] GetPlaceResource(int partId, int placeId)
    {
        if (placeResource.ContainsKey(partId) && placeResource[partId].ContainsKey(placeId))
        {
            return placeResource[partId][placeId];
        }
        return new int[9];
    }

    /// <summary>Sets one stock slot of a place (UIDate has clamped it to the cap); places without stock keep none.</summary>
    public void ChangePlaceResource(int partId, int placeId, int index, int value)
    {
        if (placeResource.ContainsKey(partId) && placeResource[partId].ContainsKey(placeId))
        {
            placeResource[partId][placeId][index] = value;
        }
    }

    public bool PlaceIsBad(int partId, int placeId)
    {
        return badPlaceIds.ContainsKey(partId) && badPlaceIds[partId].Contains(placeId);
    }

    /// <summary>Marks a place as drained (or recovered); true only when that changed its state.</summary>
    public bool SetPlaceBad(bool bad, int partId, int placeId)
    {
        if (PlaceIsBad(partId, placeId) == bad)
        {
            return false;
        }
        if (bad)
        {
            if (!badPlaceIds.ContainsKey(partId))
            {
                badPlaceIds.Add(partId, new List<int>());
            }
            badPlaceIds[partId].Add(placeId);
        }
        else
        {
            badPlaceIds[partId].Remove(placeId);
        }
        return true;
    }

    public bool HaveWork(int partId, int placeId)
    {
        return worldMapWorkState.ContainsKey(partId) && worldMapWorkState[partId].ContainsKey(placeId) && worldMapWorkState[partId][placeId] > 0;
    }

    /// <summary>Sets the timed work on a place (work type + 1); 0 removes it.</summary>
    public void SetMapWork(int partId, int placeId, int value)
    {
        if (value == 0)
        {
            if (worldMapWorkState.ContainsKey(partId))
            {
                worldMapWorkState[partId].Remove(placeId);
            }
            return;
        }
        if (!worldMapWorkState.ContainsKey(partId))
        {
            worldMapWorkState.Add(partId, new Dictionary<int, int>());
        }
        worldMapWorkState[partId][placeId] = value;
    }

    // ---------------------------------------------------------------- stories

    public bool HaveStory(int partId, int placeId)
    {
        return worldMapState.ContainsKey(partId) && worldMapState[partId].ContainsKey(placeId) && worldMapState[partId][placeId][0] > 0;
    }

    /// <summary>
    /// Puts story storyId on a place for turns turns (-1: no end); story 0 takes the story off.
    /// updatePlace redraws the place now when it is on the map in view; the place panel's meet button follows.
    /// </summary>
    public void SetStory(bool updatePlace, int partId, int placeId, int storyId = 0, int turns = -1)
    {
        if (storyId == 0)
        {
            if (worldMapState.ContainsKey(partId))
            {
                worldMapState[partId].Remove(placeId);
            }
        }
        else
        {
            if (!worldMapState.ContainsKey(partId))
            {
                worldMapState.Add(partId, new Dictionary<int, int[]>());
            }
            worldMapState[partId][placeId] = new int[] { storyId, turns };
        }
        if (updatePlace)
        {
            UpdateMapPlace(partId, placeId);
        }
        if (WorldMapSystem.instance != null)
        {
            WorldMapSystem.instance.UpdateToStoryButton();
        }
    }

    /// <summary>Takes a story off every place of a part.</summary>
    public void AllMapRemoveStory(int partId, int storyId)
    {
        if (!worldMapState.ContainsKey(partId))
        {
            return;
        }
        List<int> placeIds = new List<int>(worldMapState[partId].Keys);
        for (int i = 0; i < placeIds.Count; i++)
        {
            if (worldMapState[partId][placeIds[i]][0] == storyId)
            {
                SetStory(true, partId, placeIds[i], 0, -1);
            }
        }
    }

    /// <summary>
    /// Puts a story on count random places of every ordinary part (partWorldMapDate column 101
    /// not 0) that carry no story and are not where the player stands, each lasting
    /// minTurns..maxTurns turns.
    /// </summary>
    public void AllMapRandSetStory(int storyId, int count, bool updatePlace, int minTurns, int maxTurns)
    {
        List<int> partIds = new List<int>(newWorldDate.Keys);
        for (int i = 0; i < partIds.Count; i++)
        {
            int partId = partIds[i];
            if (int.Parse(partWorldMapDate[partId][101]) == 0)
            {
                continue;
            }
            List<int> places = new List<int>();
            foreach (int placeId in newWorldDate[partId].Keys)
            {
                if (!HaveStory(partId, placeId) && !(partId == mianPartId && placeId == mianPlaceId))
                {
                    places.Add(placeId);
                }
            }
            for (int j = 0; j < count && places.Count > 0; j++)
            {
                int placeId = places[UnityEngine.Random.Range(0, places.Count)];
                places.Remove(placeId);
                SetStory(updatePlace, partId, placeId, storyId, UnityEngine.Random.Range(minTurns, maxTurns + 1));
            }
        }
    }

    // ---------------------------------------------------------------- parts: value and danger

    /// <summary>
    /// The part value (‰) of a part: how strongly it stands, baseWorldDate slot 3; 0 for a part the
    /// built world does not hold (a tutorial builds only its own part, yet its books' sects live elsewhere).
    /// </summary>
    public int GetBasePartValue(int worldId, int partId)
    {
        Dictionary<int, int[]> parts;
        return baseWorldDate.TryGetValue(worldId, out parts) && parts.ContainsKey(partId) ? parts[partId][3] : 0;
    }

    public void SetGangValue(int worldId, int partId, int add)
    {
        baseWorldDate[worldId][partId][3] = Mathf.Clamp(baseWorldDate[worldId][partId][3] + add, 0, 1000);
    }

    public void SetPartDangerValue(int worldId, int partId, int add)
    {
        baseWorldDate[worldId][partId][2] = Mathf.Clamp(baseWorldDate[worldId][partId][2] + add, 0, 1000);
    }

    /// <summary>The highest part value (‰) of the player's world.</summary>
    public int GetMaxWorldValue()
    {
        int maxValue = 0;
        foreach (int[] part in baseWorldDate[mianWorldId].Values)
        {
            maxValue = Mathf.Max(maxValue, part[3]);
        }
        return maxValue;
    }

    // ---------------------------------------------------------------- gangs

    /// <summary>A gang's value for key: its own entry in gangDate, else its preset's (presetGangDate).</summary>
    public string GetGangDate(int gangId, int key)
    {
        if (gangDate.ContainsKey(gangId))
        {
            string value;
            if (gangDate[gangId].TryGetValue(key, out value))
            {
                return value;
            }
            return presetGangDate[int.Parse(gangDate[gangId][999])][key];
        }
        return presetGangDate[gangId][key];
    }

    /// <summary>
    /// The presetGangGroupDateValue row for a rank of a gang (the sign of the rank does not
    /// matter); 0 for no gang or no rank.
    /// </summary>
    public int GetGangValueId(int gangId, int level)
    {
        int rank = Mathf.Abs(level);
        if (gangId <= 0 || rank == 0)
        {
            return 0;
        }
        int presetGangId = gangDate.ContainsKey(gangId) ? int.Parse(gangDate[gangId][999]) : gangId;
        int groupTyp = int.Parse(presetGangDate[presetGangId][110]);
        return int.Parse(presetGangGroupDate[groupTyp][rank]);
    }

    /// <summary>The part value (‰) of the part a gang lives in.</summary>
    public int GetGangPartValue(int gangId)
    {
        return GetBasePartValue(int.Parse(GetGangDate(gangId, 11)), int.Parse(GetGangDate(gangId, 3)));
    }

    /// <summary>The rank list of a gang's place, for one rank.</summary>
    private List<int> GangRankList(int gangId, int level)
    {
        int partId = int.Parse(GetGangDate(gangId, 3));
        int placeId = int.Parse(GetGangDate(gangId, 4));
        if (gangGroupDate.ContainsKey(partId) && gangGroupDate[partId].ContainsKey(placeId) && gangGroupDate[partId][placeId].ContainsKey(level))
        {
            return gangGroupDate[partId][placeId][level];
        }
        return null;
    }

    /// <summary>The members of a gang at one rank (a copy; empty when there are none).</summary>
    public List<int> GetGangActor(int gangId, int level)
    {
        List<int> actors = GangRankList(gangId, level);
        return (actors == null) ? new List<int>() : new List<int>(actors);
    }

    /// <summary>
    /// Adds an actor to a rank of a gang (negative ranks are spouses' ranks). setActorGang also
    /// writes the gang and rank into the actor (fields 19 and 20).
    /// </summary>
    public void AddGangDate(int gangId, int level, int actorId, bool setActorGang)
    {
        int partId = int.Parse(GetGangDate(gangId, 3));
        int placeId = int.Parse(GetGangDate(gangId, 4));
        if (!gangGroupDate.ContainsKey(partId))
        {
            gangGroupDate.Add(partId, new Dictionary<int, Dictionary<int, List<int>>>());
        }
        if (!gangGroupDate[partId].ContainsKey(placeId))
        {
            gangGroupDate[partId].Add(placeId, new Dictionary<int, List<int>>());
        }
        if (!gangGroupDate[partId][placeId].ContainsKey(level))
        {
            gangGroupDate[partId][placeId].Add(level, new List<int>());
        }
        if (!gangGroupDate[partId][placeId][level].Contains(actorId))
        {
            gangGroupDate[partId][placeId][level].Add(actorId);
        }
        if (setActorGang)
        {
            actorsDate[actorId][19] = gangId.ToString();
            actorsDate[actorId][20] = level.ToString();
        }
    }

    /// <summary>Takes an actor off a rank of a gang; callers pass the rank with or without its sign, so both are cleared.</summary>
    public void RemoveGangActor(int gangId, int level, int actorId)
    {
        List<int> actors = GangRankList(gangId, level);
        if (actors != null)
        {
            actors.Remove(actorId);
        }
        actors = GangRankList(gangId, -level);
        if (actors != null)
        {
            actors.Remove(actorId);
        }
    }

    /// <summary>
    /// Moves an actor to another rank of its gang, keeping the sign of its old rank (field 20).
    /// The last argument of the only caller is false; it is not read.
    /// </summary>
    public void GangActorLevelUp(int actorId, int gangId, int newLevel, bool unused)
    {
        int oldLevel = int.Parse(GetActorDate(actorId, 20, false));
        RemoveGangActor(gangId, oldLevel, actorId);
        AddGangDate(gangId, (oldLevel < 0) ? -newLevel : newLevel, actorId, true);
    }

    /// <summary>Opens a sect member's part value: field 47 becomes 1, and GetActorPartValue shows it.</summary>
    public void OpenActorPartValue(int actorId, int gangId)
    {
        actorsDate[actorId][47] = "1";
    }

    /// <summary>
    /// An opened sect member's share of its gang's part value, in ‰: higher ranks (1 is the
    /// highest of 9) hold more.
    /// </summary>
    public int GetActorPartValue(int actorId)
    {
        int gangId = int.Parse(GetActorDate(actorId, 19, false));
        int rank = Mathf.Abs(int.Parse(GetActorDate(actorId, 20, false)));
        return (10 - rank) * GetGangPartValue(gangId) / 40;
    }

    // ---------------------------------------------------------------- actors on the map

    /// <summary>Where an actor is {partId, placeId}: its life entry 11, else its gang's place.</summary>
    public int[] GetActorAtPlace(int actorId)
    {
        if (actorLife.ContainsKey(actorId) && actorLife[actorId].ContainsKey(11))
        {
            List<int> place = actorLife[actorId][11];
            return new int[] { place[0], place[1] };
        }
        int gangId = int.Parse(GetActorDate(actorId, 19, false));
        return new int[] { int.Parse(GetGangDate(gangId, 3)), int.Parse(GetGangDate(gangId, 4)) };
    }

    /// <summary>
    /// Puts an actor on a place (life entry 11 = {partId, placeId}, which HaveActor reads). The
    /// last argument is true only where children and fleeing actors are moved; it is not read.
    /// </summary>
    public void MoveToPlace(int partId, int placeId, int actorId, bool unused = false)
    {
        actorLife[actorId][11] = new List<int> { partId, placeId };
    }

    /// <summary>Takes an actor off the map place it stands on.</summary>
    public void MoveOutPlace(int partId, int placeId, int actorId)
    {
        if (actorLife.ContainsKey(actorId) && actorLife[actorId].ContainsKey(11) && actorLife[actorId][11][0] == partId && actorLife[actorId][11][1] == placeId)
        {
            actorLife[actorId].Remove(11);
        }
    }

    /// <summary>
    /// Sets an actor's pursuit of another actor (life types 701..709) as {targetId, extra,
    /// failed tries}; targetId -1 ends it.
    /// </summary>
    public void SetMoveToActor(int actorId, int targetId, int lifeTyp, int extra)
    {
        if (targetId == -1)
        {
            actorLife[actorId].Remove(lifeTyp);
            return;
        }
        actorLife[actorId][lifeTyp] = new List<int> { targetId, extra, 0 };
    }

    /// <summary>
    /// Wears off an actor's timed fame entries (actorFame {fameId, count, otherActorId, turns
    /// left}): each loses turns × times turns and goes at 0; entries set without a time stay.
    /// badOnly limits it to entries of negative value (Fame_Date column 1). Called once a turn
    /// for every actor with (false, 1, 1), and by events that clear ill fame faster.
    /// </summary>
    public void RemoveActorFameTime(int actorId, bool badOnly, int turns, int times)
    {
        List<int[]> fameList;
        if (!actorFame.TryGetValue(actorId, out fameList))
        {
            return;
        }
        for (int i = fameList.Count - 1; i >= 0; i--)
        {
            int[] fame = fameList[i];
            if (fame[3] <= 0 || (badOnly && int.Parse(actorFameDate[fame[0]][1]) >= 0))
            {
                continue;
            }
            fame[3] -= turns * times;
            if (fame[3] <= 0)
            {
                fameList.RemoveAt(i);
            }
        }
    }

    /// <summary>Removes otherId from one of the actor's social lists (one direction only).</summary>
    public void RemoveActorSocial(int actorId, int otherId, int socialTyp)
    {
        if (actorLife.ContainsKey(actorId) && actorLife[actorId].ContainsKey(socialTyp))
        {
            actorLife[actorId][socialTyp].Remove(otherId);
            if (actorLife[actorId][socialTyp].Count <= 0)
            {
                actorLife[actorId].Remove(socialTyp);
            }
        }
    }

    /// <summary>
    /// Takes actors out of play: out of their building and, when dead, off their gang's rank list
    /// and marked dead (field 26); the dead keep their record and place. Others also leave the
    /// team and the family; the main actor stays there until SetNewMianActor hands both to the
    /// heir that event 11 has the player choose. The temporary battle actors (negative ids) are
    /// erased. The last two arguments are not read.
    /// </summary>
    public void RemoveActor(List<int> actorIds, bool dead, bool unused1 = false, bool unused2 = true)
    {
        int mainActorId = MianActorID();
        for (int i = 0; i < actorIds.Count; i++)
        {
            int actorId = actorIds[i];
            if (!actorsDate.ContainsKey(actorId))
            {
                continue;
            }
            if (actorId < 0)
            {
                DeleteActor(actorId);
                continue;
            }
            int[] working = ActorIsWorking(actorId);
            if (working != null)
            {
                actorsWorkingDate[working[0]][working[1]].Remove(working[2]);
            }
            if (dead)
            {
                RemoveGangActor(int.Parse(GetActorDate(actorId, 19, false)), int.Parse(GetActorDate(actorId, 20, false)), actorId);
                actorsDate[actorId][26] = "1";
            }
            if (actorId == mainActorId)
            {
                setNewMianActor = true;
                SetEvent(new int[] { 0, -1, 11 }, true, true);
                continue;
            }
            int teamIndex = acotrTeamDate.IndexOf(actorId);
            if (teamIndex >= 0)
            {
                acotrTeamDate[teamIndex] = -1;
            }
            actorFamilyDate.Remove(actorId);
        }
    }

    // ---------------------------------------------------------------- home villages

    /// <summary>Marks a home village as owned (or gives it up).</summary>
    public void SetHomeMapShow(int partId, int placeId, bool show)
    {
        baseHomeDate[partId][placeId] = show ? 1 : 0;
    }

    /// <summary>Writes one value of a building slot, in the array callers hold.</summary>
    public void SetHomeBuildingValue(int partId, int placeId, int buildingIndex, int index, int value)
    {
        homeBuildingsDate[partId][placeId][buildingIndex][index] = value;
    }

    /// <summary>Empties a building slot, in the array callers hold.</summary>
    public void ResetHomeBuildingDate(int partId, int placeId, int buildingIndex)
    {
        Array.Clear(homeBuildingsDate[partId][placeId][buildingIndex], 0, homeBuildingsDate[partId][placeId][buildingIndex].Length);
    }

    /// <summary>The building an actor works in {partId, placeId, buildingIndex}, or null.</summary>
    public int[] ActorIsWorking(int actorId)
    {
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, int>>> part in actorsWorkingDate)
        {
            foreach (KeyValuePair<int, Dictionary<int, int>> place in part.Value)
            {
                foreach (KeyValuePair<int, int> building in place.Value)
                {
                    if (building.Value == actorId)
                    {
                        return new int[] { part.Key, place.Key, building.Key };
                    }
                }
            }
        }
        return null;
    }
}
