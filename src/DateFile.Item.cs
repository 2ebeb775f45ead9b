using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items and their holders: item data, bags, equipment, gifts, shops, home-building logs and
/// loot, and the generators that make new items, actors and places.
/// An item id is either a preset (a row of presetitemDate) or an instance (a key of itemsDate,
/// holding only the fields that differ from its preset, with [999] = the preset id). Stackable
/// items (field 6 not 0) are held under their preset id with a count; every other item is an
/// instance held with count 1. Owner -999 is the warehouse. Equipped items sit only in actor
/// fields 301 to 312, never also in the bag.
/// </summary>
public partial class DateFile
{
    //Item instances: instance id -> overridden fields, [999] = preset id
    public Dictionary<int, Dictionary<int, string>> itemsDate = new Dictionary<int, Dictionary<int, string>>();
    //Deltas added to numeric item fields: instance id -> field -> delta
    public Dictionary<int, Dictionary<int, int>> itemsChangeDate = new Dictionary<int, Dictionary<int, int>>();
    //Holdings: owner -> item id -> count; -999 is the warehouse
    public Dictionary<int, Dictionary<int, int>> actorItemsDate = new Dictionary<int, Dictionary<int, int>>();
    //Merchant stock: merchant actor -> item id -> count
    public Dictionary<int, Dictionary<int, int>> actorShopDate = new Dictionary<int, Dictionary<int, int>>();
    //Book-seller stock: actor -> book item ids
    public Dictionary<int, List<int>> actorBookDate = new Dictionary<int, List<int>>();
    //Items an actor received as gifts: actor -> item id -> 1
    public Dictionary<int, Dictionary<int, int>> giveItemsDate = new Dictionary<int, Dictionary<int, int>>();
    //Instance ids whose data is deleted at the next turn if nobody holds them any more
    public List<int> lateDeleteItems = new List<int>();
    //Indices of the enabled item-sort toggles (a system setting)
    public List<int> itemSortLists = new List<int>();
    //Standing and cash per shop type (rows of storyShopDate)
    public Dictionary<int, int> storyShopLevel = new Dictionary<int, int>();
    public Dictionary<int, int> storyShopMoney = new Dictionary<int, int>();
    //The wandering merchant: 0 none, 3 announced, 4 and 2 open on the next visit, 1 waiting
    public int taiWuShop = 0;
    //A one-shot crafting boost from the score perks
    public bool makePower = false;
    //Money-income work sites: part -> place -> {0, manpower}
    public Dictionary<int, Dictionary<int, int[]>> moneyUPList = new Dictionary<int, Dictionary<int, int[]>>();
    //Home buildings: part -> place -> building -> loot entries {kind 0 resource | 1 item | 2 actor, id, amount or turns}
    public Dictionary<int, Dictionary<int, Dictionary<int, List<int[]>>>> homeShopBootysDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<int[]>>>>();
    //Home buildings: the whole log {year, solar term, message}, and the unread part of it (the same arrays)
    public Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>> homeShopMassagesDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>>();
    public Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>> homeShopSaveMassagesDate = new Dictionary<int, Dictionary<int, Dictionary<int, List<string[]>>>>();
    //Next ids handed out to new item instances and new actors; ids in use are skipped
    public int nextItemId = 1000000;
    public int nextActorId = 10000;

    //The item field each item-sort toggle sorts by (grade, kind, worth)
    private static readonly int[] itemSortToggleFields = { 8, 5, 904 };
    //The fields GetItemSort orders by, built from itemSortLists by UpdateItemSort
    private List<int> itemSortFields = new List<int>();

    /// <summary>
    /// One field of an item. An instance's own value wins; otherwise the value comes from its
    /// preset, or from the preset row when id is itself a preset. A missing value reads "0", and
    /// [999] of a preset id is the id itself. A cricket (an instance with field 2002) takes its
    /// name (0) and grade (8) from its colour and part rows of cricketDate. With getValue (and
    /// askSet, its other name at some call sites) a numeric field gets its itemsChangeDate delta.
    /// </summary>
    public string GetItemDate(int id, int index, bool getValue = true, bool askSet = true)
    {
        string value = null;
        int presetId = id;
        if (itemsDate.TryGetValue(id, out Dictionary<int, string> item))
        {
            if (!item.TryGetValue(index, out value))
            {
                if (item.TryGetValue(2002, out string colorDate) && (index == 0 || index == 8))
                {
                    int colorId = int.Parse(colorDate);
                    int partId = item.TryGetValue(2003, out string partDate) ? int.Parse(partDate) : 0;
                    if (index == 0)
                    {
                        value = (partId > 0) ? (cricketDate[partId][0] + cricketDate[colorId][0]) : cricketDate[colorId][0];
                    }
                    else
                    {
                        value = Mathf.Max(int.Parse(cricketDate[colorId][1]), (partId > 0) ? int.Parse(cricketDate[partId][1]) : 0).ToString();
                    }
                }
                else
                {
                    presetId = int.Parse(item[999]);
                }
            }
        }
        else if (index == 999)
        {
            value = id.ToString();
        }
        if (value == null && presetitemDate.TryGetValue(presetId, out Dictionary<int, string> preset))
        {
            preset.TryGetValue(index, out value);
        }
        if (value == null)
        {
            value = "0";
        }
        if (getValue && askSet && itemsChangeDate.TryGetValue(id, out Dictionary<int, int> changes) && changes.TryGetValue(index, out int delta))
        {
            value = (int.Parse(value) + delta).ToString();
        }
        return value;
    }

    /// <summary>Writes a delta for an item field: setValue replaces the delta, otherwise it is added to.</summary>
    public void ChangItemDate(int itemId, int index, int value, bool setValue = true)
    {
        if (!itemsChangeDate.ContainsKey(itemId))
        {
            itemsChangeDate.Add(itemId, new Dictionary<int, int>());
        }
        Dictionary<int, int> changes = itemsChangeDate[itemId];
        if (setValue || !changes.ContainsKey(index))
        {
            changes[index] = value;
        }
        else
        {
            changes[index] += value;
        }
    }

    /// <summary>Discards an instance's data. Preset ids have none, so nothing happens for them.</summary>
    public void DeleteItemDate(int itemId)
    {
        itemsDate.Remove(itemId);
        itemsChangeDate.Remove(itemId);
    }

