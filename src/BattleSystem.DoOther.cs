/*
 * These methods start a side action (flee, heal, poison removal or rage) for the player side or
 * the enemy side, chosen by isActor. Each one sets that side's action type (1 heal, 2 poison
 * removal, 3 rage, 4 flee), shows icon battleUseImage[type - 1], empties the progress bar, sets a
 * max time and resets the elapsed time to 0. Heal, poison removal and rage also spend one use from
 * a per-fighter counter and store a power value. DoOtherCanUse tells whether a side is idle enough
 * to start one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class BattleSystem
{
    //逃跑
    public void ActorDoRun(bool isActor)
    {
        if (isActor)
        {
            actorDoOtherTyp = 4;
            actorOtherDoImage.sprite = GetSprites.instance.battleUseImage[actorDoOtherTyp - 1];
            actorOtherDoBar.fillAmount = 0;
            // Flee time is 600 minus move speed, floored at 200. For example, speed 250 gives 350,
            // and speed 450 or more gives 200.
            actorDoOtherMaxTime = Mathf.Max(600 - BattleVaule.instance.GetMoveSpeed(isActor, ActorId(isActor, false), true), 200);
            actorDoOtherTime = 0;
        }
        else
        {
            enemyDoOtherTyp = 4;
            enemyOtherDoImage.sprite = GetSprites.instance.battleUseImage[enemyDoOtherTyp - 1];
            enemyOtherDoBar.fillAmount = 0;
            enemyDoOtherMaxTime = Mathf.Max(600 - BattleVaule.instance.GetMoveSpeed(isActor, ActorId(isActor, false), true), 200);
            enemyDoOtherTime = 0;
        }
    }
    //疗伤
    public void ActorDoHeal(bool isActor)
    {
        // actorId is the acting fighter and actorId2 is the opposing fighter. Both fighters'
        // equipped techniques adjust the heal power.
        int actorId = ActorId(isActor, false);
        int actorId2 = ActorId(!isActor, false);
        if (isActor)
        {
            actorDoOtherTyp = 1;
            actorDoHealSize[actorId] -= 1;
            actorOtherDoImage.sprite = GetSprites.instance.battleUseImage[actorDoOtherTyp - 1];
            actorOtherDoBar.fillAmount = 0;
            // The base heal power comes from the actor's field 23.
            actorDoOtherPower = int.Parse(DateFile.instance.GetActorDate(actorId, 23));
            // num is a percent multiplier that starts at 100. Each equipped technique of the
            // healer whose type is 0 or more and not 2 adds column 141 of its power row. Each such
            // technique of the opponent subtracts column 142.
            int num = 100;
            // Only the list under key 0 is read, and the equipped-technique dictionary is copied
            // before it is read.
            Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId));
            for (int i = 0; i < dictionary[0].Length; i++)
            {
                int num2 = dictionary[0][i];
                if (num2 > 0)
                {
                    int gongFaFTyp = DateFile.instance.GetGongFaFTyp(actorId, num2);
                    if (gongFaFTyp >= 0 && gongFaFTyp != 2)
                    {
                        num += int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num2][103 + gongFaFTyp])][141]);
                    }
                }
            }
            Dictionary<int, int[]> dictionary2 = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId2));
            for (int j = 0; j < dictionary2[0].Length; j++)
            {
                int num3 = dictionary2[0][j];
                if (num3 > 0)
                {
                    int gongFaFTyp2 = DateFile.instance.GetGongFaFTyp(actorId2, num3);
                    if (gongFaFTyp2 >= 0 && gongFaFTyp2 != 2)
                    {
                        num -= int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num3][103 + gongFaFTyp2])][142]);
                    }
                }
            }
            // The multiplier scales the base power, e.g. base 400 at num 120 gives 480.
            actorDoOtherPower = actorDoOtherPower * num / 100;
            // Time is 15 × max(600 − power/2, 100) / 100. Power 480 gives 15 × 360 / 100 = 54.
            // Power 0 gives 90. Power 1000 or more reaches the floor of 15.
            actorDoOtherMaxTime = 15 * Mathf.Max(600 - actorDoOtherPower / 2, 100) / 100;
            actorDoOtherTime = 0;
        }
        else
        {
            // Here actorId belongs to the enemy side, because it was resolved from the same
            // isActor, so the roles match the branch above.
            enemyDoOtherTyp = 1;
            enemyDoHealSize[actorId] -= 1;
            enemyOtherDoImage.sprite = GetSprites.instance.battleUseImage[enemyDoOtherTyp - 1];
            enemyOtherDoBar.fillAmount = 0;
            enemyDoOtherPower = int.Parse(DateFile.instance.GetActorDate(actorId, 23));
            int num4 = 100;
            Dictionary<int, int[]> dictionary3 = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId));
            for (int k = 0; k < dictionary3[0].Length; k++)
            {
                int num5 = dictionary3[0][k];
                if (num5 > 0)
                {
                    int gongFaFTyp3 = DateFile.instance.GetGongFaFTyp(actorId, num5);
                    if (gongFaFTyp3 >= 0 && gongFaFTyp3 != 2)
                    {
                        num4 += int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num5][103 + gongFaFTyp3])][141]);
                    }
                }
            }
            Dictionary<int, int[]> dictionary4 = new Dictionary<int, int[]>(DateFile.instance.GetActorEquipGongFa(actorId2));
            for (int l = 0; l < dictionary4[0].Length; l++)
            {
                int num6 = dictionary4[0][l];
                if (num6 > 0)
                {
                    int gongFaFTyp4 = DateFile.instance.GetGongFaFTyp(actorId2, num6);
                    if (gongFaFTyp4 >= 0 && gongFaFTyp4 != 2)
                    {
                        num4 -= int.Parse(DateFile.instance.gongFaFPowerDate[int.Parse(DateFile.instance.gongFaDate[num6][103 + gongFaFTyp4])][142]);
                    }
                }
            }
            enemyDoOtherPower = enemyDoOtherPower * num4 / 100;
            enemyDoOtherMaxTime = 15 * Mathf.Max(600 - enemyDoOtherPower / 2, 100) / 100;
            enemyDoOtherTime = 0;
        }
    }
    /// <summary>
    /// Starts poison removal for one side and spends one of that fighter's removal uses. Power
    /// comes from actor field 1110, and the time uses the heal formula with no technique modifier.
    /// </summary>
    public void ActorDoRemovePoison(bool isActor)
    {
        int actorId = ActorId(isActor, false);
        if (isActor)
        {
            actorDoOtherTyp = 2;
            actorDoRemovePoisonSize[actorId] -= 1;
            actorOtherDoImage.sprite = GetSprites.instance.battleUseImage[actorDoOtherTyp - 1];
            actorOtherDoBar.fillAmount = 0;
            actorDoOtherPower = int.Parse(DateFile.instance.GetActorDate(actorId, 1110));
            actorDoOtherMaxTime = 15 * Mathf.Max(600 - actorDoOtherPower / 2, 100) / 100;
            actorDoOtherTime = 0;
        }
        else
        {
            enemyDoOtherTyp = 2;
            enemyDoRemovePoisonSize[actorId] -= 1;
            enemyOtherDoImage.sprite = GetSprites.instance.battleUseImage[enemyDoOtherTyp - 1];
            enemyOtherDoBar.fillAmount = 0;
            enemyDoOtherPower = int.Parse(DateFile.instance.GetActorDate(actorId, 1110));
            enemyDoOtherMaxTime = 15 * Mathf.Max(600 - enemyDoOtherPower / 2, 100) / 100;
            enemyDoOtherTime = 0;
        }
    }
    /// <summary>
    /// Starts rage for one side and spends one of that fighter's rage uses. The max time is a fixed
    /// 15, and only the power varies.
    /// </summary>
    public void ActorDoRage(bool isActor)
    {
        int actorId = ActorId(isActor, false);
        if (isActor)
        {
            actorDoOtherTyp = 3;
            actorDoRageSize[actorId] -= 1;
            actorOtherDoImage.sprite = GetSprites.instance.battleUseImage[actorDoOtherTyp - 1];
            actorOtherDoBar.fillAmount = 0;
            // num is kept in 1..3 and falls as magic plus strength rises. A sum of 12000 gives 3,
            // 18000 gives 2, and 36000 or more gives 1.
            int num = Mathf.Clamp(Mathf.CeilToInt(36000 / (actorMagic + actorStrength)), 1, 3);
            // Power is 100 − 35 × (num − RandChangeSp result), capped at 100. With num 2 and a
            // result of 1 it is 65; a result equal to num gives 100.
            actorDoOtherPower = Mathf.Min(100 - 35 * (num - RandChangeSp(isActor, num)), 100);
            actorDoOtherMaxTime = 15;
            actorDoOtherTime = 0;
        }
        else
        {
            enemyDoOtherTyp = 3;
            enemyDoRageSize[actorId] -= 1;
            enemyOtherDoImage.sprite = GetSprites.instance.battleUseImage[enemyDoOtherTyp - 1];
            enemyOtherDoBar.fillAmount = 0;
            int num2 = Mathf.Clamp(Mathf.CeilToInt(36000 / (enemyMagic + enemyStrength)), 1, 3);
            enemyDoOtherPower = Mathf.Min(100 - 35 * (num2 - RandChangeSp(isActor, num2)), 100);
            enemyDoOtherMaxTime = 15;
            enemyDoOtherTime = 0;
        }
    }
    //判断能否执行其他动作
    private bool DoOtherCanUse(bool isActor)
    {
        if (isActor)
        {
            // A side may start another action only when no technique is pending or in use and no
            // other action is queued or running, meaning all four fields are 0.
            return actorNeedUseGongFa == 0 && actorUseGongFaId == 0 && actorDoOtherTyp == 0 && actorDoingOtherTyp == 0;
        }
        else
        {
            return enemyNeedUseGongFa == 0 && enemyUseGongFaId == 0 && enemyDoOtherTyp == 0 && enemyDoingOtherTyp == 0;
        }
    }

}
