using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The actor area of DateFile: every actor's data (actorsDate over the preset rows of
/// presetActorDate), their life records (actorLife: place, social ties, bloodline, pursuits,
/// pregnancy, looks), family and team, favour, fame, goodness, mood, features, faces and score.
/// </summary>
public partial class DateFile
{
    //Actors: save state
    /// <summary>Actor id → field → value. Holds only what differs from the preset row (field 997 = preset id).</summary>
    public Dictionary<int, Dictionary<int, string>> actorsDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// Actor id → life key → values: 11 place {part, place}, 301..312 and 401..402 social ties,
    /// 501 rival value, 601/602 bloodline, 701..709 pursuits, 801 past lives, 901 pregnancy,
    /// 1001 looks {faceId, 0..100}, 1002.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<int>>> actorLife = new Dictionary<int, Dictionary<int, List<int>>>();
    /// <summary>The main actor's family, the main actor included; prisoners have field 27 = 1.</summary>
    public List<int> actorFamilyDate = new List<int>();
    /// <summary>The five team slots; slot 0 is the main actor, -1 an empty slot.</summary>
    public List<int> acotrTeamDate = new List<int> { -1, -1, -1, -1, -1 };
    /// <summary>Actor id → how often each talk topic (0..7) was used on the actor since the last turn.</summary>
    public Dictionary<int, List<int>> actorTalkFavor = new Dictionary<int, List<int>>();
    /// <summary>Actor id → score category 1..7 → {scoreId, value}.</summary>
    public Dictionary<int, Dictionary<int, List<int[]>>> actorGetScore = new Dictionary<int, Dictionary<int, List<int[]>>>();
    /// <summary>
    /// Actor id → fame entries {fameId, count, otherActorId, turns left}. The value of an entry
    /// is Fame_Date column 1 times its count; column 2 gives the turns it lasts.
    /// </summary>
    public Dictionary<int, List<int[]>> actorFame = new Dictionary<int, List<int[]>>();
    /// <summary>Part → place → {manpower, turns left}: manpower on its way home.</summary>
    public Dictionary<int, Dictionary<int, int[]>> backManpowerList = new Dictionary<int, Dictionary<int, int[]>>();
    public int mianActorId;
    /// <summary>The story stage: 0, 1.., 10, 100, 101, 102.</summary>
    public int gameLine;

    //Actors: derived and transient
    /// <summary>Actor id → the features stored in field 101, parsed.</summary>
    public Dictionary<int, List<int>> actorsFeatureCache = new Dictionary<int, List<int>>();
    /// <summary>The actor whose gong-fa equipment the turn change is recalculating.</summary>
    public int calcingActorID;
    /// <summary>Set when the team's faces must be redrawn (UIDate.Update).</summary>
    public bool needUpdateFace;
    /// <summary>Social type → {unused here, the tie goes both ways}; set by Loading.</summary>
    public Dictionary<int, bool[]> socialOnly = new Dictionary<int, bool[]>();
    /// <summary>Face part 0..7 → the ten colours a face part can take; built by GetFaceColor.</summary>
    public Color[][] faceColor;
    /// <summary>Gender 1/2 → the given names of ActorName_Date for it; built by SetActorNameDate.</summary>
    public Dictionary<int, List<string>> actorNamePool = new Dictionary<int, List<string>>();
    /// <summary>The medal item given for a won battle, by the enemy level's tier (BattleSystem.BattleEndWindow reads [0]).</summary>
    public int[] medalLevel1 = new int[] { 6001 };
    public int[] medalLevel2 = new int[] { 6002 };
    public int[] medalLevel3 = new int[] { 6003 };
    /// <summary>The item kinds (Item_Date column 5) an actor can like or dislike, taken once.</summary>
    private List<int> giftTyps;

    /// <summary>The sprite group of face parts 1..7 (faceDate[i] indexes group FaceImageIndex[i-1]).</summary>
    private static readonly int[] FaceImageIndex = new int[] { 2, 3, 4, 6, 7, 8, 9 };

    public int MianActorID()
    {
        return mianActorId;
    }

    // ---------------------------------------------------------------- actor fields

    /// <summary>
    /// An actor's field: the actor's own value, else its preset row's (field 997; an id with no
    /// 997 is itself a preset id), else "0". With applyBonus a number also gets the bonus of the
    /// equipped items (item field 50000 + key) and, for the main actor, of the running story.
    /// </summary>
    public string GetActorDate(int actorId, int key, bool applyBonus = true)
    {
        string value = GetBaseActorDate(actorId, key);
        int number;
        if (!applyBonus || !int.TryParse(value, out number))
        {
            return value;
        }
        for (int i = 0; i < 12; i++)
        {
            int itemId = int.Parse(GetBaseActorDate(actorId, 301 + i));
            if (itemId > 0)
            {
                number += int.Parse(GetItemDate(itemId, 50000 + key, true));
            }
        }
        if (actorId == mianActorId && storyBuffs.ContainsKey(key) && storyDebuffs.ContainsKey(key))
        {
            number += storyBuffs[key] - storyDebuffs[key];
        }
        return number.ToString();
    }

