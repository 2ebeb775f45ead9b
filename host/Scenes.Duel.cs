/*
 * Registers in the SceneTable how the skill duel, the cricket-catching window and the cricket
 * fight are built and hooked up. Every entry is keyed by "Class.field" and covers array lengths,
 * parents, component parts, prefab parts and wiring delegates. A wiring delegate receives the
 * owning component and the built GameObject, and attaches persistent listeners that call back into
 * SkillBattleSystem, GetQuquWindow or QuquBattleSystem. DuelPart adds to a key's parts, while each
 * wiring assignment replaces the key's earlier delegate. Array elements are named "field,i", and
 * DuelIndex recovers i from that name.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, the skill duel, catching crickets and the cricket fight.</summary>
public static partial class Scenes
{
    static partial void DuelScene(SceneTable t)
    {
        // Skill duel: 16 fields (the icon's name carries its field id, read back from its masks' parent),
        // 9 skills of the chosen field, 10 points a side, 5 battlers a side.
        Lengths(t, "SkillBattleSystem", 16, "skillTypIcons", "skillMaskIcons", "skillShowMaskIcons", "skillTypName");
        Lengths(t, "SkillBattleSystem", 10, "actorSkillP", "enemySkillP");
        Lengths(t, "SkillBattleSystem", 9, "skillName", "skillFLevel", "actorChooseSkill");
        Lengths(t, "SkillBattleSystem", 5, "enemyTeamBattler", "actorTeamBattler", "actorPlanHolder", "enemyPlanHolder", "actorActorFace", "enemyActorFace");
        Lengths(t, "SkillBattleSystem", 4, "actorChooseQuestion", "enemyChooseQuestion");
        Lengths(t, "SkillBattleSystem", 2, "actorVp", "actorPlan");
        // This call comes before the Under lines. t.parents is written by indexer, so the window
        // is only a default that a later entry for the same key replaces.
        DuelAllUnder(t, typeof(SkillBattleSystem), "skillBattleWindow");
        Under(t, "SkillBattleSystem", "skillChooseBack", "skillTypIcons");
        Under(t, "SkillBattleSystem", "skillTypIcons", "skillMaskIcons", "skillShowMaskIcons", "skillTypName");
        Under(t, "SkillBattleSystem", "skill9Back", "actorChooseSkill");
        Under(t, "SkillBattleSystem", "actorChooseSkill", "skillName", "skillFLevel");
        Under(t, "SkillBattleSystem", "actorTeamBattler", "actorActorFace", "actorPlanHolder");
        Under(t, "SkillBattleSystem", "enemyTeamBattler", "enemyActorFace", "enemyPlanHolder");
        Under(t, "SkillBattleSystem", "questionWindow", "questionPowerSlider", "questionPowerText", "questionNameText", "questionPowerUpButton", "questionPowerDownButton",
            "actorChooseQuestion", "enemyChooseQuestion", "morePowerIcon");
        Under(t, "SkillBattleSystem", "battleEndWindow", "closeBattleButton", "battleEndTypImage", "battleEndBodyName", "battleEndBodyText");
        // Each battler row gets a name text at the given child path; the actor and enemy rows
        // differ only in that path.
        Parts(t, "SkillBattleSystem.actorTeamBattler", "StartBattleActorNameText/Text");
        Parts(t, "SkillBattleSystem.enemyTeamBattler", "StartBattleEnemyNameText/Text");
        // The owning component is cast to SkillBattleSystem only when the click happens, so the
        // lambda holds no reference of its own.
        DuelClick(t, "SkillBattleSystem.randChooseBack", o => ((SkillBattleSystem)o).RandChooseSkillTyp());
        DuelClick(t, "SkillBattleSystem.useCostBack", o => ((SkillBattleSystem)o).ShowSkill());
        // The index is taken from the element's name when the scene is wired. For example,
        // skillTypIcons,7 always calls ShowChooseSkillTyp(7).
        DuelClickAt(t, "SkillBattleSystem.skillTypIcons", (o, i) => ((SkillBattleSystem)o).ShowChooseSkillTyp(i));
        DuelClickAt(t, "SkillBattleSystem.actorChooseSkill", (o, i) => ((SkillBattleSystem)o).ActorQuestion(i));
        // The player's four moves: ask, counter, answer, concede (SetQuestionTyp opens them in that order).
        DuelClickAt(t, "SkillBattleSystem.actorChooseQuestion", (o, i) =>
        {
            SkillBattleSystem s = (SkillBattleSystem)o;
            // The indexes 0 to 2 pick ask, counter and answer. Index 3, and any other value, falls
            // to the default and concedes. Every branch passes true.
            switch (i)
            {
                case 0: s.UseQusetion(true); break;
                case 1: s.ReQusetion(true); break;
                case 2: s.AnQusetion(true); break;
                default: s.LoseQusetion(true); break;
            }
        });
        DuelClick(t, "SkillBattleSystem.closeBattleButton", o => ((SkillBattleSystem)o).CloseSkillBattleWindow());
        // Slider is listed among the key's parts first, because the wiring below reads it with
        // GetComponent and sets it up directly; without it, s would be null.
        DuelPart(t, "SkillBattleSystem.questionPowerSlider", "Slider");
        t.wiring["SkillBattleSystem.questionPowerSlider"] = (o, go) =>
        {
            Slider s = go.GetComponent<Slider>();
            // The slider runs in whole steps up to 1000. Its minimum is not set here, so it keeps
            // whatever the object already has.
            s.maxValue = 1000f;
            s.wholeNumbers = true;
            // The new value v is not passed on: SetQuestionPower is called with no arguments on
            // every change, including changes made from code.
            s.onValueChanged.AddPersistentListener(v => ((SkillBattleSystem)o).SetQuestionPower());
        };

        // Catching crickets: the cages carry their call and are clicked to catch.
        Lengths(t, "GetQuquWindow", 9, "placeImage");
        Lengths(t, "GetQuquWindow", 3, "startGetQuquImage", "endGetQuquImage");
        Under(t, "GetQuquWindow", "getQuquWindow", "getQuquTimeBar", "getQuquTimeText", "startTimeBack", "placeImage");
        Under(t, "GetQuquWindow", "startTimeBack", "startTimeText");
        Parts(t, "GetQuquWindow.placeImage", "QuquPlace");
        // For example, placeImage,4 calls GetQuquButton(4); the index is fixed when the scene is
        // wired.
        DuelClickAt(t, "GetQuquWindow.placeImage", (o, i) => ((GetQuquWindow)o).GetQuquButton(i));
        DuelClick(t, "GetQuquWindow.startTimeBack", o => ((GetQuquWindow)o).FastStart());
        // Each cage's call image, ququCallImage inside the QuquPlace part, is built with an Image
        // component.
        t.prefabs["QuquPlace.ququCallImage"] = new[] { "Image" };

        // Cricket fight: three rounds, each with its pair of crickets, values and buttons.
        Lengths(t, "QuquBattleSystem", 3, "setBattleSpeedToggle", "ququBattleBack", "battleStateText", "battleValue", "actorQuqu", "enemyQuqu", "hideQuquImage",
            "actorQuquHpText", "enemyQuquHpText", "actorQuquIcon", "enemyQuquIcon", "actorBattleQuquNameText", "actorBattleQuquPower1Text", "actorBattleQuquPower2Text",
            "actorBattleQuquPower3Text", "actorBattleQuquStrengthText", "actorBattleQuquMagicText", "enemyBattleQuquNameText", "enemyBattleQuquPower1Text",
            "enemyBattleQuquPower2Text", "enemyBattleQuquPower3Text", "enemyBattleQuquStrengthText", "enemyBattleQuquMagicText", "actorBattleQuquStrengthBar",
            "actorBattleQuquMagicBar", "enemyBattleQuquStrengthBar", "enemyBattleQuquMagicBar", "actorQuquName", "enemyQuquName", "nextButton", "nextButtonMask",
            "actorQuquDamageText", "enemyQuquDamageText", "actorQuquCall", "enemyQuquCall");
        Lengths(t, "QuquBattleSystem", 8, "uiText");
        // As in the duel, the window here is only the default parent; the Under lines below give
        // the nested fields their nearer parents.
        DuelAllUnder(t, typeof(QuquBattleSystem), "ququBattleWindow");
        Under(t, "QuquBattleSystem", "actorBack", "actorQuqu", "actorQuquCall", "actorFace", "actorNameText");
        Under(t, "QuquBattleSystem", "enemyBack", "enemyQuqu", "enemyQuquCall", "enemyFace", "enemyNameText");
        Under(t, "QuquBattleSystem", "actorQuqu", "actorQuquIcon", "actorQuquName", "actorQuquHpText");
        Under(t, "QuquBattleSystem", "enemyQuqu", "enemyQuquIcon", "enemyQuquName", "enemyQuquHpText", "hideQuquImage");
        Under(t, "QuquBattleSystem", "ququBattleBack", "battleStateText", "battleValue", "nextButton", "nextButtonMask", "actorQuquDamageText", "enemyQuquDamageText");
        Under(t, "QuquBattleSystem", "battleValue", "actorBattleQuquNameText", "actorBattleQuquPower1Text", "actorBattleQuquPower2Text", "actorBattleQuquPower3Text",
            "actorBattleQuquStrengthText", "actorBattleQuquMagicText", "enemyBattleQuquNameText", "enemyBattleQuquPower1Text", "enemyBattleQuquPower2Text",
            "enemyBattleQuquPower3Text", "enemyBattleQuquStrengthText", "enemyBattleQuquMagicText", "actorBattleQuquStrengthBar", "actorBattleQuquMagicBar",
            "enemyBattleQuquStrengthBar", "enemyBattleQuquMagicBar");
        Under(t, "QuquBattleSystem", "startBattleWindow", "startBattleButton", "loseBattleButton", "actorBodyImage", "actorBodyNameText", "enemyBodyImage", "enemyBodyNameText",
            "chooseBodyWindow");
        Under(t, "QuquBattleSystem", "chooseBodyWindow", "needResourceText", "useResourceButton", "resourceButtonImage", "chooseActorButton");
        Under(t, "QuquBattleSystem", "acotrWindow", "useActorButton", "actorHolder");
        Under(t, "QuquBattleSystem", "itemWindow", "useItemButton", "itemHolder");
        Under(t, "QuquBattleSystem", "battleEndWindow", "closeBattleButton", "battleEndTypImage", "battleEndBodyName", "battleEndBodyText");
        // Both fighters' slots reuse the QuquPlace part that the catching window's cages use, so
        // they carry the same call image.
        Parts(t, "QuquBattleSystem.actorQuqu", "QuquPlace");
        Parts(t, "QuquBattleSystem.enemyQuqu", "QuquPlace");
        Parts(t, "QuquBattleSystem.nextButtonMask", "Image");
        // The actor and item holders each get a ToggleGroup, so the list entries placed in them
        // can share one group.
        Parts(t, "QuquBattleSystem.actorHolder", "ToggleGroup");
        Parts(t, "QuquBattleSystem.itemHolder", "ToggleGroup");
        t.prefabs["QuquBattleSystem.actorIcon"] = new[] { "Toggle", "ListActorFaceHolder/FaceMask/MianActorFace/ActorFace", "ListActorNameText/Text",
            "ListActorFavorText/Text", "IsInTeamIcon/Image", "IsInBuildingIcon/Image", "SkillLevelText/Text", "PointerEnter" };
        // A family member "Actor,<id>" chosen in the list is the stake to confirm.
        t.wiring["QuquBattleSystem.actorIcon"] = (o, go) => go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((QuquBattleSystem)o).SetActorId(DuelIndex(go)); });
        DuelPart(t, "QuquBattleSystem.setBattleSpeedToggle", "Toggle");
        t.wiring["QuquBattleSystem.setBattleSpeedToggle"] = (o, go) =>
        {
            // The speed is computed once at wiring: toggles 0, 1 and 2 give speeds 1, 2 and 3, and
            // each lambda keeps its own copy.
            int speed = DuelIndex(go) + 1;
            go.GetComponent<Toggle>().onValueChanged.AddPersistentListener(on => { if (on) ((QuquBattleSystem)o).SetQuquBattleSpeed(speed); });
        };
        // The icon is renamed after the cricket it holds, so its slot is taken when the scene is built.
        DuelClickAt(t, "QuquBattleSystem.actorQuquIcon", (o, i) => ((QuquBattleSystem)o).ChooseActorQuqu(i));
        DuelClick(t, "QuquBattleSystem.actorBodyImage", o => ((QuquBattleSystem)o).ShowChooseBodyTyp());
        // The crickets and the stakes: pointing at one shows what it is (WindowManage).
        foreach (string f in new[] { "actorQuquIcon", "enemyQuquIcon", "actorBodyImage", "enemyBodyImage" }) DuelPart(t, "QuquBattleSystem." + f, "PointerEnter");
        DuelClick(t, "QuquBattleSystem.useResourceButton", o => ((QuquBattleSystem)o).SetUseResourceButton());
        // The stake window's item button lists the bag's items that can be staked against the rival's stake.
        Parts(t, "QuquBattleSystem.chooseBodyWindow", "UseItemButton/Button");
        // Transform.Find looks only at direct children by that name. If UseItemButton were missing
        // it would return null, and the GetComponent call would throw.
        t.wiring["QuquBattleSystem.chooseBodyWindow"] = (o, go) => go.transform.Find("UseItemButton").GetComponent<Button>().onClick.AddPersistentListener(((QuquBattleSystem)o).SetUseItemButton);
        DuelClick(t, "QuquBattleSystem.chooseActorButton", o => ((QuquBattleSystem)o).SetUseActorButton());
        DuelClick(t, "QuquBattleSystem.useActorButton", o => ((QuquBattleSystem)o).SetActorBody());
        DuelClick(t, "QuquBattleSystem.useItemButton", o => ((QuquBattleSystem)o).SetItem());
        // The start button begins the fight, the lose button quits it through
        // CloseQuquBattleWindowButton, and nextButton steps to the next part of the fight.
        DuelClick(t, "QuquBattleSystem.startBattleButton", o => ((QuquBattleSystem)o).StartBattleButton());
        DuelClick(t, "QuquBattleSystem.loseBattleButton", o => ((QuquBattleSystem)o).CloseQuquBattleWindowButton());
        DuelClick(t, "QuquBattleSystem.nextButton", o => ((QuquBattleSystem)o).BattleNextPart());
        DuelClick(t, "QuquBattleSystem.closeBattleButton", o => ((QuquBattleSystem)o).CloseQuquBattleWindow());
    }

    /// <summary>Every scene object of the class stands in its window (so hiding the window hides them).</summary>
    static void DuelAllUnder(SceneTable t, Type type, string window)
    {
        // Only public instance fields are considered. A field counts when it is a
        // UnityEngine.Object, or an array of one, so lists, strings and values are skipped. The
        // window field itself is excluded so it does not become its own parent. For example,
        // QuquBattleSystem.actorQuqu maps to ququBattleWindow.
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.Name != window && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType))
                t.parents[type.Name + "." + f.Name] = window;
    }

    /// <summary>A button on the object whose click runs the handler.</summary>
    static void DuelClick(SceneTable t, string key, Action<Component> handler)
    {
        // The Button part must be listed so that the wiring's GetComponent<Button> finds one on
        // the built object.
        DuelPart(t, key, "Button");
        // This assignment replaces any earlier wiring for the key. The handler receives o, the
        // owning component, each time the button is clicked.
        t.wiring[key] = (o, go) => go.GetComponent<Button>().onClick.AddPersistentListener(() => handler(o));
    }

    /// <summary>A button on each element of an array ("field,i") whose click runs the handler with i.</summary>
    static void DuelClickAt(SceneTable t, string key, Action<Component, int> handler)
    {
        DuelPart(t, key, "Button");
        t.wiring[key] = (o, go) =>
        {
            // The index is parsed once, before the listener is added, so renaming the object later
            // (as actorQuquIcon is) does not change it. A name without a comma throws
            // IndexOutOfRangeException, and a non-number after it throws FormatException.
            int i = DuelIndex(go);
            go.GetComponent<Button>().onClick.AddPersistentListener(() => handler(o, i));
        };
    }

    static void DuelPart(SceneTable t, string key, string part)
    {
        // If the key already has parts, a new array with the part appended replaces the old one;
        // otherwise the key gets a one-element array. Duplicates are not filtered, so adding the
        // same part twice lists it twice.
        t.parts[key] = t.parts.TryGetValue(key, out string[] had) ? System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(had, part)) : new[] { part };
    }

    /// <summary>The index or id after the comma of an element's or clone's name ("placeImage,3", "Actor,12").</summary>
    static int DuelIndex(GameObject go) { return int.Parse(go.name.Split(',')[1]); }
}
