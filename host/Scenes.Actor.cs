/*
 * Fills the scene table for ActorMenu, the character sheet. It records which fields stand under
 * which page, the lengths of its arrays, and the name patterns and child parts of its objects.
 * Wiring delegates keyed "ActorMenu.<field>" receive the sheet (o) and the object made for that
 * field (go), and add the components, listeners, drop targets and extra objects the sheet's code
 * expects. Prefab entries describe the sheet's clones, whose clicks route by the id in the clone's
 * name. Assigning t.wiring for a key replaces any earlier entry for it, so a later assignment
 * wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The character sheet (ActorMenu): its window, pages, arrays, prefabs, drop targets and the clicks of its clones.</summary>
public static partial class Scenes
{
    /// <summary>
    /// The helpers below are local functions that close over t, so every registration writes to the
    /// same table.
    /// </summary>
    static partial void ActorScene(SceneTable t)
    {
        // The index of an element named "field,i", or the id of a clone named "Actor,<id>".
        int Id(GameObject go) => int.Parse(go.name.Split(',')[1]);
        // A scene object's wiring runs before its own component is added, so the wiring adds it.
        T Comp<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
        // Hooks the object's Button to call on the sheet with the clicked object itself, so call
        // can read the element's index from its name with Id.
        void Click(string key, Action<ActorMenu, GameObject> call) =>
            t.wiring["ActorMenu." + key] = (o, go) => Comp<Button>(go).onClick.AddPersistentListener(() => call((ActorMenu)o, go));
        // Only a toggle turning on calls through, so turning one off never calls the sheet.
        void Chosen(string key, Action<ActorMenu, GameObject> call) =>
            t.wiring["ActorMenu." + key] = (o, go) => Comp<Toggle>(go).onValueChanged.AddPersistentListener(on => { if (on) call((ActorMenu)o, go); });
        // A drop target: the object's own image is what a dragged icon lists in dragDes.
        DropObject Drop(GameObject go, int typ, Image container = null)
        {
            DropObject drop = Comp<DropObject>(go);
            drop.dropDesImage = Comp<Image>(go);
            // The container is the argument if one is given, else what the component already
            // holds, else the object's own image.
            drop.containerImage = container ?? drop.containerImage ?? drop.dropDesImage;
            drop.dropObjectTyp = typ;
            drop.OnEnable();
            // Callers take dropDesImage from the returned target to list it in a dragged object's
            // dragDes or in the sheet's drop lists.
            return drop;
        }

        // The window and its pages; the texts stand on the page that shows them.
        Under(t, "ActorMenu", "actorMenu", "actorMenuToggleNameText", "actorMenuToggleName", "actorToggleLine", "closeButton", "setNewMianActorButton", "actorBackButton",
            "releaseActorButton", "actorTalkButton", "actorTeamToggle", "actorAttrToggle", "actorEquipToggle", "actorPeopleToggle", "actorGongFaToggle", "actorMassageToggle",
            "listActorsHolder", "familySizeText", "titleNameText", "actorTeam", "actorEquips", "actorItems", "actorSkills", "actorGongFa", "actorPeople", "actorMassage",
            "mianActorFace", "actorGenerationText", "actorNameText", "charmText", "genderText", "actorFameName", "fameText", "ageText", "goodnessText", "gangText", "gangLevelText",
            "baseAttrNames", "samsaraText", "favorText", "moodText", "strText", "conText", "agiText", "bonText", "intText", "patText", "defText", "mefText", "dirText", "bloText",
            "relText", "eveText", "baseAttrStarHolder", "actorFeatureHolder", "actorFeatureStarHolder", "actorTalkText", "otherAttText", "gameLevelUpIcon", "gameLevelDownIcon",
            "actorValueText", "samsaraToggle", "actorBaseAttrToggle", "samsaraActorsHolder", "samsaraFameName", "samsaraActorFace", "samsaraActorName", "samsaraActorGender",
            "samsaraActorChame", "samsaraActorGenerationText", "samsaraActorGangText", "samsaraActorGangLevelText", "samsaraActorGoodnessText", "samsaraActorFameText",
            "samsaraActorAttText", "samsaraActorAttName", "samsaraActorSkillButton", "samsaraActorGongFaButton", "actorInjuryHolder", "actorInjuryToggles", "actorSmallInjuryToggle",
            "healthText", "healthBar", "actorMianQiText", "actorMianQiBack", "actorMianQiBar", "mianQiArrowLeft", "mianQiArrowRight", "mianQiLeftAddBar", "mianQiRightAddBar",
            "hpText", "hpBar", "battleHpBar", "spText", "spBar", "battleSpBar", "poisonImage", "poisonDef", "poisonBar", "battlePoisonBar", "poisonText", "heartImage",
            "heartAnimations");
        Under(t, "ActorMenu", "actorTeam", "teamManages", "teamActorFace", "teamActorName", "teamActorFavor", "teamActorSamsara", "teamAttackText", "teamDefText", "teamPlanText",
            "actorAttackFeatureStarHolder", "actorDefFeatureStarHolder", "actorPlanFeatureStarHolder", "teamResourcesText", "teamListToggles", "list1Toggles", "list2Toggles",
            "list3Toggles", "list4Toggles", "list5Toggles", "teamListToggle1Name", "teamListToggle2Name", "teamListToggle3Name", "teamListHolder", "teamDragDes", "teamDropDes",
            "teamOffBack", "teamDropEndGameObject", "teamOffGameObject");
        Under(t, "ActorMenu", "actorEquips", "equipToggles", "equipHolders", "equipIcons", "equipDropDes", "equipNameText", "equipHpText", "equipWeightText", "equipOff", "equipOffBack",
            "baseAttChangeText", "defAttChangeText", "maxHspChangeText");
        // A change shown while an item is held over a slot stands on its own row, which the code shows or hides.
        foreach (string f in new[] { "baseAttChangeText", "defAttChangeText", "maxHspChangeText" })
            t.wiring["ActorMenu." + f] = (o, go) =>
            {
                // The row is inserted between the text and its old parent without moving the text.
                // An element named "baseAttChangeText,2" ends up under a new
                // "baseAttChangeText,2Row" that sits where the text stood.
                GameObject line = new GameObject(go.name + "Row");
                line.transform.SetParent(go.transform.parent, false);
                go.transform.SetParent(line.transform, false);
            };
        Under(t, "ActorMenu", "actorItems", "itemActorFace", "itemActorAge", "itemActorHealth", "itemActorHealthBar", "itemsHolder", "actorItemSize", "hobbyAndAbhorText",
            "actorResource", "resourceName");
        Under(t, "ActorMenu", "actorSkills", "actorSkillsToggle", "familySkillsToggle", "talentPText", "actorSkillDevelopText", "baseSkill", "baseMianActorSkill", "skillViewBack",
            "skillView", "skillLevelTexts", "skillIcons");
        // The wheel over the skill view zooms it; the names of its skills stand in skillNames, shown while it is zoomed in.
        Under(t, "ActorMenu", "skillView", "skillNames");
        Under(t, "ActorMenu", "skillNames", "skillNameTexts");
        t.wiring["ActorMenu.skillView"] = (o, go) =>
        {
            PointerScroll zoom = Comp<PointerScroll>(go);
            zoom.parent = go.transform;
            zoom.changeSize = 1.5f;
            zoom.skillView = true;
        };
        Under(t, "ActorMenu", "actorGongFa", "experiencePText", "actorGongFaDevelopText", "actorGongFasToggle", "equipGongFasToggle", "familyGongFasToggle", "baseGongFa",
            "gongFaEquipViewBack", "equipGongFaTypToggle", "maxQiBack", "maxQiAnimations", "qi5Text", "allQiText", "qiLevelText", "qiVauleText", "qiValueCanSet", "qiValueCantSet",
            "addQivalueIcon", "qiGongFaIcon", "qiGongFaNameText", "qiGongFaLevelText", "qiGongFaLevelBar", "qiGongFaLevel", "qiGongFaLevelUniversal", "qiGongFaMaxUniversalIcon",
            "qiGongFaUniversalIcon", "universalCanSet", "universalCantSet", "useUniversalText", "qiGongFa", "attackGongFa", "positioningGongFa", "defGongFa", "otherGongFa",
            "qiGongFaBack", "attackGongFaBack", "positioningGongFaBack", "defGongFaBack", "otherGongFaBack", "qiEquipGongFa", "attackEquipGongFa", "positioningEquipGongFa",
            "defEquipGongFa", "otherEquipGongFa", "gongFaCostIcon", "gongFaView");
        Under(t, "ActorMenu", "gongFaView", "closeGongFaViewButton", "equipGongFaViewButton", "removeGongFaViewButton", "gongFaBackImage", "gongFaListHolder", "gongFaHolder");
        Under(t, "ActorMenu", "gongFaListHolder", "baseMianActorGongFa");
        Under(t, "ActorMenu", "actorPeople", "mianActorToggle", "mianActorPeopleFace", "peopleGroup", "peopleHolder", "peopleNameText", "enemyPeopleHolder", "enemyPeopleNameText",
            "peopleActorFace", "peopleActorNameText", "peopleActorGenerationText", "PeopleActorPlaceText", "peopleAgeText", "peopleGenderText", "peopleCharmText", "peopleGoodnessText",
            "peopleFameName", "peopleFameText", "peopleGangText", "peopleGangLevelText", "peopleSamsaraText", "peopleFavorText", "peopleMoodText", "peopleHealthText", "peopleHealthBar");
        Under(t, "ActorMenu", "actorMassage", "actorMassageText", "actorMassageScrollbar", "pagSizeText");

        // Arrays.
        Lengths(t, "ActorMenu", 5, "teamListGameObject", "teamListHolder", "teamManages", "teamActorFace", "teamActorName", "teamAttackText", "teamDefText", "teamPlanText",
            "actorAttackFeatureStarHolder", "actorDefFeatureStarHolder", "actorPlanFeatureStarHolder", "teamDragDes", "teamDropDes");
        Lengths(t, "ActorMenu", 4, "teamActorFavor", "teamActorSamsara", "actorAttackFeatureStarIcons", "actorDefFeatureStarIcons", "actorPlanFeatureStarIcons",
            "qiVauleText", "qiValueCanSet", "qiValueCantSet", "universalCanSet", "universalCantSet", "qiGongFaLevelUniversal", "useUniversalText");
        Lengths(t, "ActorMenu", 7, "teamResourcesText", "actorValueText", "titleNameText");
        Lengths(t, "ActorMenu", 5, "teamListToggle1Name", "teamListToggle2Name", "qi5Text", "addQivalueIcon");
        Lengths(t, "ActorMenu", 3, "teamListToggle3Name", "equipGongFaTypToggle", "qiGongFa", "qiGongFaBack", "qiEquipGongFa");
        Lengths(t, "ActorMenu", 6, "baseAttrNames", "samsaraActorAttName", "samsaraActorAttText", "baseAttrStarHolder", "poisonImage", "poisonDef", "poisonBar",
            "battlePoisonBar", "poisonText", "baseAttChangeText", "defAttChangeText");
        Lengths(t, "ActorMenu", 8, "actorInjuryToggles", "actorInjuryHolder", "actorResource", "resourceName");
        Lengths(t, "ActorMenu", 2, "gameLevelUpIcon", "gameLevelDownIcon", "hobbyAndAbhorText", "maxHspChangeText", "enemyPeopleHolder", "enemyPeopleNameText");
        Lengths(t, "ActorMenu", 12, "peopleHolder", "peopleNameText", "equipIcons", "equipDropDes", "equipNameText", "equipHpText");
        Lengths(t, "ActorMenu", 9, "attackGongFa", "positioningGongFa", "defGongFa", "otherGongFa", "attackGongFaBack", "positioningGongFaBack", "defGongFaBack", "otherGongFaBack",
            "attackEquipGongFa", "positioningEquipGongFa", "defEquipGongFa", "otherEquipGongFa", "gongFaCostIcon", "qiGongFaMaxUniversalIcon", "qiGongFaUniversalIcon");
        // Item kinds (item column 4) and equip kinds (column 1); 16 life skills and 14 gong-fa kinds.
        Lengths(t, "ActorMenu", 7, "itemsHolder");
        Lengths(t, "ActorMenu", 6, "equipHolders", "equipToggles");
        Lengths(t, "ActorMenu", 16, "baseSkill", "baseMianActorSkill", "skillNameTexts", "skillLevelTexts");
        Lengths(t, "ActorMenu", 14, "baseGongFa", "baseMianActorGongFa");
        // moodFace belongs to SetListActor, a component listed on the listActor prefab, so its
        // length is keyed by that class rather than by ActorMenu.
        Lengths(t, "SetListActor", 3, "moodFace");

        // Objects looked up by name: a skill or gong-fa kind after the comma, and the rows under it.
        foreach (string f in new[] { "baseSkill", "baseMianActorSkill", "skillNameTexts", "skillLevelTexts", "baseGongFa", "baseMianActorGongFa" }) t.names["ActorMenu." + f] = f + ",{0}";
        foreach (string f in new[] { "baseSkill", "baseMianActorSkill", "baseGongFa" }) Parts(t, "ActorMenu." + f, "NameText/Text", "LevelText/Text", "FamilyLevelText/Text");
        Parts(t, "ActorMenu.baseMianActorGongFa", "Toggle", "LevelText/Text", "FamilyLevelText/Text", "GongFaNumberText/Text");
        List<string> skillRows = new List<string>(), levelRows = new List<string>();
        // Nine rows each: j = 2 adds "SkillName,2/Text,2/Text" and "SkillLevelText,2/Text".
        for (int j = 0; j < 9; j++) { skillRows.Add("SkillName," + j + "/Text," + j + "/Text"); levelRows.Add("SkillLevelText," + j + "/Text"); }
        Parts(t, "ActorMenu.skillNameTexts", skillRows.ToArray());
        Parts(t, "ActorMenu.skillLevelTexts", levelRows.ToArray());
        Parts(t, "ActorMenu.listActorsHolder", "ToggleGroup");
        Parts(t, "ActorMenu.samsaraActorsHolder", "ToggleGroup");
        Parts(t, "ActorMenu.gongFaHolder", "ToggleGroup");
        // The tabs join this ToggleGroup in Tab, so they switch one another off as a group.
        Parts(t, "ActorMenu.actorMenu", "ToggleGroup");
        foreach (string f in new[] { "actorSkillsToggle", "familySkillsToggle", "actorGongFasToggle", "equipGongFasToggle", "familyGongFasToggle" }) Parts(t, "ActorMenu." + f, "Toggle");
        foreach (string f in new[] { "closeButton", "setNewMianActorButton", "actorBackButton", "releaseActorButton", "actorTalkButton", "closeGongFaViewButton", "equipGongFaViewButton",
            "removeGongFaViewButton" }) Parts(t, "ActorMenu." + f, "Button");
        Parts(t, "ActorMenu.actorMianQiBack", "Image");
        // Pointing at these shows what they are (WindowManage): fame, and the person whose people are shown.
        foreach (string f in new[] { "actorFameName", "samsaraFameName", "peopleFameName", "mianActorToggle" }) Parts(t, "ActorMenu." + f, "PointerEnter");
        foreach (string f in new[] { "mianQiArrowLeft", "mianQiArrowRight", "mianQiLeftAddBar", "mianQiRightAddBar" }) Parts(t, "ActorMenu." + f, "Arrow/DOTweenAnimation");
        foreach (string f in new[] { "qiGongFa", "attackGongFa", "positioningGongFa", "defGongFa", "otherGongFa" }) Parts(t, "ActorMenu." + f, "EquipGongFaIcon/Transform");
        foreach (string f in new[] { "qiEquipGongFa", "attackEquipGongFa", "positioningEquipGongFa", "defEquipGongFa", "otherEquipGongFa" })
        {
            // typ is the list's position: qi 0, attack 1, positioning 2, def 3, other 4. It is
            // declared inside the loop body, so each wiring keeps its own value.
            int typ = Array.IndexOf(new[] { "qiEquipGongFa", "attackEquipGongFa", "positioningEquipGongFa", "defEquipGongFa", "otherEquipGongFa" }, f);
            Parts(t, "ActorMenu." + f, "GongFaNameText/Text", "GongFaLevelText/Text");
            // Each slot's button is named after its list and slot; a click opens the picker for that slot.
            t.wiring["ActorMenu." + f] = (o, go) =>
            {
                // Qi slots count from 1: qiEquipGongFa,0 gives slot 1, while attackEquipGongFa,0
                // gives slot 0.
                int slot = typ == 0 ? Id(go) + 1 : Id(go);
                // Each slot gets its button when its element is wired. Attack slot 0 is named
                // "GongFaEquipButton,1,0".
                GameObject button = new GameObject("GongFaEquipButton," + typ + "," + slot, typeof(Image), typeof(Button));
                button.transform.SetParent(go.transform, false);
                button.GetComponent<Button>().onClick.AddPersistentListener(() =>
                {
                    ActorMenu m = (ActorMenu)o;
                    // The picker opens with view kind 100 + typ and an equip slot counted from 1
                    // in every list. Attack element 0 sets 101 and 1; qi element 0 sets 100 and 1.
                    m.SetGongFaViewTyp(100 + typ);
                    m.SetEquipGongFaTyp(typ == 0 ? slot : slot + 1);
                    m.ShowGongFaView(true);
                });
            };
        }
        // The main qi art's icon opens the picker for list 0, slot 0.
        Click("qiGongFaIcon", (m, go) => { m.SetGongFaViewTyp(100); m.SetEquipGongFaTyp(0); m.ShowGongFaView(true); });
        List<string> costs = new List<string>();
        // Three cost icons, each an image with a text beneath it: Cost1Icon/Image,
        // Cost1Icon/CostText/Text, and so on up to Cost3.
        for (int j = 1; j <= 3; j++) { costs.Add("Cost" + j + "Icon/Image"); costs.Add("Cost" + j + "Icon/CostText/Text"); }
        Parts(t, "ActorMenu.gongFaCostIcon", costs.ToArray());

        // Tabs (read by no code but their toggles): each shows its page and refills the sheet for the
        // person shown; actorMenuIndex picks what SetActorAttr fills. The items and skills tabs stand
        // under actorMenuToggleName.
        void Tab(ActorMenu m, Toggle tab, int index, string page)
        {
            // Every tab joins the ToggleGroup on actorMenu, the one added by the Parts entry for
            // actorMenu.
            tab.group = m.actorMenu.GetComponent<ToggleGroup>();
            tab.onValueChanged.AddPersistentListener(on =>
            {
                // The page is found by field name through reflection, since the tab holds only the
                // name. The attributes tab has no page and shows nothing of its own.
                if (page != null) ((GameObject)typeof(ActorMenu).GetField(page).GetValue(m)).SetActive(on);
                // Nothing refills on turning off, nor while the window is hidden, so toggling
                // while the window is closed only shows or hides pages.
                if (!on || !m.actorMenu.activeSelf) return;
                // The team tab refills through SetActorTeam and leaves actorMenuIndex as it was.
                // Any other tab stores its index first: the equip tab sets 2, then SetActorAttr
                // fills the sheet for acotrId.
                if (index == 0) { m.SetActorTeam(); return; }
                m.actorMenuIndex = index;
                m.SetActorAttr(m.acotrId);
            });
        }
        // pages and tabs are parallel by index, and that index is also the tab's actorMenuIndex.
        // Tabs 3 and 4 are null because their toggles stand under actorMenuToggleName and are
        // wired there.
        string[] pages = { "actorTeam", null, "actorEquips", "actorItems", "actorSkills", "actorGongFa", "actorMassage", "actorPeople" };
        string[] tabs = { "actorTeamToggle", "actorAttrToggle", "actorEquipToggle", null, null, "actorGongFaToggle", "actorMassageToggle", "actorPeopleToggle" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // The loop variable is copied because one for variable is shared by every closure.
            // Without the copy, every tab would see 8 when clicked and index past the arrays.
            int index = i;
            if (tabs[i] != null) t.wiring["ActorMenu." + tabs[i]] = (o, go) => Tab((ActorMenu)o, Comp<Toggle>(go), index, pages[index]);
            // Each page starts hidden. actorItems (3) is left to its own wiring at the end, which
            // hides it too.
            if (pages[i] != null && i != 3) t.wiring["ActorMenu." + pages[i]] = (o, go) => go.SetActive(false);
        }
        // The life log's page buttons (their inspector calls SetMassagePage with -1 and 1).
        Parts(t, "ActorMenu.actorMassage", "massagePageBack/Button", "massagePageNext/Button");
        // This replaces the actorMassage entry made in the loop above, so it must hide the page
        // again itself.
        t.wiring["ActorMenu.actorMassage"] = (o, go) =>
        {
            go.SetActive(false);
            // The page finds its buttons by child name, so the massagePageBack and massagePageNext
            // entries just above must keep their Buttons.
            go.transform.Find("massagePageBack").GetComponent<Button>().onClick.AddListener(() => ((ActorMenu)o).SetMassagePage(-1));
            go.transform.Find("massagePageNext").GetComponent<Button>().onClick.AddListener(() => ((ActorMenu)o).SetMassagePage(1));
        };
        Parts(t, "ActorMenu.actorMenuToggleName", "ItemsTab/Toggle", "SkillsTab/Toggle");
        t.wiring["ActorMenu.actorMenuToggleName"] = (o, go) =>
        {
            // The items and skills tabs take indices 3 and 4 and their pages from the same array
            // as the tabs in the loop.
            Tab((ActorMenu)o, go.transform.Find("ItemsTab").GetComponent<Toggle>(), 3, pages[3]);
            Tab((ActorMenu)o, go.transform.Find("SkillsTab").GetComponent<Toggle>(), 4, pages[4]);
        };

        // Buttons of the window.
        Click("closeButton", (m, go) => m.CloseActorMenu());
        Click("setNewMianActorButton", (m, go) => m.SetNewMianActor());
        Click("actorBackButton", (m, go) => m.SetActorBack());
        Click("releaseActorButton", (m, go) => m.SetReleaseActor());
        Click("actorTalkButton", (m, go) => m.ActorTalk(-1));
        Click("closeGongFaViewButton", (m, go) => m.CloseGongFaView());
        Click("equipGongFaViewButton", (m, go) => m.EquipGongFaButton());
        Click("removeGongFaViewButton", (m, go) => m.RemoveEquipGongFaButton());
        // Id reads the element's index from its name, so universalCanSet element 2 calls
        // SetQiGongFaUniversal(2).
        Click("universalCanSet", (m, go) => m.SetQiGongFaUniversal(Id(go)));
        Click("universalCantSet", (m, go) => m.RemoveQiGongFaUniversal(Id(go)));
        Click("qiValueCanSet", (m, go) => m.SetQiValue(Id(go)));
        Click("qiValueCantSet", (m, go) => m.RemoveQiValue(Id(go)));
        Chosen("equipGongFaTypToggle", (m, go) => m.ChangeEquipGongFa(Id(go)));
        // The injury and equip toggles pass the shown person's acotrId along with their own index.
        Chosen("actorInjuryToggles", (m, go) => m.GetActorInjury(m.acotrId, Id(go)));
        Chosen("equipToggles", (m, go) => m.UpdateEquips(m.acotrId, Id(go)));
        Chosen("baseMianActorGongFa", (m, go) => m.SetGongFa(Id(go)));

        // Prefabs and the clicks of their clones, routed by the id in the clone's name.
        t.prefabs["ActorMenu.listActor"] = new[] { "Image", "Toggle", "SetListActor", "DropObject", "PointerEnter" };
        // Each person in the list is a drop target of kind 2. When its toggle turns on, the sheet
        // is filled for the id in its name, so a clone "Actor,42" calls SetActorAttr(42).
        t.wiring["ActorMenu.listActor"] = (o, go) =>
        {
            Drop(go, 2);
            // The Toggle comes from the prefab's component list, so it is read with GetComponent
            // rather than added.
            go.GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) ((ActorMenu)o).SetActorAttr(Id(go)); });
        };
        t.prefabs["ActorMenu.samsaraActor"] = new[] { "Toggle", "SetSamsaraActor", "PointerEnter" };
        t.wiring["ActorMenu.samsaraActor"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) ((ActorMenu)o).ShowSamsaraActor(Id(go)); });
        t.prefabs["ActorMenu.actorPeopleFace"] = new[] { "Toggle", "FaceMask/MianActorFace/ActorFace", "PointerEnter" };
        t.wiring["ActorMenu.actorPeopleFace"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) ((ActorMenu)o).SetActorPeopleAttr(Id(go)); });
        t.prefabs["ActorMenu.actorFeature"] = new[] { "ActorFeatureNameText/Text", "ActorFeatureStarHolder/Transform", "PointerEnter" };
        foreach (string f in new[] { "actorAttackFeatureStarIcons", "actorDefFeatureStarIcons", "actorPlanFeatureStarIcons" }) t.prefabs["ActorMenu." + f] = new[] { "Image" };
        // An injury: a drop target for medicine (its image), named "injury,<id>" around the image that lights up.
        t.prefabs["ActorMenu.injuryBack"] = new[] { "Image", "HpSpText/Text", "InjuryIcon/Image", "PointerEnter" };
        // An injury is a drop target of kind 9, with the InjuryIcon image as its container.
        t.wiring["ActorMenu.injuryBack"] = (o, go) => Drop(go, 9, go.transform.Find("InjuryIcon").GetComponent<Image>());
        t.prefabs["ActorMenu.gongFa"] = new[] { "Toggle", "SetGongFaIcon", "gongFaIcon/Image", "PointerEnter" };
        t.prefabs["ActorMenu.gongFaNoToggle"] = new[] { "SetGongFaIcon", "gongFaIcon/Image", "PointerEnter" };
        // Gong-fa and item clones route their toggle to the sheet with the id after the comma in
        // their names.
        Chosen("gongFa", (m, go) => m.UpdateGongFaInformation(Id(go)));
        t.prefabs["ActorMenu.itemIconNoDrag"] = new[] { "Toggle", "ItemBack/Image", "ItemIcon/Image", "ItemNumberText/Text", "PointerEnter" };
        Chosen("itemIconNoDrag", (m, go) => m.UpdateItemInformation(Id(go)));
        // Bag and equip icons: the icon itself is dragged ("Item,<id>", "Equip,<id>"); its back takes
        // another icon of the same kind (drop 8).
        foreach (string f in new[] { "itemIconNoToggle", "equip" })
        {
            t.prefabs["ActorMenu." + f] = new[] { "DragObject", "SetItem", "notakeIcon/Image", "PointerEnter" };
            t.wiring["ActorMenu." + f] = (o, go) =>
            {
                // itemBack belongs to SetItem. It is both where the dragged icon points and a drop
                // target of kind 8.
                SetItem item = go.GetComponent<SetItem>();
                item.itemDrag = go.GetComponent<DragObject>();
                item.itemDragDes = item.itemBack;
                Drop(item.itemBack.gameObject, 8);
            };
        }
        List<string> row = new List<string> { "NameText/Text", "AgeText/Text", "SamsaraText/Text", "FavorText/Text", "HealthText/Text", "HpText/Text", "SpText/Text", "AttackHolder/Transform",
            "DefHolder/Transform", "PlanHolder/Transform", "StrText/Text", "ConText/Text", "AgiText/Text", "BonText/Text", "IntText/Text", "PatText/Text", "DefText/Text", "DirText/Text", "EveText/Text",
            "MefText/Text", "RelText/Text", "BloText/Text", "FoodText/Text", "WoodText/Text", "StoneText/Text", "SilkText/Text", "HerbalText/Text", "MoneyText/Text",
            "PrestigeText/Text", "ActorDargIcon/Image", "ActorDargIcon/DragObject", "IsInTeam/Transform", "IsInWorking/Transform" };
        // The team row ends with one text per life skill and per gong-fa kind: Skill501Text to
        // Skill516Text and GongFa601Text to GongFa614Text, 16 and 14 as in the arrays above.
        for (int j = 0; j < 16; j++) row.Add("Skill" + (501 + j) + "Text/Text");
        for (int j = 0; j < 14; j++) row.Add("GongFa" + (601 + j) + "Text/Text");
        t.prefabs["ActorMenu.teamListGameObject"] = row.ToArray();

        // Drop targets of the sheet. Equip slots "EquipIcon,<301+i>" take items (drop 0); the slots'
        // handles "EquipDropDes,<slot>,<slot>" are dragged onto equipOffBack (drop 1). Team slots 1-4
        // take a person from the team list (drop 5); their handles teamDropDes are dragged onto
        // teamOffBack (drop 6). useItemDes are the use places of bag items, in SetItem's order.
        t.wiring["ActorMenu.equipIcons"] = (o, go) =>
        {
            ActorMenu m = (ActorMenu)o;
            // The new name is built from the old one before it is assigned. Element 0 becomes
            // "EquipIcon,301", and from then on Id on it reads 301.
            go.name = "EquipIcon," + (301 + Id(go));
            m.equipDes = m.equipDes ?? new List<Image>();
            // Item column 2 names slots from 1 (slot 300 + n), so place 0 of equipDes is none.
            if (m.equipDes.Count == 0) m.equipDes.Add(null);
            // The list grows as elements are wired, so place 1 holds slot 301 only if the elements
            // are wired in index order.
            m.equipDes.Add(Drop(go, 0).dropDesImage);
        };
        // Element 2, for example, is named "EquipDropDes,303,303".
        t.wiring["ActorMenu.equipDropDes"] = (o, go) => go.name = "EquipDropDes," + (301 + Id(go)) + "," + (301 + Id(go));
        // Each slot handle in equipDropDes gets equipOffBack's image in its dragDes, so that list
        // must already be filled when this runs. Drop finds the same component on every pass.
        t.wiring["ActorMenu.equipOffBack"] = (o, go) => { foreach (DragObject slot in ((ActorMenu)o).equipDropDes) slot.dragDes.Add(Drop(go, 1).dropDesImage); };
        // The first team slot is no drop target; slots 1 to 4 take a person (kind 5).
        t.wiring["ActorMenu.teamDragDes"] = (o, go) => { if (Id(go) > 0) Drop(go, 5); };
        t.wiring["ActorMenu.teamOffBack"] = (o, go) =>
        {
            ActorMenu m = (ActorMenu)o;
            // The loop starts at 1 for the same reason, so the first slot's handle gets no off
            // target.
            for (int i = 1; i < m.teamDropDes.Length; i++) m.teamDropDes[i].dragDes.Add(Drop(go, 6).dropDesImage);
        };
        // One use place per entry, in SetItem's order. -1 marks a place that keeps a plain image
        // and is no drop target.
        int[] useTyps = { 4, 3, 7, -1, 10, 11, 401 };
        t.wiring["ActorMenu.actorItems"] = (o, go) =>
        {
            ActorMenu m = (ActorMenu)o;
            go.SetActive(false);
            m.useItemDes = m.useItemDes ?? new List<Image>();
            for (int i = 0; i < useTyps.Length; i++)
            {
                // Places are named UseItemDes,0 to UseItemDes,6 and hang under the items page. The
                // list keeps the -1 place, so the places after it keep their positions.
                GameObject use = new GameObject("UseItemDes," + i, typeof(Image));
                use.transform.SetParent(go.transform, false);
                m.useItemDes.Add(useTyps[i] < 0 ? use.GetComponent<Image>() : Drop(use, useTyps[i]).dropDesImage);
            }
        };
    }
}