    private string GetBaseActorDate(int actorId, int key)
    {
        string value;
        int presetId = actorId;
        Dictionary<int, string> actor;
        if (actorsDate.TryGetValue(actorId, out actor))
        {
            if (actor.TryGetValue(key, out value))
            {
                return value;
            }
            if (actor.TryGetValue(997, out value))
            {
                presetId = int.Parse(value);
            }
        }
        Dictionary<int, string> preset;
        if (presetActorDate.TryGetValue(presetId, out preset) && preset.TryGetValue(key, out value))
        {
            return value;
        }
        return "0";
    }

    /// <summary>
    /// Surname (field 5) and given name (field 0); id 0 is the main actor. nick adds the alias
    /// (field 28) in brackets; surname asks for the plain full name only.
    /// </summary>
    public string GetActorName(int actorId = 0, bool nick = false, bool surname = false)
    {
        if (actorId == 0)
        {
            actorId = MianActorID();
        }
        string name = ActorText(actorId, 5) + ActorText(actorId, 0);
        if (nick && !surname)
        {
            string alias = ActorText(actorId, 28);
            if (alias != "")
            {
                name += "(" + alias + ")";
            }
        }
        return name;
    }

    /// <summary>A text field; the "0" of an absent field reads as no text.</summary>
    private string ActorText(int actorId, int key)
    {
        string text = GetActorDate(actorId, key, false);
        return (text == "0") ? "" : text;
    }

    /// <summary>
    /// A skill (501..516) or gong-fa quality (601..614) with its bonuses; addFamily adds what the
    /// family's knowledge gives (skills for the main actor only).
    /// </summary>
    public int GetActorValue(int actorId, int key, bool addFamily = true)
    {
        int value = int.Parse(GetActorDate(actorId, key, true));
        if (addFamily)
        {
            if (key >= 501 && key <= 516)
            {
                if (actorId == MianActorID())
                {
                    value += GetFamilySkillLevel(key - 501, false);
                }
            }
            else if (key >= 601 && key <= 614)
            {
                value += GetFamilyGongFaLevel(actorId, key - 601, false);
            }
        }
        return value;
    }

    /// <summary>
    /// Attribute attrIndex (0..5 = fields 61..66) as it counts: the value with its item bonus plus
    /// extra, raised by the items' percent bonuses (item field 51361 + attrIndex) and scaled by the
    /// actor's age (GetAttrAgeVaule).
    /// </summary>
    public int BaseAttr(int actorId, int attrIndex, int extra = 0)
    {
        int value = int.Parse(GetActorDate(actorId, 61 + attrIndex, true)) + extra;
        int percent = 100;
        for (int i = 0; i < 12; i++)
        {
            int itemId = int.Parse(GetActorDate(actorId, 301 + i, false));
            if (itemId > 0)
            {
                percent += int.Parse(GetItemDate(itemId, 51361 + attrIndex, true));
            }
        }
        return value * percent / 100 * GetAttrAgeVaule(actorId, attrIndex) / 100;
    }

    // ---------------------------------------------------------------- favour

    /// <summary>
    /// actorId's favour toward toActorId, 0..60000, or -1 when the main actor has not met the
    /// actor yet. Toward the main actor it is field 3; toward itself it is full; toward anyone
    /// else it follows their ties (enemies 0, close ties 45000, others 30000). changeFavorIgnore
    /// gives the level 0..6 instead (bands at 7500, 15000, 22500, 37500 and 52500); showMassage
    /// adds the home favour bonus (homeFavorAdd percent) of the home work panels.
    /// </summary>
    public int GetActorFavor(bool markActorDead, int toActorId, int actorId, bool changeFavorIgnore = false, bool showMassage = false)
    {
        int favor;
        if (actorId == toActorId)
        {
            favor = 60000;
        }
        else if (toActorId == MianActorID())
        {
            favor = int.Parse(GetActorDate(actorId, 3, false));
            if (favor == -1)
            {
                return -1;
            }
        }
        else if (InSocial(actorId, toActorId, 401) || InSocial(actorId, toActorId, 402))
        {
            favor = 0;
        }
        else
        {
            favor = 30000;
            for (int typ = 301; typ <= 311; typ++)
            {
                if (InSocial(actorId, toActorId, typ))
                {
                    favor = 45000;
                    break;
                }
            }
        }
        if (showMassage)
        {
            favor = Mathf.Min(favor + favor * homeFavorAdd / 100, 60000);
        }
        if (!changeFavorIgnore)
        {
            return favor;
        }
        if (favor <= 0)
        {
            return 0;
        }
        if (favor <= 7500)
        {
            return 1;
        }
        if (favor <= 15000)
        {
            return 2;
        }
        if (favor <= 22500)
        {
            return 3;
        }
        if (favor <= 37500)
        {
            return 4;
        }
        return (favor <= 52500) ? 5 : 6;
    }