    /// <summary>
    /// Makes a new instance of a preset and returns its id. A negative temporaryId is used as the
    /// id and replaces whatever it held. Durability (901 = 902) is rolled around the preset's 902.
    /// A book loses each page with bookObbs percent chance. Equipment gets an attribute bonus
    /// with buffObbs percent chance (a larger one above 100) and a special power (field 504, a
    /// row of itemPowerDate whose column 1 is the item's field 1) with sBuffObbs percent chance.
    /// A cricket gets empty colour, part, injury, record and age fields.
    /// </summary>
    public int MakeNewItem(int baseId, int temporaryId = 0, int bookObbs = 0, int buffObbs = 50, int sBuffObbs = 20)
    {
        int itemId;
        if (temporaryId < 0)
        {
            itemId = temporaryId;
            DeleteItemDate(itemId);
        }
        else
        {
            while (itemsDate.ContainsKey(nextItemId) || presetitemDate.ContainsKey(nextItemId))
            {
                nextItemId++;
            }
            itemId = nextItemId;
            nextItemId++;
        }
        Dictionary<int, string> item = new Dictionary<int, string>();
        item[999] = baseId.ToString();
        int maxHp = int.Parse(GetItemDate(baseId, 902));
        if (maxHp > 1)
        {
            maxHp = Mathf.Max(1, maxHp * UnityEngine.Random.Range(80, 121) / 100);
        }
        item[901] = maxHp.ToString();
        item[902] = maxHp.ToString();
        if (int.Parse(GetItemDate(baseId, 2001)) == 1)
        {
            item[2002] = "0";
            item[2003] = "0";
            item[2004] = "0";
            item[2006] = "0";
            item[2007] = "0";
            item[2009] = "0";
            item[2010] = "0";
            item[2011] = "0";
        }
        if (int.Parse(GetItemDate(baseId, 5)) == 21)
        {
            string[] pages = new string[10];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = (UnityEngine.Random.Range(0, 100) < bookObbs) ? "0" : "1";
            }
            item[33] = string.Join("|", pages);
        }
        if (int.Parse(GetItemDate(baseId, 2).Split('|')[0]) > 0)
        {
            int grade = Mathf.Max(1, int.Parse(GetItemDate(baseId, 8)));
            if (UnityEngine.Random.Range(0, 100) < buffObbs)
            {
                int buffKey = 50061 + UnityEngine.Random.Range(0, 6);
                int buffValue = UnityEngine.Random.Range(1, grade + 1) * ((buffObbs > 100) ? 2 : 1);
                item[buffKey] = (int.Parse(GetItemDate(baseId, buffKey)) + buffValue).ToString();
            }
            if (UnityEngine.Random.Range(0, 100) < sBuffObbs && int.Parse(GetItemDate(baseId, 504)) == 0)
            {
                string equipTyp = GetItemDate(baseId, 1);
                List<int> powers = new List<int>();
                foreach (KeyValuePair<int, Dictionary<int, string>> power in itemPowerDate)
                {
                    if (power.Value[1] == equipTyp)
                    {
                        powers.Add(power.Key);
                    }
                }
                if (powers.Count > 0)
                {
                    item[504] = powers[UnityEngine.Random.Range(0, powers.Count)].ToString();
                }
            }
        }
        itemsDate[itemId] = item;
        return itemId;
    }

    /// <summary>How many of an item an owner carries in the bag; equipped items are not counted.</summary>
    public int GetItemNumber(int actorId, int itemId)
    {
        if (actorItemsDate.TryGetValue(actorId, out Dictionary<int, int> items) && items.TryGetValue(itemId, out int number))
        {
            return number;
        }
        return 0;
    }

    /// <summary>
    /// Gives items to an owner and returns the id now held. With newItem a preset that does not
    /// stack is made into one new instance per unit (the id of the last one is returned), and a
    /// stackable item is held under its preset id. Without newItem, and for ids that are already
    /// instances, the id is added as it is. getTyp -1 is silent; otherwise the gain is shown.
    /// </summary>
    public int GetItem(int actorId, int itemId, int number, bool newItem = true, int getTyp = -1, int bookObbs = 0)
    {
        if (number <= 0)
        {
            return itemId;
        }
        if (!actorItemsDate.ContainsKey(actorId))
        {
            actorItemsDate.Add(actorId, new Dictionary<int, int>());
        }
        Dictionary<int, int> items = actorItemsDate[actorId];
        int getItemId = itemId;
        if (newItem && int.Parse(GetItemDate(itemId, 6)) != 0)
        {
            getItemId = int.Parse(GetItemDate(itemId, 999));
            items[getItemId] = GetItemNumber(actorId, getItemId) + number;
        }
        else if (newItem && !itemsDate.ContainsKey(itemId))
        {
            for (int i = 0; i < number; i++)
            {
                getItemId = MakeNewItem(itemId, 0, bookObbs);
                items[getItemId] = 1;
            }
        }
        else
        {
            items[itemId] = GetItemNumber(actorId, itemId) + number;
        }
        if (getTyp >= 0 && TipsWindow.instance != null)
        {
            TipsWindow.instance.SetTips(0, new string[]
            {
                SetColoer(20001 + int.Parse(GetItemDate(getItemId, 8)), string.Format("{0}×{1}", GetItemDate(getItemId, 0, false), number))
            }, 180);
        }
        return getItemId;
    }

    /// <summary>Gives each {id, count} pair of the list, as the single-item GetItem does.</summary>
    public void GetItem(int actorId, List<int[]> items, bool newItem, int getTyp = -1, int bookObbs = 0)
    {
        for (int i = 0; i < items.Count; i++)
        {
            GetItem(actorId, items[i][0], items[i][1], newItem, getTyp, bookObbs);
        }
    }

    /// <summary>
    /// Takes items from an owner's bag, or from an equipment slot when the item is equipped. A
    /// negative count counts as its absolute value. With removeItem the data of an instance that
    /// is no longer held is queued for deletion at the next turn; with removeGive the owner's gift
    /// record of it is dropped.
    /// </summary>
    public void LoseItem(int actorId, int itemId, int number, bool removeItem = true, bool removeGive = true)
    {
        number = Mathf.Abs(number);
        int left = 0;
        if (actorItemsDate.TryGetValue(actorId, out Dictionary<int, int> items) && items.ContainsKey(itemId))
        {
            left = items[itemId] - number;
            if (left > 0)
            {
                items[itemId] = left;
            }
            else
            {
                items.Remove(itemId);
            }
        }
        else if (actorsDate.TryGetValue(actorId, out Dictionary<int, string> actor))
        {
            for (int i = 0; i < 12; i++)
            {
                if (actor.TryGetValue(301 + i, out string equipId) && equipId == itemId.ToString())
                {
                    actor[301 + i] = "0";
                    break;
                }
            }
        }
        if (removeItem && left <= 0 && itemsDate.ContainsKey(itemId) && !lateDeleteItems.Contains(itemId))
        {
            lateDeleteItems.Add(itemId);
        }
        if (removeGive && giveItemsDate.TryGetValue(actorId, out Dictionary<int, int> gives))
        {
            gives.Remove(itemId);
        }
    }

    /// <summary>
    /// Moves items from one owner to another, keeping their data. An equipped item is taken out of
    /// its slot. With fromId == toId the item is taken off and put back in the bag. getTyp is
    /// passed to GetItem for the gain notice.
    /// </summary>
    public void ChangeTwoActorItem(int fromId, int toId, int itemId, int number = 1, int getTyp = -1)
    {
        bool equipped = false;
        if (actorsDate.TryGetValue(fromId, out Dictionary<int, string> actor))
        {
            for (int i = 0; i < 12; i++)
            {
                if (actor.TryGetValue(301 + i, out string equipId) && equipId == itemId.ToString())
                {
                    actor[301 + i] = "0";
                    equipped = true;
                    break;
                }
            }
        }
        if (!equipped)
        {
            LoseItem(fromId, itemId, number, false, fromId != toId);
        }
        GetItem(toId, itemId, number, false, getTyp, 0);
    }

    /// <summary>Records that an actor received an item as a gift.</summary>
    public void AddGiveItems(int actorId, int itemId)
    {
        if (!giveItemsDate.ContainsKey(actorId))
        {
            giveItemsDate.Add(actorId, new Dictionary<int, int>());
        }
        giveItemsDate[actorId][itemId] = 1;
    }

    /// <summary>
    /// Changes an item's durability: maxHp is added to field 902 first, then hp to field 901,
    /// clamped to 0..902. An item that reaches 0 is removed from its owner only when its field 903
    /// is set and removeItem is true; any other item stays, worn out.
    /// </summary>
    public void ChangeItemHp(int actorId, int itemId, int hp, int maxHp = 0, bool removeItem = true)
    {
        if (!itemsDate.TryGetValue(itemId, out Dictionary<int, string> item))
        {
            return;
        }
        int newMaxHp = Mathf.Max(0, int.Parse(GetItemDate(itemId, 902, false)) + maxHp);
        int newHp = Mathf.Clamp(int.Parse(GetItemDate(itemId, 901, false)) + hp, 0, newMaxHp);
        item[902] = newMaxHp.ToString();
        item[901] = newHp.ToString();
        if (newHp <= 0 && removeItem && int.Parse(GetItemDate(itemId, 903)) > 0)
        {
            LoseItem(actorId, itemId, 1, true, true);
        }
    }

    /// <summary>
    /// Equips an item (from the bag) into slot 301..312, putting the previous occupant back in the
    /// bag. itemId 0 just takes the occupant off.
    /// </summary>
    public void SetActorEquip(int actorId, int slot, int itemId)
    {
        int oldItemId = int.Parse(GetActorDate(actorId, slot, false));
        if (oldItemId == itemId)
        {
            return;
        }
        if (!actorItemsDate.ContainsKey(actorId))
        {
            actorItemsDate.Add(actorId, new Dictionary<int, int>());
        }
        Dictionary<int, int> items = actorItemsDate[actorId];
        if (oldItemId > 0)
        {
            items[oldItemId] = GetItemNumber(actorId, oldItemId) + 1;
        }
        if (itemId > 0 && items.TryGetValue(itemId, out int number))
        {
            if (number > 1)
            {
                items[itemId] = number - 1;
            }
            else
            {
                items.Remove(itemId);
            }
        }
        actorsDate[actorId][slot] = Mathf.Max(itemId, 0).ToString();
    }

    /// <summary>The weight (field 501, in 1/100) of everything an actor has equipped.</summary>
    public int GetEquipWeight(int actorId)
    {
        int weight = 0;
        for (int i = 0; i < 12; i++)
        {
            int itemId = int.Parse(GetActorDate(actorId, 301 + i, false));
            if (itemId > 0)
            {
                weight += int.Parse(GetItemDate(itemId, 501));
            }
        }
        return weight;
    }

    /// <summary>The equipment weight an actor carries without penalty, in 1/100: strength × 100, at least 100.</summary>
    public int GetActorMaxWeight(int actorId)
    {
        return Mathf.Max(100, BaseAttr(actorId, 0, 0) * 100);
    }

    /// <summary>An actor's value on the item-worth scale (field 904): ten per attribute point plus the worth of the equipment.</summary>
    public int GetActorWorth(int actorId)
    {
        int worth = 0;
        for (int i = 0; i < 6; i++)
        {
            worth += BaseAttr(actorId, i, 0) * 10;
        }
        for (int i = 0; i < 12; i++)
        {
            int itemId = int.Parse(GetActorDate(actorId, 301 + i, false));
            if (itemId > 0)
            {
                worth += int.Parse(GetItemDate(itemId, 904));
            }
        }
        return Mathf.Max(0, worth);
    }

    /// <summary>A random grade offset (0 up to 9 − rank) for the gear and stock of a sect member of that rank.</summary>
    public int GetItemRandLevel(int gangLevel)
    {
        int rank = Mathf.Clamp(Mathf.Abs(gangLevel), 1, 9);
        return UnityEngine.Random.Range(0, 10 - rank);
    }

    /// <summary>
    /// Uses an item on targetId, times times: health (13), the injury injuryId (11 and 12), qi
    /// disorder (39, ×10), poison cures (61–66, ×5), poisons (71–76, ×10), and with mood the mood
    /// change (103). With hpCut each use is taken from userId's copy: one unit of a stackable
    /// item, or one point of durability; the uses stop when the item is gone or worn out.
    /// </summary>
    public void AIUseItem(bool powerUp, int userId, int targetId, int itemId, int injuryId, bool hpCut, bool mood, int times)
    {
        for (int t = 0; t < times; t++)
        {
            int health = int.Parse(GetItemDate(itemId, 13));
            if (health != 0)
            {
                ActorMenu.instance.ChangeHealth(targetId, health);
            }
            if (injuryId != 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    int heal = Mathf.Abs(int.Parse(GetItemDate(itemId, 11 + i)));
                    if (heal > 0 && actorInjuryDate[targetId].ContainsKey(injuryId))
                    {
                        if (actorInjuryDate[targetId][injuryId] > heal * 3)
                        {
                            heal /= 5;
                        }
                        RemoveInjury(targetId, injuryId, -heal);
                    }
                }
            }
            int qi = int.Parse(GetItemDate(itemId, 39));
            if (qi != 0)
            {
                ActorMenu.instance.ChangeMianQi(targetId, qi * 10, 5);
            }
            for (int i = 0; i < 6; i++)
            {
                int cure = int.Parse(GetItemDate(itemId, 61 + i));
                if (cure != 0)
                {
                    ActorMenu.instance.ChangePoison(targetId, i, cure * 5);
                }
                int poison = int.Parse(GetItemDate(itemId, 71 + i));
                if (poison != 0)
                {
                    ActorMenu.instance.ChangePoison(targetId, i, poison * 10);
                }
            }
            if (mood)
            {
                int moodValue = int.Parse(GetItemDate(itemId, 103));
                if (moodValue != 0)
                {
                    SetActorMood(targetId, moodValue, 100, false);
                }
            }
            if (hpCut)
            {
                if (int.Parse(GetItemDate(itemId, 6)) == 1)
                {
                    LoseItem(userId, itemId, 1, true, true);
                    if (GetItemNumber(userId, itemId) <= 0)
                    {
                        break;
                    }
                }
                else
                {
                    ChangeItemHp(userId, itemId, -1, 0, true);
                    if (int.Parse(GetItemDate(itemId, 901)) <= 0)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The given ids in display order, as a new list (duplicates kept): first by the fields of the
    /// enabled sort toggles (grade and worth highest first), then by bag tab, kind and grade, then
    /// by preset and id, so that every tab shows the same order.
    /// </summary>
    public List<int> GetItemSort(List<int> itemIds)
    {
        List<int> fields = new List<int>(itemSortFields);
        fields.Add(4);
        fields.Add(5);
        fields.Add(8);
        fields.Add(999);
        Dictionary<int, int[]> sortKeys = new Dictionary<int, int[]>();
        for (int i = 0; i < itemIds.Count; i++)
        {
            int itemId = itemIds[i];
            if (sortKeys.ContainsKey(itemId))
            {
                continue;
            }
            int[] keys = new int[fields.Count + 1];
            for (int j = 0; j < fields.Count; j++)
            {
                int value = int.Parse(GetItemDate(itemId, fields[j]));
                keys[j] = (fields[j] == 8 || fields[j] == 904) ? -value : value;
            }
            keys[fields.Count] = itemId;
            sortKeys.Add(itemId, keys);
        }
        List<int> list = new List<int>(itemIds);
        list.Sort((a, b) =>
        {
            int[] keyA = sortKeys[a];
            int[] keyB = sortKeys[b];
            for (int k = 0; k < keyA.Length; k++)
            {
                if (keyA[k] != keyB[k])
                {
                    return keyA[k].CompareTo(keyB[k]);
                }
            }
            return 0;
        });
        return list;
    }

    /// <summary>Rebuilds the sort fields GetItemSort uses from the enabled toggles in itemSortLists.</summary>
    public void UpdateItemSort()
    {
        itemSortFields = new List<int>();
        for (int i = 0; i < itemSortToggleFields.Length; i++)
        {
            if (itemSortLists.Contains(i))
            {
                itemSortFields.Add(itemSortToggleFields[i]);
            }
        }
    }

    /// <summary>
    /// Takes out of the set every item id that is still held somewhere: in a bag or the
    /// warehouse, an equipment slot, a merchant's or book seller's stock, the cricket box, a home
    /// building's loot, or a building's product slots (10, 15, 16). What is left is orphaned.
    /// </summary>
    public void FilterExistItems(HashSet<int> ids)
    {
        foreach (Dictionary<int, int> items in actorItemsDate.Values)
        {
            ids.ExceptWith(items.Keys);
        }
        foreach (Dictionary<int, string> actor in actorsDate.Values)
        {
            for (int i = 0; i < 12; i++)
            {
                if (actor.TryGetValue(301 + i, out string equipId))
                {
                    ids.Remove(int.Parse(equipId));
                }
            }
        }
        foreach (Dictionary<int, int> items in actorShopDate.Values)
        {
            ids.ExceptWith(items.Keys);
        }
        foreach (List<int> books in actorBookDate.Values)
        {
            ids.ExceptWith(books);
        }
        foreach (int[] box in cricketBoxDate.Values)
        {
            ids.Remove(box[0]);
            ids.Remove(box[1]);
        }
        foreach (Dictionary<int, Dictionary<int, List<int[]>>> places in homeShopBootysDate.Values)
        {
            foreach (Dictionary<int, List<int[]>> buildings in places.Values)
            {
                foreach (List<int[]> bootys in buildings.Values)
                {
                    for (int i = 0; i < bootys.Count; i++)
                    {
                        if (bootys[i][0] == 1)
                        {
                            ids.Remove(bootys[i][1]);
                        }
                    }
                }
            }
        }
        foreach (Dictionary<int, Dictionary<int, int[]>> places in homeBuildingsDate.Values)
        {
            foreach (Dictionary<int, int[]> buildings in places.Values)
            {
                foreach (int[] building in buildings.Values)
                {
                    ids.Remove(building[10]);
                    ids.Remove(building[15]);
                    ids.Remove(building[16]);
                }
            }
        }
    }

    /// <summary>Adds a book to an actor's stock as a book seller; a positive limit drops the oldest books beyond it.</summary>
    public void SetActorBook(int actorId, int bookItemId, int limit)
    {
        if (!actorBookDate.ContainsKey(actorId))
        {
            actorBookDate.Add(actorId, new List<int>());
        }
        List<int> books = actorBookDate[actorId];
        books.Add(bookItemId);
        while (limit > 0 && books.Count > limit)
        {
            lateDeleteItems.Add(books[0]);
            books.RemoveAt(0);
        }
    }

    /// <summary>
    /// The books an actor offers, as a new list (empty when none). needFavor keeps the books of a
    /// grade the actor's favour towards the main actor allows (grade 1 at no favour up to 9 at
    /// 60000); needGongFa keeps those too, and of gong-fa books only the ones of the seller's sect.
    /// </summary>
    public List<int> GetActorBook(int actorId, bool needFavor, bool needGongFa)
    {
        List<int> list = new List<int>();
        if (!actorBookDate.TryGetValue(actorId, out List<int> books))
        {
            return list;
        }
        if (!needFavor && !needGongFa)
        {
            list.AddRange(books);
            return list;
        }
        int maxGrade = 1 + Mathf.Max(0, GetActorFavor(false, MianActorID(), actorId, false, false)) * 8 / 60000;
        string gangId = GetActorDate(actorId, 19, false);
        for (int i = 0; i < books.Count; i++)
        {
            int bookId = books[i];
            if (int.Parse(GetItemDate(bookId, 8)) > maxGrade)
            {
                continue;
            }
            if (needGongFa && int.Parse(GetItemDate(bookId, 31)) == 17 && gongFaDate[int.Parse(GetItemDate(bookId, 32))][3] != gangId)
            {
                continue;
            }
            list.Add(bookId);
        }
        return list;
    }

    /// <summary>
    /// Refills the cash of every shop type: the shop's base cash (StoryShop column 1) scaled by
    /// its standing, ±50% at ±5000. Shop types that have no standing yet get 0.
    /// </summary>
    public void UpdateShopMoney()
    {
        foreach (int shopTyp in storyShopDate.Keys)
        {
            if (shopTyp == 99)
            {
                continue;
            }
            if (!storyShopLevel.ContainsKey(shopTyp))
            {
                storyShopLevel.Add(shopTyp, 0);
            }
            storyShopMoney[shopTyp] = Mathf.Max(0, int.Parse(storyShopDate[shopTyp][1]) * (10000 + storyShopLevel[shopTyp]) / 10000);
        }
    }

    /// <summary>
    /// Picks a name. The result is {surname id, given name}; a surname id of 0 or less picks a
    /// random surname, and the given name comes from the names of the gender (actorNamePool). Without setName the first argument is a gender and nothing is written;
    /// with setName it is an actor, whose fields 29 (surname id), 5 (the surname given, or the
    /// text of the surname id when the surname table holds it) and 0 (given name) are written.
    /// </summary>
    public string[] MakeActorName(int actorId, int surnameId, string surname, bool setName)
    {
        if (surnameId <= 0)
        {
            List<int> surnameIds = new List<int>(actorSurnameDate.Keys);
            surnameId = surnameIds[UnityEngine.Random.Range(0, surnameIds.Count)];
        }
        int gender = setName ? int.Parse(GetActorDate(actorId, 14, false)) : actorId;
        string name = "";
        if (actorNamePool.TryGetValue(gender, out List<string> names) && names.Count > 0)
        {
            name = names[UnityEngine.Random.Range(0, names.Count)];
        }
        if (setName)
        {
            actorsDate[actorId][29] = surnameId.ToString();
            if (surname != null && surname != "" && surname != "0")
            {
                actorsDate[actorId][5] = surname;
            }
            else if (actorSurnameDate.ContainsKey(surnameId))
            {
                actorsDate[actorId][5] = actorSurnameDate[surnameId][0];
            }
            actorsDate[actorId][0] = name;
        }
        return new string[]
        {
            surnameId.ToString(),
            name
        };
    }

    /// <summary>A random sect rank for a new actor, 1 (highest) to 9; low ranks are the most common.</summary>
    public int MakeRandActorLevel()
    {
        return Mathf.Max(UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
    }

    /// <summary>A random age for a new actor, 10 to 60.</summary>
    public int MakeRandAge()
    {
        return UnityEngine.Random.Range(10, 61);
    }

    /// <summary>
    /// Makes an actor from a preset and returns its id. temporaryId 0 takes a new id; a negative
    /// temporaryId is used as the id and replaces what it held. age -1 keeps the preset age (or
    /// a random one), baseCharm -1 keeps the rolled charm. With sex (a generic actor) the name,
    /// face and birthday are rolled. The three arrays hold one sign per attribute (61–66), life
    /// skill (501–516) and gong-fa quality (601–614): 0 rolls an ordinary value, a negative one a
    /// low value and a positive one a high value. The preset's equipment is made into items
    /// (with equipPowerObbs percent chance of a special power each), the actor learns the
    /// gong-fa of its preset's sect, and gets its study slots (two innate ones, for its best
    /// life-skill and gong-fa categories, and eight free ones). extraValues is not used.
    /// </summary>
    public int MakeNewActor(int presetActorId, bool sex, int temporaryId, int age, int baseCharm, string[] attrValues = null, string[] skillValues = null, string[] gongFaValues = null, string[] extraValues = null, int equipPowerObbs = 20)
    {
        int actorId;
        if (temporaryId < 0)
        {
            actorId = temporaryId;
            //The items of the actor this id held before are deleted at the next turn unless held elsewhere
            if (actorItemsDate.ContainsKey(actorId))
            {
                lateDeleteItems.AddRange(actorItemsDate[actorId].Keys);
            }
            if (actorsDate.ContainsKey(actorId))
            {
                for (int i = 0; i < 12; i++)
                {
                    lateDeleteItems.Add(int.Parse(GetActorDate(actorId, 301 + i, false)));
                }
            }
            RemoveActorStores(actorId);
        }
        else
        {
            while (actorsDate.ContainsKey(nextActorId) || presetActorDate.ContainsKey(nextActorId))
            {
                nextActorId++;
            }
            actorId = nextActorId;
            nextActorId++;
        }
        Dictionary<int, string> actor = new Dictionary<int, string>();
        actorsDate[actorId] = actor;
        actorItemsDate[actorId] = new Dictionary<int, int>();
        actorInjuryDate[actorId] = new Dictionary<int, int>();
        actorGongFas[actorId] = new Dictionary<int, int[]>();
        actorLife[actorId] = new Dictionary<int, List<int>>();
        actor[997] = presetActorId.ToString();
        if (age < 0)
        {
            age = int.Parse(GetActorDate(actorId, 11, false));
            if (age <= 0)
            {
                age = MakeRandAge();
            }
        }
        actor[11] = age.ToString();
        int lifeValue = int.Parse(GetActorDate(actorId, 13, false));
        if (lifeValue <= 0)
        {
            lifeValue = UnityEngine.Random.Range(35 + ageTime * 10, 41 + ageTime * 10);
        }
        actor[12] = lifeValue.ToString();
        actor[13] = lifeValue.ToString();
        for (int i = 0; i < 12; i++)
        {
            int equipBaseId = int.Parse(GetActorDate(actorId, 301 + i, false));
            actor[301 + i] = (equipBaseId > 0) ? MakeNewItem(equipBaseId, 0, 0, 50, equipPowerObbs).ToString() : "0";
        }
        if (sex)
        {
            MakeActorName(actorId, 0, "", true);
            List<int> solarTerms = new List<int>(solarTermsDate.Keys);
            actor[25] = solarTerms[UnityEngine.Random.Range(0, solarTerms.Count)].ToString();
            RandActorFace(actorId, Mathf.Max(baseCharm, 0), -1);
        }
        if (baseCharm >= 0)
        {
            actor[15] = baseCharm.ToString();
        }
        SetRandActorValues(actor, 61, 6, attrValues, 35, 50);
        SetRandActorValues(actor, 501, 16, skillValues, 20, 40);
        SetRandActorValues(actor, 601, 14, gongFaValues, 20, 40);
        LearnGangGongFa(actorId, int.Parse(GetActorDate(actorId, 19, false)), int.Parse(GetActorDate(actorId, 20, false)));
        //Study slots: the actor's best life-skill and gong-fa categories, then eight free slots
        int bestSkill = 0;
        for (int i = 1; i < 16; i++)
        {
            if (int.Parse(GetActorDate(actorId, 501 + i, false)) > int.Parse(GetActorDate(actorId, 501 + bestSkill, false)))
            {
                bestSkill = i;
            }
        }
        int bestGongFa = 0;
        for (int i = 1; i < 14; i++)
        {
            if (int.Parse(GetActorDate(actorId, 601 + i, false)) > int.Parse(GetActorDate(actorId, 601 + bestGongFa, false)))
            {
                bestGongFa = i;
            }
        }
        List<List<int>> study = new List<List<int>>
        {
            new List<int> { 1, bestSkill, UnityEngine.Random.Range(5, 16) },
            new List<int> { 1, 101 + bestGongFa, UnityEngine.Random.Range(5, 16) }
        };
        for (int i = 0; i < 8; i++)
        {
            study.Add(new List<int> { 0, 0, 0 });
        }
        actorStudyDate[actorId] = study;
        SetBloodLine(actorId, 0, 0);
        NewActorFeatures(actorId, new List<int>
        {
            3000 + int.Parse(GetActorDate(actorId, 25, false))
        }, 0, 0, true, false);
        return actorId;
    }

    /// <summary>
    /// Rolls count fields from firstKey by their signs: 0 gives low..high, a negative sign
    /// low−15..low, a positive one high..high+15. A null array keeps the preset values.
    /// </summary>
    private void SetRandActorValues(Dictionary<int, string> actor, int firstKey, int count, string[] signs, int low, int high)
    {
        if (signs == null)
        {
            return;
        }
        for (int i = 0; i < count && i < signs.Length; i++)
        {
            int sign = int.Parse(signs[i]);
            int value = (sign == 0) ? UnityEngine.Random.Range(low, high + 1) : ((sign < 0) ? UnityEngine.Random.Range(low - 15, low + 1) : UnityEngine.Random.Range(high, high + 16));
            actor[firstKey + i] = value.ToString();
        }
    }

    /// <summary>
    /// Sets an actor's bloodlines (life 601 father's line, 602 mother's line) to those of the
    /// given actors (their own id when they have none), or to its own id for 0. Actors that share
    /// a line may not marry.
    /// </summary>
    private void SetBloodLine(int actorId, int fatherBloodId, int motherBloodId)
    {
        int[] bloodIds = { fatherBloodId, motherBloodId };
        for (int i = 0; i < bloodIds.Length; i++)
        {
            int blood = actorId;
            if (bloodIds[i] > 0)
            {
                blood = GetLifeDate(bloodIds[i], 601 + i, 0);
                if (blood == 0)
                {
                    blood = bloodIds[i];
                }
            }
            actorLife[actorId][601 + i] = new List<int> { blood };
        }
    }

    /// <summary>
    /// The actor learns its sect's gong-fa (gang column 9) up to the grade its rank allows
    /// (10 − rank; rank 0 counts as 9), each at a random practice level and page count.
    /// </summary>
    private void LearnGangGongFa(int actorId, int gangId, int level)
    {
        if (gangId <= 0)
        {
            return;
        }
        int rank = Mathf.Abs(level);
        if (rank == 0 || rank > 9)
        {
            rank = 9;
        }
        string[] gongFaIds = GetGangDate(gangId, 9).Split('|');
        for (int i = 0; i < gongFaIds.Length; i++)
        {
            int gongFaId = int.Parse(gongFaIds[i]);
            if (gongFaId > 0 && gongFaDate.ContainsKey(gongFaId) && int.Parse(gongFaDate[gongFaId][2]) <= 10 - rank)
            {
                ChangeActorGongFa(actorId, gongFaId, UnityEngine.Random.Range(30, 101), UnityEngine.Random.Range(0, 11), 0, false);
            }
        }
    }

    /// <summary>Drops every per-actor store of an actor id, so a temporary id can be made again.</summary>
    private void RemoveActorStores(int actorId)
    {
        actorsDate.Remove(actorId);
        actorStudyDate.Remove(actorId);
        actorItemsDate.Remove(actorId);
        actorInjuryDate.Remove(actorId);
        actorGongFas.Remove(actorId);
        actorEquipGongFas.Remove(actorId);
        actorLife.Remove(actorId);
    }

    /// <summary>Turns a temporary actor into a lasting one under a new id, and returns that id.</summary>
    public int MakeOldActor(int tempActorId)
    {
        while (actorsDate.ContainsKey(nextActorId) || presetActorDate.ContainsKey(nextActorId))
        {
            nextActorId++;
        }
        int actorId = nextActorId;
        nextActorId++;
        actorsDate[actorId] = actorsDate[tempActorId];
        actorItemsDate[actorId] = actorItemsDate.ContainsKey(tempActorId) ? actorItemsDate[tempActorId] : new Dictionary<int, int>();
        actorInjuryDate[actorId] = actorInjuryDate.ContainsKey(tempActorId) ? actorInjuryDate[tempActorId] : new Dictionary<int, int>();
        actorGongFas[actorId] = actorGongFas.ContainsKey(tempActorId) ? actorGongFas[tempActorId] : new Dictionary<int, int[]>();
        if (actorEquipGongFas.ContainsKey(tempActorId))
        {
            actorEquipGongFas[actorId] = actorEquipGongFas[tempActorId];
        }
        actorLife[actorId] = actorLife.ContainsKey(tempActorId) ? actorLife[tempActorId] : new Dictionary<int, List<int>>();
        if (actorStudyDate.ContainsKey(tempActorId))
        {
            actorStudyDate[actorId] = actorStudyDate[tempActorId];
        }
        RemoveActorStores(tempActorId);
        return actorId;
    }

    /// <summary>
    /// Makes a member of a sect at a place and returns its id: an actor of the rank's group
    /// values, named with the given surname (0 and "" pick one), joined to the gang at that rank
    /// (negative = a spouse rank), moved to the place, and taught the sect's gong-fa. fatherId and
    /// motherId become its birth parents; fatherBloodId and motherBloodId share their birth
    /// parents and bloodlines with it (siblings). faceDate, faceColorDate and solarId (the birthday) replace the
    /// rolled ones when given.
    /// </summary>
    public int MakeGangActor(int baseActorId, int gangId, int level, int age, int partId, int placeId, int fatherId, int motherId, int surnameId, string surname, int baseCharm, string[] faceDate, string[] faceColorDate, int solarId, int fatherBloodId, int motherBloodId)
    {
        Dictionary<int, string> groupDate = presetGangGroupDateValue[GetGangValueId(gangId, Mathf.Abs(level))];
        int actorId = MakeNewActor(baseActorId, true, 0, age, baseCharm, groupDate[741].Split('|'), groupDate[721].Split('|'), groupDate[731].Split('|'), null, 20);
        if (surnameId > 0 || (surname != null && surname != ""))
        {
            MakeActorName(actorId, surnameId, surname, true);
        }
        if (faceDate != null)
        {
            actorsDate[actorId][995] = string.Join("|", faceDate);
        }
        if (faceColorDate != null)
        {
            actorsDate[actorId][996] = string.Join("|", faceColorDate);
        }
        if (solarId >= 0)
        {
            actorsDate[actorId][25] = solarId.ToString();
        }
        AddGangDate(gangId, level, actorId, true);
        MoveToPlace(partId, placeId, actorId);
        LearnGangGongFa(actorId, gangId, level);
        int[] parents = { fatherId, motherId };
        for (int i = 0; i < parents.Length; i++)
        {
            if (parents[i] > 0)
            {
                AddSocial(actorId, parents[i], 303);
                AddSocial(parents[i], actorId, 310);
            }
        }
        if (fatherId > 0 || motherId > 0 || fatherBloodId > 0 || motherBloodId > 0)
        {
            SetBloodLine(actorId, (fatherBloodId > 0) ? fatherBloodId : fatherId, (motherBloodId > 0) ? motherBloodId : motherId);
        }
        int[] bloods = { fatherBloodId, motherBloodId };
        for (int i = 0; i < bloods.Length; i++)
        {
            if (bloods[i] > 0)
            {
                List<int> bloodParents = GetActorSocial(bloods[i], 303, true, false);
                for (int j = 0; j < bloodParents.Count; j++)
                {
                    AddSocial(actorId, bloodParents[j], 303);
                    AddSocial(bloodParents[j], actorId, 310);
                }
            }
        }
        return actorId;
    }

    /// <summary>
    /// Makes the children of a couple during world or sect making: one to three for birth
    /// children (socialTyp 303, who take the father's surname), one for the second branch
    /// (socialTyp 304). Each is younger than the younger partner by at least 15 years, of the
    /// gender the child rank's group allows, a member of the gang at rank childLevel, and linked
    /// to both parents (and to each other as siblings).
    /// </summary>
    public void MakeChildren(int gangGroupTyp, int childLevel, int age, int baseActorId, int gangId, int fatherId, int motherId, int socialTyp, int partId, int placeId)
    {
        if (age < 16)
        {
            return;
        }
        int count = (socialTyp == 303) ? UnityEngine.Random.Range(1, 4) : 1;
        int childGender = 0;
        if (presetGangGroupDate[gangGroupTyp].TryGetValue(childLevel, out string childGroup))
        {
            childGender = int.Parse(presetGangGroupDateValue[int.Parse(childGroup)][101]);
        }
        int surnameId = (socialTyp == 303) ? int.Parse(GetActorDate(fatherId, 29, false)) : 0;
        List<int> children = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int gender = (childGender <= 0) ? UnityEngine.Random.Range(1, 3) : childGender;
            int childId = MakeGangActor(baseActorId + gender - 1, gangId, childLevel, UnityEngine.Random.Range(1, age - 14), partId, placeId, 0, 0, surnameId, "", -1, null, null, -1, 0, 0);
            SetBloodLine(childId, fatherId, motherId);
            AddSocial(childId, fatherId, socialTyp);
            AddSocial(childId, motherId, socialTyp);
            AddSocial(fatherId, childId, 310);
            AddSocial(motherId, childId, 310);
            for (int j = 0; j < children.Count; j++)
            {
                AddSocial(childId, children[j], 302);
            }
            children.Add(childId);
        }
    }

    /// <summary>Makes a lover (306) for an actor: a sect member of the other gender, of about the same age.</summary>
    public void MakeLover(int loverLevel, int age, int baseActorId, int gangId, int actorId, int gender, int partId, int placeId)
    {
        int loverGender = (gender == 1) ? 2 : 1;
        int loverAge = Mathf.Max(15, age + UnityEngine.Random.Range(-10, 11));
        int loverId = MakeGangActor(baseActorId + loverGender - 1, gangId, loverLevel, loverAge, partId, placeId, 0, 0, 0, "", -1, null, null, -1, 0, 0);
        AddSocial(actorId, loverId, 306);
    }

    /// <summary>
    /// A birth: one child (two in one case of ten) of the mother's preset pair, age 0, at the
    /// mother's place, linked to the mother and, when setFather is true, to the father, whose
    /// surname and sect it then takes (else the mother's), at the rank the parent's group gives
    /// children (column 803, none when 0). Returns the children's ids. pregnancy
    /// is the mother's life entry 901; a5..a7 and setMother are not used.
    /// </summary>
    public List<int> MakeNewChildren(int fatherId, int motherId, bool setFather, bool setMother, int a5, int a6, int a7, List<int> pregnancy)
    {
        List<int> children = new List<int>();
        int count = (UnityEngine.Random.Range(0, 100) < 10) ? 2 : 1;
        int motherPreset = int.Parse(GetActorDate(motherId, 997, false));
        int baseActorId = motherPreset - (int.Parse(GetActorDate(motherId, 14, false)) - 1);
        int surnameParent = (setFather && fatherId > 0) ? fatherId : motherId;
        int[] place = GetActorAtPlace(motherId);
        for (int i = 0; i < count; i++)
        {
            int gender = UnityEngine.Random.Range(1, 3);
            int childId = MakeNewActor(baseActorId + gender - 1, true, 0, 0, -1, null, null, null, null, 20);
            MakeActorName(childId, int.Parse(GetActorDate(surnameParent, 29, false)), GetActorDate(surnameParent, 5, false), true);
            SetBloodLine(childId, fatherId, motherId);
            AddSocial(childId, motherId, 303);
            AddSocial(motherId, childId, 310);
            if (setFather && fatherId > 0)
            {
                AddSocial(childId, fatherId, 303);
                AddSocial(fatherId, childId, 310);
            }
            for (int j = 0; j < children.Count; j++)
            {
                AddSocial(childId, children[j], 302);
            }
            int gangId = int.Parse(GetActorDate(surnameParent, 19, false));
            if (gangId > 0)
            {
                int childLevel = int.Parse(presetGangGroupDateValue[GetGangValueId(gangId, int.Parse(GetActorDate(surnameParent, 20, false)))][803]);
                if (childLevel > 0)
                {
                    AddGangDate(gangId, childLevel, childId, true);
                }
            }
            MoveToPlace(place[0], place[1], childId);
            children.Add(childId);
        }
        return children;
    }

    /// <summary>
    /// Fills in the places of a new part that the caller left free: in the birth part the home
    /// village of the chosen home type (HomeTyp_Date column 1) near the centre; the world's town
    /// (template world + 1) in its first part (AllWorldMap column 101) and its sect place
    /// (template world + 101) in its second (column 102); then the part's scatter lists
    /// (PartWorldMap columns 1 and 2, "templateId&amp;count|...") on the inner and edge places.
    /// A village takes a name from villageNames.
    /// </summary>
    public void MakePlaceDate(int worldId, int partId, Dictionary<int, string> partDate, List<int> innerPlaces, List<int> edgePlaces, Dictionary<int, Dictionary<int, string>> villageNames, bool isBirthPart)
    {
        int side = int.Parse(partDate[98]);
        List<int> freeInner = new List<int>(innerPlaces);
        List<int> freeEdge = new List<int>(edgePlaces);
        if (isBirthPart)
        {
            int center = (side * side - 1) / 2;
            int home = freeInner.Contains(center) ? center : TakeRandPlace(freeInner.Count > 0 ? freeInner : freeEdge);
            freeInner.Remove(home);
            SetNewPlace(partId, home, int.Parse(homeTypDate[homeTypId][1]), villageNames);
        }
        if (partId == int.Parse(allWorldDate[worldId][101]) && placeWorldDate.ContainsKey(worldId + 1))
        {
            SetNewPlace(partId, TakeRandPlace(freeInner.Count > 0 ? freeInner : freeEdge), worldId + 1, villageNames);
        }
        if (partId == int.Parse(allWorldDate[worldId][102]) && placeWorldDate.ContainsKey(worldId + 101))
        {
            SetNewPlace(partId, TakeRandPlace(freeInner.Count > 0 ? freeInner : freeEdge), worldId + 101, villageNames);
        }
        ScatterPlaces(partId, partDate[1], freeInner, villageNames);
        ScatterPlaces(partId, partDate[2], freeEdge, villageNames);
    }

    private static int TakeRandPlace(List<int> free)
    {
        int placeId = free[UnityEngine.Random.Range(0, free.Count)];
        free.Remove(placeId);
        return placeId;
    }

    private void ScatterPlaces(int partId, string list, List<int> free, Dictionary<int, Dictionary<int, string>> villageNames)
    {
        foreach (string entry in list.Split('|'))
        {
            string[] date = entry.Split('&');
            if (date.Length < 2)
            {
                continue;
            }
            for (int i = 0; i < int.Parse(date[1]) && free.Count > 0; i++)
            {
                SetNewPlace(partId, TakeRandPlace(free), int.Parse(date[0]), villageNames);
            }
        }
    }

    private void SetNewPlace(int partId, int placeId, int templateId, Dictionary<int, Dictionary<int, string>> villageNames)
    {
        newWorldDate[partId][placeId][999] = templateId.ToString();
        if (int.Parse(placeWorldDate[templateId][31]) == 1 && villageNames.Count > 0)
        {
            List<int> nameIds = new List<int>(villageNames.Keys);
            int nameId = nameIds[UnityEngine.Random.Range(0, nameIds.Count)];
            newWorldDate[partId][placeId][0] = villageNames[nameId][0] + placeWorldDate[templateId][0];
            villageNames.Remove(nameId);
        }
    }

    /// <summary>
    /// Seeds every home of the new map whose place names a core building (PalceWorld column 95)
    /// with that building, level 1 and built, on the centre slot of its grid. A station (1006)
    /// makes its place the station of its region, as a finished one does at the turn.
    /// </summary>
    public void MakeHomeMapDate()
    {
        foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, int[]>>> part in homeBuildingsDate)
        {
            foreach (KeyValuePair<int, Dictionary<int, int[]>> place in part.Value)
            {
                int building = int.Parse(GetNewMapDate(part.Key, place.Key, 95));
                if (building <= 0)
                {
                    continue;
                }
                int side = int.Parse(GetNewMapDate(part.Key, place.Key, 32));
                int[] slot = place.Value[(side * side - 1) / 2];
                slot[0] = building;
                slot[1] = 1;
                slot[2] = 1;
                if (building == 1006)
                {
                    baseWorldDate[int.Parse(GetGangDate(int.Parse(GetNewMapDate(part.Key, place.Key, 94)), 11))][part.Key][1] = place.Key;
                }
            }
        }
    }
}
