/*
 * Turns a UI element into a typed drop target. When a drag is released over it, OnDrop checks that
 * the dragged object's DragObject lists this target's dropDesImage, then runs the action chosen by
 * dropObjectTyp. These actions edit the shared DateFile tables (equipment, items, team, favor,
 * poison) or drive the make, warehouse, shop and book-shop windows. OnPointerEnter and
 * OnPointerExit use the same acceptance test through GetDropDes: they tint containerImage while an
 * accepted drag hovers and, for equipment slots, start and end an attribute preview. Ids are
 * parsed from comma-split GameObject names, so the dragged object, and for some types this object
 * or its parent, must carry a number at index 1 (index 2 or 3 for some types).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Configured in the inspector. All three pointer handlers return at once when containerImage is
/// unset or the battle window is active.
/// </summary>
public class DropObject : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Acceptance key: a drag is handled only if the dragged DragObject's dragDes list holds this
    /// exact Image reference.
    /// </summary>
    public Image dropDesImage;//可被放入图片
    /// <summary>
    /// Set to highlightColor while an accepted drag hovers and back to normalColor on exit or drop;
    /// when null, every handler does nothing.
    /// </summary>
    public Image containerImage;//根据放入情况变化颜色
    /// <summary>
    /// Selects the branch in OnDrop and OnPointerEnter. A value with no case skips the switch in
    /// OnDrop but still gets the sound, WindowSwitch and the DropUpdate write at the end.
    /// </summary>
    public int dropObjectTyp;//放物品的类型
    /// <summary>
    /// Captured from containerImage when enabled, so each target restores its own editor color
    /// rather than a shared default.
    /// </summary>
    private Color normalColor;//default color
    private readonly Color highlightColor = Color.white;//highlight color

    /// <summary>
    /// Runs on every enable and re-reads whatever color containerImage holds at that moment.
    /// </summary>
    public void OnEnable()
    {
        if (containerImage != null)
        {
            normalColor = containerImage.color;
        }
    }

    /// <summary>
    /// Handles a released drag. Guard returns inside a case skip the closing sound, WindowSwitch
    /// and DropUpdate write; a case that ends with break reaches them.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (containerImage == null || BattleSystem.instance.battleWindow.activeSelf)
        {
            return;
        }

        // A null list means nothing is dragged, or the dragged object has no DragObject or no
        // destination list.
        List<Image> dragDes = GetDropDes(eventData);
        if (dragDes == null)
        {
            return;
        }

        if (!dragDes.Contains(dropDesImage))
        {
            return;
        }
        
        // Default sound id passed to PlayeSE; only case 401 changes it, to 6.
        int soundEffect = 8;
        // Main actor id, used by the drinking, warehouse and put-down cases and by the gift favor
        // check. ActorMenu.acotrId is instead whichever actor the menu currently shows.
        int adv = DateFile.instance.MianActorID();
        // Cleared before the switch so the highlight is gone even when a case returns early.
        containerImage.color = normalColor;
        switch (dropObjectTyp)
        {
            // Equip onto this slot. The slot key is index 1 of this object's own name.
            case 0:
                if (ActorMenu.instance.isEnemy || SkillBattleSystem.instance.skillBattleWindow.activeSelf)
                {
                    return;
                }

                int equipId = int.Parse(name.Split(',')[1]);
                // A dragged name with a third field comes from another equipment slot, so the two
                // slot values are swapped directly in actorsDate instead of calling SetActorEquip.
                // Example: this slot holds 5 and the dragged slot holds 9; afterwards this slot
                // holds 9 and the other holds 5.
                if (eventData.pointerDrag.gameObject.name.Split(',').Length > 2)
                {
                    int eq2 = int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, equipId));
                    // Both values are read before either write, so neither side of the swap is
                    // overwritten before it is copied.
                    int eq1 = int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[2])));
                    DateFile.instance.actorsDate[ActorMenu.instance.acotrId][int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[2])] = eq2.ToString();
                    DateFile.instance.actorsDate[ActorMenu.instance.acotrId][equipId] = eq1.ToString();
                }
                else
                {
                    // From a plain item entry, index 1 of the dragged name is the item id put into
                    // slot equipId.
                    DateFile.instance.SetActorEquip(ActorMenu.instance.acotrId, equipId, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]));
                }
                // When teachingOpening is exactly 101, the first equip advances it to 102 and
                // swaps which teaching windows are shown.
                if(DateFile.instance.teachingOpening == 101)
                {
                    DateFile.instance.teachingOpening = 102;
                    Teaching.instance.RemoveTeachingWindow(2);
                    Teaching.instance.RemoveTeachingWindow(4);
                    Teaching.instance.SetTeachingWindow(5);
                }
                // Changing equipment refreshes the actor list face, the map player and the move
                // path to the current target place, then sets needUpdateFace.
                ActorMenu.instance.UpdateActorListFace();
                WorldMapSystem.instance.UpdateWorldMapPlayer();
                WorldMapSystem.instance.UpdateMovePath(WorldMapSystem.instance.targetPlaceId);
                DateFile.instance.needUpdateFace = true;
                break;
            // Unequipping also requires teachingOpening to be 0, on top of the enemy and
            // skill-battle checks.
            case 1://脱装备
                if (ActorMenu.instance.isEnemy || SkillBattleSystem.instance.skillBattleWindow.activeSelf || DateFile.instance.teachingOpening != 0)
                {
                    return;
                }

                // Item currently in the dragged slot, read before SetActorEquip overwrites it.
                // When filter toggle 0 is off, the toggle indexed by that item's field 1 is
                // switched on.
                int nullNum = int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1])));
                if (!ActorMenu.instance.equipToggles[0].isOn)
                {
                    ActorMenu.instance.equipToggles[int.Parse(DateFile.instance.GetItemDate(nullNum, 1))].isOn = true;
                }
                // Writes item 0 into the dragged slot's key for the actor shown in ActorMenu.
                DateFile.instance.SetActorEquip(ActorMenu.instance.acotrId, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]), 0);
                ActorMenu.instance.UpdateActorListFace();
                WorldMapSystem.instance.UpdateWorldMapPlayer();
                WorldMapSystem.instance.UpdateMovePath(WorldMapSystem.instance.targetPlaceId);
                // Battler faces are refreshed only once a battle has started.
                if (DateFile.instance.battleStart)
                { 
                    StartBattle.instance.UpdateBattlerFace();
                }
                DateFile.instance.needUpdateFace = true;
                break;
            // Gift: the giver is the actor shown in ActorMenu, and the receiver id is index 1 of
            // the name of containerImage's parent.
            case 2://送礼物
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }

                int otherActorId = int.Parse(containerImage.transform.parent.gameObject.name.Split(',')[1]);
                // While team changes are locked, giver and receiver must both be in acotrTeamDate.
                // Otherwise a tip names the missing actor (giver checked first) and nothing is
                // transferred.
                if (ActorMenu.instance.cantChanageTeam)
                {
                    if (!DateFile.instance.acotrTeamDate.Contains(ActorMenu.instance.acotrId))
                    {
                        float tipsX = -770f, tipsY = 365f;
                        TipsWindow.instance.SetTips(0, new[] { DateFile.instance.SetColoer(20008, DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, 0, false), false) + DateFile.instance.massageDate[304][0] }, 180, tipsX, tipsY);
                        return;
                    }
                    else if (!DateFile.instance.acotrTeamDate.Contains(otherActorId))
                    {
                        float tipsX = -400f, tipsY = 315f;
                        TipsWindow.instance.SetTips(0, new[] { DateFile.instance.SetColoer(20008, DateFile.instance.GetActorDate(otherActorId, 0, false), false) + DateFile.instance.massageDate[304][1] }, 180, tipsX, tipsY);
                        return;
                    }
                }
                int itemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                // Favor and mood only change when the giver is not the main actor and was not
                // given this item (a gift goes back at no cost); the transfer below happens every
                // time.
                if (ActorMenu.instance.acotrId != adv)
                {
                    if (!(DateFile.instance.giveItemsDate.ContainsKey(ActorMenu.instance.acotrId) && DateFile.instance.giveItemsDate[ActorMenu.instance.acotrId].ContainsKey(itemId)))
                    {
                        // changeIndex picks which mood face to flash and changeRate scales favor
                        // as a percentage; they start at face 0 and 100 percent.
                        int changeIndex = 0;
                        int changeRate = 100;
                        int giiftType = int.Parse(DateFile.instance.GetItemDate(itemId, 5));
                        // An item type (field 5) matching the giver's field 202 raises the rate to
                        // 200, uses face 2 and sets field 207 to 1. Failing that, a match on field
                        // 203 lowers the rate to 50, uses face 1 and sets field 208 to 1.
                        if (giiftType == int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, 202)))
                        {
                            changeIndex = 2;
                            changeRate += 100;
                            DateFile.instance.actorsDate[ActorMenu.instance.acotrId][207] = "1";
                        }
                        else if (giiftType == int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, 203)))
                        {
                            changeIndex = 1;
                            changeRate -= 50;
                            DateFile.instance.actorsDate[ActorMenu.instance.acotrId][208] = "1";
                        }
                        // When giver field 27 is 1, face 2 is forced and 100 is added on top of
                        // the earlier result, giving 300, 150 or 200. Mood then drops by item
                        // field 103.
                        if (int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, 27, false)) == 1)//没又钱的人贪心
                        {
                            changeIndex = 2;
                            changeRate += 100;
                            DateFile.instance.SetActorMood(ActorMenu.instance.acotrId, -int.Parse(DateFile.instance.GetItemDate(itemId, 103)));
                        }

                        // Finds the giver's row in the actor list by index 1 of its name and shows
                        // only the chosen mood face; the loop stops at the first match.
                        for (int i = 0; i < ActorMenu.instance.listActorsHolder.childCount; i++)
                        {
                            Transform listActorImage = ActorMenu.instance.listActorsHolder.GetChild(i);
                            if (int.Parse(listActorImage.name.Split(',')[1]) == ActorMenu.instance.acotrId)
                            {
                                SetListActor setListActor = listActorImage.GetComponent<SetListActor>();
                                GameObject[] moods = setListActor.moodFace;
                                for (int j = 0; j < moods.Length; j++)
                                {
                                    bool isReady = j == changeIndex;
                                    moods[j].SetActive(isReady);
                                    if (isReady)
                                    {
                                        // GetComponentsInChildren returns every component, so only
                                        // Graphic ones are faded. CrossFadeAlpha(1, 0) snaps them
                                        // opaque first, so each 5-second fade to 0 starts fully
                                        // visible.
                                        Component[] images = moods[j].GetComponentsInChildren<Component>();
                                        foreach (Component comp in images)
                                        {
                                            if (comp is Graphic)
                                            {
                                                (comp as Graphic).CrossFadeAlpha(1, 0, true);
                                                (comp as Graphic).CrossFadeAlpha(0, 5f, true);
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        // Favor change is item field 102 scaled by changeRate with integer
                        // division. Example: 30 at rate 150 gives 30*150/100 = 45. That 45 is
                        // added to giver field 210, and ChangeFavor receives -45.
                        int favorChange = int.Parse(DateFile.instance.GetItemDate(itemId, 102)) * changeRate / 100;
                        DateFile.instance.actorsDate[ActorMenu.instance.acotrId][210] = (int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, 210, false)) + favorChange).ToString();
                        DateFile.instance.ChangeFavor(ActorMenu.instance.acotrId, -favorChange);
                    }
                }
                // Called with the receiver's id, while the favor check above looks up
                // giveItemsDate under the giver's id.
                DateFile.instance.AddGiveItems(otherActorId, itemId);
                // Moves one unit from giver to receiver; this and the favor list refresh run
                // whether or not favor changed.
                DateFile.instance.ChangeTwoActorItem(ActorMenu.instance.acotrId, otherActorId, itemId, 1, -1);
                ActorMenu.instance.UpdateActorListFavor();
                break;
            case 3://喝药
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }//给自己喝药

                int drinkNum = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                // A positive field 2012 takes the first branch. That value is added to the main
                // actor's (adv) field 706, while one item is removed from the actor shown in
                // ActorMenu. Tip 21 is then colored by 20001 plus item field 8.
                int drinkDesire = int.Parse(DateFile.instance.GetItemDate(drinkNum, 2012));
                if (drinkDesire > 0)
                {
                    DateFile.instance.actorsDate[adv][706] = (int.Parse(DateFile.instance.GetActorDate(adv, 706)) + drinkDesire).ToString();
                    DateFile.instance.LoseItem(ActorMenu.instance.acotrId, drinkNum, 1);
                    TipsWindow.instance.SetTips(21, new[] { DateFile.instance.SetColoer(20001 + int.Parse(DateFile.instance.GetItemDate(drinkNum, 8)), DateFile.instance.GetItemDate(drinkNum, 0, false)), drinkDesire.ToString() }, 300, -770, 325f);
                }
                else
                {
                    // Otherwise the actor heals by item field 13. Each nonzero field 71–76 adds
                    // ten times its value to poison slot 0–5, and the item goes through
                    // ChangeItemHp(-1) rather than LoseItem.
                    ActorMenu.instance.ChangeHealth(ActorMenu.instance.acotrId, int.Parse(DateFile.instance.GetItemDate(drinkNum, 13)));
                    for (int i = 0; i < 6; i++)
                    {
                        int itemPoison = int.Parse(DateFile.instance.GetItemDate(drinkNum, 71 + i));
                        if (itemPoison != 0)
                        {
                            ActorMenu.instance.ChangePoison(ActorMenu.instance.acotrId, i, itemPoison * 10);
                        }
                    }
                    DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, drinkNum, -1);
                }
                break;
            case 4://damage
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }

                int damageItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);

                // Fields 61–66 are applied at five times their value. Fields 71–76 are applied at
                // ten times, or at one times when item field 4 is 4. Example: field 71 = 3 adds 30
                // to poison slot 0, or 3 when field 4 is 4.
                for (int i = 0; i < 6; i++)
                {
                    int itemPoison = int.Parse(DateFile.instance.GetItemDate(damageItemId, 61 + i));
                    if (itemPoison != 0)
                    {
                        ActorMenu.instance.ChangePoison(ActorMenu.instance.acotrId, i, itemPoison * 5);
                    }
                    itemPoison = int.Parse(DateFile.instance.GetItemDate(damageItemId, 71 + i));
                    if (itemPoison != 0)
                    {
                        int changeE = 10;
                        if (int.Parse(DateFile.instance.GetItemDate(damageItemId, 4)) == 4)
                        {
                            changeE = 1;
                        }
                        ActorMenu.instance.ChangePoison(ActorMenu.instance.acotrId, i, itemPoison * changeE);
                    }
                }
                // Item field 6 equal to 1 removes one whole item; any other value calls
                // ChangeItemHp(-1) instead.
                if (int.Parse(DateFile.instance.GetItemDate(damageItemId, 6)) == 1)
                {
                    DateFile.instance.LoseItem(ActorMenu.instance.acotrId, damageItemId, 1);
                }
                else
                {
                    DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, damageItemId, -1);
                }
                break;
            // The team slot index is index 1 of this object's name and the member is index 1 of
            // the dragged name. An actor already in acotrTeamDate is refused, so this path cannot
            // place one actor in two slots.
            case 5://加入队伍
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf || DateFile.instance.acotrTeamDate.Contains(int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1])))
                {
                    return;
                }
                DateFile.instance.acotrTeamDate[int.Parse(name.Split(',')[1])] = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                break;
            case 6://离开队伍
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf)
                {
                    return;
                }
                // Index 1 of the dragged name is used directly as the team slot index and set to
                // -1.
                DateFile.instance.acotrTeamDate[int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1])] = -1;
                break;
            case 7://use smoking
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }
                int smokingItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                // Item field 39 times 10 goes to ChangeMianQi with a final argument of 5. Poison
                // fields 71–76 apply at ten times, then ChangeItemHp(-1).
                ActorMenu.instance.ChangeMianQi(ActorMenu.instance.acotrId, int.Parse(DateFile.instance.GetItemDate(smokingItemId, 39)) * 10, 5);
                for (int i = 0; i < 6; i++)
                {
                    int itemPoison = int.Parse(DateFile.instance.GetItemDate(smokingItemId, 71 + i));
                    if (itemPoison != 0)
                    {
                        ActorMenu.instance.ChangePoison(ActorMenu.instance.acotrId, i, itemPoison * 10);
                    }
                }
                DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, smokingItemId, -1);
                break;
            case 8://bomb damage
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }

                int bombItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                // The target item id comes from pointerEnter, the object under the pointer, not
                // from this object's name.
                int targetItemId = int.Parse(eventData.pointerEnter.gameObject.name.Split(',')[1]);
                int bombLevel = int.Parse(DateFile.instance.GetItemDate(bombItemId, 901));
                int targetLevel = int.Parse(DateFile.instance.GetItemDate(targetItemId, 901));
                int targetWrapping = int.Parse(DateFile.instance.GetItemDate(targetItemId, 902));
                int level2 = bombLevel;
                // Wrapping (field 902) above the target's level first absorbs bomb levels through
                // ChangeItemHp; whatever remains is applied by the two further calls. Example:
                // bomb 5, target level 2, wrapping 4: tempChange = min(2, 5) = 2, leaving level2 =
                // 3.
                if (targetWrapping > targetLevel)
                {
                    int tempChange = Mathf.Min(targetWrapping - targetLevel, bombLevel);
                    DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, targetItemId, tempChange);
                    level2 -= tempChange;
                }
                if (level2 > 0)
                {
                    DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, targetItemId, 0, level2);
                    DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, targetItemId, level2);
                }
                // Looked up once so the loop indexes itemsChangeDate only for items that have an
                // entry.
                bool bombChange = DateFile.instance.itemsChangeDate.ContainsKey(bombItemId);
                bool targetChange = DateFile.instance.itemsChangeDate.ContainsKey(targetItemId);
                // Read after the ChangeItemHp calls above and clamped to at least 1, so the
                // divisions below never divide by zero.
                int divide = Mathf.Max(int.Parse(DateFile.instance.GetItemDate(targetItemId, 902)), 1);
                // Each of the six fields 71–76 becomes a level-weighted blend of bomb and target
                // values over divide, floored at 0. Example: bomb 10 at level 5, target 4 at level
                // 2, divide 4: 10*5/4 + 4*2/4 = 12 + 2 = 14.
                for (int i = 0; i < 6; i++)
                {
                    int value1 = 0;
                    if (bombChange && DateFile.instance.itemsChangeDate[bombItemId].ContainsKey(71 + i))
                    {
                        value1 += DateFile.instance.itemsChangeDate[bombItemId][71 + i] * bombLevel / divide;
                    }
                    if (targetChange && DateFile.instance.itemsChangeDate[targetItemId].ContainsKey(71 + i))
                    {
                        value1 += DateFile.instance.itemsChangeDate[targetItemId][71 + i] * targetLevel / divide;
                    }
                    DateFile.instance.ChangItemDate(targetItemId, 71 + i, Mathf.Max(value1, 0));
                }
                // The same blend, without the floor at 0, is written as strings for 16 fields from
                // 50501 and 14 fields from 50601.
                for (int i = 0; i < 16; i++)
                {
                    DateFile.instance.itemsDate[targetItemId][50501 + i] = (int.Parse(DateFile.instance.GetItemDate(bombItemId, 50501 + i)) * bombLevel / divide + int.Parse(DateFile.instance.GetItemDate(targetItemId, 50501 + i)) * targetLevel / divide).ToString();
                }
                for (int i = 0; i < 14; i++)
                {
                    DateFile.instance.itemsDate[targetItemId][50601 + i] = (int.Parse(DateFile.instance.GetItemDate(bombItemId, 50601 + i)) * bombLevel / divide + int.Parse(DateFile.instance.GetItemDate(targetItemId, 50601 + i)) * targetLevel / divide).ToString();
                }
                // The bomb is removed only after every blend has read its data.
                DateFile.instance.LoseItem(ActorMenu.instance.acotrId, bombItemId, 1);
                break;
            case 9://use medicial
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }

                // The wound index is index 1 of the name of containerImage's parent.
                int woundIndex = int.Parse(containerImage.transform.parent.gameObject.name.Split(',')[1]);
                int medicialItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                // The absolute values of fields 11 and 12 each reduce that wound. When the current
                // injury exceeds three times the amount, only a fifth applies. Example: amount 20
                // with injury 70 (over 60) removes 4; with injury 50 it removes 20.
                int woundInflom1 = Mathf.Abs(int.Parse(DateFile.instance.GetItemDate(medicialItemId, 11)));
                if (woundInflom1 > 0)
                {
                    if (DateFile.instance.actorInjuryDate[ActorMenu.instance.acotrId][woundIndex] > woundInflom1 * 3)
                    {
                        woundInflom1 /= 5;
                    }
                    DateFile.instance.RemoveInjury(ActorMenu.instance.acotrId, woundIndex, -woundInflom1);
                }
                int woundInflom2 = Mathf.Abs(int.Parse(DateFile.instance.GetItemDate(medicialItemId, 12)));
                if (woundInflom2 > 0)
                {
                    // Reads the injury after the first RemoveInjury, so this test sees the already
                    // reduced value.
                    if (DateFile.instance.actorInjuryDate[ActorMenu.instance.acotrId][woundIndex] > woundInflom2 * 3)
                    {
                        woundInflom2 /= 5;
                    }
                    DateFile.instance.RemoveInjury(ActorMenu.instance.acotrId, woundIndex, -woundInflom2);
                }
                for (int i = 0; i < 6; i++)
                {
                    int itemPoison = int.Parse(DateFile.instance.GetItemDate(medicialItemId, 71 + i));
                    if (itemPoison != 0)
                    {
                        ActorMenu.instance.ChangePoison(ActorMenu.instance.acotrId, i, itemPoison * 10);
                    }
                }
                DateFile.instance.ChangeItemHp(ActorMenu.instance.acotrId, medicialItemId, -1);
                break;
            // Opening an item: when field 50 is nonzero and field 52 is not 0, one unit of item
            // field 52 plus field 996 / 5 is given. Example: 52 = 1000 and 996 = 12 give item
            // 1002.
            case 10:
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }
                int openItem = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                if (int.Parse(DateFile.instance.GetItemDate(openItem, 50)) != 0)
                {
                    int getItemId = int.Parse(DateFile.instance.GetItemDate(openItem, 52));
                    if (getItemId != 0)
                    {
                        getItemId += int.Parse(DateFile.instance.GetItemDate(openItem, 996)) / 5;
                        DateFile.instance.GetItem(ActorMenu.instance.acotrId, getItemId, 1);
                    }
                }
                // Field 55 is paid into resource index field 44 minus 1, scaled by a random 80–120
                // percent, since the int Range excludes 121. Example: 50 * 97 / 100 = 48. The item
                // is removed either way.
                int openItemValue = int.Parse(DateFile.instance.GetItemDate(openItem, 55));
                if (openItemValue > 0)
                {
                    UIDate.instance.ChangeResource(ActorMenu.instance.acotrId, int.Parse(DateFile.instance.GetItemDate(openItem, 44)) - 1, openItemValue * Random.Range(80, 121) / 100);
                }

                DateFile.instance.LoseItem(ActorMenu.instance.acotrId, openItem, 1);
                break;
            case 11:
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }
                // Sells the whole stack: the count multiplies the value before the random 80–120
                // percent, and the full count is removed even when the value is 0 or less.
                int sellItem = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                int sellNum = DateFile.instance.GetItemNumber(ActorMenu.instance.acotrId, sellItem);
                int sellItemValue = int.Parse(DateFile.instance.GetItemDate(sellItem, 55));
                if (sellItemValue > 0)
                {
                    UIDate.instance.ChangeResource(ActorMenu.instance.acotrId, int.Parse(DateFile.instance.GetItemDate(sellItem, 44)) - 1, sellItemValue * sellNum * Random.Range(80, 121) / 100);
                }

                DateFile.instance.LoseItem(ActorMenu.instance.acotrId, sellItem, sellNum);
                break;
            // Make slots: 101 and 102 set the main and second ids from the dragged name, and 103
            // and 104 reset them to 0. 105 clears the thirdItemId entry named by the dragged
            // object; 106 fills the entry named by this object.
            case 101:
                MakeSystem.instance.mianItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                break;
            case 102:
                MakeSystem.instance.secondItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                break;
            case 103:
                MakeSystem.instance.mianItemId = 0;
                break;
            case 104:
                MakeSystem.instance.secondItemId = 0;
                break;
            case 105:
                MakeSystem.instance.thirdItemId[int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1])] = 0;
                break;
            case 106:
                MakeSystem.instance.thirdItemId[int.Parse(name.Split(',')[1])] = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                break;
            // Moves the main actor's whole stack to holder -999, and case 202 moves it back. When
            // filter toggle 0 is off, the toggle indexed by item field 4 is switched on.
            case 201://收藏物品
                int warehousItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                if (!Warehouse.instance.warehouseItemToggle[0].isOn)
                {
                    Warehouse.instance.warehouseItemToggle[int.Parse(DateFile.instance.GetItemDate(warehousItemId, 4))].isOn = true;
                }
                DateFile.instance.ChangeTwoActorItem(adv, -999, warehousItemId, DateFile.instance.GetItemNumber(adv, warehousItemId), -1);
                break;
            case 202://收藏物品
                int favorItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                if (!Warehouse.instance.actorItemToggle[0].isOn)
                {
                    Warehouse.instance.actorItemToggle[int.Parse(DateFile.instance.GetItemDate(favorItemId, 4))].isOn = true;
                }
                DateFile.instance.ChangeTwoActorItem(-999, adv, favorItemId, DateFile.instance.GetItemNumber(-999, favorItemId), -1);
                break;
            // Shop cases 301–304 pass the item id, a mode 0–3 fixed per case and index 3 of the
            // dragged name to ShopSystem.ChangeItem.
            case 301://商店卖
                int shopItemId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                if (!ShopSystem.instance.actorItemToggle[0].isOn)
                {
                    ShopSystem.instance.actorItemToggle[int.Parse(DateFile.instance.GetItemDate(shopItemId, 4))].isOn = true;
                }
                ShopSystem.instance.ChangeItem(shopItemId, 0, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 302://商店售价
                int shopItemId2 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                ShopSystem.instance.ChangeItem(shopItemId2, 1, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 303://商店买
                int shopItemId3 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                if (!ShopSystem.instance.shopItemToggle[0].isOn)
                {
                    ShopSystem.instance.shopItemToggle[int.Parse(DateFile.instance.GetItemDate(shopItemId3, 4))].isOn = true;
                }
                ShopSystem.instance.ChangeItem(shopItemId3, 2, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 304://商店购买价格
                int shopItemId4 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                ShopSystem.instance.ChangeItem(shopItemId4, 3, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            // Clears the main actor's slot named by the dragged object, whereas case 1 acts on the
            // actor shown in ActorMenu.
            case 305://放下装备
                DateFile.instance.SetActorEquip(adv, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]), 0);
                break;
            // Book-shop cases 306–309 call BookShopSystem.ChangeItem the same way, with modes 0–3.
            case 306://放到售卖收藏品
                int shopFavorItemId3 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                BookShopSystem.instance.ChangeItem(shopFavorItemId3, 0, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 307://购买书
                int shopBookId = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                BookShopSystem.instance.ChangeItem(shopBookId, 1, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 308://出售书
                int shopBookId2 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                BookShopSystem.instance.ChangeItem(shopBookId2, 2, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 309://购买书
                int shopBookId3 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                BookShopSystem.instance.ChangeItem(shopBookId3, 3, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[3]));
                break;
            case 401://装备修理
                int equipItem = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                soundEffect = 6;
                // Opens the repair window with the dragged item's field 41.
                MakeSystem.instance.ShowFixWindow(int.Parse(DateFile.instance.GetItemDate(equipItem, 41)));
                break;
        }
        // Reached only by cases that break or by types with no case; records dropObjectTyp in
        // DropUpdate.updateId.
        DateFile.instance.PlayeSE(soundEffect);
        WindowManage.instance.WindowSwitch();
        DropUpdate.instance.updateId = dropObjectTyp;
    }

    /// <summary>
    /// Hover: passes the same gates as OnDrop, then per-type checks can return before the highlight
    /// line. Types with no case here, such as 101–309, are highlighted whenever the drag is
    /// accepted.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (containerImage == null || BattleSystem.instance.battleWindow.activeSelf)
        {
            return;
        }
        List<Image> dragDes = GetDropDes(eventData);
        if (dragDes == null)
        {
            return;
        }
        if (!dragDes.Contains(dropDesImage))
        {
            return;
        }

        switch (dropObjectTyp)
        {
            case 0://改变人物面板
                // Previews the item now in this slot against the dragged item. Drags from another
                // equipment slot (a third name field) get neither preview nor highlight.
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf || eventData.pointerDrag.gameObject.name.Split(',').Length > 2)
                {
                    return;
                }
                int equipId1 = int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, int.Parse(name.Split(',')[1])));
                int equipId2 = int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]);
                ActorMenu.instance.ShowAttChange(equipId1, equipId2);
                break;
            case 1://脱下改变面板
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf)
                {
                    return;
                }
                // Previews the dragged slot's current item against 0.
                ActorMenu.instance.ShowAttChange(int.Parse(DateFile.instance.GetActorDate(ActorMenu.instance.acotrId, int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1]))), 0);
                break;
            case 2://送人
            case 3://吃药
            case 4://伤害
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }
                break;
            case 5://join
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf || DateFile.instance.acotrTeamDate.Contains(int.Parse(eventData.pointerDrag.gameObject.name.Split(',')[1])))
                {
                    return;
                }
                break;
            case 6:
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf)
                {
                    return;
                }
                break;
            // These types skip the highlight only for an enemy shown in ActorMenu.
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 401:
                if (ActorMenu.instance.isEnemy)
                {
                    return;
                }
                break;
        }
        containerImage.color = highlightColor;
    }
    /// <summary>
    /// Restores normalColor first; for types 0 and 1 it then ends the attribute preview unless the
    /// skill battle window is open.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (containerImage == null || BattleSystem.instance.battleWindow.activeSelf)
        {
            return;
        }
        List<Image> dragDes = GetDropDes(eventData);
        if (dragDes == null)
        {
            return;
        }
        if (!dragDes.Contains(dropDesImage))
        {
            return;
        }
        containerImage.color = normalColor;
        switch (dropObjectTyp)
        {
            case 0:
            case 1:
                if (SkillBattleSystem.instance.skillBattleWindow.activeSelf)
                {
                    return;
                }
                ActorMenu.instance.ShowAttChangeEnd();
                break;
        }
    }

    /// <summary>
    /// Returns the dragged object's DragObject.dragDes list, or null when nothing is dragged, the
    /// object lacks a DragObject or the list is null; every caller treats null as not accepted.
    /// </summary>
    private List<Image> GetDropDes(PointerEventData eventData)
    {
        GameObject dragObject = eventData.pointerDrag;
        if (dragObject == null)
        {
            return null;
        }
        DragObject drag = dragObject.GetComponent<DragObject>();
        if (drag == null)
        {
            return null;
        }

        List<Image> dragDes = dragObject.GetComponent<DragObject>().dragDes;
        if (dragDes == null)
        {
            return null;
        }

        return dragDes;
    }
}