    /// <summary>
    /// Changes actorId's favour toward the main actor (field 3, 0..60000); an actor not met yet
    /// (-1) is met first. A gain is raised a quarter by the same goodness and halved by an
    /// opposite one (harmony), and moved up to ±30% by the main actor's charm (attraction).
    /// </summary>
    public void ChangeFavor(int actorId, int change, bool harmony = true, bool attraction = true)
    {
        int favor = Mathf.Max(int.Parse(GetActorDate(actorId, 3, false)), 0);
        int mainActorId = MianActorID();
        if (change > 0)
        {
            if (harmony)
            {
                int goodness = GetActorGoodness(actorId);
                int mainGoodness = GetActorGoodness(mainActorId);
                if (goodness == mainGoodness)
                {
                    change = change * 125 / 100;
                }
                else if (((goodness == 1 || goodness == 2) && (mainGoodness == 3 || mainGoodness == 4)) || ((goodness == 3 || goodness == 4) && (mainGoodness == 1 || mainGoodness == 2)))
                {
                    change /= 2;
                }
            }
            if (attraction)
            {
                change = change * (100 + (int.Parse(GetActorDate(mainActorId, 15, true)) - 450) / 15) / 100;
            }
        }
        actorsDate[actorId][3] = Mathf.Clamp(favor + change, 0, 60000).ToString();
    }

    /// <summary>The favour a chat is worth before the callers' multipliers: 300 plus a third of the main actor's charm.</summary>
    public int TalkGetFavor()
    {
        return 300 + Mathf.Max(int.Parse(GetActorDate(MianActorID(), 15, true)), 0) / 3;
    }

    /// <summary>Marks a talk topic as used on the actor this turn and applies its favour change.</summary>
    public void SetTalkFavor(int actorId, int topic, int favorChange)
    {
        if (!actorTalkFavor.ContainsKey(actorId))
        {
            actorTalkFavor.Add(actorId, new List<int>());
        }
        List<int> topics = actorTalkFavor[actorId];
        while (topics.Count <= topic)
        {
            topics.Add(0);
        }
        topics[topic]++;
        ChangeFavor(actorId, favorChange, false, false);
    }

    /// <summary>How wary the actor is, 0..400: 100 for each steal, rob or poison (topics 4..6) tried on it this turn.</summary>
    public int GetActorWariness(int actorId)
    {
        int wariness = 0;
        List<int> topics;
        if (actorTalkFavor.TryGetValue(actorId, out topics))
        {
            for (int topic = 4; topic <= 6 && topic < topics.Count; topic++)
            {
                wariness += topics[topic] * 100;
            }
        }
        return Mathf.Min(wariness, 400);
    }

    // ---------------------------------------------------------------- goodness, mood, fame

    /// <summary>
    /// The goodness type 0..4 of field 16 (0..1000), by the nearest of its anchors 2 = 0,
    /// 1 = 250, 0 = 500, 3 = 750, 4 = 1000; a value on a band edge takes the upper band.
    /// </summary>
    public int GetActorGoodness(int actorId)
    {
        int goodness = int.Parse(GetActorDate(actorId, 16, false));
        if (goodness < 125)
        {
            return 2;
        }
        if (goodness < 375)
        {
            return 1;
        }
        if (goodness < 625)
        {
            return 0;
        }
        return (goodness < 875) ? 3 : 4;
    }

    public void SetActorGoodness(int actorId, int value)
    {
        actorsDate[actorId][16] = value.ToString();
    }

    /// <summary>
    /// Adds change to the mood (field 4), kept within 0..max. The last argument marks the
    /// goodness-driven changes; it does not change the result.
    /// </summary>
    public void SetActorMood(int actorId, int change, int max = 100, bool goodnessChange = false)
    {
        int mood = int.Parse(GetActorDate(actorId, 4, false)) + change;
        actorsDate[actorId][4] = Mathf.Clamp(mood, 0, max).ToString();
    }

    /// <summary>The mood band 0..6 of field 4: ≤0, ≤20, ≤40, 41..59, 60..79, 80..99, ≥100.</summary>
    public int GetActorMoodLevel(int actorId)
    {
        int mood = int.Parse(GetActorDate(actorId, 4, false));
        if (mood <= 0)
        {
            return 0;
        }
        if (mood <= 20)
        {
            return 1;
        }
        if (mood <= 40)
        {
            return 2;
        }
        if (mood < 60)
        {
            return 3;
        }
        if (mood < 80)
        {
            return 4;
        }
        return (mood < 100) ? 5 : 6;
    }

    /// <summary>The actor's fame, -100..100: the sum of its fame entries' values.</summary>
    public int GetActorFame(int actorId)
    {
        int fame = 0;
        List<int[]> fameList;
        if (actorFame.TryGetValue(actorId, out fameList))
        {
            for (int i = 0; i < fameList.Count; i++)
            {
                fame += int.Parse(actorFameDate[fameList[i][0]][1]) * fameList[i][1];
            }
        }
        return Mathf.Clamp(fame, -100, 100);
    }

