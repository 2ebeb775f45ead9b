/*
 * Runs a turn-based skill contest between the main actor and a main enemy, from opening the window
 * to applying its results. ShowSkillBattleWindow builds both teams through UpdateSkillBattle,
 * UpdateBattler and UpdateBattlePlan, which also decide who moves first. It then either fixes the
 * contested skill type at once or lets the player and a delayed enemy coroutine strike types out
 * of a shared pool until one is left, and StartSkillBattle then rolls values for that type's nine
 * skills. Turns pass through UseQusetion, ReQusetion, AnQusetion and LoseQusetion, with enemy
 * replies run as delayed coroutines; they share questionPower, nowSkillIndex, the four 0–100
 * gauges and the two ten-point pools. SetBattlerHp ends the contest at zero points, and
 * BattleEndWindow with SkillBattleWin grant results before CloseSkillBattleWindow fires the team's
 * follow-up event. Start must run first, because it builds the paused tweens that opening and
 * closing replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Singleton UI controller; every handler here reads and writes the shared fields below rather than
/// passing state along, so the order in which public handlers are called from buttons matters.
/// </summary>
public class SkillBattleSystem : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other systems and UI buttons reach the contest through this static.
    /// </summary>
    public static SkillBattleSystem instance;
    public GameObject skillBattleWindow;
    public RectTransform startActor;
    public RectTransform startEnemy;
    public RectTransform startTitle;
    public Text actorFirstLevel;
    public Text enemyFirstLevel;
    public Image actorFirst;
    public Image enemyFirst;
    public GameObject actorBattleTyp;
    public GameObject enemyBattleTyp;
    public Text actorBattleTypText;
    public Text enemyBattleTypText;
    public Image chooseSkillImage;
    public Text actorPlanSize;
    public Text enemyPlanSize;
    public Button randChooseBack;
    public Button useCostBack;
    public Text useCostText;
    public GameObject[] enemyTeamBattler;
    public GameObject[] actorTeamBattler;
    public Transform[] actorPlanHolder;
    public Transform[] enemyPlanHolder;
    public ActorFace[] actorActorFace;
    public ActorFace[] enemyActorFace;
    public RectTransform skill9Back;
    public GameObject skillChooseBack;
    public GameObject allChooseMask;
    public GameObject[] skillTypIcons;
    public GameObject[] skillMaskIcons;
    public GameObject[] skillShowMaskIcons;
    public Text[] skillTypName;
    public Text battleStateText;
    public GameObject[] actorVp;
    public GameObject[] actorPlan;
    public Image actorVp1Bar;
    public Image actorVp2Bar;
    public Image enemyVp1Bar;
    public Image enemyVp2Bar;
    public Image[] actorSkillP;
    public Image[] enemySkillP;
    public Text[] skillName;
    public Text[] skillFLevel;
    public GameObject morePowerIcon;
    public GameObject questionWindow;
    public Slider questionPowerSlider;
    public Text questionPowerText;
    public Text questionNameText;
    public Button questionPowerUpButton;
    public Button questionPowerDownButton;
    public Button[] actorChooseSkill;
    public Button[] actorChooseQuestion;
    public Button[] enemyChooseQuestion;
    /// <summary>
    /// Per-skill values rolled in StartSkillBattle for the nine skills of the chosen type; index i
    /// matches column i + 1 of that type's baseSkillDate row.
    /// </summary>
    private int[] actorSkillBattleValue;
    /// <summary>
    /// Enemy counterpart of actorSkillBattleValue, with the same nine indexes; the enemy coroutines
    /// compare these against questionPower.
    /// </summary>
    private int[] enemySkillBattleValue;
    /// <summary>
    /// Skill indexes already used as a question this contest; ChooseQuestion disables their
    /// buttons, and EnemySetQusetion and ActorSetQuestion skip them.
    /// </summary>
    private List<int> useedSkillIndex;
    public GameObject battleEndWindow;
    public GameObject closeBattleButton;
    public Image battleEndTypImage;
    public Text battleEndBodyName;
    public Text battleEndBodyText;
    private const int tipsW = 300;
    /// <summary>
    /// The contested skill type, set at the start of StartSkillBattle and passed into follow-up
    /// events when the window closes.
    /// </summary>
    public int battleSkillTyp = 0;
    /// <summary>
    /// 0 means the player asks first, 1 the enemy, 2 a tie that StartSkillBattle settles with a
    /// coin flip; UpdateBattlePlan sets it by comparing firstLevel with enemyplanLevel.
    /// </summary>
    public int actorFirstTyp = 0;
    /// <summary>
    /// Set while ShowSkillBattleWindow waits 0.25 s before SkillBattleWindowOpend, so a second call
    /// in that window does nothing; it is cleared once the window opens.
    /// </summary>
    private bool skillBattleIsShow = false;
    /// <summary>
    /// Enemy star tally from UpdateSkillBattle, compared with firstLevel to decide who goes first.
    /// </summary>
    private int enemyplanLevel = 0;
    /// <summary>
    /// Cost of the next reveal bought through ShowSkill; UpdateSkillBattle resets it to 1 and each
    /// purchase raises it by one.
    /// </summary>
    private int needUseFirst = 0;
    /// <summary>
    /// Running total spent on reveals, subtracted from the player's tally in UpdateBattlePlan; two
    /// purchases cost 1 and then 2, leaving 3 here.
    /// </summary>
    private int actorUseFirst = 0;
    /// <summary>
    /// Player's star tally minus what has been spent; it can be spent on reveals and decides the
    /// first move.
    /// </summary>
    private int firstLevel = 0;
    private int enemyTeamId = 0;
    /// <summary>
    /// Main enemy ids supplied by the caller; null makes UpdateSkillBattle draw them from the team
    /// data instead.
    /// </summary>
    private List<int> mianEnemyIds = new List<int>();
    /// <summary>
    /// Supporting enemy ids supplied by the caller; null makes UpdateSkillBattle read them from the
    /// team data, and each one is kept only with the team's percent chance.
    /// </summary>
    private List<int> otherEnemyIds = new List<int>();
    /// <summary>
    /// Up to three of the player's top skill types whose value is at least 100; EnemyChoose may
    /// leave one of these out of the types it considers striking.
    /// </summary>
    private List<int> actorSkillValue = new List<int>();
    /// <summary>
    /// Pool of skill types still in contention; when one remains it becomes the contested type, and
    /// GetActorExp reads index 0 after the contest.
    /// </summary>
    public List<int> skillTypsId = new List<int>();
    /// <summary>
    /// Skill types whose names are revealed; UpdateSkillTypIcon shows a type's name only when it is
    /// in both this list and the pool.
    /// </summary>
    public List<int> showSkillTypsId = new List<int>();
    /// <summary>
    /// Power of the current question, kept in 0..1000 by QuestionPowerChange.
    /// </summary>
    private int questionPower = 0;
    /// <summary>
    /// Points left for the player; StartSkillBattle sets ten, and SetBattlerHp subtracts and ends
    /// the contest at zero or below.
    /// </summary>
    private int actorSkillHp = 0;
    /// <summary>
    /// Points left for the enemy, with the same handling as actorSkillHp.
    /// </summary>
    private int enemySkillHp = 0;
    /// <summary>
    /// Mode for ShowChooseSkillTyp: 0 strikes the clicked type out of the pool, 1 only reveals it.
    /// </summary>
    private int chooseTyp = 0;
    /// <summary>
    /// Index (0..8) of the skill currently being asked about; the power checks and the message text
    /// read it.
    /// </summary>
    private int nowSkillIndex = 0;
    /// <summary>
    /// First and second gauges for each side, each clamped to 0..100 by UpdateVp; the enemy
    /// coroutines use them directly as percent chances.
    /// </summary>
    private int actorVp1 = 0;
    private int actorVp2 = 0;
    private int enemyVp1 = 0;
    private int enemyVp2 = 0;
    private int mianEnemyId = 0;
    /// <summary>
    /// Set by SetBattlerHp when a side runs out of points; the public turn handlers check it and do
    /// nothing once it is set.
    /// </summary>
    private bool battleEnd = false;
    /// <summary>
    /// 0 when the player won, 1 when the player lost; SkillBattleWindowClosed reads team data
    /// column 101 + this value.
    /// </summary>
    private int skillBattleEndTyp = 0;
    /// <summary>
    /// Guards ShowChooseSkillTyp against running again while it is still running.
    /// </summary>
    private bool chooseSkillTyping = false;

    /// <summary>
    /// Builds the player banner's slide-in as a paused, non-auto-killed tween, so DOPlayForward on
    /// open and DOPlayBackwards on close can replay the same tween every contest; SetUpdate(true)
    /// lets it run on unscaled time.
    /// </summary>
    private void SetStartActor()
    {
        Tweener tweener = this.startActor.DOLocalMoveX(-630f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack);
        tweener.SetAutoKill(false);
        tweener.Pause<Tweener>();
    }

    /// <summary>
    /// Same paused, reusable set-up for the enemy banner, which slides to the mirrored x of 630.
    /// </summary>
    private void SetStartEnemy()
    {
        Tweener tweener = this.startEnemy.DOLocalMoveX(630f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack);
        tweener.SetAutoKill(false);
        tweener.Pause<Tweener>();
    }

    /// <summary>
    /// Same paused, reusable set-up for the title, which moves vertically instead.
    /// </summary>
    private void SetStartTitle()
    {
        Tweener tweener = this.startTitle.DOLocalMoveY(350f, 0.2f, false).SetUpdate(true).SetEase(Ease.OutBack);
        tweener.SetAutoKill(false);
        tweener.Pause<Tweener>();
    }

    /// <summary>
    /// Paused tween for the nine-skill panel; StartSkillBattle plays it forward when the
    /// questioning begins, and CloseSkillBattleWindow plays it back.
    /// </summary>
    private void SetChooseSkill()
    {
        Tweener tweener = this.skill9Back.DOLocalMoveY(-280f, 0.4f, false).SetUpdate(true).SetEase(Ease.OutBack);
        tweener.SetAutoKill(false);
        tweener.Pause<Tweener>();
    }

    /// <summary>
    /// Adds value to one of four gauges, clamps it to 0..100 and sets the bar fill to gauge/100;
    /// typ 1 picks the first gauge and any other typ the second. With anim the fill tweens over 1
    /// s. For example, actorVp1 at 40 with +30 becomes 70 and fill 0.7; -100 takes any gauge to 0.
    /// </summary>
    private void UpdateVp(bool anim, bool isActor, int typ, int value)
    {
        if (anim)
        {
            if (isActor)
            {
                if (typ == 1)
                {
                    // The clamp keeps every gauge a valid percent for the Random.Range(0, 100)
                    // rolls in the enemy coroutines.
                    this.actorVp1 = Mathf.Clamp(this.actorVp1 + value, 0, 100);
                    this.actorVp1Bar.DOFillAmount((float)this.actorVp1 / 100f, 1f);
                }
                else
                {
                    this.actorVp2 = Mathf.Clamp(this.actorVp2 + value, 0, 100);
                    this.actorVp2Bar.DOFillAmount((float)this.actorVp2 / 100f, 1f);
                }
            }
            else if (typ == 1)
            {
                this.enemyVp1 = Mathf.Clamp(this.enemyVp1 + value, 0, 100);
                this.enemyVp1Bar.DOFillAmount((float)this.enemyVp1 / 100f, 1f);
            }
            else
            {
                this.enemyVp2 = Mathf.Clamp(this.enemyVp2 + value, 0, 100);
                this.enemyVp2Bar.DOFillAmount((float)this.enemyVp2 / 100f, 1f);
            }
        }
        else if (isActor)
        {
            if (typ == 1)
            {
                this.actorVp1 = Mathf.Clamp(this.actorVp1 + value, 0, 100);
                this.actorVp1Bar.fillAmount = (float)this.actorVp1 / 100f;
            }
            else
            {
                this.actorVp2 = Mathf.Clamp(this.actorVp2 + value, 0, 100);
                this.actorVp2Bar.fillAmount = (float)this.actorVp2 / 100f;
            }
        }
        else if (typ == 1)
        {
            this.enemyVp1 = Mathf.Clamp(this.enemyVp1 + value, 0, 100);
            this.enemyVp1Bar.fillAmount = (float)this.enemyVp1 / 100f;
        }
        else
        {
            this.enemyVp2 = Mathf.Clamp(this.enemyVp2 + value, 0, 100);
            this.enemyVp2Bar.fillAmount = (float)this.enemyVp2 / 100f;
        }
    }

    /// <summary>
    /// Entry point for a contest against team teamId. baseSkillTyp of -1 lets the two sides
    /// eliminate types down to one; any other value fixes the contested type and starts after 3 s.
    /// </summary>
    public void ShowSkillBattleWindow(int teamId, List<int> mianEIds = null, List<int> otherEIds = null, int baseSkillTyp = -1)
    {
        // Ignored while a previous call is still waiting to open the window.
        bool flag = !this.skillBattleIsShow;
        if (flag)
        {
            // Clears earlier battle data before UpdateSkillBattle refills the battler lists.
            DateFile.instance.ResetBattleDate();
            this.skillBattleIsShow = true;
            this.battleEnd = false;
            DateFile.instance.battleStart = true;
            this.actorVp[0].SetActive(false);
            this.actorVp[1].SetActive(false);
            this.actorPlan[0].SetActive(true);
            this.actorPlan[1].SetActive(true);
            this.questionWindow.SetActive(false);
            this.skillChooseBack.SetActive(true);
            this.useCostBack.gameObject.SetActive(true);
            this.randChooseBack.gameObject.SetActive(true);
            this.actorFirst.gameObject.SetActive(true);
            this.enemyFirst.gameObject.SetActive(true);
            this.actorBattleTyp.SetActive(false);
            this.enemyBattleTyp.SetActive(false);
            this.enemyTeamId = teamId;
            this.mianEnemyIds = mianEIds;
            this.otherEnemyIds = otherEIds;
            this.showSkillTypsId = new List<int>();
            this.actorSkillValue = new List<int>();
            // Must run before the next lines: it fills enemyBattlerIdDate, whose entry 0 becomes
            // the main enemy, so it needs to have added at least one enemy.
            this.UpdateSkillBattle();
            int num = DateFile.instance.MianActorID();
            this.mianEnemyId = DateFile.instance.enemyBattlerIdDate[0];
            // A -100 change clamps every gauge to zero regardless of its old value, with no
            // animation.
            this.UpdateVp(false, true, 1, -100);
            this.UpdateVp(false, true, 2, -100);
            this.UpdateVp(false, false, 1, -100);
            this.UpdateVp(false, false, 2, -100);
            // Values of the sixteen skill types (fields 501..516) for the player and the main
            // enemy, keyed by type index 0..15.
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
            for (int i = 0; i < 16; i++)
            {
                dictionary.Add(i, DateFile.instance.GetActorValue(num, 501 + i, true));
                dictionary2.Add(i, DateFile.instance.GetActorValue(this.mianEnemyId, 501 + i, true));
            }
            // Both lists are sorted by value, highest first, and then copied into new dictionaries
            // that only ever receive additions, so enumerating their Keys below follows that
            // descending order.
            List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>(dictionary);
            list.Sort((KeyValuePair<int, int> s1, KeyValuePair<int, int> s2) => s2.Value.CompareTo(s1.Value));
            List<KeyValuePair<int, int>> list2 = new List<KeyValuePair<int, int>>(dictionary2);
            list2.Sort((KeyValuePair<int, int> s1, KeyValuePair<int, int> s2) => s2.Value.CompareTo(s1.Value));
            Dictionary<int, int> dictionary3 = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> keyValuePair in list)
            {
                dictionary3.Add(keyValuePair.Key, keyValuePair.Value);
            }
            Dictionary<int, int> dictionary4 = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> keyValuePair2 in list2)
            {
                dictionary4.Add(keyValuePair2.Key, keyValuePair2.Value);
            }
            this.skillTypsId = new List<int>();
            // Fixed type: the pool holds only that type, and all sixteen types are revealed.
            bool flag2 = baseSkillTyp != -1;
            if (flag2)
            {
                this.skillTypsId.Add(baseSkillTyp);
                for (int j = 0; j < 16; j++)
                {
                    this.showSkillTypsId.Add(j);
                }
                // The status text wraps the type name in the two halves of a '|'-split message;
                // the same pattern is used wherever a type or skill name is announced.
                string message = string.Format("{0}{1}{2}", DateFile.instance.massageDate[901][1].Split('|')[0], DateFile.instance.baseSkillDate[baseSkillTyp][0], DateFile.instance.massageDate[901][1].Split('|')[1]);
                this.battleStateText.text = DateFile.instance.SetColoer(20008, message, false);
                this.allChooseMask.SetActive(true);
                // Goes straight to the contest after 3 s, with the choice controls masked.
                base.StartCoroutine(this.StartSkillBattle(3f, baseSkillTyp));
            }
            else
            {
                // Elimination: the pool takes the player's five strongest types, then fills up to
                // ten from the enemy's ranking while skipping duplicates. For example, if the
                // player's top five are {3,7,1,0,12} and the enemy ranks 7,3,5,…, then 7 and 3 are
                // skipped and 5 is added. At most five enemy entries can be duplicates, so the
                // loop stays within the sixteen keys.
                List<int> list3 = new List<int>(dictionary3.Keys);
                List<int> list4 = new List<int>(dictionary4.Keys);
                for (int k = 0; k < 5; k++)
                {
                    int num2 = list3[k];
                    bool flag3 = !this.skillTypsId.Contains(num2);
                    if (flag3)
                    {
                        this.skillTypsId.Add(num2);
                    }
                }
                int num3 = 0;
                while (this.skillTypsId.Count < 10)
                {
                    int num4 = list4[num3];
                    bool flag4 = !this.skillTypsId.Contains(num4);
                    if (flag4)
                    {
                        this.skillTypsId.Add(num4);
                    }
                    num3++;
                }
                // Types outside the pool start revealed, while those in the pool start hidden.
                for (int l = 0; l < 16; l++)
                {
                    bool flag5 = !this.skillTypsId.Contains(l);
                    if (flag5)
                    {
                        this.showSkillTypsId.Add(l);
                    }
                }
                this.allChooseMask.SetActive(false);
                this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][0].Split('|')[0], false);
                // Among the player's top three types, any with a value of 100 or more is revealed
                // and recorded in actorSkillValue.
                for (int m = 0; m < 3; m++)
                {
                    int num5 = list3[m];
                    bool flag6 = dictionary3[num5] >= 100;
                    if (flag6)
                    {
                        this.actorSkillValue.Add(num5);
                        this.showSkillTypsId.Add(num5);
                    }
                }
            }
            // reset shuffles the icon order and hides both point rows before the labels are drawn.
            this.UpdateSkillTypIcon(true);
            this.UpdateBattlePlan();
            TipsWindow.instance.showTipsTime = -100;
            // Closes other story menus that could sit over the contest window.
            bool itemWindowIsShow = StorySystem.instance.itemWindowIsShow;
            if (itemWindowIsShow)
            {
                StorySystem.instance.CloseItemWindow();
            }
            bool toStoryIsShow = StorySystem.instance.toStoryIsShow;
            if (toStoryIsShow)
            {
                StorySystem.instance.ClossToStoryMenu();
            }
            UIMove.instance.CloseGUI();
            // The window actually opens 0.25 s later in SkillBattleWindowOpend, and
            // skillBattleIsShow stays set until then.
            base.Invoke("SkillBattleWindowOpend", 0.25f);
        }
    }

    /// <summary>
    /// Finishes opening: clears the reentry guard, shows the window with its mask, replays the
    /// three slide-in tweens, and hides the world map only when neither the home nor the story
    /// system is active.
    /// </summary>
    private void SkillBattleWindowOpend()
    {
        this.skillBattleIsShow = false;
        TipsWindow.instance.showTipsTime = -100;
        YesOrNoWindow.instance.ShwoWindowMask(this.skillBattleWindow.transform, true, 0.75f, 0.2f, false);
        this.chooseSkillImage.gameObject.SetActive(false);
        // The end window starts at scale 5 so that BattleEndWindow can zoom it down to 1.
        this.battleEndWindow.transform.localScale = new Vector3(5f, 5f, 1f);
        this.battleEndWindow.SetActive(false);
        this.skillBattleWindow.SetActive(true);
        this.startActor.DOPlayForward();
        this.startEnemy.DOPlayForward();
        this.startTitle.DOPlayForward();
        DateFile.instance.SystemAudioPlay(4, 2, 1f);
        bool flag = !HomeSystem.instance.homeSystem.activeSelf && !StorySystem.instance.storySystem.activeSelf;
        if (flag)
        {
            WorldMapSystem.instance.worldMapSystemHolder.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs once a side reaches zero points: typ 0 when the enemy ran out, 1 when the player did.
    /// It shows a closing tip on the matching side, then reveals the result window and starts
    /// SkillBattleWin.
    /// </summary>
    private IEnumerator BattleEndWindow(int typ)
    {
        yield return new WaitForSeconds(2f);
        bool flag3 = typ == 0;
        if (flag3)
        {
            // The tip x of -440 is used throughout for the player's side and 160 for the enemy's.
            TipsWindow.instance.SetTips(0, new string[]
            {
                this.ShowSkillMassage(4)
            }, 240, -440f, -10f, 300, 100);
        }
        else
        {
            TipsWindow.instance.SetTips(0, new string[]
            {
                this.ShowSkillMassage(4)
            }, 240, 160f, -10f, 300, 100);
        }
        yield return new WaitForSeconds(2f);
        TipsWindow.instance.showTipsTime = -100;
        // Cleared here and filled by SkillBattleWin once the window has appeared.
        this.battleEndBodyText.text = "";
        this.battleEndBodyName.text = DateFile.instance.massageDate[8004][1].Split('|')[0];
        this.battleEndTypImage.sprite = GetSprites.instance.battleEndTypImage[typ];
        this.battleEndWindow.SetActive(true);
        this.battleEndWindow.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f).SetEase(Ease.OutQuad);
        // Start faded every Graphic in the end window to alpha 0; this fades them back in as the
        // window zooms.
        Component[] comps2 = this.battleEndWindow.GetComponentsInChildren<Component>();
        foreach (Component comp2 in comps2)
        {
            bool flag4 = comp2 is Graphic;
            if (flag4)
            {
                ((Graphic)comp2).CrossFadeAlpha(1f, 0.25f, true);
            }
        }
        base.StartCoroutine(this.SkillBattleWin(0.25f, typ));
        yield break;
    }

    /// <summary>
    /// Applies the results and writes the summary. needResource is 10 minus the absolute value of
    /// the enemy's field 20, the resource reward is needResource × 20, and experience comes from
    /// GetActorExp. The player's goodness (0..4) and the enemy's goodness (3 or 4, when the enemy's
    /// field 8 is 1) add extra effects, each with a line from a '|'-split message.
    /// </summary>
    private IEnumerator SkillBattleWin(float waitTime, int typ)
    {
        yield return new WaitForSeconds(waitTime);
        this.skillBattleEndTyp = typ;
        int actorId = DateFile.instance.MianActorID();
        int mGoodness = DateFile.instance.GetActorGoodness(actorId);
        int eGoodness = DateFile.instance.GetActorGoodness(this.mianEnemyId);
        // For example, a field 20 value of -3 gives needResource 7 and a resource reward of 140.
        int needResource = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 20, false)));
        int num = needResource * 20;
        // GetActorExp is called on both outcomes and has its own side effects, raising
        // addSkillStudyValue and adding a score when the enemy's value is at least the player's.
        int num2 = this.GetActorExp(this.mianEnemyId);
        // Enemy effects such as favor, mood and fame only apply when this holds, both on a win and
        // on a loss.
        bool flag6 = int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 8, false)) == 1;
        if (typ == 0)
        {
            // Default win summary; cases 0 and 4 below rewrite it with their boosted amount.
            this.battleEndBodyText.text = string.Format("{0}×{1}\n{2}×{3}\n\n", new object[]
            {
                DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[7010][5], false),
                num,
                DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7010][0], false),
                num2
            });
            int num3 = mGoodness;
            switch (num3)
            {
                case 0:
                    {
                        // Goodness 0 raises experience to 150%, for example 200 to 300; the
                        // boosted value is both shown and granted below.
                        num2 = num2 * 150 / 100;
                        this.battleEndBodyText.text = string.Format("{0}×{1}\n{2}×{3}\n\n{4}", new object[]
                        {
                            DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[7010][5], false),
                            num,
                            DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7010][0], false),
                            num2,
                            DateFile.instance.massageDate[908][2].Split('|')[mGoodness]
                        });
                        break;
                    }
                case 1:
                    {
                        bool flag7 = flag6;
                        if (flag7)
                        {
                            // Only applies favor when the enemy's field 8 is 1; otherwise nothing
                            // is appended.
                            DateFile.instance.ChangeFavor(this.mianEnemyId, 600, false, false);
                            Text text = this.battleEndBodyText;
                            text.text += DateFile.instance.massageDate[908][2].Split('|')[mGoodness];
                        }
                        break;
                    }
                case 2:
                    {
                        DateFile.instance.SetActorFameList(actorId, 407, 1, 0);
                        Text text2 = this.battleEndBodyText;
                        text2.text += DateFile.instance.massageDate[908][2].Split('|')[mGoodness];
                        break;
                    }
                case 3:
                    {
                        DateFile.instance.SetActorMood(actorId, 3, 100, false);
                        Text text3 = this.battleEndBodyText;
                        text3.text += DateFile.instance.massageDate[908][2].Split('|')[mGoodness];
                        break;
                    }
                case 4:
                    {
                        // Goodness 4 raises the resource reward to 150%, for example 140 to 210.
                        num = num * 150 / 100;
                        this.battleEndBodyText.text = string.Format("{0}×{1}\n{2}×{3}\n\n{4}", new object[]
                        {
                            DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[7010][5], false),
                            num,
                            DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7010][0], false),
                            num2,
                            DateFile.instance.massageDate[908][2].Split('|')[mGoodness]
                        });
                        break;
                    }
            }
            // Enemy goodness 3 or 4 adds a line picked by index eGoodness - 3, that is 0 or 1;
            // other values add nothing.
            bool flag8 = flag6;
            if (flag8)
            {
                bool flag9 = eGoodness == 3;
                if (flag9)
                {
                    DateFile.instance.SetActorMood(this.mianEnemyId, -3, 100, false);
                    Text text4 = this.battleEndBodyText;
                    text4.text = string.Concat(new object[]
                    {
                        text4.text,
                        "\n",
                        DateFile.instance.massageDate[908][5].Split('|')[eGoodness - 3]
                    });
                }
                else
                {
                    bool flag10 = eGoodness == 4;
                    if (flag10)
                    {
                        // Lowers the enemy's field 12 by one, not below 0, writing it back as a
                        // string.
                        DateFile.instance.actorsDate[this.mianEnemyId][12] = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 12, false)) - 1, 0).ToString();
                        Text text5 = this.battleEndBodyText;
                        text5.text = string.Concat(new object[]
                        {
                            text5.text,
                            "\n",
                            DateFile.instance.massageDate[908][5].Split('|')[eGoodness - 3]
                        });
                    }
                }
            }
            // Experience is scaled by 100 plus storyBuffs[-4] minus storyDebuffs[-4] percent,
            // never below zero. For example, 300 with a buff of 20 and no debuff adds 360.
            DateFile.instance.gongFaExperienceP = DateFile.instance.gongFaExperienceP + num2 * Mathf.Max(100 + DateFile.instance.storyBuffs[-4] - DateFile.instance.storyDebuffs[-4], 0) / 100;
            UIDate.instance.ChangeResource(actorId, 6, num, false);
            // An enemy whose field 19 is 17 also raises the gang value by 10 + 2 × needResource²;
            // needResource 7 gives 108.
            bool flag11 = int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 19, false)) == 17;
            if (flag11)
            {
                DateFile.instance.SetGangValue(DateFile.instance.mianWorldId, DateFile.instance.mianPartId, 10 + needResource * needResource * 2);
                Text text6 = this.battleEndBodyText;
                text6.text = string.Concat(new object[]
                {
                    text6.text,
                    "\n",
                    DateFile.instance.massageDate[756][2]
                });
            }
            // Book progress strength is the enemy's value in the contested type as a percent of
            // the player's, with the divisor floored at 1. For example, 300 against 200 gives 150,
            // and a zero enemy value skips the block.
            int num4 = this.skillTypsId[0];
            int num5 = DateFile.instance.GetActorValue(this.mianEnemyId, num4 + 501, true) * 100 / Mathf.Max(DateFile.instance.GetActorValue(actorId, num4 + 501, true), 1);
            bool flag12 = num5 > 0;
            if (flag12)
            {
                bool flag13 = false;
                // Checks the player's three slots (fields 308..310) for an item whose field 31 is
                // positive and not 17.
                for (int i = 0; i < 3; i++)
                {
                    int num6 = int.Parse(DateFile.instance.GetActorDate(actorId, 308 + i, false));
                    int num7 = int.Parse(DateFile.instance.GetItemDate(num6, 31, true));
                    bool flag14 = num6 > 0 && num7 > 0 && num7 != 17;
                    if (flag14)
                    {
                        int num8 = int.Parse(DateFile.instance.GetItemDate(num6, 32, true));
                        // A book seen for the first time gets a ten-page progress array.
                        bool flag15 = !DateFile.instance.skillBookPages.ContainsKey(num8);
                        if (flag15)
                        {
                            DateFile.instance.skillBookPages.Add(num8, new int[10]);
                        }
                        // Only the first page that is neither 1 nor at -100 is advanced, and the
                        // break stops further pages in the same book, so each book advances at
                        // most one page per win.
                        for (int j = 0; j < DateFile.instance.skillBookPages[num8].Length; j++)
                        {
                            int num9 = DateFile.instance.skillBookPages[num8][j];
                            bool flag16 = num9 != 1 && num9 > -100;
                            if (flag16)
                            {
                                // A page marked 0 by GetBookPage gains a twentieth of the value,
                                // for example 100 becomes 5.
                                bool flag17 = DateFile.instance.GetBookPage(num6)[j] == 0;
                                int num10 = int.Parse(DateFile.instance.GetItemDate(num6, 8, true));
                                int skillBookAddValue = DateFile.instance.GetSkillBookAddValue(num6, num5);
                                int num11 = flag17 ? (skillBookAddValue / 20) : skillBookAddValue;
                                bool flag18 = num11 > 0;
                                if (flag18)
                                {
                                    // Progress counts down toward -100. Reaching it turns the page
                                    // into 1, which excludes it from later progress, adds the
                                    // skill if it is absent and adds scores weighted by the item's
                                    // field 8 × 100.
                                    DateFile.instance.skillBookPages[num8][j] = Mathf.Max(num9 - num11, -100);
                                    bool flag19 = DateFile.instance.skillBookPages[num8][j] <= -100;
                                    if (flag19)
                                    {
                                        DateFile.instance.skillBookPages[num8][j] = 1;
                                        bool flag20 = !DateFile.instance.actorSkills.ContainsKey(num8);
                                        if (flag20)
                                        {
                                            DateFile.instance.ChangeMianSkill(num8, 0, 0, true);
                                        }
                                        DateFile.instance.AddActorScore(203, num10 * 100);
                                        bool flag21 = DateFile.instance.GetSkillLevel(num8) >= 100 && DateFile.instance.GetSkillFLevel(num8) >= 10;
                                        if (flag21)
                                        {
                                            DateFile.instance.AddActorScore(204, num10 * 100);
                                        }
                                        bool flag22 = flag17;
                                        if (flag22)
                                        {
                                            DateFile.instance.AddActorScore(205, num10 * 100);
                                        }
                                    }
                                    // Any positive progress, even without finishing a page, adds
                                    // the extra summary line below.
                                    flag13 = true;
                                }
                                break;
                            }
                        }
                    }
                }
                bool flag23 = flag13;
                if (flag23)
                {
                    Text text7 = this.battleEndBodyText;
                    text7.text = string.Concat(new string[]
                    {
                        text7.text,
                        "\n",
                        DateFile.instance.massageDate[909][0]
                    });
                }
            }
        }
        else
        {
            // On a loss, resource and experience are shown as zero unless goodness 0 grants
            // partial experience.
            this.battleEndBodyText.text = string.Format("{0}×{1}\n{2}×{3}\n\n", new object[]
            {
                DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[7010][5], false),
                DateFile.instance.SetColoer(20002, "0", false),
                DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7010][0], false),
                DateFile.instance.SetColoer(20002, "0", false)
            });
            int num3 = mGoodness;
            switch (num3)
            {
                case 0:
                    {
                        // Goodness 0 still keeps 25% of the experience, for example 200 to 50,
                        // scaled by the same buff formula as a win.
                        num2 = num2 * 25 / 100;
                        this.battleEndBodyText.text = string.Format("{0}×{1}\n{2}×{3}\n\n{4}", new object[]
                        {
                            DateFile.instance.SetColoer(20007, DateFile.instance.massageDate[7010][5], false),
                            DateFile.instance.SetColoer(20002, "0", false),
                            DateFile.instance.SetColoer(20008, DateFile.instance.massageDate[7010][0], false),
                            num2,
                            DateFile.instance.massageDate[908][3].Split('|')[mGoodness]
                        });
                        DateFile.instance.gongFaExperienceP = DateFile.instance.gongFaExperienceP + num2 * Mathf.Max(100 + DateFile.instance.storyBuffs[-4] - DateFile.instance.storyDebuffs[-4], 0) / 100;
                        break;
                    }
                case 1:
                    {
                        bool flag24 = flag6;
                        if (flag24)
                        {
                            DateFile.instance.ChangeFavor(this.mianEnemyId, 300, false, false);
                            Text text8 = this.battleEndBodyText;
                            text8.text += DateFile.instance.massageDate[908][3].Split('|')[mGoodness];
                        }
                        break;
                    }
                case 2:
                    {
                        bool flag25 = flag6;
                        if (flag25)
                        {
                            // On a loss the fame entry goes to the enemy, where a win gives it to
                            // the player.
                            DateFile.instance.SetActorFameList(this.mianEnemyId, 407, 1, 0);
                            Text text9 = this.battleEndBodyText;
                            text9.text += DateFile.instance.massageDate[908][3].Split('|')[mGoodness];
                        }
                        break;
                    }
                case 3:
                    {
                        DateFile.instance.SetActorMood(actorId, -3, 100, false);
                        Text text10 = this.battleEndBodyText;
                        text10.text += DateFile.instance.massageDate[908][3].Split('|')[mGoodness];
                        break;
                    }
                case 4:
                    {
                        // Lowers the player's own field 12 by one, not below 0.
                        DateFile.instance.actorsDate[actorId][12] = Mathf.Max(int.Parse(DateFile.instance.GetActorDate(actorId, 12, false)) - 1, 0).ToString();
                        Text text11 = this.battleEndBodyText;
                        text11.text += DateFile.instance.massageDate[908][3].Split('|')[mGoodness];
                        break;
                    }
            }
            // Enemy effects on a loss mirror a win: a goodness-3 enemy's mood moves the other way,
            // and a goodness-4 enemy gains 30 of resource 6.
            bool flag26 = flag6;
            if (flag26)
            {
                bool flag27 = eGoodness == 3;
                if (flag27)
                {
                    DateFile.instance.SetActorMood(this.mianEnemyId, 3, 100, false);
                    Text text12 = this.battleEndBodyText;
                    text12.text = string.Concat(new object[]
                    {
                        text12.text,
                        "\n",
                        DateFile.instance.massageDate[908][4].Split('|')[eGoodness - 3]
                    });
                }
                else
                {
                    bool flag28 = eGoodness == 4;
                    if (flag28)
                    {
                        UIDate.instance.ChangeResource(this.mianEnemyId, 6, 30, false);
                        Text text13 = this.battleEndBodyText;
                        text13.text = string.Concat(new object[]
                        {
                            text13.text,
                            "\n",
                            DateFile.instance.massageDate[908][4].Split('|')[eGoodness - 3]
                        });
                    }
                }
            }
        }
        // The close button appears only after the summary text is complete.
        this.closeBattleButton.SetActive(true);
        yield break;
    }

    /// <summary>
    /// Closes the window: hides the question panel and mask, reverses all four tweens and then runs
    /// the aftermath at once rather than after the tweens finish.
    /// </summary>
    public void CloseSkillBattleWindow()
    {
        this.questionWindow.SetActive(false);
        YesOrNoWindow.instance.ShwoWindowMask(this.skillBattleWindow.transform, false, 0.75f, 0.2f, false);
        this.startActor.DOPlayBackwards();
        this.startEnemy.DOPlayBackwards();
        this.startTitle.DOPlayBackwards();
        this.skill9Back.DOPlayBackwards();
        this.SkillBattleWindowClosed();
    }

    /// <summary>
    /// Reads team data column 101 + skillBattleEndTyp, split on '&amp;'. Entry 0 is an event id,
    /// where 0 means nothing, -1 removes the enemy from the current place, and any other value
    /// starts an event. An optional entry 1 selects one of six extra behaviours.
    /// </summary>
    private void SkillBattleWindowClosed()
    {
        this.skillBattleWindow.SetActive(false);
        this.battleEndWindow.SetActive(false);
        UIMove.instance.ShowGUI();
        string[] textBody = DateFile.instance.enemyTeamDate[this.enemyTeamId][101 + this.skillBattleEndTyp].Split('&');
        int textId = int.Parse(textBody[0]);
        bool flag3 = textId != 0;
        if (flag3)
        {
            // The event target is the main enemy when its field 8 is 1; otherwise the id stored in
            // its field 997 is used.
            int enemyId = int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 8, false)) == 1 ? this.mianEnemyId : int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 997, false));
            int actorId2 = DateFile.instance.MianActorID();
            bool flag4 = textId == -1;
            if (flag4)
            {
                // Only actors whose field 8 is not 1 are moved out; those whose field 19 is 18 are
                // then placed again at random in the part.
                bool flag5 = int.Parse(DateFile.instance.GetActorDate(enemyId, 8, false)) != 1;
                if (flag5)
                {
                    DateFile.instance.MoveOutPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, enemyId);
                    bool flag6 = int.Parse(DateFile.instance.GetActorDate(enemyId, 19, false)) == 18;
                    if (flag6)
                    {
                        DateFile.instance.AllMapRandSetEnemy(DateFile.instance.mianPartId, enemyId, 0, false, false, false, -1);
                    }
                }
                WorldMapSystem.instance.UpdatePlaceActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
            }
            else
            {
                // Set before SetEvent so that other systems can tell the event follows a battle.
                DateFile.instance.battleEndEvent = true;
                bool flag7 = textBody.Length > 1;
                if (flag7)
                {
                    switch (int.Parse(textBody[1]))
                    {
                        case 1:
                            {
                                DateFile.instance.SetEvent(new int[]
                                {
                                    0,
                                    enemyId,
                                    textId,
                                    enemyId
                                }, true, true);
                                break;
                            }
                        case 2:
                            {
                                // If the player no longer holds the item robItemId, a fixed
                                // alternate event id replaces textId; either way the item id goes
                                // along as an extra argument.
                                DateFile.instance.SetEvent(new int[]
                                {
                                    0,
                                    enemyId,
                                    (!ActorMenu.instance.GetActorItems(actorId2, 0, true).ContainsKey(MassageWindow.instance.robItemId)) ? 9173 : textId,
                                    enemyId,
                                    MassageWindow.instance.robItemId
                                }, true, true);
                                break;
                            }
                        case 3:
                            {
                                // Opens a part value based on the enemy's field 19, adds a score
                                // and shows an icon, then starts the event with the contested type
                                // appended.
                                DateFile.instance.OpenActorPartValue(enemyId, int.Parse(DateFile.instance.GetActorDate(enemyId, 19, false)));
                                DateFile.instance.AddActorScore(8, 100);
                                MassageWindow.instance.actorGoodIcon.SetActive(true);
                                DateFile.instance.SetEvent(new int[]
                                {
                                    0,
                                    enemyId,
                                    textId,
                                    enemyId,
                                    this.battleSkillTyp
                                }, true, true);
                                break;
                            }
                        case 4:
                            {
                                DateFile.instance.SetEvent(new int[]
                                {
                                    0,
                                    enemyId,
                                    textId,
                                    enemyId,
                                    this.battleSkillTyp
                                }, true, true);
                                break;
                            }
                        case 5:
                            {
                                // Same removal as the -1 case, followed by the event.
                                bool flag13 = int.Parse(DateFile.instance.GetActorDate(enemyId, 8, false)) != 1;
                                if (flag13)
                                {
                                    DateFile.instance.MoveOutPlace(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId, enemyId);
                                    bool flag14 = int.Parse(DateFile.instance.GetActorDate(enemyId, 19, false)) == 18;
                                    if (flag14)
                                    {
                                        DateFile.instance.AllMapRandSetEnemy(DateFile.instance.mianPartId, enemyId, 0, false, false, false, -1);
                                    }
                                }
                                WorldMapSystem.instance.UpdatePlaceActor(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
                                DateFile.instance.SetEvent(new int[]
                                {
                                    0,
                                    enemyId,
                                    textId,
                                    enemyId
                                }, true, true);
                                break;
                            }
                        case 6:
                            {
                                DateFile.instance.SetActorGoodness(enemyId, 250);
                                DateFile.instance.SetEvent(new int[]
                                {
                                    0,
                                    enemyId,
                                    textId,
                                    enemyId
                                }, true, true);
                                break;
                            }
                    }
                }
                else
                {
                    // With no behaviour entry, the event starts with -1 as its actor.
                    DateFile.instance.SetEvent(new int[]
                    {
                        0,
                        -1,
                        textId
                    }, true, true);
                }
            }
        }
        // Battle data is reset only after any event has been queued from it.
        DateFile.instance.ResetBattleDate();
        DateFile.instance.UpdatePlaceBgm(DateFile.instance.mianPartId, DateFile.instance.mianPlaceId);
        WorldMapSystem.instance.UpdatePlaceActor(WorldMapSystem.instance.choosePartId, WorldMapSystem.instance.choosePlaceId);
    }

    /// <summary>
    /// Redraws the sixteen type icons. An icon is masked when its type is out of the pool and
    /// show-masked when the type is not revealed. Its label is the type's name when both apply, one
    /// placeholder message when the type is in the pool but hidden, and another when it is out of
    /// the pool.
    /// </summary>
    private void UpdateSkillTypIcon(bool reset)
    {
        bool flag = reset;
        if (flag)
        {
            for (int i = 0; i < 16; i++)
            {
                // Each icon takes a random sibling index in turn, which shuffles the display
                // order; the ids below come from parent names, so the shuffle does not change
                // which type an icon means.
                this.skillTypIcons[i].transform.SetSiblingIndex(UnityEngine.Random.Range(0, 16));
            }
            for (int j = 0; j < 10; j++)
            {
                // Hides all ten point icons for both sides until StartSkillBattle shows them.
                this.actorSkillP[j].gameObject.SetActive(false);
                this.enemySkillP[j].gameObject.SetActive(false);
            }
        }
        for (int k = 0; k < 16; k++)
        {
            // The type id is the second comma-separated part of the parent object's name, parsed
            // as an int.
            int num = int.Parse(this.skillMaskIcons[k].transform.parent.name.Split(',')[1]);
            bool flag2 = this.skillTypsId.Contains(num);
            bool mask = this.showSkillTypsId.Contains(num);
            this.skillMaskIcons[k].SetActive(!flag2);
            this.skillShowMaskIcons[k].SetActive(!mask);
            bool flag3 = flag2;
            if (flag3)
            {
                bool flag4 = mask;
                if (flag4)
                {
                    this.skillTypName[k].text = DateFile.instance.baseSkillDate[num][0];
                }
                else
                {
                    this.skillTypName[k].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5][4], false);
                }
            }
            else
            {
                this.skillTypName[k].text = DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[5][3], false);
            }
        }
    }

    /// <summary>
    /// Button hook that picks the mode used by the next ShowChooseSkillTyp call.
    /// </summary>
    public void SetChooseTyp(int typ)
    {
        this.chooseTyp = typ;
    }

    /// <summary>
    /// Player's click on type typId. In mode 0 the type leaves the pool and is revealed, and the
    /// contest then starts once one type is left, or else the enemy strikes next. In mode 1 the
    /// type is only revealed. From a pool of ten, the player's fifth strike leaves one.
    /// </summary>
    public void ShowChooseSkillTyp(int typId)
    {
        bool flag = !this.chooseSkillTyping;
        if (flag)
        {
            this.chooseSkillTyping = true;
            bool flag2 = this.chooseTyp == 0;
            if (flag2)
            {
                this.showSkillTypsId.Add(typId);
                // The struck type is announced in a tip on the player's side.
                this.skillTypsId.Remove(typId);
                string text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[831][2].Split('|')[0], DateFile.instance.baseSkillDate[typId][0], DateFile.instance.massageDate[831][2].Split('|')[1]);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    text
                }, 180, -440f, -10f, 180, 100);
                // Only a player strike ends the elimination here; the enemy's strike in
                // EnemyChoose always hands control back to the player.
                bool flag3 = this.skillTypsId.Count == 1;
                if (flag3)
                {
                    int num = this.skillTypsId[0];
                    string message = string.Format("{0}{1}{2}", DateFile.instance.massageDate[901][1].Split('|')[0], DateFile.instance.baseSkillDate[num][0], DateFile.instance.massageDate[901][1].Split('|')[1]);
                    this.battleStateText.text = DateFile.instance.SetColoer(20008, message, false);
                    base.StartCoroutine(this.StartSkillBattle(1f, num));
                }
                else
                {
                    this.EnemyChooseSkillTyp();
                }
            }
            else
            {
                bool flag4 = this.chooseTyp == 1;
                if (flag4)
                {
                    this.showSkillTypsId.Add(typId);
                }
            }
            this.UpdateSkillTypIcon(false);
            this.chooseSkillTyping = false;
        }
    }

    /// <summary>
    /// Skips elimination: from the pool it takes the type with the enemy's highest value, with ties
    /// replacing the current pick on a coin flip. For {5:120, 7:300, 9:300}, 7 is taken and 9
    /// replaces it half the time. The first random pick stands only if no value beats 0 and every
    /// tie flip fails.
    /// </summary>
    public void RandChooseSkillTyp()
    {
        this.allChooseMask.SetActive(true);
        int num = this.skillTypsId[UnityEngine.Random.Range(0, this.skillTypsId.Count)];
        List<int> list = new List<int>(this.skillTypsId);
        int num2 = 0;
        for (int i = 0; i < list.Count; i++)
        {
            int num3 = list[i];
            int actorValue = DateFile.instance.GetActorValue(this.mianEnemyId, 501 + num3, true);
            bool flag = actorValue > num2 || (actorValue == num2 && UnityEngine.Random.Range(0, 100) < 50);
            if (flag)
            {
                num2 = actorValue;
                num = num3;
            }
        }
        // Every type is revealed, and the pool shrinks to the chosen type before the contest
        // starts after 1 s.
        this.showSkillTypsId = new List<int>
        {
            0,
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
            9,
            10,
            11,
            12,
            13,
            14,
            15
        };
        this.skillTypsId = new List<int>
        {
            num
        };
        this.UpdateSkillTypIcon(false);
        string message = string.Format("{0}{1}{2}", DateFile.instance.massageDate[901][1].Split('|')[0], DateFile.instance.baseSkillDate[num][0], DateFile.instance.massageDate[901][1].Split('|')[1]);
        this.battleStateText.text = DateFile.instance.SetColoer(20008, message, false);
        base.StartCoroutine(this.StartSkillBattle(1f, num));
    }

    /// <summary>
    /// Hands the strike to the enemy with the controls masked; the delay is a whole 1–3 s three
    /// times in four, and otherwise 0.5–1 s.
    /// </summary>
    private void EnemyChooseSkillTyp()
    {
        this.allChooseMask.SetActive(true);
        this.battleStateText.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[901][0].Split('|')[1], false);
        base.StartCoroutine(this.EnemyChoose((float)((UnityEngine.Random.Range(0, 100) < 75) ? UnityEngine.Random.Range(1, 4) : UnityEngine.Random.Range(0.5f, 1f))));
    }

    /// <summary>
    /// Enemy's strike. It removes the pool type where the enemy's own value is lowest, with ties
    /// decided by coin flips. Before that, it may leave one of the player's strong types out of
    /// consideration, so that type stays in the pool this turn.
    /// </summary>
    private IEnumerator EnemyChoose(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        int chooseSkill = this.skillTypsId[UnityEngine.Random.Range(0, this.skillTypsId.Count)];
        List<int> skills = new List<int>(this.skillTypsId);
        int[] actorResources = ActorMenu.instance.GetActorResources(this.mianEnemyId);
        // The chance is 90 minus a third of the enemy's six resources summed. For example, a sum
        // of 150 gives 50 and a 40% chance; 270 or more gives no chance.
        int num = (actorResources[0] + actorResources[1] + actorResources[2] + actorResources[3] + actorResources[4] + actorResources[5]) / 3;
        bool flag = this.actorSkillValue.Count > 0 && UnityEngine.Random.Range(0, 100) < 90 - num;
        if (flag)
        {
            skills.Remove(this.actorSkillValue[UnityEngine.Random.Range(0, this.actorSkillValue.Count)]);
        }
        // Starting at 9999, any real value replaces it, so the initial random pick only survives
        // if every value is 9999 or more and the tie flips fail.
        int num2 = 9999;
        for (int i = 0; i < skills.Count; i++)
        {
            int num3 = skills[i];
            int actorValue = DateFile.instance.GetActorValue(this.mianEnemyId, 501 + num3, true);
            bool flag2 = actorValue < num2 || (actorValue == num2 && UnityEngine.Random.Range(0, 100) < 50);
            if (flag2)
            {
                num2 = actorValue;
                chooseSkill = num3;
            }
        }
        // This runs only when ShowChooseSkillTyp found more than one type, so the pool keeps at
        // least one.
        this.showSkillTypsId.Add(chooseSkill);
        this.skillTypsId.Remove(chooseSkill);
        this.UpdateSkillTypIcon(false);
        string message = string.Format("{0}{1}{2}", DateFile.instance.massageDate[831][2].Split('|')[0], DateFile.instance.baseSkillDate[chooseSkill][0], DateFile.instance.massageDate[831][2].Split('|')[1]);
        TipsWindow.instance.SetTips(0, new string[]
        {
            message
        }, 180, 260f, -10f, 180, 100);
        this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][0].Split('|')[0], false);
        // Unmasking returns the next strike to the player.
        this.allChooseMask.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Starts the contest in type chooseSkill: rolls both sides' values for its nine skills,
    /// reveals the type, animates the point rows, fills the gauges from goodness and sets up the
    /// first question for whoever moves first.
    /// </summary>
    private IEnumerator StartSkillBattle(float waitTime, int chooseSkill)
    {
        this.battleSkillTyp = chooseSkill;
        // Fresh per-contest state; QuestionPowerChange and the question handlers index these
        // arrays.
        this.useedSkillIndex = new List<int>();
        this.actorSkillBattleValue = new int[9];
        this.enemySkillBattleValue = new int[9];
        int mianActorId = DateFile.instance.MianActorID();
        // Same 10 - |field 20| factor as in SkillBattleWin; it boosts the enemy's values below.
        int num = 10 - Mathf.Abs(int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 20, false)));
        int actorValue = DateFile.instance.GetActorValue(this.mianEnemyId, 501 + this.battleSkillTyp, true);
        // Boost percent: 100 + 10 × num, so num 7 gives 170%.
        int num2 = 100 + num * 10;
        // Raw base values of the contested type read from field 501 + type for each side.
        int num3 = int.Parse(DateFile.instance.GetActorDate(mianActorId, 501 + this.battleSkillTyp, true));
        int num4 = int.Parse(DateFile.instance.GetActorDate(this.mianEnemyId, 501 + this.battleSkillTyp, true));

        // Player value = min(level × level factor + base, 1000). The enemy uses its raw base,
        // except indexes up to num + enemyBorn use GetActorValue × boost, capped at 1000. Both
        // then keep a random 80–90%. For example, 50 × 5 + 100 = 350 at 85% gives 297, and an
        // enemy value of 200 at 170% gives 340, then 272 at 80%.
        for (int i = 0; i < 9; i++)
        {
            int skillId = int.Parse(DateFile.instance.baseSkillDate[this.battleSkillTyp][i + 1]);
            int num5 = Mathf.Min(DateFile.instance.GetSkillLevel(skillId) * DateFile.instance.GetSkillFLevel(skillId) + num3, 1000);
            int num6 = num4;
            bool flag = i <= num + DateFile.instance.enemyBorn;
            if (flag)
            {
                num6 = Mathf.Min(actorValue * num2 / 100, 1000);
            }
            this.actorSkillBattleValue[i] = num5 * UnityEngine.Random.Range(80, 91) / 100;
            this.enemySkillBattleValue[i] = num6 * UnityEngine.Random.Range(80, 91) / 100;
            this.skillName[i].text = DateFile.instance.skillDate[skillId][0];
            // Only the player's rolled values are shown; the enemy's stay hidden.
            this.skillFLevel[i].text = this.actorSkillBattleValue[i].ToString();
        }
        // Makes sure the contested type is revealed, which matters when the pool was not narrowed
        // through ShowChooseSkillTyp.
        bool flag2 = !this.showSkillTypsId.Contains(this.battleSkillTyp);
        if (flag2)
        {
            this.showSkillTypsId.Add(this.battleSkillTyp);
            this.UpdateSkillTypIcon(false);
        }
        yield return new WaitForSeconds(waitTime);
        this.useCostBack.gameObject.SetActive(false);
        this.randChooseBack.gameObject.SetActive(false);
        this.skillChooseBack.SetActive(false);
        this.chooseSkillImage.sprite = GetSprites.instance.bigSkillImage[this.battleSkillTyp];
        this.chooseSkillImage.gameObject.SetActive(true);
        Component[] comps = this.chooseSkillImage.GetComponentsInChildren<Component>();
        foreach (Component comp in comps)
        {
            bool flag3 = comp is Graphic;
            if (flag3)
            {
                ((Graphic)comp).CrossFadeAlpha(0f, 0f, true);
                ((Graphic)comp).CrossFadeAlpha(1f, 1f, true);
            }
        }
        // The ten point icons of each side pop in 0.1 s apart.
        for (int j = 0; j < 10; j++)
        {
            this.actorSkillP[j].sprite = GetSprites.instance.baseSkillIcon[this.battleSkillTyp];
            this.actorSkillP[j].gameObject.SetActive(true);
            this.actorSkillP[j].GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.actorSkillP[j].GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
            this.enemySkillP[j].sprite = GetSprites.instance.baseSkillIcon[this.battleSkillTyp];
            this.enemySkillP[j].gameObject.SetActive(true);
            this.enemySkillP[j].GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
            this.enemySkillP[j].GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        // Ten points each, matching the ten icons that SetBattlerHp turns off as points are lost.
        this.actorSkillHp = 10;
        this.enemySkillHp = 10;
        int firstTyp = (this.actorFirstTyp != 2) ? this.actorFirstTyp : UnityEngine.Random.Range(0, 2);
        bool actorQuestion = firstTyp == 0;
        this.questionWindow.SetActive(true);
        this.actorVp[0].SetActive(true);
        this.actorVp[1].SetActive(true);
        this.actorPlan[0].SetActive(false);
        this.actorPlan[1].SetActive(false);
        int num7 = DateFile.instance.GetActorGoodness(mianActorId);
        int actorGoodness = DateFile.instance.GetActorGoodness(this.mianEnemyId);
        // The starting gauges are three times the goodness table's columns 205 and 206 for each
        // side's goodness.
        this.UpdateVp(true, true, 1, int.Parse(DateFile.instance.goodnessDate[num7][205]) * 3);
        this.UpdateVp(true, true, 2, int.Parse(DateFile.instance.goodnessDate[num7][206]) * 3);
        this.UpdateVp(true, false, 1, int.Parse(DateFile.instance.goodnessDate[actorGoodness][205]) * 3);
        this.UpdateVp(true, false, 2, int.Parse(DateFile.instance.goodnessDate[actorGoodness][206]) * 3);
        this.questionPowerSlider.value = 0f;
        this.SetQuestionPower();
        // The first mover gets the power controls and the ask button. ActorSetQuestion(0) selects
        // the lowest unused skill; for the enemy, -1 shows a placeholder name and waits for
        // EnemySetQusetion.
        bool flag4 = actorQuestion;
        if (flag4)
        {
            this.CanSetPower(true);
            this.SetQuestionTyp(0);
            this.SetQuestionTyp(1);
            this.ActorSetQuestion(0, true);
        }
        else
        {
            this.CanSetPower(false);
            this.SetQuestionTyp(2);
            this.SetQuestionTyp(3);
            this.ActorSetQuestion(-1, true);
        }
        this.ChooseQuestion(actorQuestion);
        // The panel slides in only now, after the values have been written to its labels.
        this.skill9Back.DOPlayForward();
        this.actorFirst.gameObject.SetActive(false);
        this.enemyFirst.gameObject.SetActive(false);
        this.actorBattleTyp.SetActive(true);
        this.actorBattleTyp.GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
        this.actorBattleTyp.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
        this.enemyBattleTyp.SetActive(true);
        this.enemyBattleTyp.GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
        this.enemyBattleTyp.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
        bool flag5 = actorQuestion;
        if (flag5)
        {
            this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[0];
            this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
            this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][3].Split('|')[0], false);
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[908][1].Split('|')[0], DateFile.instance.massageDate[908][1].Split('|')[1], false, true);
        }
        else
        {
            this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
            this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[0];
            this.battleStateText.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[901][3].Split('|')[1], false);
            YesOrNoWindow.instance.SetYesOrNoWindow(801, DateFile.instance.massageDate[908][1].Split('|')[2], DateFile.instance.massageDate[908][1].Split('|')[3], false, false);
        }
        yield break;
    }

    /// <summary>
    /// Copies the slider into questionPower and refreshes the UI through a zero change.
    /// </summary>
    public void SetQuestionPower()
    {
        this.questionPower = Convert.ToInt32(this.questionPowerSlider.value);
        this.QuestionPowerChange(0);
    }

    /// <summary>
    /// Adds a change, clamps to 0..1000 and refreshes the controls. morePowerIcon and the other
    /// text colour show when the power exceeds the player's value for the current skill; for
    /// example, 350 against 297 shows it. The down and up buttons disable at 0 and 1000.
    /// </summary>
    public void QuestionPowerChange(int value)
    {
        this.questionPower = Mathf.Clamp(this.questionPower + value, 0, 1000);
        bool flag = this.actorSkillBattleValue[this.nowSkillIndex] < this.questionPower;
        this.morePowerIcon.SetActive(flag);
        this.questionPowerDownButton.interactable = (this.questionPower > 0);
        this.questionPowerUpButton.interactable = (this.questionPower < 1000);
        this.questionPowerText.text = DateFile.instance.SetColoer(flag ? 20010 : 20008, this.questionPower.ToString(), false);
        this.questionPowerText.GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
        this.questionPowerText.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Enables each skill button only when on is set and that index has not been asked yet.
    /// </summary>
    private void ChooseQuestion(bool on)
    {
        for (int i = 0; i < this.actorChooseSkill.Length; i++)
        {
            this.actorChooseSkill[i].interactable = (on && !this.useedSkillIndex.Contains(i));
        }
    }

    /// <summary>
    /// Applies a preset of button states for a phase. Presets 0, 3, 5, 7 and 9 set the player's
    /// four buttons and 1, 2, 4, 6 and 8 the enemy's; 1 and 3 disable every button on a side.
    /// Presets 5 and 7 allow the player's button 2 only when their value covers questionPower.
    /// </summary>
    private void SetQuestionTyp(int typ)
    {
        int num = typ;
        switch (num)
        {
            case 0:
                this.actorChooseQuestion[0].interactable = true;
                this.actorChooseQuestion[1].interactable = false;
                this.actorChooseQuestion[2].interactable = false;
                this.actorChooseQuestion[3].interactable = false;
                break;
            case 1:
                this.enemyChooseQuestion[0].interactable = false;
                this.enemyChooseQuestion[1].interactable = false;
                this.enemyChooseQuestion[2].interactable = false;
                this.enemyChooseQuestion[3].interactable = false;
                break;
            case 2:
                this.enemyChooseQuestion[0].interactable = true;
                this.enemyChooseQuestion[1].interactable = false;
                this.enemyChooseQuestion[2].interactable = false;
                this.enemyChooseQuestion[3].interactable = false;
                break;
            case 3:
                this.actorChooseQuestion[0].interactable = false;
                this.actorChooseQuestion[1].interactable = false;
                this.actorChooseQuestion[2].interactable = false;
                this.actorChooseQuestion[3].interactable = false;
                break;
            case 4:
                this.enemyChooseQuestion[0].interactable = false;
                this.enemyChooseQuestion[1].interactable = true;
                this.enemyChooseQuestion[2].interactable = true;
                this.enemyChooseQuestion[3].interactable = true;
                break;
            case 5:
                this.actorChooseQuestion[0].interactable = false;
                this.actorChooseQuestion[1].interactable = true;
                this.actorChooseQuestion[2].interactable = (this.actorSkillBattleValue[this.nowSkillIndex] >= this.questionPower);
                this.actorChooseQuestion[3].interactable = true;
                break;
            case 6:
                this.enemyChooseQuestion[0].interactable = false;
                this.enemyChooseQuestion[1].interactable = false;
                this.enemyChooseQuestion[2].interactable = true;
                this.enemyChooseQuestion[3].interactable = true;
                break;
            case 7:
                this.actorChooseQuestion[0].interactable = false;
                this.actorChooseQuestion[1].interactable = false;
                this.actorChooseQuestion[2].interactable = (this.actorSkillBattleValue[this.nowSkillIndex] >= this.questionPower);
                this.actorChooseQuestion[3].interactable = true;
                break;
            case 8:
                this.enemyChooseQuestion[0].interactable = true;
                this.enemyChooseQuestion[1].interactable = false;
                this.enemyChooseQuestion[2].interactable = false;
                this.enemyChooseQuestion[3].interactable = true;
                break;
            case 9:
                this.actorChooseQuestion[0].interactable = true;
                this.actorChooseQuestion[1].interactable = false;
                this.actorChooseQuestion[2].interactable = false;
                this.actorChooseQuestion[3].interactable = true;
                break;
        }
    }

    /// <summary>
    /// Turns the slider and power buttons on or off; when on, the buttons respect the 0..1000
    /// limits just as in QuestionPowerChange.
    /// </summary>
    private void CanSetPower(bool can)
    {
        bool flag = can;
        if (flag)
        {
            this.questionPowerSlider.interactable = true;
            this.questionPowerDownButton.interactable = (this.questionPower > 0);
            this.questionPowerUpButton.interactable = (this.questionPower < 1000);
        }
        else
        {
            this.questionPowerSlider.interactable = false;
            this.questionPowerDownButton.interactable = false;
            this.questionPowerUpButton.interactable = false;
        }
    }

    /// <summary>
    /// Prepares a question. -1 shows a placeholder and sets power 0. Any other index selects that
    /// skill, with 0 standing for the lowest unused index, and presets the power to the player's
    /// value only when actor is set; otherwise it is 0 until the caller sets it.
    /// </summary>
    private void ActorSetQuestion(int skillIndex, bool actor = true)
    {
        int num = 0;
        bool flag = skillIndex == -1;
        if (flag)
        {
            this.questionNameText.text = DateFile.instance.massageDate[690][2];
        }
        else
        {
            this.nowSkillIndex = skillIndex;
            bool flag2 = this.nowSkillIndex == 0;
            if (flag2)
            {
                for (int i = 0; i < 9; i++)
                {
                    bool flag3 = !this.useedSkillIndex.Contains(i);
                    if (flag3)
                    {
                        this.nowSkillIndex = i;
                        break;
                    }
                }
            }
            // The skill id is column nowSkillIndex + 1 of the contested type's row, matching how
            // StartSkillBattle filled the value arrays.
            int skillId = int.Parse(DateFile.instance.baseSkillDate[this.battleSkillTyp][this.nowSkillIndex + 1]);
            this.questionNameText.text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[689][2].Split('|')[0], DateFile.instance.skillDate[skillId][0], DateFile.instance.massageDate[689][2].Split('|')[1]);
            bool flag4 = actor;
            if (flag4)
            {
                num = this.actorSkillBattleValue[skillIndex];
            }
        }
        this.questionPowerSlider.value = (float)num;
        this.SetQuestionPower();
    }

    /// <summary>
    /// Button hook for picking a skill: selects it the same way as ActorSetQuestion and presets the
    /// slider to the player's rolled value for that index.
    /// </summary>
    public void ActorQuestion(int skillIndex)
    {
        int questionPower = this.actorSkillBattleValue[skillIndex];
        bool flag = skillIndex == -1;
        if (flag)
        {
            this.questionNameText.text = DateFile.instance.massageDate[690][2];
        }
        else
        {
            this.nowSkillIndex = skillIndex;
            bool flag2 = this.nowSkillIndex == 0;
            if (flag2)
            {
                for (int i = 0; i < 9; i++)
                {
                    bool flag3 = !this.useedSkillIndex.Contains(i);
                    if (flag3)
                    {
                        this.nowSkillIndex = i;
                        break;
                    }
                }
            }
            int skillId = int.Parse(DateFile.instance.baseSkillDate[this.battleSkillTyp][this.nowSkillIndex + 1]);
            this.questionNameText.text = string.Format("{0}{1}{2}", DateFile.instance.massageDate[689][2].Split('|')[0], DateFile.instance.skillDate[skillId][0], DateFile.instance.massageDate[689][2].Split('|')[1]);
        }
        this.questionPowerSlider.value = (float)questionPower;
        this.SetQuestionPower();
    }

    /// <summary>
    /// Commits the current question. isActor means the player asked: controls lock and EnemyAnswer
    /// replies after 3 s. Otherwise the enemy asked, and the player gets the answer buttons from
    /// preset 5. Either way the skill is marked used and skill picking is disabled.
    /// </summary>
    public void UseQusetion(bool isActor)
    {
        bool loop = this.battleEnd;
        if (!loop)
        {
            bool flag = isActor;
            if (flag)
            {
                this.CanSetPower(false);
                this.SetQuestionTyp(3);
                this.SetQuestionTyp(4);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[0];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.battleStateText.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[901][4].Split('|')[1], false);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(0)
                }, 240, -440f, -10f, 300, 100);
                base.StartCoroutine(this.EnemyAnswer(3f));
            }
            else
            {
                this.CanSetPower(false);
                this.SetQuestionTyp(1);
                this.SetQuestionTyp(5);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[0];
                this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][4].Split('|')[0], false);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(0)
                }, 240, 160f, -10f, 300, 100);
            }
            // The Contains check keeps a re-asked skill from being added twice, for example when
            // EnemyAnAnswer counters with a higher power on the same skill.
            bool flag2 = !this.useedSkillIndex.Contains(this.nowSkillIndex);
            if (flag2)
            {
                this.useedSkillIndex.Add(this.nowSkillIndex);
            }
            this.ChooseQuestion(false);
        }
    }

    /// <summary>
    /// A counter: the side given by isActor pushes back instead of answering. The opposing side's
    /// first gauge rises by the opponent's goodness column 205, and the acting side's second gauge
    /// falls by its own column 205. For example, with the player at 4 and the enemy at 6, a player
    /// counter adds 6 to enemyVp1 and takes 4 from actorVp2.
    /// </summary>
    public void ReQusetion(bool isActor)
    {
        bool loop = this.battleEnd;
        if (!loop)
        {
            int actorId = DateFile.instance.MianActorID();
            int enemyId = this.mianEnemyId;
            bool flag = isActor;
            if (flag)
            {
                this.CanSetPower(false);
                this.SetQuestionTyp(3);
                this.SetQuestionTyp(6);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[1];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.battleStateText.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[901][4].Split('|')[1], false);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(2)
                }, 240, -440f, -10f, 300, 100);
                // The enemy has to settle a player counter in EnemyReAnswer, which only answers or
                // concedes.
                base.StartCoroutine(this.EnemyReAnswer(3f));
            }
            else
            {
                actorId = this.mianEnemyId;
                enemyId = DateFile.instance.MianActorID();
                this.CanSetPower(false);
                this.SetQuestionTyp(1);
                this.SetQuestionTyp(7);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[1];
                this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][4].Split('|')[0], false);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(2)
                }, 240, 160f, -10f, 300, 100);
            }
            this.UpdateVp(true, !isActor, 1, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(enemyId)][205]));
            this.UpdateVp(true, isActor, 2, -int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(actorId)][205]));
        }
    }

    /// <summary>
    /// An answer: the side given by isActor meets the question, and the other side loses one point.
    /// If that ends the contest it returns before any gauge change or reply. Otherwise the opposing
    /// side's second gauge rises by its column 206 and the acting side's first gauge falls by its
    /// own 206.
    /// </summary>
    public void AnQusetion(bool isActor)
    {
        bool loop = this.battleEnd;
        if (!loop)
        {
            int actorId = DateFile.instance.MianActorID();
            int enemyId = this.mianEnemyId;
            this.SetBattlerHp(!isActor, 1, false);
            bool flag = isActor;
            if (flag)
            {
                this.SetQuestionTyp(3);
                this.SetQuestionTyp(8);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[2];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.battleStateText.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[901][4].Split('|')[1], false);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(1)
                }, 240, -440f, -10f, 300, 100);
                bool flag2 = this.battleEnd;
                if (flag2)
                {
                    return;
                }
                this.CanSetPower(false);
                // After a player answer the enemy decides in EnemyAnAnswer whether to raise the
                // question or concede.
                base.StartCoroutine(this.EnemyAnAnswer(3f));
            }
            else
            {
                actorId = this.mianEnemyId;
                enemyId = DateFile.instance.MianActorID();
                this.SetQuestionTyp(1);
                this.SetQuestionTyp(9);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[2];
                this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][4].Split('|')[0], false);
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(1)
                }, 240, 160f, -10f, 300, 100);
                bool flag3 = this.battleEnd;
                if (flag3)
                {
                    return;
                }
                // After an enemy answer the player gets the power controls back to raise or
                // concede.
                this.CanSetPower(true);
            }
            this.UpdateVp(true, !isActor, 2, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(enemyId)][206]));
            this.UpdateVp(true, isActor, 1, -int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(actorId)][206]));
        }
    }

    /// <summary>
    /// A concession by the side given by isActor. The other side's gauges fall by twice that side's
    /// columns 206 and 205, and the conceding side's rise by twice its own 205 and 206. The
    /// conceder then loses three points, for example 10 to 7, and a new round begins.
    /// </summary>
    public void LoseQusetion(bool isActor)
    {
        bool loop = this.battleEnd;
        if (!loop)
        {
            int actorId = DateFile.instance.MianActorID();
            int actorId2 = this.mianEnemyId;
            bool flag = isActor;
            if (flag)
            {
                this.CanSetPower(false);
                this.SetQuestionTyp(1);
                this.SetQuestionTyp(3);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[3];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(3)
                }, 240, -440f, -10f, 300, 100);
            }
            else
            {
                actorId = this.mianEnemyId;
                actorId2 = DateFile.instance.MianActorID();
                this.CanSetPower(false);
                this.SetQuestionTyp(1);
                this.SetQuestionTyp(3);
                this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
                this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[3];
                TipsWindow.instance.SetTips(0, new string[]
                {
                    this.ShowSkillMassage(3)
                }, 240, 160f, -10f, 300, 100);
            }
            this.UpdateVp(true, !isActor, 1, -int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(actorId2)][206]) * 2);
            this.UpdateVp(true, !isActor, 2, -int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(actorId2)][205]) * 2);
            this.UpdateVp(true, isActor, 1, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(actorId)][205]) * 2);
            this.UpdateVp(true, isActor, 2, int.Parse(DateFile.instance.goodnessDate[DateFile.instance.GetActorGoodness(actorId)][206]) * 2);
            this.SetBattlerHp(isActor, 3, true);
        }
    }

    /// <summary>
    /// Starts the next round after a concession; the side passed in asks. With true, the player
    /// gets the controls and the lowest unused skill; with false, the enemy's placeholder is shown.
    /// </summary>
    private IEnumerator LoseQusetionDone(bool isActor, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bool flag = isActor;
        if (flag)
        {
            this.CanSetPower(true);
            this.SetQuestionTyp(0);
            this.SetQuestionTyp(1);
            this.ActorSetQuestion(0, true);
            this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[0];
            this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
            this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][3].Split('|')[0], false);
            YesOrNoWindow.instance.SetYesOrNoWindow(-1, DateFile.instance.massageDate[908][1].Split('|')[0], DateFile.instance.massageDate[908][1].Split('|')[1], false, true);
        }
        else
        {
            this.CanSetPower(false);
            this.SetQuestionTyp(2);
            this.SetQuestionTyp(3);
            this.ActorSetQuestion(-1, true);
            this.actorBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[4];
            this.enemyBattleTypText.text = DateFile.instance.massageDate[901][2].Split('|')[0];
            this.battleStateText.text = DateFile.instance.SetColoer(20005, DateFile.instance.massageDate[901][3].Split('|')[1], false);
            YesOrNoWindow.instance.SetYesOrNoWindow(801, DateFile.instance.massageDate[908][1].Split('|')[2], DateFile.instance.massageDate[908][1].Split('|')[3], false, false);
        }
        this.ChooseQuestion(isActor);
        yield break;
    }

    /// <summary>
    /// Subtracts vlaue from one side, shows exactly the icons below the new count, then checks for
    /// an end: the player at zero gives a loss, the enemy at zero a win. With newTrun set and no
    /// end, the side that did not lose points asks after 3 s. Points can go negative, for example 1
    /// - 3 = -2, which still counts as zero.
    /// </summary>
    private void SetBattlerHp(bool isActor, int vlaue, bool newTrun = false)
    {
        bool flag = vlaue != 0;
        if (flag)
        {
            bool flag2 = isActor;
            if (flag2)
            {
                this.actorSkillHp -= vlaue;
                for (int i = 0; i < 10; i++)
                {
                    this.actorSkillP[i].gameObject.SetActive(this.actorSkillHp > i);
                    bool flag3 = this.actorSkillHp > i;
                    if (flag3)
                    {
                        this.actorSkillP[i].GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
                        this.actorSkillP[i].GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
                    }
                }
            }
            else
            {
                this.enemySkillHp -= vlaue;
                for (int j = 0; j < 10; j++)
                {
                    this.enemySkillP[j].gameObject.SetActive(this.enemySkillHp > j);
                    bool flag4 = this.enemySkillHp > j;
                    if (flag4)
                    {
                        this.enemySkillP[j].GetComponent<RectTransform>().DOScale(new Vector3(1.4f, 1.4f, 1f), 0.1f).SetEase(Ease.OutBack);
                        this.enemySkillP[j].GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetDelay(0.1f).SetEase(Ease.OutBack);
                    }
                }
            }
        }
        // The player's count is checked first, but each call only changes one side, so both cannot
        // reach zero in the same call.
        bool flag5 = this.actorSkillHp <= 0;
        if (flag5)
        {
            this.battleEnd = true;
            base.StartCoroutine(this.BattleEndWindow(1));
        }
        else
        {
            bool flag6 = this.enemySkillHp <= 0;
            if (flag6)
            {
                this.battleEnd = true;
                base.StartCoroutine(this.BattleEndWindow(0));
            }
            else
            {
                bool flag7 = newTrun;
                if (flag7)
                {
                    base.StartCoroutine(this.LoseQusetionDone(!isActor, 3f));
                }
            }
        }
    }

    /// <summary>
    /// Enemy's question. It picks the unused skill with the highest enemy value, with earlier
    /// indexes keeping ties. The power starts at that value; with the player's first gauge as
    /// percent chance it drops to 50–99%, and otherwise with the second gauge as chance it rises to
    /// 100–149%. For example, 272 at 60% becomes 163.
    /// </summary>
    public IEnumerator EnemySetQusetion(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.battleStateText.text = DateFile.instance.SetColoer(20010, DateFile.instance.massageDate[901][3].Split('|')[1], false);
        List<int> useages = new List<int>();
        for (int i = 0; i < 9; i++)
        {
            bool flag = !this.useedSkillIndex.Contains(i);
            if (flag)
            {
                useages.Add(i);
            }
        }
        int num = 0;
        int num2 = useages[UnityEngine.Random.Range(0, useages.Count)];
        for (int j = 0; j < useages.Count; j++)
        {
            int num3 = useages[j];
            bool flag2 = this.enemySkillBattleValue[num3] > num;
            if (flag2)
            {
                num = this.enemySkillBattleValue[num3];
                num2 = num3;
            }
        }
        // Selects the skill without a player preset; the power is then overwritten from num.
        this.ActorSetQuestion(num2, false);
        bool flag3 = UnityEngine.Random.Range(0, 100) < this.actorVp1;
        if (flag3)
        {
            num = num * UnityEngine.Random.Range(50, 100) / 100;
        }
        else
        {
            bool flag4 = UnityEngine.Random.Range(0, 100) < this.actorVp2;
            if (flag4)
            {
                num = num * UnityEngine.Random.Range(100, 150) / 100;
            }
        }
        this.questionPowerSlider.value = (float)num;
        this.SetQuestionPower();
        this.UseQusetion(false);
        yield break;
    }

    /// <summary>
    /// Enemy reply to a player question. It answers when its value for the skill covers the power.
    /// Otherwise it counters with a chance of enemyVp1 plus 80 - 80 × playerValue / power when the
    /// power exceeds the player's own value, and else concedes. For example, 297 against 400 adds
    /// 21, so with enemyVp1 at 30 the chance is 51%.
    /// </summary>
    private IEnumerator EnemyAnswer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        int num = this.enemyVp1;
        bool flag = this.questionPower > this.actorSkillBattleValue[this.nowSkillIndex];
        if (flag)
        {
            // The bonus only applies when questionPower exceeds the player's value, so
            // questionPower is positive here and the division cannot be by zero.
            num += Mathf.Max(80 - this.actorSkillBattleValue[this.nowSkillIndex] * 80 / this.questionPower, 0);
        }
        bool flag2 = this.enemySkillBattleValue[this.nowSkillIndex] >= this.questionPower;
        if (flag2)
        {
            this.AnQusetion(false);
        }
        else
        {
            bool flag3 = UnityEngine.Random.Range(0, 100) < num;
            if (flag3)
            {
                this.ReQusetion(false);
            }
            else
            {
                this.LoseQusetion(false);
            }
        }
        yield break;
    }

    /// <summary>
    /// Reply to a player counter: no random element, it answers when its value covers the power and
    /// otherwise concedes.
    /// </summary>
    private IEnumerator EnemyReAnswer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bool flag = this.enemySkillBattleValue[this.nowSkillIndex] >= this.questionPower;
        if (flag)
        {
            this.AnQusetion(false);
        }
        else
        {
            this.LoseQusetion(false);
        }
        yield break;
    }

    /// <summary>
    /// Reply after the player answered an enemy question. It concedes with enemyVp2 as percent
    /// chance. Otherwise it proposes the power plus 50–100% of its value: capped at 1000 with
    /// actorVp2 as chance, or capped at its own value when the power is still below that value, and
    /// 0 in any other case. It re-asks only if the new power beats the old one.
    /// </summary>
    private IEnumerator EnemyAnAnswer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bool flag = UnityEngine.Random.Range(0, 100) < this.enemyVp2;
        if (flag)
        {
            this.LoseQusetion(false);
        }
        else
        {
            int num = this.questionPower;
            int num2 = this.enemySkillBattleValue[this.nowSkillIndex];
            bool flag2 = UnityEngine.Random.Range(0, 100) < this.actorVp2;
            if (flag2)
            {
                num = Mathf.Clamp(this.questionPower + num2 * UnityEngine.Random.Range(50, 101) / 100, 0, 1000);
            }
            else
            {
                bool flag3 = this.questionPower < num2;
                if (flag3)
                {
                    // For example, power 200, value 272 and a 70% roll give 200 + 190 = 390,
                    // capped to 272; since 272 > 200 the enemy asks again at 272.
                    num = Mathf.Clamp(this.questionPower + num2 * UnityEngine.Random.Range(50, 101) / 100, 0, num2);
                }
                else
                {
                    num = 0;
                }
            }
            bool flag4 = num > this.questionPower;
            if (flag4)
            {
                this.questionPowerSlider.value = (float)num;
                this.SetQuestionPower();
                // The same skill is asked again, because nowSkillIndex is unchanged.
                this.UseQusetion(false);
            }
            else
            {
                this.LoseQusetion(false);
            }
        }
        yield break;
    }

    /// <summary>
    /// Builds the tip for an action; typ indexes both '|'-split message parts. typ 4 leaves out the
    /// skill name and is used at the end of the contest; the others insert field 1001 of the
    /// current skill.
    /// </summary>
    private string ShowSkillMassage(int typ)
    {
        bool flag = typ == 4;
        string result;
        if (flag)
        {
            result = string.Format("{0}{1}", DateFile.instance.massageDate[901][5].Split('|')[typ], DateFile.instance.massageDate[908][0].Split('|')[typ]);
        }
        else
        {
            result = string.Format("{0}{1}{2}", DateFile.instance.massageDate[901][5].Split('|')[typ], DateFile.instance.skillDate[int.Parse(DateFile.instance.baseSkillDate[this.battleSkillTyp][this.nowSkillIndex + 1])][1001], DateFile.instance.massageDate[908][0].Split('|')[typ]);
        }
        return result;
    }

    /// <summary>
    /// Buys a reveal: if firstLevel covers the cost needUseFirst and some pool type is hidden, a
    /// random hidden type is revealed and the next cost rises by one. For example, from 5, the
    /// first reveal costs 1 (leaving 4), the next costs 2 (leaving 2), and a third costing 3 is
    /// refused.
    /// </summary>
    public void ShowSkill()
    {
        bool flag = this.firstLevel < this.needUseFirst;
        if (!flag)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < this.skillTypsId.Count; i++)
            {
                bool flag2 = !this.showSkillTypsId.Contains(this.skillTypsId[i]);
                if (flag2)
                {
                    list.Add(this.skillTypsId[i]);
                }
            }
            bool flag3 = list.Count <= 0;
            if (!flag3)
            {
                this.actorUseFirst += this.needUseFirst;
                this.needUseFirst++;
                int item = list[UnityEngine.Random.Range(0, list.Count)];
                this.showSkillTypsId.Add(item);
                this.UpdateSkillTypIcon(false);
                // UpdateBattlePlan subtracts the new actorUseFirst from the tally and recolours
                // the cost button.
                this.UpdateBattlePlan();
            }
        }
    }

    /// <summary>
    /// Assembles both teams, clears star icons, resets reveal costs and computes the enemy's star
    /// tally. The enemy list comes from the caller's ids or from team data and is limited to five
    /// battlers.
    /// </summary>
    public void UpdateSkillBattle()
    {
        this.actorUseFirst = 0;
        this.needUseFirst = 1;
        this.RemoveStarIcon();
        DateFile.instance.enemyBattlerIdDate.Clear();
        DateFile.instance.actorBattlerIdDate.Clear();
        // Clears the temporary actors -11..-15 left by an earlier contest; generated enemies below
        // take ids -11 minus their list position.
        DateFile.instance.RemoveActor(new List<int>
        {
            -11,
            -12,
            -13,
            -14,
            -15
        }, true, false, true);
        List<int> list = new List<int>();
        bool flag = this.mianEnemyIds == null;
        if (flag)
        {
            // Team column 1 lists candidate ids, and column 12 holds "min|max", both capped at the
            // list size. min distinct ids are drawn at random, then each of the max - min extra
            // slots is filled with a 35% chance. A min of 0 takes every id. For example, six ids
            // with "2|4" give two sure picks and two 35% rolls.
            List<string> list2 = new List<string>(DateFile.instance.enemyTeamDate[this.enemyTeamId][1].Split('|'));
            int num = Mathf.Min(list2.Count, int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][12].Split('|')[0]));
            int num2 = Mathf.Min(list2.Count, int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][12].Split('|')[1]));
            bool flag2 = num != 0;
            if (flag2)
            {
                for (int j = 0; j < num; j++)
                {
                    int index = UnityEngine.Random.Range(0, list2.Count);
                    list.Add(int.Parse(list2[index]));
                    list2.Remove(list2[index]);
                }
                bool flag3 = num2 > num;
                if (flag3)
                {
                    int num3 = num2 - num;
                    for (int k = 0; k < num3; k++)
                    {
                        bool flag4 = UnityEngine.Random.Range(0, 100) < 35;
                        if (flag4)
                        {
                            int index2 = UnityEngine.Random.Range(0, list2.Count);
                            list.Add(int.Parse(list2[index2]));
                            list2.Remove(list2[index2]);
                        }
                    }
                }
            }
            else
            {
                for (int l = 0; l < list2.Count; l++)
                {
                    list.Add(int.Parse(list2[l]));
                }
            }
        }
        else
        {
            for (int m = 0; m < this.mianEnemyIds.Count; m++)
            {
                list.Add(this.mianEnemyIds[m]);
            }
        }
        // Column 10 is the percent chance for each supporting id; ids of 0 are skipped.
        int num4 = int.Parse(DateFile.instance.enemyTeamDate[this.enemyTeamId][10]);
        bool flag5 = this.otherEnemyIds == null;
        if (flag5)
        {
            foreach (string s in DateFile.instance.enemyTeamDate[this.enemyTeamId][2].Split('|'))
            {
                int num5 = int.Parse(s);
                bool flag6 = num5 != 0 && UnityEngine.Random.Range(0, 100) < num4;
                if (flag6)
                {
                    list.Add(num5);
                }
            }
        }
        else
        {
            for (int n = 0; n < this.otherEnemyIds.Count; n++)
            {
                int num6 = this.otherEnemyIds[n];
                bool flag7 = num6 != 0 && UnityEngine.Random.Range(0, 100) < num4;
                if (flag7)
                {
                    list.Add(num6);
                }
            }
        }
        // An id whose field 8 is 1 is used as is and is taken out of the player's team slots. Any
        // other nonzero id is a preset, generated through MakeRandEnemy when its preset field 8 is
        // a key of enemyRandDate and through MakeNewActor otherwise.
        for (int num7 = 0; num7 < list.Count; num7++)
        {
            int num8 = list[num7];
            bool flag8 = int.Parse(DateFile.instance.GetActorDate(num8, 8, false)) == 1;
            if (flag8)
            {
                for (int num9 = 0; num9 < 5; num9++)
                {
                    bool flag9 = DateFile.instance.acotrTeamDate[num9] == num8;
                    if (flag9)
                    {
                        DateFile.instance.acotrTeamDate[num9] = -1;
                    }
                }
                DateFile.instance.enemyBattlerIdDate.Add(num8);
            }
            else
            {
                bool flag10 = num8 != 0;
                if (flag10)
                {
                    bool flag11 = DateFile.instance.enemyRandDate.ContainsKey(int.Parse(DateFile.instance.presetActorDate[num8][8]));
                    if (flag11)
                    {
                        DateFile.instance.enemyBattlerIdDate.Add(DateFile.instance.MakeRandEnemy(num8, -11 - num7));
                    }
                    else
                    {
                        DateFile.instance.enemyBattlerIdDate.Add(DateFile.instance.MakeNewActor(num8, int.Parse(DateFile.instance.presetActorDate[num8][7]) == 1, -11 - num7, -1, -1, null, null, null, null, 20));
                    }
                }
            }
            // Stops once five enemies are in place, the number of enemy battler slots used here.
            bool flag12 = DateFile.instance.enemyBattlerIdDate.Count >= 5;
            if (flag12)
            {
                break;
            }
        }
        // The player's side is the five team slots as they are; -1 entries stay as empty slots.
        for (int num10 = 0; num10 < 5; num10++)
        {
            DateFile.instance.actorBattlerIdDate.Add(DateFile.instance.acotrTeamDate[num10]);
        }
        this.UpdateBattler();
        int num11 = 0;
        int num12 = 0;
        int[] array3 = new int[2];
        // The leader's star count is multiplied by 6 minus the team size, so smaller teams weigh
        // their leader more. Kind 1 and kind 2 stars are summed apart, and the level is their
        // difference. For example, with three enemies, a leader with 2 kind-1 stars gives 6 and a
        // member with 4 kind-2 stars gives 4, so the level is 2.
        int num13 = 6 - DateFile.instance.enemyBattlerIdDate.Count;
        this.enemyPlanSize.text = "×" + num13;
        for (int num14 = 0; num14 < this.enemyTeamBattler.Length; num14++)
        {
            bool flag13 = num14 < DateFile.instance.enemyBattlerIdDate.Count;
            if (flag13)
            {
                array3 = ActorMenu.instance.SetTeamActorStar(DateFile.instance.enemyBattlerIdDate[num14], 3);
                bool flag14 = array3[1] > 0;
                if (flag14)
                {
                    bool flag15 = array3[0] == 1;
                    if (flag15)
                    {
                        num11 += ((num14 != 0) ? array3[1] : (array3[1] * num13));
                    }
                    else
                    {
                        bool flag16 = array3[0] == 2;
                        if (flag16)
                        {
                            num12 += ((num14 != 0) ? array3[1] : (array3[1] * num13));
                        }
                    }
                }
            }
        }
        this.enemyplanLevel = Mathf.Abs(num11 - num12);
        this.enemyFirstLevel.text = "×" + this.enemyplanLevel;
    }

    /// <summary>
    /// Removes the star icons from every holder. Object.Destroy takes effect at the end of the
    /// frame, so childCount does not shrink during the loop.
    /// </summary>
    private void RemoveStarIcon()
    {
        for (int i = 0; i < this.enemyPlanHolder.Length; i++)
        {
            for (int j = 0; j < this.enemyPlanHolder[i].childCount; j++)
            {
                UnityEngine.Object.Destroy(this.enemyPlanHolder[i].GetChild(j).gameObject);
            }
        }
        for (int k = 0; k < this.actorPlanHolder.Length; k++)
        {
            for (int l = 0; l < this.actorPlanHolder[k].childCount; l++)
            {
                UnityEngine.Object.Destroy(this.actorPlanHolder[k].GetChild(l).gameObject);
            }
        }
    }

    /// <summary>
    /// Computes the player's star tally the same way as the enemy's: the multiplier is 6 minus the
    /// filled slots and applies to slot 0. It subtracts what has been spent on reveals, updates the
    /// reveal and random buttons, and sets actorFirstTyp and the first-move sprites by comparing
    /// with enemyplanLevel.
    /// </summary>
    private void UpdateBattlePlan()
    {
        int num = 0;
        int num2 = 0;
        int[] array = new int[2];
        int num3 = 0;
        for (int i = 0; i < DateFile.instance.actorBattlerIdDate.Count; i++)
        {
            bool flag = DateFile.instance.actorBattlerIdDate[i] >= 0;
            if (flag)
            {
                num3++;
            }
        }
        int num4 = 6 - num3;
        this.actorPlanSize.text = "×" + num4;
        for (int j = 0; j < DateFile.instance.actorBattlerIdDate.Count; j++)
        {
            bool flag2 = DateFile.instance.actorBattlerIdDate[j] >= 0;
            if (flag2)
            {
                array = ActorMenu.instance.SetTeamActorStar(DateFile.instance.actorBattlerIdDate[j], 3);
                bool flag3 = array[1] > 0;
                if (flag3)
                {
                    bool flag4 = array[0] == 1;
                    if (flag4)
                    {
                        // The multiplier only applies to slot 0; if that slot is empty, no member
                        // gets it.
                        num += ((j != 0) ? array[1] : (array[1] * num4));
                    }
                    else
                    {
                        bool flag5 = array[0] == 2;
                        if (flag5)
                        {
                            num2 += ((j != 0) ? array[1] : (array[1] * num4));
                        }
                    }
                }
            }
        }
        this.firstLevel = Mathf.Abs(num - num2);
        this.firstLevel -= this.actorUseFirst;
        this.actorFirstLevel.text = "×" + this.firstLevel;
        List<int> list = new List<int>();
        for (int k = 0; k < this.skillTypsId.Count; k++)
        {
            bool flag6 = !this.showSkillTypsId.Contains(this.skillTypsId[k]);
            if (flag6)
            {
                list.Add(this.skillTypsId[k]);
            }
        }
        // Both buttons need at least one hidden pool type, and the paid reveal also needs the
        // tally to cover its cost.
        this.randChooseBack.interactable = (list.Count > 0);
        this.useCostBack.interactable = (this.firstLevel >= this.needUseFirst && list.Count > 0);
        this.useCostText.text = DateFile.instance.SetColoer((list.Count > 0) ? ((this.firstLevel < this.needUseFirst) ? 20010 : 20008) : 10001, "-" + this.needUseFirst, false);
        // An equal tally gives 2, which StartSkillBattle settles with a coin flip.
        bool flag7 = this.firstLevel == this.enemyplanLevel;
        if (flag7)
        {
            this.actorFirstTyp = 2;
            this.actorFirst.sprite = GetSprites.instance.battleFristSprite[2];
            this.enemyFirst.sprite = GetSprites.instance.battleFristSprite[2];
        }
        else
        {
            bool flag8 = this.firstLevel > this.enemyplanLevel;
            if (flag8)
            {
                this.actorFirstTyp = 0;
                this.actorFirst.sprite = GetSprites.instance.battleFristSprite[0];
                this.enemyFirst.sprite = GetSprites.instance.battleFristSprite[1];
            }
            else
            {
                this.actorFirstTyp = 1;
                this.actorFirst.sprite = GetSprites.instance.battleFristSprite[1];
                this.enemyFirst.sprite = GetSprites.instance.battleFristSprite[0];
            }
        }
    }

    /// <summary>
    /// Shows each battler's face, name and star icons, hiding unused enemy slots and empty player
    /// slots. It runs after RemoveStarIcon, so the icons are not added twice.
    /// </summary>
    private void UpdateBattler()
    {
        for (int i = 0; i < this.enemyTeamBattler.Length; i++)
        {
            bool flag = i < DateFile.instance.enemyBattlerIdDate.Count;
            if (flag)
            {
                int id = DateFile.instance.enemyBattlerIdDate[i];
                this.enemyActorFace[i].SetActorFace(id, false);
                this.enemyTeamBattler[i].transform.Find("StartBattleEnemyNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(id, false, false);
                this.enemyTeamBattler[i].SetActive(true);
                int[] array = ActorMenu.instance.SetTeamActorStar(DateFile.instance.enemyBattlerIdDate[i], 3);
                bool flag2 = array[0] > 0;
                if (flag2)
                {
                    // SetTeamActorStar returns the star kind, which is 1-based and selects the
                    // icon prefab, followed by the star count.
                    for (int j = 0; j < array[1]; j++)
                    {
                        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(ActorMenu.instance.actorPlanFeatureStarIcons[array[0] - 1], Vector3.zero, Quaternion.identity);
                        gameObject.transform.SetParent(this.enemyPlanHolder[i], false);
                    }
                }
            }
            else
            {
                this.enemyTeamBattler[i].SetActive(false);
            }
        }
        for (int k = 0; k < DateFile.instance.actorBattlerIdDate.Count; k++)
        {
            int num = DateFile.instance.actorBattlerIdDate[k];
            bool flag3 = num >= 0;
            if (flag3)
            {
                this.actorActorFace[k].SetActorFace(num, false);
                this.actorTeamBattler[k].transform.Find("StartBattleActorNameText").GetComponent<Text>().text = DateFile.instance.GetActorName(num, false, false);
                this.actorTeamBattler[k].SetActive(true);
                int[] array2 = ActorMenu.instance.SetTeamActorStar(num, 3);
                bool flag4 = array2[0] > 0;
                if (flag4)
                {
                    for (int l = 0; l < array2[1]; l++)
                    {
                        GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(ActorMenu.instance.actorPlanFeatureStarIcons[array2[0] - 1], Vector3.zero, Quaternion.identity);
                        gameObject2.transform.SetParent(this.actorPlanHolder[k], false);
                    }
                }
            }
            else
            {
                this.actorTeamBattler[k].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Experience for beating actorId: 100 plus its value in the contested type, squared and halved
    /// by 200. For example, a value of 300 gives 400² / 200 = 800. When that value is at least the
    /// player's, it also raises addSkillStudyValue to the player's remaining points × 5 if that is
    /// higher and adds a score.
    /// </summary>
    private int GetActorExp(int actorId)
    {
        int actorId2 = DateFile.instance.MianActorID();
        int num = 100;
        // After the contest the pool holds only the contested type, so index 0 is that type.
        int num2 = this.skillTypsId[0];
        int num3 = DateFile.instance.GetActorValue(actorId, 501 + num2, true);
        num += num3;
        bool flag = num3 >= DateFile.instance.GetActorValue(actorId2, 501 + num2, true);
        if (flag)
        {
            int num4 = this.actorSkillHp * 5;
            bool flag2 = num4 > DateFile.instance.addSkillStudyValue;
            if (flag2)
            {
                DateFile.instance.addSkillStudyValue = num4;
            }
            DateFile.instance.AddActorScore(206, 100);
        }
        num = num * num / 200;
        return Mathf.Max(num, 0);
    }

    /// <summary>
    /// Registers the singleton before any other Start can ask for it.
    /// </summary>
    private void Awake()
    {
        SkillBattleSystem.instance = this;
    }

    /// <summary>
    /// Builds the four reusable tweens, hides the window and masks, and prepares the end window at
    /// scale 5 with every Graphic faded to 0, so that BattleEndWindow can zoom and fade it in.
    /// </summary>
    private void Start()
    {
        this.SetStartActor();
        this.SetStartEnemy();
        this.SetStartTitle();
        this.SetChooseSkill();
        this.skillBattleWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.skillBattleWindow.SetActive(false);
        this.allChooseMask.SetActive(false);
        this.battleEndWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.battleEndWindow.transform.localScale = new Vector3(5f, 5f, 1f);
        Component[] componentsInChildren = this.battleEndWindow.GetComponentsInChildren<Component>();
        foreach (Component component in componentsInChildren)
        {
            bool flag = component is Graphic;
            if (flag)
            {
                ((Graphic)component).CrossFadeAlpha(0f, 0f, true);
            }
        }
        this.battleEndWindow.SetActive(false);
    }
}
