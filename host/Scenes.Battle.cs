using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, battles: StartBattle, BattleSystem with BattleVaule, their windows, arrays and prefabs.</summary>
public static partial class Scenes
{
    static partial void BattleScene(SceneTable t)
    {
        // The start window: five slots a side, two lose/dead icons, three tactics a set (battleTypDate rows 0-2 and 100-102).
        Lengths(t, "StartBattle", 5, "enemyTeamBattler", "actorTeamBattler", "actorPlanHolder", "enemyPlanHolder", "actorActorFace", "enemyActorFace");
        Lengths(t, "StartBattle", 2, "loseIcon", "deadIcon");
        Lengths(t, "StartBattle", 3, "firstLevelUse1", "firstBattleTyp1", "firstLevelUse2", "firstBattleTyp2");
        Parts(t, "StartBattle.enemyTeamBattler", "StartBattleEnemyNameText/Text", "BossIcon/Image", "HpBarBack/HpBar/Image", "SpBarBack/SpBar/Image");
        Parts(t, "StartBattle.actorTeamBattler", "StartBattleActorNameText/Text", "HpBarBack/HpBar/Image", "SpBarBack/SpBar/Image");
        Under(t, "StartBattle", "startBattleWindow", "mianBack", "startActor", "startEnemy", "startTitle", "startTypButton", "itemWindow", "itemMask", "useItemButton", "removeItemButton");
        Under(t, "StartBattle", "mianBack", "battleTitle", "actorName", "enemyName", "actorFirstLevel", "enemyFirstLevel", "actorFirst", "enemyFirst", "actorPlanSize", "enemyPlanSize",
            "itemUseFirstLevelText", "useItemIcon", "enemyUseItemIcon", "enemyUseItemCost", "battleTypButton1", "battleTypButton2", "startBattleButton", "showActorButton", "showEnemyButton");
        Under(t, "StartBattle", "startActor", "actorTeamBattler", "actorPlanHolder", "actorActorFace");
        Under(t, "StartBattle", "startEnemy", "enemyTeamBattler", "enemyPlanHolder", "enemyActorFace");
        Under(t, "StartBattle", "battleTypButton1", "firstLevelUse1", "firstBattleTyp1");
        Under(t, "StartBattle", "battleTypButton2", "firstLevelUse2", "firstBattleTyp2");
        Under(t, "StartBattle", "itemWindow", "itemHolder");
        Parts(t, "StartBattle.itemHolder", "ToggleGroup");
        t.prefabs["StartBattle.itemIcon"] = new[] { "Toggle", "ItemBack/Image", "ItemIcon/Image", "ItemNumberText/Text", "FirstLevelText/Text", "PointerEnter" };
        // The buttons of the start window: the item slot opens the item list, whose "Item,<id>" clones pick an item.
        BattleButton(t, "StartBattle.useItemIcon", o => ((StartBattle)o).UpdateItems());
        BattleButton(t, "StartBattle.useItemButton", o => ((StartBattle)o).SetItem());
        BattleButton(t, "StartBattle.removeItemButton", o => ((StartBattle)o).RemoveItem());
        BattleButton(t, "StartBattle.startBattleButton", o => ((StartBattle)o).OpenBattleWindow());
        BattleButton(t, "StartBattle.showActorButton", o => ActorMenu.instance.ShowActorMenu(false));
        BattleButton(t, "StartBattle.showEnemyButton", o => ActorMenu.instance.ShowActorMenu(true));
        t.wiring["StartBattle.itemIcon"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on =>
        {
            if (on) ActorMenu.instance.UpdateItemInformation(int.Parse(go.name.Split(',')[1]));
        });
        // The tactics: toggle k of the first set is tactic k, of the second set tactic 100 + k (battleTypDate rows).
        Parts(t, "StartBattle.battleTypButton1", "ToggleGroup");
        Parts(t, "StartBattle.battleTypButton2", "ToggleGroup");
        foreach (int set in new[] { 1, 2 })
        {
            int first = set == 1 ? 0 : 100;
            Parts(t, "StartBattle.firstBattleTyp" + set, "Toggle");
            t.wiring["StartBattle.firstBattleTyp" + set] = (o, go) =>
            {
                Toggle toggle = go.GetComponent<Toggle>();
                toggle.group = go.transform.parent.GetComponent<ToggleGroup>();
                toggle.onValueChanged.AddPersistentListener(on => { if (on) ((StartBattle)o).UpdateBattlerTyp(first + int.Parse(go.name.Split(',')[1])); });
            };
        }

        // The fighters' skeletons: an attack ("A_...") hits on act0; a gong-fa's strike ("S_...") first plays out the three
        // contests of its moves (act1-act3, ActionEventDefWindow), then lands on act4.
        Spine.AnimationState.EventsOf = name => name.StartsWith("S_") ? new[] { "act1", "act2", "act3", "act4" } : name.StartsWith("A_") ? new[] { "act0" } : new string[0];

        // The battle window: two sides, two poisons that count down, three bars of gong-fa
        // (attack, move, defence), four qi kinds, five team slots, six weapons and cost slots, seven body parts to aim at,
        // eight parts that take marks (battlerDamagePart) and eight end titles (massageDate[5005][0]).
        Lengths(t, "BattleSystem", 2, "showActorMenuButton", "actorUseGongFaTimeBar", "enemyUseGongFaTimeBar", "battleState", "actorPoisonIcon", "enemyPoisonIcon",
            "actorPoisonTrunText", "enemyPoisonTrunText");
        Lengths(t, "BattleSystem", 3, "xxPoint", "actorValueName", "enemyValueName", "valueArorr", "actorBattleStateIcon", "enemyBattleStateIcon", "weaponBreakImage",
            "actorMoveCostIcon", "enemyMoveCostIcon", "battleGongFa", "actorGongFaHolder");
        Lengths(t, "BattleSystem", 4, "actorGongFaSpText", "enemyGongFaSpText", "actorMaxSpText", "enemyMaxSpText");
        Lengths(t, "BattleSystem", 5, "actorActorFace", "enemyActorFace", "teamActors", "teamActorName", "teamActorAttackStarHolder", "teamActorDefStarHolder", "teamActorHpBar", "teamActorSpBar",
            "teamEnemys", "teamEnemyName", "teamEnemyAttackStarHolder", "teamEnemyDefStarHolder", "teamEnemyHpBar", "teamEnemySpBar",
            "teamActorActionIcon", "teamActorActionCdMask", "teamEnemyActionIcon", "teamEnemyActionCDMask");
        Lengths(t, "BattleSystem", 6, "actorWeapons", "actorWeaponIcon", "chanageWeaponCdMask", "actorWeaponMoveObbsText", "enemyWeaponMoveObbsText", "actorWeaponCostIcon", "enemyWeaponCostIcon",
            "actorBattleStateHolder", "enemyBattleStateHolder", "actorCostIconBack", "enemyCostIconBack");
        Lengths(t, "BattleSystem", 7, "attackPartChooseButton", "attackPartChooseText", "chooseCostIcons");
        Lengths(t, "BattleSystem", 8, "battleEndName");
        foreach (string f in new[] { "actorDamagePart", "otherActorDamagePart", "enemyDamagePart", "otherEnemyDamagePart", "actorQiDamagePart", "otherActorQiDamagePart", "enemyQiDamagePart", "otherEnemyQiDamagePart" })
        {
            Lengths(t, "BattleSystem", 8, f);
            Parts(t, "BattleSystem." + f, "PointerEnter");
        }
        // The fight's buttons, toggles and the range slider.
        Parts(t, "BattleSystem.timePauseButton", "Image", "Button");
        BattleButton(t, "BattleSystem.timePauseButton", o => ((BattleSystem)o).TimePauseButton());
        BattleButton(t, "BattleSystem.showActorMenuButton", (o, go) => ((BattleSystem)o).ShowBattleActorMenu(go.name.EndsWith(",1")));
        BattleButton(t, "BattleSystem.attackPartChooseButton", (o, go) => ((BattleSystem)o).SetChooseAttackPart(int.Parse(go.name.Split(',')[1])));
        BattleButton(t, "BattleSystem.doHealButton", o => ((BattleSystem)o).ActorDoHeal(true));
        BattleButton(t, "BattleSystem.doRemovePoisonButton", o => ((BattleSystem)o).ActorDoRemovePoison(true));
        BattleButton(t, "BattleSystem.battlerRunButton", o => ((BattleSystem)o).ActorDoRun(true));
        BattleButton(t, "BattleSystem.closeBattleEndWindowButton", o => ((BattleSystem)o).CloseBattleEndWindow());
        Parts(t, "BattleSystem.actorWeapons", "Toggle");
        Parts(t, "BattleSystem.actorNeedRangeSlider", "Slider");
        t.wiring["BattleSystem.actorWeapons"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on =>
        {
            if (on) ((BattleSystem)o).ChangeWeaponToggle(int.Parse(go.name.Split(',')[1]));
        });
        t.wiring["BattleSystem.actorNeedRangeSlider"] = (o, go) => go.GetComponent<Slider>().onValueChanged.AddPersistentListener(v => ((BattleSystem)o).SetActorMoveTyp());
        Parts(t, "BattleSystem.teamEnemys", "BossIcon/Image");
        Parts(t, "BattleSystem.teamActorActionIcon", "Text/Text");
        Parts(t, "BattleSystem.teamEnemyActionIcon", "Text/Text");
        Parts(t, "BattleSystem.bootyActors", "ActorNameText/Text");
        // A gong-fa of the bar (attack, move, defence), "BattleGongFa,<id>": its icon is the button that uses it.
        t.prefabs["BattleSystem.battleGongFa"] = new[] { "PointerEnter", "GongFaIcon/Image", "GongFaIcon/Button", "GongFaIcon/UseGongFa", "GongFaName/Text",
            "GongFaSizeBack/Cost1Icon/Image", "GongFaSizeBack/Cost1Icon/CostText/Text", "GongFaSizeBack/Cost2Icon/Image", "GongFaSizeBack/Cost2Icon/CostText/Text",
            "GongFaSizeBack/Cost3Icon/Image", "GongFaSizeBack/Cost3Icon/CostText/Text" };
        t.wiring["BattleSystem.battleGongFa"] = (o, go) =>
        {
            Transform icon = go.transform.Find("GongFaIcon");
            icon.GetComponent<Button>().onClick.AddPersistentListener(icon.GetComponent<UseGongFa>().SetUseGongFa);
        };
        t.prefabs["BattleSystem.costIcon"] = new[] { "Image" };
        t.prefabs["BattleSystem.damageText"] = new[] { "Text", "Rigidbody2D", "Image/Image" };
        t.prefabs["BattleSystem.battleState"] = new[] { "PointerEnter", "StateName/Text", "StateMassage/Text" };
        t.prefabs["BattleSystem.battleRatedBack"] = new[] { "RatedNameText/Text", "GongFaExperiencePText/Text", "FameText/Text", "PrestigeText/Text" };
        t.prefabs["BattleSystem.battleBootyIcon"] = new[] { "ItemBack/Image", "ItemIcon/Image", "ItemNumberText/Text", "PointerEnter" };
        t.prefabs["BattleSystem.bootyIcon"] = new[] { "Rigidbody2D", "ItemBack/Image", "ItemIcon/Image", "PointerEnter" };
        // Everything of the fight stands in the battle window; the end window's parts in the end window; the end mask over all.
        foreach (System.Reflection.FieldInfo f in typeof(BattleSystem).GetFields())
            if (!f.IsStatic && f.Name != "battleWindow" && f.Name != "battleEndMask" && !t.prefabs.ContainsKey("BattleSystem." + f.Name)) t.parents["BattleSystem." + f.Name] = "battleWindow";
        Under(t, "BattleSystem", "battleEndWindow", "battleEndTypImage", "battleEndName", "getExperiencePText", "getFameText", "getPrestigeText", "battleRatedHolder", "battleBootyHolder",
            "bootyActors", "bootyActorFace", "closeBattleEndWindowButton");
    }

    /// <summary>A scene button (the object gets a Button) whose click runs the handler.</summary>
    static void BattleButton(SceneTable t, string key, System.Action<Component> handler) { BattleButton(t, key, (o, go) => handler(o)); }

    static void BattleButton(SceneTable t, string key, System.Action<Component, GameObject> handler)
    {
        if (!t.parts.ContainsKey(key)) Parts(t, key, "Button");
        t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => handler(o, go));
    }
}