    /// <summary>
    /// Records count more of a fame entry (about otherActorId, 0 for none); a repeated entry adds
    /// to its count and starts its time again.
    /// </summary>
    public void SetActorFameList(int actorId, int fameId, int count = 1, int otherActorId = 0)
    {
        if (!actorFame.ContainsKey(actorId))
        {
            actorFame.Add(actorId, new List<int[]>());
        }
        int time = int.Parse(actorFameDate[fameId][2]);
        List<int[]> fameList = actorFame[actorId];
        for (int i = 0; i < fameList.Count; i++)
        {
            if (fameList[i][0] == fameId && fameList[i][2] == otherActorId)
            {
                fameList[i][1] += count;
                fameList[i][3] = time;
                return;
            }
        }
        fameList.Add(new int[] { fameId, count, otherActorId, time });
    }

    /// <summary>A reward that grows with the square of the level, as battle fame does: baseValue × level² / 10.</summary>
    public int GetPrestinge(int baseValue, int level)
    {
        return baseValue * level * level / 10;
    }

    /// <summary>
    /// Adds to the main actor's score, under the score's category 1..7 (ScoreValue_Date column 1);
    /// one entry is kept per score id.
    /// </summary>
    public void AddActorScore(int scoreId, int value)
    {
        int actorId = MianActorID();
        int category = int.Parse(scoreValueDate[scoreId][1]);
        if (!actorGetScore.ContainsKey(actorId))
        {
            actorGetScore.Add(actorId, new Dictionary<int, List<int[]>>());
        }
        if (!actorGetScore[actorId].ContainsKey(category))
        {
            actorGetScore[actorId].Add(category, new List<int[]>());
        }
        List<int[]> scores = actorGetScore[actorId][category];
        for (int i = 0; i < scores.Count; i++)
        {
            if (scores[i][0] == scoreId)
            {
                scores[i][1] += value;
                return;
            }
        }
        scores.Add(new int[] { scoreId, value });
    }

    // ---------------------------------------------------------------- features

    /// <summary>
    /// The actor's features: those stored in field 101 ('|' list), plus 9998 or 9999 while its
    /// rival value (life 501) is above 100 or at 200 and more.
    /// </summary>
    public List<int> GetActorFeature(int actorId)
    {
        List<int> features = ActorFeatureList(actorId);
        int xxValue = GetLifeDate(actorId, 501, 0);
        if (xxValue > 100 && !features.Contains(9998) && !features.Contains(9999))
        {
            features = new List<int>(features);
            features.Add((xxValue >= 200) ? 9999 : 9998);
        }
        return features;
    }

    private List<int> ActorFeatureList(int actorId)
    {
        List<int> features;
        if (!actorsFeatureCache.TryGetValue(actorId, out features))
        {
            features = new List<int>();
            string date = GetActorDate(actorId, 101, false);
            if (date != "" && date != "0")
            {
                string[] ids = date.Split('|');
                for (int i = 0; i < ids.Length; i++)
                {
                    features.Add(int.Parse(ids[i]));
                }
            }
            actorsFeatureCache[actorId] = features;
        }
        return features;
    }

    private void SetActorFeatures(int actorId, List<int> features)
    {
        actorsDate[actorId][101] = string.Join("|", features);
        actorsFeatureCache.Remove(actorId);
    }

    public void AddActorFeature(int actorId, int featureId)
    {
        List<int> features = new List<int>(ActorFeatureList(actorId));
        if (!features.Contains(featureId))
        {
            features.Add(featureId);
            SetActorFeatures(actorId, features);
        }
    }

    /// <summary>Replaces one feature with another in its place; nothing happens when the actor lacks it.</summary>
    public void ChangeActorFeature(int actorId, int oldFeatureId, int newFeatureId)
    {
        List<int> features = new List<int>(ActorFeatureList(actorId));
        int index = features.IndexOf(oldFeatureId);
        if (index >= 0)
        {
            features[index] = newFeatureId;
            SetActorFeatures(actorId, features);
        }
    }

    /// <summary>
    /// Gives the actor a new feature list: baseFeatures, the untouched-state feature 4001 for a
    /// new actor, and one to three (plus addSize) features drawn by weight (column 6) from those
    /// with a weight, none of a group (column 8 above 0) the actor already holds a grade of. The
    /// first goodSize draws, or all with goodFeature, take only good features (column 4 above 0).
    /// </summary>
    public void NewActorFeatures(int actorId, List<int> baseFeatures, int addSize, int goodSize, bool newActor, bool goodFeature)
    {
        List<int> features = new List<int>(baseFeatures);
        if (newActor && !features.Contains(4001))
        {
            features.Add(4001);
        }
        int size = UnityEngine.Random.Range(1, 4) + addSize;
        for (int i = 0; i < size; i++)
        {
            bool good = goodFeature || i < goodSize;
            List<int> candidates = new List<int>();
            int weightSum = 0;
            foreach (KeyValuePair<int, Dictionary<int, string>> feature in actorFeaturesDate)
            {
                int weight = int.Parse(feature.Value[6]);
                if (weight > 0 && !features.Contains(feature.Key) && (!good || int.Parse(feature.Value[4]) > 0) && (feature.Value[8] == "0" || !features.Exists(f => actorFeaturesDate[f][8] == feature.Value[8])))
                {
                    candidates.Add(feature.Key);
                    weightSum += weight;
                }
            }
            if (candidates.Count <= 0)
            {
                break;
            }
            int roll = UnityEngine.Random.Range(0, weightSum);
            for (int j = 0; j < candidates.Count; j++)
            {
                roll -= int.Parse(actorFeaturesDate[candidates[j]][6]);
                if (roll < 0)
                {
                    features.Add(candidates[j]);
                    break;
                }
            }
        }
        SetActorFeatures(actorId, features);
    }

