/*
 * Keeps the game's shared tables and state in one Unity component that is reached through a static
 * reference, so every part of the partial class, and any caller holding that reference, reads and
 * changes the same objects. Each table maps an int key to a row, and each row maps int keys to
 * string values, so any number kept there has to be parsed by whoever reads it. Most tables start
 * as empty dictionaries. The few without an initializer start as null and must be assigned before
 * their first lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's data: the tables loaded from Data/ and the state of the world, actors, items and
/// settings. Its members are split by area into partial files DateFile.&lt;Area&gt;.cs.
/// </summary>
public partial class DateFile : MonoBehaviour
{
    /// <summary>
    /// Because the field is static, one value is shared by all code. It holds null until something
    /// assigns it. As a plain public field it can be overwritten by a second DateFile, which would
    /// leave callers on the newer component's tables.
    /// </summary>
    public static DateFile instance;

    //Tables read from Data/ (GetSprites.GetDate); the lazily loaded ones stay null until first use
    public Dictionary<int, Dictionary<int, string>> abilityDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// Lookups with the indexer throw KeyNotFoundException for an absent row id or field key, so
    /// ids that may be missing need TryGetValue or ContainsKey. A row is a live reference, so
    /// changing it changes it for every holder.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> actorAttrDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> actorFameDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// Unity does not serialize Dictionary fields, so these tables are neither saved with the scene
    /// nor shown in the Inspector. They hold only what code puts into them at run time.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> actorFeaturesDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> actorMassageDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> actorNameDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> actorSurnameDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> ageDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> aiShopingDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> allWorldDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> attackTypDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> baseMissionDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// With no initializer this starts as null rather than empty. ContainsKey, Count or foreach on
    /// it before it is assigned throws NullReferenceException instead of finding nothing.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> baseSkillDate;
    public Dictionary<int, Dictionary<int, string>> baseStoryDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// This also starts as null. Test it against null, not Count, to tell whether it has been
    /// assigned.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> baseTipsDate;
    public Dictionary<int, Dictionary<int, string>> basehomePlaceDate;
    public Dictionary<int, Dictionary<int, string>> battleMapDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> battleRatedDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> battleStateDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> battleTypDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> bodyInjuryDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> buffAttrDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> changeEquipDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> cricketBattleDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// This starts as null while cricketBattleDate and cricketPlaceDate start empty, so whether one
    /// of them is ready says nothing about the others.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> cricketDate;
    public Dictionary<int, Dictionary<int, string>> cricketPlaceDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> enemyRandDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> enemyTeamDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> gameLevelDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> gangEquipDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> generationDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> gongFaDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> gongFaFPowerDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> goodnessDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> homeShopEventDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> homeShopEventTypDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> homeTypDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> identityDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> injuryDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> itemPowerDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// Like baseSkillDate, this starts as null. Code that fills it must assign a whole dictionary
    /// first, since adding rows to a null field throws.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> loadingImageDate;
    public Dictionary<int, Dictionary<int, string>> makeItemDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> massageDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> moodTypDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> partWorldMapDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> placeWorldDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> poisonDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> presetActorDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> presetGangDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> presetGangGroupDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// This is a separate dictionary from presetGangGroupDate with its own keys. Adding, removing
    /// or replacing a row in one leaves the other unchanged.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> presetGangGroupDateValue = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> presetitemDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> qiValueStateDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> readBookDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> resourceDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> scoreBootyDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> scoreValueDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> skillDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> solarTermsDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> storyBuffDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> storyEventDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> storyShopDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// The name lacks the Date ending the other tables share, so callers must use storyTerrain
    /// exactly as written.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> storyTerrain = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> studyDiskDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> talkDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> teachingDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> timeWorkBootyDate = new Dictionary<int, Dictionary<int, string>>();
    public Dictionary<int, Dictionary<int, string>> tipsMassageDate = new Dictionary<int, Dictionary<int, string>>();
    /// <summary>
    /// The initializers run when Unity constructs the component, before Awake, so each DateFile
    /// gets its own empty tables. Only the tables reached through instance are shared.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> trunEventDate = new Dictionary<int, Dictionary<int, string>>();
}
