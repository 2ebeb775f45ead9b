using UnityEngine;

/// <summary>
/// The Yes button of YesOrNoWindow. SetYesOrNoWindow stores the confirm id in ID; a click on Yes
/// closes the window and runs the confirmed action for that id. Over is true from the start of a
/// slide-out until the next slide-in has finished, and clicks are ignored meanwhile. Id -1 is an
/// information box and only closes.
/// </summary>
public class OnClick : MonoBehaviour
{
	public static OnClick instance;

	public int ID = -1;

	public bool Over = true;

	private void Awake()
	{
		OnClick.instance = this;
	}

	private void Start()
	{
		YesOrNoWindow.instance.yes.onClick.AddListener(this.Click);
	}

	public void Click()
	{
		if (this.Over)
		{
			return;
		}
		YesOrNoWindow.instance.CloseYesOrNoWindow();
		this.DoClick(this.ID);
	}

	private void DoClick(int id)
	{
		switch (id)
		{
		case 151:
			WorldMapSystem.instance.RemoveWorkingDate();
			break;
		case 152:
			WorldMapSystem.instance.DoManpowerWork();
			break;
		case 153:
		case 154:
			WorldMapSystem.instance.DoMapHealing(id - 153);
			break;
		case 155:
			WorldMapSystem.instance.IconRemoveWorkingDate();
			break;
		case 201:
			UIDate.instance.ChangeTrun(true);
			break;
		case 301:
			Application.Quit();
			break;
		case 303:
		case 304:
		case 305:
			// 305 is also the new-game confirm; NewGame exists only in the new-game scene.
			if (id == 305 && NewGame.instance != null)
			{
				Loading.instance.LoadingScene(3, SaveDateFile.instance.dateId, true);
			}
			else
			{
				SaveDateFile.instance.DeleteFile(id - 302);
				MainMenu.instance.UpdateSaveDate();
			}
			break;
		case 306:
			DateFile.instance.BackToStartMenu(false);
			break;
		case 401:
		case 407:
			StorySystem.instance.StoryEnd();
			break;
		case 402:
			StorySystem.instance.StartSotryMove();
			break;
		case 403:
			StorySystem.instance.SetPlanCost(false);
			break;
		case 405:
			ShopSystem.instance.ShopingEnd();
			break;
		case 406:
			BookShopSystem.instance.ShopingEnd();
			break;
		case 501:
			HomeSystem.instance.MakeNewBuilding();
			break;
		case 502:
			HomeSystem.instance.MakeBuildingUp();
			break;
		case 503:
			HomeSystem.instance.MakeBuildingRemove();
			break;
		case 504:
			HomeSystem.instance.Study();
			break;
		case 506:
			StudyWindow.instance.SetStudyWindow();
			break;
		case 507:
			StudyWindow.instance.CloseStudyWindow();
			break;
		case 508:
			StudyWindow.instance.StudyEnd();
			break;
		case 509:
			ReadBook.instance.SetReadBookWindow();
			break;
		case 510:
			ReadBook.instance.CloseReadBookWindow();
			break;
		case 511:
			MakeSystem.instance.StartMakeItem();
			break;
		case 512:
			MakeSystem.instance.StartFixItem();
			break;
		case 513:
			MakeSystem.instance.StartChangeItem();
			break;
		case 514:
			MakeSystem.instance.StartPoisonItem();
			break;
		case 515:
			QuquBattleSystem.instance.StartQuquBattle();
			break;
		case 516:
			QuquBattleSystem.instance.surrender = true;
			QuquBattleSystem.instance.CloseQuquBattleWindow();
			break;
		case 517:
			HomeSystem.instance.DoStopRemoveBuilding();
			break;
		case 601:
			WorldMapSystem.instance.StartMoveToNewMap();
			break;
		case 701:
			ActorMenu.instance.NewMianActor();
			break;
		case 702:
			ActorMenu.instance.ActorBack();
			break;
		case 703:
			ActorMenu.instance.ReleaseActor();
			break;
		case 801:
			// The duel's first question went to the enemy; it asks once the notice is read.
			SkillBattleSystem.instance.StartCoroutine(SkillBattleSystem.instance.EnemySetQusetion(0.5f));
			break;
		case 802:
			ActorScore.instance.DoGetScoreBooty();
			break;
		case 803:
			ActorScore.instance.DoRemoveChooseGongFa();
			break;
		case 804:
			ActorScore.instance.GetImageShowOver();
			break;
		case 805:
			ActorScore.instance.CloseScoreWindow();
			break;
		case 901:
			// Tutorial 401 ends at the stalled skill; the lesson goes on with the gong fa tab (402).
			DateFile.instance.teachingOpening = 402;
			HomeSystem.instance.OpenStudyWindow();
			break;
		case 902:
			ReadBook.instance.startRead = true;
			break;
		case 903:
			StudyWindow.instance.TeachingSetMassage();
			break;
		}
	}
}