    // ---------------------------------------------------------------- life records

    /// <summary>The actor's life records, made empty when it has none yet.</summary>
    private Dictionary<int, List<int>> LifeOf(int actorId)
    {
        if (!actorLife.ContainsKey(actorId))
        {
            actorLife.Add(actorId, new Dictionary<int, List<int>>());
        }
        return actorLife[actorId];
    }

    public bool HaveLifeDate(int actorId, int key)
    {
        return actorLife.ContainsKey(actorId) && actorLife[actorId].ContainsKey(key);
    }

    /// <summary>One value of a life record; 0 when the record or the index is absent.</summary>
    public int GetLifeDate(int actorId, int key, int index)
    {
        if (HaveLifeDate(actorId, key) && index < actorLife[actorId][key].Count)
        {
            return actorLife[actorId][key][index];
        }
        return 0;
    }

    /// <summary>A copy of a life record (empty when absent). The last argument is not read.</summary>
    public List<int> GetLifeDateList(int actorId, int key, bool p3 = false)
    {
        if (HaveLifeDate(actorId, key))
        {
            return new List<int>(actorLife[actorId][key]);
        }
        return new List<int>();
    }

    /// <summary>Raises how well the actor knows the main actor's looks (life 1001 {faceId, 0..100}) by 5 a step.</summary>
    public void ChangeActorLifeFace(int actorId, int faceId, int step)
    {
        Dictionary<int, List<int>> life = LifeOf(actorId);
        if (!life.ContainsKey(1001))
        {
            life.Add(1001, new List<int> { faceId, 0 });
        }
        life[1001][1] = Mathf.Min(life[1001][1] + step * 5, 100);
    }

    /// <summary>Starts the actor's looks record over with the face it was shown.</summary>
    public void ResetActorLifeFace(int actorId, int faceId, int value)
    {
        LifeOf(actorId)[1001] = new List<int> { faceId, value };
    }

    // ---------------------------------------------------------------- social ties

    private bool InSocial(int actorId, int otherId, int socialTyp)
    {
        return HaveLifeDate(actorId, socialTyp) && actorLife[actorId][socialTyp].Contains(otherId);
    }

    /// <summary>
    /// A copy of one of the actor's social lists. The dead (field 26 > 0) are left out unless
    /// getDieActor; actors who are not real people (field 8 ≠ 1) unless getHideActor.
    /// </summary>
    public List<int> GetActorSocial(int actorId, int socialTyp, bool getDieActor, bool getHideActor)
    {
        List<int> social = new List<int>();
        if (HaveLifeDate(actorId, socialTyp))
        {
            List<int> date = actorLife[actorId][socialTyp];
            for (int i = 0; i < date.Count; i++)
            {
                int otherId = date[i];
                if (!getDieActor && int.Parse(GetActorDate(otherId, 26, false)) > 0)
                {
                    continue;
                }
                if (!getHideActor && int.Parse(GetActorDate(otherId, 8, false)) != 1)
                {
                    continue;
                }
                social.Add(otherId);
            }
        }
        return social;
    }

    /// <summary>Adds otherId to the actor's list of socialTyp, and the actor to otherId's when the tie goes both ways (socialOnly[typ][1]).</summary>
    public void AddSocial(int actorId, int otherId, int socialTyp)
    {
        AddOneSocial(actorId, otherId, socialTyp);
        if (socialOnly.ContainsKey(socialTyp) && socialOnly[socialTyp][1])
        {
            AddOneSocial(otherId, actorId, socialTyp);
        }
    }

    private void AddOneSocial(int actorId, int otherId, int socialTyp)
    {
        Dictionary<int, List<int>> life = LifeOf(actorId);
        if (!life.ContainsKey(socialTyp))
        {
            life.Add(socialTyp, new List<int>());
        }
        if (!life[socialTyp].Contains(otherId))
        {
            life[socialTyp].Add(otherId);
        }
    }

    /// <summary>Links a child to its parents under socialTyp and the parents to it as their child (310); a parent id of -1 is skipped.</summary>
    public void AddActorChildrenSocial(int fatherId, int motherId, int childId, int socialTyp)
    {
        int[] parents = new int[] { fatherId, motherId };
        for (int i = 0; i < parents.Length; i++)
        {
            if (parents[i] > 0)
            {
                AddSocial(childId, parents[i], socialTyp);
                AddSocial(parents[i], childId, 310);
            }
        }
    }

