/*
 * Moves game state between DateFile and the save sections, one serialisable class per file. Saving
 * builds a section and calls its FillDate, which reads DateFile.instance: scalars are copied as
 * values, and every collection goes through SaveCopy, so the section shares no object with the
 * running game. Loading runs the other way: each LoadXxx takes a read section and assigns its
 * fields back by reference, and does nothing when the section is null. No two LoadXxx methods
 * assign the same DateFile field. The two binary Load methods only throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Save plumbing: the serialisable sections that SaveDateFile writes as JSON, one file each, and
/// the LoadXxx methods that apply a read section back into DateFile. A section field _x holds a
/// copy of the DateFile field x.
/// </summary>
public partial class DateFile
{
    /// <summary>
    /// Copies a value through JSON, so a save thread serialises a copy of its own while the game
    /// goes on changing the original. A copy taken while the game changed a collection is taken
    /// again.
    /// </summary>
    private static T SaveCopy<T>(T value)
    {
        // Loops until one attempt finishes without InvalidOperationException, the exception an
        // enumerator throws when its collection changes during the walk. Any other exception
        // leaves the method. Each call copies only one field, so a retry repeats that field's copy
        // and not the ones before it.
        while (true)
        {
            try
            {
                // Serialises to text and reads it back as a new object graph of the same type. A
                // null value becomes JSON null and comes back null. An int dictionary key such as
                // 5 is written as the property name "5" and read back as 5.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(value));
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    /// <summary>
    /// The main save section (TW_Save_Date_0): the main actor, the calendar, every actor and item,
    /// and the per-game state that no other section holds. The start menu shows a slot from
    /// _mainActorName, _playTime, _playerSeatName, _year and _samsara; a slot whose name, play
    /// time or seat name is null counts as empty.
    /// </summary>
    public class SaveDate
    {
        /// <summary>
        /// The one field not taken from a like-named DateFile field: FillDate sets it from
        /// GetActorName, and LoadDate never reads it back.
        /// </summary>
        public string _mainActorName = null;
        public string _playTime = null;
        public string _playerSeatName = null;
        public int _mianActorId;
        public int _year;
        public int _samsara;
        public int _dayTrun;
        public int _dayTime;
        public int _mianWorldId;
        public int _mianPartId;
        public int _mianPlaceId;
        public int _birthWorldId;
        public int _homeTypId;
        public int _gameLine;
        public int _homeFavorAdd;
        /// <summary>
        /// Collection fields start out empty, so a section created but never filled serialises
        /// empty collections rather than nulls.
        /// </summary>
        public List<int> _acotrTeamDate = new List<int>();
        public List<int> _actorFamilyDate = new List<int>();
        public List<int[]> _eventId = new List<int[]>();
        public List<string[]> _tipsTextList = new List<string[]>();
        /// <summary>
        /// Keyed by actor id. Each inner dictionary maps a numbered property to its text.
        /// </summary>
        public Dictionary<int, Dictionary<int, string>> _actorsDate = new Dictionary<int, Dictionary<int, string>>();
        public Dictionary<int, Dictionary<int, List<int[]>>> _actorGetScore = new Dictionary<int, Dictionary<int, List<int[]>>>();
        public Dictionary<int, List<int>> _actorTalkFavor = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int[]>> _actorFame = new Dictionary<int, List<int[]>>();
        /// <summary>
        /// The defaults 10000 here and 1000000 for _nextItemId hold only in an unfilled section, or
        /// when a read file lacks the key. FillDate always overwrites them.
        /// </summary>
        public int _nextActorId = 10000;
        //items
        public Dictionary<int, Dictionary<int, string>> _itemsDate = new Dictionary<int, Dictionary<int, string>>();
        public int _nextItemId = 1000000;
        public Dictionary<int, Dictionary<int, int>> _itemsChangeDate = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, Dictionary<int, int>> _actorItemsDate = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, Dictionary<int, int>> _actorShopDate = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, List<int>> _actorBookDate = new Dictionary<int, List<int>>();
        public Dictionary<int, Dictionary<int, int>> _giveItemsDate = new Dictionary<int, Dictionary<int, int>>();
        public List<int> _lateDeleteItems = new List<int>();
        public Dictionary<int, int> _storyShopLevel = new Dictionary<int, int>();
        public Dictionary<int, int> _storyShopMoney = new Dictionary<int, int>();
        public int _taiWuShop;
        public bool _makePower;
        //gong-fa, skills, injuries, crickets, the rival
        public Dictionary<int, Dictionary<int, int[]>> _actorGongFas = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _actorEquipGongFas = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, int[]>>> _actorEquipGongFaPlans = new Dictionary<int, Dictionary<int, Dictionary<int, int[]>>>();
        public Dictionary<int, Dictionary<int, int>> _actorInjuryDate = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, int[]> _actorSkills = new Dictionary<int, int[]>();
        public Dictionary<int, List<List<int>>> _actorStudyDate = new Dictionary<int, List<List<int>>>();
        public Dictionary<int, int[]> _gongFaBookPages = new Dictionary<int, int[]>();
        public Dictionary<int, int[]> _skillBookPages = new Dictionary<int, int[]>();
        /// <summary>
        /// Four elements by default. A copy or a read file takes its length from the data, so
        /// another length is kept as it stands.
        /// </summary>
        public int[] _gongFaUniversa = new int[4];
        public int _mianActorEquipGongFaIndex;
        public int _gongFaExperienceP;
        public int _addGongFaStudyValue;
        public int _addSkillStudyValue;
        public int _buyStudyValue;
        public bool _readPower;
        public Dictionary<int, int[]> _cricketBoxDate = new Dictionary<int, int[]>();
        public int _getQuquTrun;
        public List<int> _xxList = new List<int>();
        public Dictionary<int, int[]> _xxPointValue = new Dictionary<int, int[]>();
        public int _xxComeTyp;
        public List<int> _xxEnemyAtPlace = new List<int>();
        public List<int> _runEnemys = new List<int>();
        //world
        public Dictionary<int, Dictionary<int, int[]>> _baseWorldDate = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, string>> _gangDate = new Dictionary<int, Dictionary<int, string>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, List<int>>>> _gangGroupDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<int>>>>();
        public Dictionary<int, int[]> _missionDate = new Dictionary<int, int[]>();
        public Dictionary<int, Dictionary<int, string>> _villageNameDate = new Dictionary<int, Dictionary<int, string>>();

        /// <summary>
        /// Scalars are copied as values. Every collection, including the _gongFaUniversa array,
        /// goes through SaveCopy, so later writes to the game's collections or their elements do
        /// not reach the section.
        /// </summary>
        public void FillDate()
        {
            DateFile d = DateFile.instance;
            // Both flags false. This name is what the start menu shows for the slot.
            _mainActorName = d.GetActorName(d.mianActorId, false, false);
            _playTime = d.playTime;
            _playerSeatName = d.playerSeatName;
            _mianActorId = d.mianActorId;
            _year = d.year;
            _samsara = d.samsara;
            _dayTrun = d.dayTrun;
            _dayTime = d.dayTime;
            _mianWorldId = d.mianWorldId;
            _mianPartId = d.mianPartId;
            _mianPlaceId = d.mianPlaceId;
            _birthWorldId = d.birthWorldId;
            _homeTypId = d.homeTypId;
            _gameLine = d.gameLine;
            _homeFavorAdd = d.homeFavorAdd;
            // Each SaveCopy call copies just its own field, so fields are taken one after another
            // while the game keeps running.
            _acotrTeamDate = SaveCopy(d.acotrTeamDate);
            _actorFamilyDate = SaveCopy(d.actorFamilyDate);
            _eventId = SaveCopy(d.eventId);
            _tipsTextList = SaveCopy(d.tipsTextList);
            _actorsDate = SaveCopy(d.actorsDate);
            _actorGetScore = SaveCopy(d.actorGetScore);
            _actorTalkFavor = SaveCopy(d.actorTalkFavor);
            _actorFame = SaveCopy(d.actorFame);
            _nextActorId = d.nextActorId;
            _itemsDate = SaveCopy(d.itemsDate);
            _nextItemId = d.nextItemId;
            _itemsChangeDate = SaveCopy(d.itemsChangeDate);
            _actorItemsDate = SaveCopy(d.actorItemsDate);
            _actorShopDate = SaveCopy(d.actorShopDate);
            _actorBookDate = SaveCopy(d.actorBookDate);
            _giveItemsDate = SaveCopy(d.giveItemsDate);
            _lateDeleteItems = SaveCopy(d.lateDeleteItems);
            _storyShopLevel = SaveCopy(d.storyShopLevel);
            _storyShopMoney = SaveCopy(d.storyShopMoney);
            _taiWuShop = d.taiWuShop;
            _makePower = d.makePower;
            _actorGongFas = SaveCopy(d.actorGongFas);
            _actorEquipGongFas = SaveCopy(d.actorEquipGongFas);
            _actorEquipGongFaPlans = SaveCopy(d.actorEquipGongFaPlans);
            _actorInjuryDate = SaveCopy(d.actorInjuryDate);
            _actorSkills = SaveCopy(d.actorSkills);
            _actorStudyDate = SaveCopy(d.actorStudyDate);
            _gongFaBookPages = SaveCopy(d.gongFaBookPages);
            _skillBookPages = SaveCopy(d.skillBookPages);
            _gongFaUniversa = SaveCopy(d.gongFaUniversa);
            _mianActorEquipGongFaIndex = d.mianActorEquipGongFaIndex;
            _gongFaExperienceP = d.gongFaExperienceP;
            _addGongFaStudyValue = d.addGongFaStudyValue;
            _addSkillStudyValue = d.addSkillStudyValue;
            _buyStudyValue = d.buyStudyValue;
            _readPower = d.readPower;
            _cricketBoxDate = SaveCopy(d.cricketBoxDate);
            _getQuquTrun = d.getQuquTrun;
            _xxList = SaveCopy(d.xxList);
            _xxPointValue = SaveCopy(d.xxPointValue);
            _xxComeTyp = d.xxComeTyp;
            _xxEnemyAtPlace = SaveCopy(d.xxEnemyAtPlace);
            _runEnemys = SaveCopy(d.runEnemys);
            _baseWorldDate = SaveCopy(d.baseWorldDate);
            _gangDate = SaveCopy(d.gangDate);
            _gangGroupDate = SaveCopy(d.gangGroupDate);
            _missionDate = SaveCopy(d.missionDate);
            _villageNameDate = SaveCopy(d.villageNameDate);
        }

        /// <summary>
        /// A binary save begins with the bytes "_sDATA". Nothing in this project writes that
        /// format, so such a file cannot be read.
        /// </summary>
        public void Load(byte[] data)
        {
            throw new NotImplementedException("binary _sDATA saves are not written by this game");
        }
    }

    /// <summary>The world settings chosen at character creation (TW_Save_Date_1).</summary>
    public class GameSetting
    {
        /// <summary>
        /// Plain ints. A read file missing a key leaves that field at 0.
        /// </summary>
        public int _ageTime;
        public int _enemyBorn;
        public int _enemySize;
        public int _xxLevel;
        public int _worldResource;
        public int _randomHeir;

        /// <summary>
        /// Only scalars, so nothing here needs SaveCopy.
        /// </summary>
        public void FillDate()
        {
            DateFile d = DateFile.instance;
            _ageTime = d.ageTime;
            _enemyBorn = d.enemyBorn;
            _enemySize = d.enemySize;
            _xxLevel = d.xxLevel;
            _worldResource = d.worldResource;
            _randomHeir = d.randomHeir;
        }
    }

    /// <summary>Home villages (TW_Save_Date_2): buildings, their workers, shops and manpower.</summary>
    public class HomeBuildingDate
    {
        /// <summary>
        /// Seventeen nested collections, saved and loaded together as one unit.
        /// </summary>
        public Dictionary<int, Dictionary<int, Dictionary<int, int[]>>> _homeBuildingsDate = new Dictionary<int, Dictionary<int, Dictionary<int, int[]>>>();
        public Dictionary<int, Dictionary<int, int>> _baseHomeDate = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, int>>> _actorsWorkingDate = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, List<int[]>>>> _homeShopBootysDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<int[]>>>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>> _homeShopMassagesDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>> _homeShopSaveMassagesDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>>();
        public Dictionary<int, Dictionary<int, int[]>> _manpowerUseList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, int>>> _manpowerHomeUseList = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, int>>> _manpowerHomeUpList = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
        public Dictionary<int, Dictionary<int, Dictionary<int, int>>> _manpowerHomeRemoveList = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();
        public Dictionary<int, Dictionary<int, int[]>> _backManpowerList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _foodUPList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _woodUPList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _stoneUPList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _silkUPList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _herbalUPList = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, Dictionary<int, int[]>> _moneyUPList = new Dictionary<int, Dictionary<int, int[]>>();

        /// <summary>
        /// Every field is a nested collection and goes through SaveCopy. The deepest here nest four
        /// dictionary levels before the lists.
        /// </summary>
        public void FillDate()
        {
            DateFile d = DateFile.instance;
            _homeBuildingsDate = SaveCopy(d.homeBuildingsDate);
            _baseHomeDate = SaveCopy(d.baseHomeDate);
            _actorsWorkingDate = SaveCopy(d.actorsWorkingDate);
            _homeShopBootysDate = SaveCopy(d.homeShopBootysDate);
            _homeShopMassagesDate = SaveCopy(d.homeShopMassagesDate);
            _homeShopSaveMassagesDate = SaveCopy(d.homeShopSaveMassagesDate);
            _manpowerUseList = SaveCopy(d.manpowerUseList);
            _manpowerHomeUseList = SaveCopy(d.manpowerHomeUseList);
            _manpowerHomeUpList = SaveCopy(d.manpowerHomeUpList);
            _manpowerHomeRemoveList = SaveCopy(d.manpowerHomeRemoveList);
            _backManpowerList = SaveCopy(d.backManpowerList);
            _foodUPList = SaveCopy(d.foodUPList);
            _woodUPList = SaveCopy(d.woodUPList);
            _stoneUPList = SaveCopy(d.stoneUPList);
            _silkUPList = SaveCopy(d.silkUPList);
            _herbalUPList = SaveCopy(d.herbalUPList);
            _moneyUPList = SaveCopy(d.moneyUPList);
        }
    }

    /// <summary>The stock of every map place, and the places marked bad (TW_Save_Date_3).</summary>
    public class PlaceResource
    {
        public Dictionary<int, Dictionary<int, int[]>> _placeResource = new Dictionary<int, Dictionary<int, int[]>>();
        public Dictionary<int, List<int>> _badPlaceIds = new Dictionary<int, List<int>>();

        /// <summary>
        /// Both collections are deep-copied, so the section keeps the stock as it was at the moment
        /// of each copy.
        /// </summary>
        public void FillDate()
        {
            DateFile d = DateFile.instance;
            _placeResource = SaveCopy(d.placeResource);
            _badPlaceIds = SaveCopy(d.badPlaceIds);
        }
    }

    /// <summary>
    /// The generated world (TW_Save_Date_4): the per-place overrides of the place templates.
    /// Written once, when a new game has been built.
    /// </summary>
    public class WorldDate
    {
        public Dictionary<int, Dictionary<int, Dictionary<int, string>>> _newWorldDate = new Dictionary<int, Dictionary<int, Dictionary<int, string>>>();

        /// <summary>
        /// Reads DateFile.instance directly. This is the only field of its section.
        /// </summary>
        public void FillDate()
        {
            _newWorldDate = SaveCopy(DateFile.instance.newWorldDate);
        }
    }

    /// <summary>The stories on the map places (TW_Save_Date_5).</summary>
    public class WorldMapState
    {
        public Dictionary<int, Dictionary<int, int[]>> _worldMapState = new Dictionary<int, Dictionary<int, int[]>>();

        public void FillDate()
        {
            // Same pattern: one deep-copied collection.
            _worldMapState = SaveCopy(DateFile.instance.worldMapState);
        }
    }

    /// <summary>What the map places show (TW_Save_Date_6).</summary>
    public class PlaceShowDate
    {
        public Dictionary<int, Dictionary<int, int>> _mapPlaceShowDate = new Dictionary<int, Dictionary<int, int>>();

        public void FillDate()
        {
            _mapPlaceShowDate = SaveCopy(DateFile.instance.mapPlaceShowDate);
        }
    }

    /// <summary>The timed work on the map places (TW_Save_Date_7).</summary>
    public class WorldMapWorkState
    {
        public Dictionary<int, Dictionary<int, int>> _worldMapWorkState = new Dictionary<int, Dictionary<int, int>>();

        public void FillDate()
        {
            _worldMapWorkState = SaveCopy(DateFile.instance.worldMapWorkState);
        }
    }

    /// <summary>The actors' lives (TW_Save_Date_8): social ties, pursuits, places, and life logs.</summary>
    public class ActorLife
    {
        public Dictionary<int, Dictionary<int, List<int>>> _actorLife = new Dictionary<int, Dictionary<int, List<int>>>();
        public Dictionary<int, List<int[]>> _actorLifeMassage = new Dictionary<int, List<int[]>>();

        public void FillDate()
        {
            DateFile d = DateFile.instance;
            // Life data and the life logs are separate collections, copied one after the other.
            _actorLife = SaveCopy(d.actorLife);
            _actorLifeMassage = SaveCopy(d.actorLifeMassage);
        }

        /// <summary>
        /// A binary save begins with the bytes "_aLief". Nothing in this project writes that
        /// format, so such a file cannot be read.
        /// </summary>
        public void Load(byte[] data)
        {
            throw new NotImplementedException("binary _aLief saves are not written by this game");
        }
    }

    /// <summary>The system settings (Game_Setting, shared by every slot).</summary>
    public class SystemSetting
    {
        /// <summary>
        /// The scene's sliders keep volume = slider / 10, so this default of 1f matches a slider at
        /// 10.
        /// </summary>
        public float _BGMVolume = 1f;
        public float _SEVolume = 1f;
        public bool _BGMOff = false;
        public bool _SEOff = false;
        public bool _fullScreen = true;
        /// <summary>
        /// These initialisers apply to a new section, or to a read file that lacks the key. A file
        /// missing the width loads with 1920.
        /// </summary>
        public int _screenWidth = 1920;
        public int _screenheight = 1080;
        public bool _showDamage = true;
        public bool _showTaiwuName = true;
        /// <summary>
        /// An empty list by default. FillDate replaces it with a copy of DateFile's list.
        /// </summary>
        public List<int> _itemSortLists = new List<int>();
        public int _teachingId = 0;
        public bool _teachingOff = false;

        /// <summary>
        /// Only _itemSortLists is a collection, and SaveCopy copies it. The rest are copied as
        /// values.
        /// </summary>
        public void FillDate()
        {
            DateFile d = DateFile.instance;
            _BGMVolume = d.BGMVolume;
            _SEVolume = d.SEVolume;
            _BGMOff = d.BGMOff;
            _SEOff = d.SEOff;
            _fullScreen = d.fullScreen;
            _screenWidth = d.screenWidth;
            _screenheight = d.screenheight;
            _showDamage = d.showDamage;
            _showTaiwuName = d.showTaiwuName;
            _itemSortLists = SaveCopy(d.itemSortLists);
            _teachingId = d.teachingId;
            _teachingOff = d.teachingOff;
        }
    }

    /// <summary>The last character-creation choices (New_Setting), restored by the new-game screen.</summary>
    public class NewGameSetting
    {
        /// <summary>
        /// Names default to empty strings, not null.
        /// </summary>
        public string _newActorSurname = "";
        public string _newActorName = "";
        public int _newActorGender = 1;
        public int _newActorGenderChange = 0;
        public int _newActorAge = 16;
        public int _newActorBirthday = 1;
        public int _newActorGoodnessVaule = 500;
        public int _newActorBodyTyp = 0;
        public int _newActorClothesIndex = 0;
        /// <summary>
        /// Null by default. SaveCopy keeps a null as null, so a section filled while the game's
        /// face data is null stores null, and LoadNewGameSetting hands back null.
        /// </summary>
        public int[] _newActorFaceDate = null;
        public int[] _newActorFaceColorDate = null;
        public bool _newActorHairColorLock = false;
        public bool _newActorEyebrowsColorLock = false;
        public bool _newActorBeardColorLock = false;
        public int _newActorBirthPlaceId = 1;
        public int _newActorHomeTypId = 0;
        public int _newActorAgeTime = 1;
        public int _newActorEnemyBorn = 1;
        public int _newActorEnemySize = 1;
        public int _newActorXXLevel = 1;
        public int _newActorWorldResource = 1;
        public int _newActorRandomHeir = 0;

        public void FillDate()
        {
            DateFile d = DateFile.instance;
            _newActorSurname = d.newActorSurname;
            _newActorName = d.newActorName;
            _newActorGender = d.newActorGender;
            _newActorGenderChange = d.newActorGenderChange;
            _newActorAge = d.newActorAge;
            _newActorBirthday = d.newActorBirthday;
            _newActorGoodnessVaule = d.newActorGoodnessVaule;
            _newActorBodyTyp = d.newActorBodyTyp;
            _newActorClothesIndex = d.newActorClothesIndex;
            // The two face arrays are the only collections here, and both go through SaveCopy.
            _newActorFaceDate = SaveCopy(d.newActorFaceDate);
            _newActorFaceColorDate = SaveCopy(d.newActorFaceColorDate);
            _newActorHairColorLock = d.newActorHairColorLock;
            _newActorEyebrowsColorLock = d.newActorEyebrowsColorLock;
            _newActorBeardColorLock = d.newActorBeardColorLock;
            _newActorBirthPlaceId = d.newActorBirthPlaceId;
            _newActorHomeTypId = d.newActorHomeTypId;
            _newActorAgeTime = d.newActorAgeTime;
            _newActorEnemyBorn = d.newActorEnemyBorn;
            _newActorEnemySize = d.newActorEnemySize;
            _newActorXXLevel = d.newActorXXLevel;
            _newActorWorldResource = d.newActorWorldResource;
            _newActorRandomHeir = d.newActorRandomHeir;
        }
    }

    /// <summary>
    /// Applies the main save section. Runs on a loading thread, beside the thread that applies
    /// the world sections. A missing section (null) leaves the fresh state that NewDate made.
    /// </summary>
    public void LoadDate(SaveDate data)
    {
        // Reset before the null check, so a missing section still clears gameOver, setNewMianActor
        // and showTrunChange.
        gameOver = false;
        setNewMianActor = false;
        showTrunChange = false;
        if (data == null)
        {
            return;
        }
        // Assigned by reference: DateFile takes over the section's collections, so any later
        // change to the section object is a change to the game state.
        playTime = data._playTime;
        playerSeatName = data._playerSeatName;
        mianActorId = data._mianActorId;
        year = data._year;
        samsara = data._samsara;
        dayTrun = data._dayTrun;
        dayTime = data._dayTime;
        mianWorldId = data._mianWorldId;
        mianPartId = data._mianPartId;
        mianPlaceId = data._mianPlaceId;
        birthWorldId = data._birthWorldId;
        homeTypId = data._homeTypId;
        gameLine = data._gameLine;
        homeFavorAdd = data._homeFavorAdd;
        // A collection read as JSON null replaces DateFile's with null. Only a section that is
        // wholly null keeps the fresh state.
        acotrTeamDate = data._acotrTeamDate;
        actorFamilyDate = data._actorFamilyDate;
        eventId = data._eventId;
        tipsTextList = data._tipsTextList;
        actorsDate = data._actorsDate;
        actorGetScore = data._actorGetScore;
        actorTalkFavor = data._actorTalkFavor;
        actorFame = data._actorFame;
        nextActorId = data._nextActorId;
        itemsDate = data._itemsDate;
        nextItemId = data._nextItemId;
        itemsChangeDate = data._itemsChangeDate;
        actorItemsDate = data._actorItemsDate;
        actorShopDate = data._actorShopDate;
        actorBookDate = data._actorBookDate;
        giveItemsDate = data._giveItemsDate;
        lateDeleteItems = data._lateDeleteItems;
        storyShopLevel = data._storyShopLevel;
        storyShopMoney = data._storyShopMoney;
        taiWuShop = data._taiWuShop;
        makePower = data._makePower;
        actorGongFas = data._actorGongFas;
        actorEquipGongFas = data._actorEquipGongFas;
        actorEquipGongFaPlans = data._actorEquipGongFaPlans;
        actorInjuryDate = data._actorInjuryDate;
        actorSkills = data._actorSkills;
        actorStudyDate = data._actorStudyDate;
        gongFaBookPages = data._gongFaBookPages;
        skillBookPages = data._skillBookPages;
        // The array is taken with whatever length the file gave it.
        gongFaUniversa = data._gongFaUniversa;
        mianActorEquipGongFaIndex = data._mianActorEquipGongFaIndex;
        gongFaExperienceP = data._gongFaExperienceP;
        addGongFaStudyValue = data._addGongFaStudyValue;
        addSkillStudyValue = data._addSkillStudyValue;
        buyStudyValue = data._buyStudyValue;
        readPower = data._readPower;
        cricketBoxDate = data._cricketBoxDate;
        getQuquTrun = data._getQuquTrun;
        xxList = data._xxList;
        xxPointValue = data._xxPointValue;
        xxComeTyp = data._xxComeTyp;
        xxEnemyAtPlace = data._xxEnemyAtPlace;
        runEnemys = data._runEnemys;
        baseWorldDate = data._baseWorldDate;
        gangDate = data._gangDate;
        gangGroupDate = data._gangGroupDate;
        missionDate = data._missionDate;
        villageNameDate = data._villageNameDate;
    }

    /// <summary>
    /// Unlike LoadDate, this resets nothing when data is null. The current settings stay as they
    /// were.
    /// </summary>
    public void LoadGameSetting(GameSetting data)
    {
        if (data == null)
        {
            return;
        }
        ageTime = data._ageTime;
        enemyBorn = data._enemyBorn;
        enemySize = data._enemySize;
        xxLevel = data._xxLevel;
        worldResource = data._worldResource;
        randomHeir = data._randomHeir;
    }

    /// <summary>
    /// All seventeen home collections are replaced together. None is merged with the current state.
    /// </summary>
    public void LoadHomeBuildingDate(HomeBuildingDate data)
    {
        if (data == null)
        {
            return;
        }
        homeBuildingsDate = data._homeBuildingsDate;
        baseHomeDate = data._baseHomeDate;
        actorsWorkingDate = data._actorsWorkingDate;
        homeShopBootysDate = data._homeShopBootysDate;
        homeShopMassagesDate = data._homeShopMassagesDate;
        homeShopSaveMassagesDate = data._homeShopSaveMassagesDate;
        manpowerUseList = data._manpowerUseList;
        manpowerHomeUseList = data._manpowerHomeUseList;
        manpowerHomeUpList = data._manpowerHomeUpList;
        manpowerHomeRemoveList = data._manpowerHomeRemoveList;
        backManpowerList = data._backManpowerList;
        foodUPList = data._foodUPList;
        woodUPList = data._woodUPList;
        stoneUPList = data._stoneUPList;
        silkUPList = data._silkUPList;
        herbalUPList = data._herbalUPList;
        moneyUPList = data._moneyUPList;
    }

    /// <summary>
    /// Both fields come from the same section, so stock and bad places are replaced together.
    /// </summary>
    public void LoadPlaceResource(PlaceResource data)
    {
        if (data == null)
        {
            return;
        }
        placeResource = data._placeResource;
        badPlaceIds = data._badPlaceIds;
    }

    /// <summary>
    /// Replaces the generated world overrides wholesale.
    /// </summary>
    public void LoadWorldDate(WorldDate data)
    {
        if (data == null)
        {
            return;
        }
        newWorldDate = data._newWorldDate;
    }

    /// <summary>
    /// One field, replaced by reference when the section is present.
    /// </summary>
    public void LoadWorldMapState(WorldMapState data)
    {
        if (data == null)
        {
            return;
        }
        worldMapState = data._worldMapState;
    }

    /// <summary>
    /// One field, replaced by reference when the section is present.
    /// </summary>
    public void LoadPlaceShowDate(PlaceShowDate data)
    {
        if (data == null)
        {
            return;
        }
        mapPlaceShowDate = data._mapPlaceShowDate;
    }

    /// <summary>
    /// One field, replaced by reference when the section is present.
    /// </summary>
    public void LoadWorldMapWorkState(WorldMapWorkState data)
    {
        if (data == null)
        {
            return;
        }
        worldMapWorkState = data._worldMapWorkState;
    }

    /// <summary>
    /// Replaces the life data and the life logs together, or neither of them when data is null.
    /// </summary>
    public void LoadActorLife(ActorLife data)
    {
        if (data == null)
        {
            return;
        }
        actorLife = data._actorLife;
        actorLifeMassage = data._actorLifeMassage;
    }

    /// <summary>Applies the system settings read at start-up; a missing file keeps the defaults.</summary>
    public void LoadSystemSetting(SystemSetting data)
    {
        // When data is null, the section's initialisers play no part: DateFile's current values
        // stay. They count only for keys missing from a file that was read.
        if (data == null)
        {
            return;
        }
        BGMVolume = data._BGMVolume;
        SEVolume = data._SEVolume;
        BGMOff = data._BGMOff;
        SEOff = data._SEOff;
        fullScreen = data._fullScreen;
        screenWidth = data._screenWidth;
        screenheight = data._screenheight;
        showDamage = data._showDamage;
        showTaiwuName = data._showTaiwuName;
        // The list is taken by reference, so the game's later sort changes write into this same
        // list object.
        itemSortLists = data._itemSortLists;
        teachingId = data._teachingId;
        teachingOff = data._teachingOff;
    }

    /// <summary>Applies the last character-creation choices; a missing file keeps the defaults.</summary>
    public void LoadNewGameSetting(NewGameSetting data)
    {
        // When data is null, the new-game screen keeps DateFile's own current choices.
        if (data == null)
        {
            return;
        }
        newActorSurname = data._newActorSurname;
        newActorName = data._newActorName;
        newActorGender = data._newActorGender;
        newActorGenderChange = data._newActorGenderChange;
        newActorAge = data._newActorAge;
        newActorBirthday = data._newActorBirthday;
        newActorGoodnessVaule = data._newActorGoodnessVaule;
        newActorBodyTyp = data._newActorBodyTyp;
        newActorClothesIndex = data._newActorClothesIndex;
        // May set the face arrays to null, as stored by FillDate.
        newActorFaceDate = data._newActorFaceDate;
        newActorFaceColorDate = data._newActorFaceColorDate;
        newActorHairColorLock = data._newActorHairColorLock;
        newActorEyebrowsColorLock = data._newActorEyebrowsColorLock;
        newActorBeardColorLock = data._newActorBeardColorLock;
        newActorBirthPlaceId = data._newActorBirthPlaceId;
        newActorHomeTypId = data._newActorHomeTypId;
        newActorAgeTime = data._newActorAgeTime;
        newActorEnemyBorn = data._newActorEnemyBorn;
        newActorEnemySize = data._newActorEnemySize;
        newActorXXLevel = data._newActorXXLevel;
        newActorWorldResource = data._newActorWorldResource;
        newActorRandomHeir = data._newActorRandomHeir;
    }
}