    // ---------------------------------------------------------------- family, team, place

    /// <summary>A copy of the family; getPrisoner keeps prisoners (field 27 = 1), getMianActor the main actor.</summary>
    public List<int> GetFamily(bool getPrisoner, bool getMianActor = true)
    {
        int mainActorId = MianActorID();
        List<int> family = new List<int>();
        for (int i = 0; i < actorFamilyDate.Count; i++)
        {
            int actorId = actorFamilyDate[i];
            if ((!getMianActor && actorId == mainActorId) || (!getPrisoner && int.Parse(GetActorDate(actorId, 27, false)) == 1))
            {
                continue;
            }
            family.Add(actorId);
        }
        return family;
    }

    /// <summary>How many the family can hold: 10, and one more for each 10 points of the main actor's good fame.</summary>
    public int GetMaxFamilySize()
    {
        return 10 + Mathf.Max(GetActorFame(MianActorID()), 0) / 10;
    }

    /// <summary>
    /// Takes an actor into the family, off the map place it stood on; it counts as met. A recruit
    /// (joinGang) also becomes one of the village's people (gang 16, rank 9); a prisoner keeps its
    /// gang.
    /// </summary>
    public void AddActorToFamily(int actorId, bool joinGang)
    {
        if (!actorFamilyDate.Contains(actorId))
        {
            actorFamilyDate.Add(actorId);
        }
        if (HaveLifeDate(actorId, 11))
        {
            int[] place = GetActorAtPlace(actorId);
            MoveOutPlace(place[0], place[1], actorId);
        }
        if (joinGang)
        {
            JoinGang(actorId, 16);
        }
        if (int.Parse(GetActorDate(actorId, 3, false)) == -1)
        {
            ChangeFavor(actorId, 0, false, false);
        }
    }

    /// <summary>An actor leaves the family and the team and becomes a member (rank 9) of gangId, unless it already is one.</summary>
    public void FamilyActorLeave(int actorId, int gangId)
    {
        actorFamilyDate.Remove(actorId);
        int teamIndex = acotrTeamDate.IndexOf(actorId);
        if (teamIndex > 0)
        {
            acotrTeamDate[teamIndex] = -1;
        }
        JoinGang(actorId, gangId);
    }

    private void JoinGang(int actorId, int gangId)
    {
        int oldGangId = int.Parse(GetActorDate(actorId, 19, false));
        if (oldGangId != gangId)
        {
            RemoveGangActor(oldGangId, int.Parse(GetActorDate(actorId, 20, false)), actorId);
            AddGangDate(gangId, 9, actorId, true);
        }
    }

    /// <summary>The actors join the family as recruits. The source typ (0, 4, -1) does not change how.</summary>
    public void GetActor(List<int> actorIds, int typ = 0)
    {
        for (int i = 0; i < actorIds.Count; i++)
        {
            AddActorToFamily(actorIds[i], true);
        }
    }

    /// <summary>
    /// The living actors standing on a place (life 11), from the chosen groups: 1 people going
    /// about their lives (field 8 = 1, field 6 = 0), 2 people turned outlaw or hostile (field
    /// 8 = 1, field 6 ≠ 0), 3 everyone else (field 8 ≠ 1: bandits, beasts, rivals). The hero has
    /// no place record, so he is never listed: the place lists and the "anyone else here" questions
    /// mean the others, and the people's turn (PeopleLifeAI) adds him where he stands. The last
    /// argument, set by the place lists, does not change the result.
    /// </summary>
    public List<int> HaveActor(int partId, int placeId, bool getNormal, bool getEnemy = false, bool getOther = false, bool showList = false)
    {
        List<int> actors = new List<int>();
        foreach (KeyValuePair<int, Dictionary<int, List<int>>> life in actorLife)
        {
            List<int> place;
            if (!life.Value.TryGetValue(11, out place) || place[0] != partId || place[1] != placeId)
            {
                continue;
            }
            int actorId = life.Key;
            if (int.Parse(GetActorDate(actorId, 26, false)) > 0)
            {
                continue;
            }
            bool have;
            if (int.Parse(GetActorDate(actorId, 8, false)) != 1)
            {
                have = getOther;
            }
            else if (int.Parse(GetActorDate(actorId, 6, false)) != 0)
            {
                have = getEnemy;
            }
            else
            {
                have = getNormal;
            }
            if (have)
            {
                actors.Add(actorId);
            }
        }
        return actors;
    }

    /// <summary>Erases an actor and everything it owns (its items' data included), for an actor that never came into the world.</summary>
    public void DeleteActor(int actorId)
    {
        for (int i = 0; i < 12; i++)
        {
            int itemId = int.Parse(GetActorDate(actorId, 301 + i, false));
            if (itemId > 0)
            {
                DeleteItemDate(itemId);
            }
        }
        if (actorItemsDate.ContainsKey(actorId))
        {
            foreach (int itemId in actorItemsDate[actorId].Keys)
            {
                DeleteItemDate(itemId);
            }
            actorItemsDate.Remove(actorId);
        }
        actorsDate.Remove(actorId);
        actorLife.Remove(actorId);
        actorLifeMassage.Remove(actorId);
        actorInjuryDate.Remove(actorId);
        actorGongFas.Remove(actorId);
        actorEquipGongFas.Remove(actorId);
        actorsFeatureCache.Remove(actorId);
        actorTalkFavor.Remove(actorId);
        actorFame.Remove(actorId);
        actorGetScore.Remove(actorId);
    }

    // ---------------------------------------------------------------- growing up

    /// <summary>Sets the age label (field 1, a Generation_Date row): one row per 20 years of age, 0 (none) under 20 or without a row.</summary>
    public void ChangeActorGeneration(int actorId)
    {
        int generation = int.Parse(GetActorDate(actorId, 11, false)) / 20;
        actorsDate[actorId][1] = (generationDate.ContainsKey(generation) ? generation : 0).ToString();
    }

    /// <summary>
    /// Rolls the item kinds the actor likes (field 202) and dislikes (203) anew, for 3..6 years
    /// (field 205); others no longer know them (207, 208), the main actor still does.
    /// </summary>
    public void ChangeHobbyAndAbhor(int actorId)
    {
        if (giftTyps == null)
        {
            giftTyps = new List<int>();
            foreach (Dictionary<int, string> item in presetitemDate.Values)
            {
                int typ = int.Parse(item[5]);
                if (int.Parse(item[3]) == 1 && !giftTyps.Contains(typ))
                {
                    giftTyps.Add(typ);
                }
            }
        }
        List<int> typs = new List<int>(giftTyps);
        int hobby = typs[UnityEngine.Random.Range(0, typs.Count)];
        typs.Remove(hobby);
        int abhor = (typs.Count > 0) ? typs[UnityEngine.Random.Range(0, typs.Count)] : 0;
        actorsDate[actorId][202] = hobby.ToString();
        actorsDate[actorId][203] = abhor.ToString();
        actorsDate[actorId][205] = UnityEngine.Random.Range(3, 7).ToString();
        if (actorId != MianActorID())
        {
            actorsDate[actorId][207] = "0";
            actorsDate[actorId][208] = "0";
        }
    }

    public void SetGameLine(int line)
    {
        gameLine = line;
    }

    /// <summary>
    /// After a save is loaded (on a loading thread): drops gong-fa no longer in GongFa_Date from
    /// the actors' known gong-fa and keeps their practice (0..100) and page counts (0..10) in range.
    /// </summary>
    public void FixGongLevelActors()
    {
        foreach (Dictionary<int, int[]> gongFas in actorGongFas.Values)
        {
            List<int> gongFaIds = new List<int>(gongFas.Keys);
            for (int i = 0; i < gongFaIds.Count; i++)
            {
                int gongFaId = gongFaIds[i];
                if (!gongFaDate.ContainsKey(gongFaId))
                {
                    gongFas.Remove(gongFaId);
                    continue;
                }
                int[] levels = gongFas[gongFaId];
                levels[0] = Mathf.Clamp(levels[0], 0, 100);
                levels[1] = Mathf.Clamp(levels[1], 0, 10);
                levels[2] = Mathf.Clamp(levels[2], 0, 10);
            }
        }
    }

    // ---------------------------------------------------------------- names and faces

    /// <summary>Sorts the given names of ActorName_Date (column 0) by gender (column 1: 1, 2, or 0 for both).</summary>
    public void SetActorNameDate()
    {
        actorNamePool = new Dictionary<int, List<string>>
        {
            { 1, new List<string>() },
            { 2, new List<string>() }
        };
        foreach (Dictionary<int, string> name in actorNameDate.Values)
        {
            int gender = int.Parse(name[1]);
            if (gender != 2)
            {
                actorNamePool[1].Add(name[0]);
            }
            if (gender != 1)
            {
                actorNamePool[2].Add(name[0]);
            }
        }
    }

    /// <summary>
    /// The ten colours of each face part: 0 skin (nose and body), 1 eyebrows, 2 eyes, 3 lips,
    /// 4 beard, 5 face marks, 6 hair, 7 clothes.
    /// </summary>
    public void GetFaceColor()
    {
        Color[] skin = new Color[]
        {
            new Color(1f, 0.89f, 0.8f), new Color(0.98f, 0.84f, 0.72f), new Color(0.96f, 0.8f, 0.66f), new Color(0.93f, 0.76f, 0.6f), new Color(0.9f, 0.72f, 0.56f),
            new Color(0.85f, 0.66f, 0.5f), new Color(0.8f, 0.6f, 0.44f), new Color(0.72f, 0.53f, 0.38f), new Color(0.62f, 0.45f, 0.32f), new Color(0.52f, 0.37f, 0.26f)
        };
        Color[] hair = new Color[]
        {
            new Color(0.1f, 0.1f, 0.1f), new Color(0.2f, 0.16f, 0.13f), new Color(0.3f, 0.22f, 0.16f), new Color(0.42f, 0.3f, 0.2f), new Color(0.55f, 0.4f, 0.26f),
            new Color(0.6f, 0.3f, 0.2f), new Color(0.35f, 0.2f, 0.3f), new Color(0.2f, 0.25f, 0.35f), new Color(0.6f, 0.6f, 0.6f), new Color(0.9f, 0.9f, 0.9f)
        };
        Color[] eyes = new Color[]
        {
            new Color(0.1f, 0.08f, 0.06f), new Color(0.25f, 0.17f, 0.1f), new Color(0.4f, 0.26f, 0.14f), new Color(0.45f, 0.35f, 0.15f), new Color(0.3f, 0.4f, 0.2f),
            new Color(0.2f, 0.35f, 0.45f), new Color(0.35f, 0.35f, 0.4f), new Color(0.5f, 0.2f, 0.2f), new Color(0.6f, 0.5f, 0.2f), new Color(0.15f, 0.15f, 0.3f)
        };
        Color[] lips = new Color[]
        {
            new Color(0.85f, 0.55f, 0.5f), new Color(0.8f, 0.45f, 0.42f), new Color(0.75f, 0.38f, 0.36f), new Color(0.7f, 0.3f, 0.3f), new Color(0.8f, 0.25f, 0.25f),
            new Color(0.9f, 0.3f, 0.35f), new Color(0.65f, 0.35f, 0.3f), new Color(0.6f, 0.4f, 0.38f), new Color(0.55f, 0.3f, 0.35f), new Color(0.5f, 0.25f, 0.25f)
        };
        Color[] marks = new Color[]
        {
            new Color(0.8f, 0.2f, 0.2f), new Color(0.2f, 0.2f, 0.2f), new Color(0.3f, 0.4f, 0.7f), new Color(0.3f, 0.6f, 0.3f), new Color(0.7f, 0.6f, 0.2f),
            new Color(0.6f, 0.3f, 0.6f), new Color(0.9f, 0.5f, 0.2f), new Color(0.5f, 0.3f, 0.2f), new Color(0.9f, 0.9f, 0.9f), new Color(0.4f, 0.4f, 0.4f)
        };
        Color[] clothes = new Color[]
        {
            new Color(0.9f, 0.9f, 0.88f), new Color(0.3f, 0.3f, 0.32f), new Color(0.7f, 0.2f, 0.2f), new Color(0.25f, 0.35f, 0.65f), new Color(0.3f, 0.55f, 0.35f),
            new Color(0.8f, 0.7f, 0.3f), new Color(0.5f, 0.3f, 0.6f), new Color(0.55f, 0.4f, 0.28f), new Color(0.4f, 0.6f, 0.7f), new Color(0.85f, 0.5f, 0.6f)
        };
        faceColor = new Color[][] { skin, hair, eyes, lips, hair, marks, hair, clothes };
    }

    /// <summary>
    /// Gives an actor a random face (field 995: body type, then parts 1..7), random colours (996)
    /// and its charm (15): charm when above 0, else what the face is worth (GetFaceCharm). A gender
    /// of -1 is the actor's own (field 14).
    /// </summary>
    public void RandActorFace(int actorId, int charm, int gender)
    {
        if (gender < 0)
        {
            gender = int.Parse(GetActorDate(actorId, 14, false));
        }
        int faceGender = (int.Parse(GetActorDate(actorId, 17, false)) == 0) ? (gender - 1) : ((gender == 1) ? 1 : 0);
        int[] faceDate = new int[8];
        faceDate[0] = UnityEngine.Random.Range(0, GetSprites.instance.actorFace[faceGender].Count);
        for (int i = 1; i < faceDate.Length; i++)
        {
            faceDate[i] = UnityEngine.Random.Range(0, GetSprites.instance.actorFace[(i != 6) ? faceGender : 0][faceDate[0]][FaceImageIndex[i - 1]].Length);
        }
        int[] colorDate = new int[8];
        for (int j = 0; j < colorDate.Length; j++)
        {
            colorDate[j] = UnityEngine.Random.Range(0, faceColor[j].Length);
        }
        actorsDate[actorId][995] = string.Join("|", faceDate);
        actorsDate[actorId][996] = string.Join("|", colorDate);
        actorsDate[actorId][15] = ((charm > 0) ? charm : GetFaceCharm(gender, faceDate)).ToString();
    }

    /// <summary>
    /// What a face is worth, 0..900: each part 1..7 scores by its place in its sprite list (the
    /// last one 900), and the charm is their mean.
    /// </summary>
    public int GetFaceCharm(int gender, int[] faceDate)
    {
        int charm = 0;
        for (int i = 1; i < 8; i++)
        {
            Dictionary<int, List<Sprite[]>> faces = GetSprites.instance.actorFace[(i != 6) ? (gender - 1) : 0];
            int size = faces[Mathf.Min(faceDate[0], faces.Count - 1)][FaceImageIndex[i - 1]].Length;
            charm += (size > 1) ? (faceDate[i] * 900 / (size - 1)) : 450;
        }
        return charm / 7;
    }
}
