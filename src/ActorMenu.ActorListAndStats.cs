public partial class ActorMenu : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Reorders the row objects under listActorsHolder by sibling index and resets each row's icons
	/// and mood face. Each id in showActors must have a child named "Actor,&lt;id&gt;", because the
	/// result of Find is used without a null check. For the player's side the order is: the main
	/// actor, then team members, then the remaining actors, then actors whose field 27 is 1, then
	/// actors with a job. Within each group, showActors order is kept.
	/// </summary>
	public void SortActorList()
	{
		// Running sibling index shared by every group loop, so each group is placed directly after
		// the one before it.
		int num = 0;
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		for (int i = 0; i < this.showActors.Count; i++)
		{
			list.Add(this.showActors[i]);
		}
		// The tests are checked in order and the first match wins. For example, a team member who
		// also has field 27 equal to 1 lands in the team group, not in list4.
		if (!this.isEnemy)
        {
			System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> list3 = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> list4 = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<int> list5 = new System.Collections.Generic.List<int>();
            for (int j = 0; j < list.Count; j++)
            {
				int num2 = list[j];
				// The main actor is placed as soon as it is found. No earlier iteration advances
				// num, so it always takes index 0 when present.
				if (num2 == DateFile.instance.MianActorID())
				{
					UnityEngine.Transform transform4 = this.listActorsHolder.Find("Actor," + num2);
					SetListActor component = transform4.GetComponent<SetListActor>();
					component.SetInTeamIcon(true);
					component.SetInBuildingIcon(false);
					component.RestMoodFace();
					transform4.SetSiblingIndex(num);
					num++;
				}
				else if (DateFile.instance.acotrTeamDate.Contains(num2))
				{
					list2.Add(num2);
				}
				else if (int.Parse(DateFile.instance.GetActorDate(num2, 27, false)) == 1)
				{
					list4.Add(num2);
				}
				else if (DateFile.instance.ActorIsWorking(num2) != null)
				{
					list3.Add(num2);
				}
				else
				{
					list5.Add(num2);
				}
			}
			// Team members keep the team icon on.
			for (int k = 0; k < list2.Count; k++)
			{
				int num3 = list2[k];
				UnityEngine.Transform transform4 = this.listActorsHolder.Find("Actor," + num3);
				SetListActor component = transform4.GetComponent<SetListActor>();
				component.SetInTeamIcon(true);
				component.SetInBuildingIcon(false);
				component.RestMoodFace();
				transform4.SetSiblingIndex(num);
				num++;
			}
			// Actors who are not in the team, have field 27 other than 1 and have no job: both
			// icons off.
			for (int l = 0; l < list5.Count; l++)
			{
				int num4 = list5[l];
				UnityEngine.Transform transform4 = this.listActorsHolder.Find("Actor," + num4);
				SetListActor component = transform4.GetComponent<SetListActor>();
				component.SetInTeamIcon(false);
				component.SetInBuildingIcon(false);
				component.RestMoodFace();
				transform4.SetSiblingIndex(num);
				num++;
			}
			// Actors with field 27 equal to 1: both icons off, but they sort below the previous
			// group.
			for (int m = 0; m < list4.Count; m++)
			{
				int num5 = list4[m];
				UnityEngine.Transform transform4 = this.listActorsHolder.Find("Actor," + num5);
				SetListActor component = transform4.GetComponent<SetListActor>();
				component.SetInTeamIcon(false);
				component.SetInBuildingIcon(false);
				component.RestMoodFace();
				transform4.SetSiblingIndex(num);
				num++;
			}
			// Actors with a job are placed last, with the building icon on.
			for (int n = 0; n < list3.Count; n++)
			{
				int num6 = list3[n];
				UnityEngine.Transform transform4 = this.listActorsHolder.Find("Actor," + num6);
				SetListActor component = transform4.GetComponent<SetListActor>();
				component.SetInTeamIcon(false);
				component.SetInBuildingIcon(true);
				component.RestMoodFace();
				transform4.SetSiblingIndex(num);
				num++;
			}
		}
        else
        {
			// On the enemy side no grouping is done: rows follow showActors order with both icons
			// off.
			for (int j = 0; j < list.Count; j++)
			{
				int num2 = list[j];
				UnityEngine.Transform transform4 = this.listActorsHolder.Find("Actor," + num2);
				SetListActor component = transform4.GetComponent<SetListActor>();
				component.SetInTeamIcon(false);
				component.SetInBuildingIcon(false);
				component.RestMoodFace();
				transform4.SetSiblingIndex(num);
				num++;
			}
		}
		// The counter shows the family size for the player's side and the shown count for an
		// enemy. It is colored 20003 up to the maximum and 20010 above it. Example: 12 members
		// with a maximum of 10 give "12 / 10" in color 20010.
		int age = !this.isEnemy ? DateFile.instance.GetFamily(true, true).Count : this.showActors.Count;
		this.familySizeText.text = DateFile.instance.SetColoer((age <= DateFile.instance.GetMaxFamilySize()) ? 20003 : 20010, age + " / " + DateFile.instance.GetMaxFamilySize(), false);
	}
    /// <summary>
    /// Refreshes the favor text on every row except the main actor's. The actor id is parsed from
    /// the part of the row name after the comma, so every child must be named "Actor,&lt;id&gt;".
    /// </summary>
    public void UpdateActorListFavor()
    {
		for (int i = 0; i < this.listActorsHolder.childCount; i++)
		{
			if (int.Parse(this.listActorsHolder.GetChild(i).gameObject.name.Split(new char[] { ',' })[1]) != DateFile.instance.MianActorID())
			{
				// A favor of -1 is shown as message 303 text in color 20002 instead of a number.
				int actorFavor = DateFile.instance.GetActorFavor(false, DateFile.instance.MianActorID(),  int.Parse(this.listActorsHolder.GetChild(i).gameObject.name.Split(new char[] { ',' })[1]), false, false);
				this.listActorsHolder.GetChild(i).GetComponent<SetListActor>().listActorFavorText.text = ((actorFavor != -1) ? this.Color5(actorFavor, true, -1) : DateFile.instance.SetColoer(20002, DateFile.instance.massageDate[303][2], false));
			}
		}
	}
    /// <summary>
    /// Re-applies SetActor to every row, using the id parsed from the row's name.
    /// </summary>
    public void UpdateActorListFace()
    {
		for (int i = 0; i < this.listActorsHolder.childCount; i++)
		{
			this.listActorsHolder.GetChild(i).GetComponent<SetListActor>().SetActor(int.Parse(this.listActorsHolder.GetChild(i).gameObject.name.Split(new char[] { ',' })[1]));
		}
	}
    /// <summary>
    /// Unity's Object.Destroy takes effect at the end of the frame. childCount therefore does not
    /// shrink during this loop and every child is visited. The rows can still be found by name
    /// until the frame ends.
    /// </summary>
    private void RemoveActorList()
    {
		for (int i = 0; i < this.listActorsHolder.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.listActorsHolder.GetChild(i).gameObject);
		}
	}
    /// <summary>
    /// Builds the text of the secondary-attribute panel. Each line goes into a map keyed by
    /// attribute id, and negative keys hold section headers so they never clash with the positive
    /// ids. A second pass rewrites lines whose value is neutral, or appends the firstId text to
    /// them. The result is concatenated into otherAttText.
    /// </summary>
    private void UpdateOtherAttText(int key, System.Collections.Generic.Dictionary<int, string> firstId = null)
    {
		// Field 99 of the current level entry must split on '|' into at least two integers. For an
		// enemy, a part equal to 2 shows that slot's up icon and a part equal to 1 shows its down
		// icon. Example: "2|1" turns on up icon 0 and down icon 1.
		string[] array = DateFile.instance.gameLevelDate[DateFile.instance.enemyBorn][99].Split(new char[]
		{
			'|'
		});
		this.gameLevelUpIcon[0].SetActive(this.isEnemy && int.Parse(array[0]) == 2);
		this.gameLevelUpIcon[1].SetActive(this.isEnemy && int.Parse(array[1]) == 2);
		this.gameLevelDownIcon[0].SetActive(this.isEnemy && int.Parse(array[0]) == 1);
		this.gameLevelDownIcon[1].SetActive(this.isEnemy && int.Parse(array[1]) == 1);
		// Prefix placed at the start of every attribute line.
		string colorTitle = WindowManage.instance.Dit();
		// Any nonzero result counts as in battle, and the flag is passed to every BattleVaule
		// getter below.
		bool inBattle = DateFile.instance.ActorIsInBattle(key) != 0;
		System.Collections.Generic.Dictionary<int, string> dictionary = new System.Collections.Generic.Dictionary<int, string>();
		dictionary.Add(-2, WindowManage.instance.SetMassageTitle(8006, 0, 0, 10002));
		int magicSpeed = BattleVaule.instance.GetMagicSpeed(!this.isEnemy, key, inBattle, 0);
		int magicSpeed2 = BattleVaule.instance.GetMagicSpeed(!this.isEnemy, key, inBattle, 1);
		int num = int.Parse(DateFile.instance.GetActorDate(key, 1103, true));
		int num2 = int.Parse(DateFile.instance.GetActorDate(key, 1104, true));
		int num3 = int.Parse(DateFile.instance.GetActorDate(key, 1105, true));
		// Both magic speeds are stored in hundredths and shown with two decimals. Example: 150 is
		// shown as "1.50".
		dictionary.Add(1101, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(0, true), DateFile.instance.SetColoer(20005, ((float)magicSpeed / 100f).ToString("f2"), false)));
		dictionary.Add(1102, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(1, true), DateFile.instance.SetColoer(20005, ((float)magicSpeed2 / 100f).ToString("f2"), false)));
		// For 1103 and 1104, values below 100 get color 20004, exactly 100 gets 20003 and above
		// 100 gets 20010. This is the reverse of the rule used for keys 92 onward, where below 100
		// is 20010 and above is 20004.
		dictionary.Add(1103, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(2, true), DateFile.instance.SetColoer((num >= 100) ? ((num <= 100) ? 20003 : 20010) : 20004, num + "%", false)));
		dictionary.Add(1104, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(3, true), DateFile.instance.SetColoer((num2 >= 100) ? ((num2 <= 100) ? 20003 : 20010) : 20004, num2 + "%", false)));
		// 1105 is stored as an offset from 100 and shown with 100 added. Example: 25 is shown as
		// "125%", always in color 20008.
		dictionary.Add(1105, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(4, true), DateFile.instance.SetColoer(20008, (num3 + 100) + "%", false)));
		dictionary.Add(-3, "\n" + WindowManage.instance.SetMassageTitle(8006, 0, 1, 10002));
		// These three values are shown with a leading "+", in color 20005 when positive and 20002
		// otherwise.
		int num4 = DateFile.instance.AttAttr(key, 0, 0);
		int num5 = DateFile.instance.AttAttr(key, 1, 0);
		int num6 = DateFile.instance.AttAttr(key, 2, 0);
		int num7 = int.Parse(DateFile.instance.GetActorDate(key, 92, true));
		int num8 = int.Parse(DateFile.instance.GetActorDate(key, 93, true));
		int num9 = int.Parse(DateFile.instance.GetActorDate(key, 94, true));
		// For an enemy, the level modifier's distance from 100 is added to all three values.
		// Example: if SetGameLevelValue(3, 100) returns 120, a stored 100 is shown as 120%.
		if (this.isEnemy)
		{
			num7 += BattleVaule.instance.SetGameLevelValue(3, 100) - 100;
			num8 += BattleVaule.instance.SetGameLevelValue(3, 100) - 100;
			num9 += BattleVaule.instance.SetGameLevelValue(3, 100) - 100;
		}
		dictionary.Add(71, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(20, true), DateFile.instance.SetColoer((num4 > 0) ? 20005 : 20002, "+" + num4, false)));
		dictionary.Add(72, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(21, true), DateFile.instance.SetColoer((num5 > 0) ? 20005 : 20002, "+" + num5, false)));
		dictionary.Add(73, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(22, true), DateFile.instance.SetColoer((num6 > 0) ? 20005 : 20002, "+" + num6, false)));
		dictionary.Add(92, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(5, true), DateFile.instance.SetColoer((num7 >= 100) ? ((num7 <= 100) ? 20003 : 20004) : 20010, num7 + "%", false)));
		dictionary.Add(93, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(6, true), DateFile.instance.SetColoer((num8 >= 100) ? ((num8 <= 100) ? 20003 : 20004) : 20010, num8 + "%", false)));
		dictionary.Add(94, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(7, true), DateFile.instance.SetColoer((num9 >= 100) ? ((num9 <= 100) ? 20003 : 20004) : 20010, num9 + "%", false)));
		int num10 = int.Parse(DateFile.instance.GetActorDate(key, 95, true));
		int num11 = int.Parse(DateFile.instance.GetActorDate(key, 96, true));
		int num12 = int.Parse(DateFile.instance.GetActorDate(key, 97, true));
		int num13 = int.Parse(DateFile.instance.GetActorDate(key, 98, true));
		// Only 97 and 98 get the enemy adjustment, and they use modifier 5. 95 and 96 are shown as
		// stored.
		if (this.isEnemy)
		{
			num12 += BattleVaule.instance.SetGameLevelValue(5, 100) - 100;
			num13 += BattleVaule.instance.SetGameLevelValue(5, 100) - 100;
		}
		dictionary.Add(95, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(8, true), DateFile.instance.SetColoer((num10 >= 100) ? ((num10 <= 100) ? 20003 : 20004) : 20010, num10 + "%", false)));
		dictionary.Add(96, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(9, true), DateFile.instance.SetColoer((num11 >= 100) ? ((num11 <= 100) ? 20003 : 20004) : 20010, num11 + "%", false)));
		dictionary.Add(97, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(18, true), DateFile.instance.SetColoer((num12 >= 100) ? ((num12 <= 100) ? 20003 : 20004) : 20010, num12 + "%", false)));
		dictionary.Add(98, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(19, true), DateFile.instance.SetColoer((num13 >= 100) ? ((num13 <= 100) ? 20003 : 20004) : 20010, num13 + "%", false)));
		int num14 = int.Parse(DateFile.instance.GetActorDate(key, 22, true));
		int num15 = int.Parse(DateFile.instance.GetActorDate(key, 23, true));
		int num16 = int.Parse(DateFile.instance.GetActorDate(key, 1110, true));
		dictionary.Add(-5, "\n" + WindowManage.instance.SetMassageTitle(8006, 0, 3, 10002));
		dictionary.Add(22, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(15, true), DateFile.instance.SetColoer((num14 >= 100) ? ((num14 <= 100) ? 20003 : 20004) : 20010, num14 + "%", false)));
		dictionary.Add(23, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(13, true), DateFile.instance.SetColoer((num15 >= 100) ? ((num15 <= 100) ? 20003 : 20004) : 20010, num15 + "%", false)));
		dictionary.Add(1110, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(14, true), DateFile.instance.SetColoer((num16 >= 100) ? ((num16 <= 100) ? 20003 : 20004) : 20010, num16 + "%", false)));
		dictionary.Add(-6, "\n" + WindowManage.instance.SetMassageTitle(8006, 0, 2, 10002));
		int num17 = BattleVaule.instance.GetAttackSpeedPower(!this.isEnemy, key, inBattle);
		int num18 = int.Parse(DateFile.instance.GetActorDate(key, 1108, true));
		int num19 = int.Parse(DateFile.instance.GetActorDate(key, 1106, true));
		int moveSpeed = BattleVaule.instance.GetMoveSpeed(!this.isEnemy, key, inBattle, 0);
		int moveRange = BattleVaule.instance.GetMoveRange(!this.isEnemy, key, inBattle, 0);
		// Move speed is in hundredths with a neutral value of 100. Move range is in tenths with a
		// neutral value of 10. Example: a range of 15 is shown as "1.50".
		dictionary.Add(1109, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(16, true), DateFile.instance.SetColoer((moveSpeed >= 100) ? ((moveSpeed <= 100) ? 20003 : 20004) : 20010, ((float)moveSpeed / 100f).ToString("f2"), false)));
		dictionary.Add(1111, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(17, true), DateFile.instance.SetColoer((moveRange >= 10) ? ((moveRange <= 10) ? 20003 : 20004) : 20010, ((float)moveRange / 10f).ToString("f2"), false)));
		dictionary.Add(1107, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(10, true), DateFile.instance.SetColoer((num17 >= 100) ? ((num17 <= 100) ? 20003 : 20004) : 20010, num17 + "%", false)));
		dictionary.Add(1108, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(11, true), DateFile.instance.SetColoer((num18 >= 100) ? ((num18 <= 100) ? 20003 : 20004) : 20010, num18 + "%", false)));
		dictionary.Add(1106, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(12, true), DateFile.instance.SetColoer((num19 >= 100) ? ((num19 <= 100) ? 20003 : 20004) : 20010, num19 + "%", false)));
		// Lines are added to dictionary2 in the same order as dictionary, and the final text
		// follows the order in which dictionary2 returns its keys.
		System.Collections.Generic.Dictionary<int, string> dictionary2 = new System.Collections.Generic.Dictionary<int, string>();
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>(dictionary.Keys);
		// Ids listed in firstId get extra text appended to their line; a null firstId adds
		// nothing.
		System.Collections.Generic.List<int> list2 = (firstId == null) ? new System.Collections.Generic.List<int>() : new System.Collections.Generic.List<int>(firstId.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			int num20 = list[i];
			string text = dictionary[list[i]];
			if (!dictionary2.ContainsKey(num20))
			{
				// When a value is exactly neutral, the line is rebuilt with the uncolored name and
				// wrapped in color 10000, replacing the value color. For 1105 the neutral value is
				// a stored 0, which is shown as 100%. Keys 71–73, 1101, 1102, 1109, 1111 and the
				// headers keep their first text.
				switch (num20)
				{
				case 22:
					if (num14 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(15, false), "100%"), false);
					}
					break;
				case 23:
					if (num15 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(13, false), "100%"), false);
					}
					break;
				case 92:
					if (num7 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(5, false), "100%"), false);
					}
					break;
				case 93:
					if (num8 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(6, false), "100%"), false);
					}
					break;
				case 94:
					if (num9 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(7, false), "100%"), false);
					}
					break;
				case 95:
					if (num10 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(8, false), "100%"), false);
					}
					break;
				case 96:
					if (num11 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(9, false), "100%"), false);
					}
					break;
				case 97:
					if (num12 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(18, false), "100%"), false);
					}
					break;
				case 98:
					if (num13 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(19, false), "100%"), false);
					}
					break;
				case 1103:
					if (num == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(2, false), "100%"), false);
					}
					break;
				case 1104:
					if (num2 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(3, false), "100%"), false);
					}
					break;
				case 1105:
					if (num3 == 0)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(4, false), "100%"), false);
					}
					break;
				case 1106:
					if (num19 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(12, false), "100%"), false);
					}
					break;
				case 1107:
					if (num17 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(10, false), "100%"), false);
					}
					break;
				case 1108:
					if (num18 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(11, false), "100%"), false);
					}
					break;
				case 1110:
					if (num16 == 100)
					{
						text = DateFile.instance.SetColoer(10000, string.Format("{0}{1}{2}\n", colorTitle, this.OtherAttrName(14, false), "100%"), false);
					}
					break;
				}
				// The override starts from the original line, not the neutral rewrite, removes its
				// newline, appends the firstId text and adds the newline back. Example: "Name
				// 120%\n" with " x" becomes "Name 120% x\n". Ids in firstId that have no line are
				// ignored.
				if (list2.Contains(num20))
				{
					dictionary2.Add(num20, string.Format("{0}{1}\n", dictionary[num20].Replace("\n", ""), firstId[num20]));
				}
				else
				{
					dictionary2.Add(num20, text);
				}
			}
		}
		// Cleared first, so each call replaces the panel instead of appending to it.
		this.otherAttText.text = "";
		System.Collections.Generic.List<int> list3 = new System.Collections.Generic.List<int>(dictionary2.Keys);
		for (int j = 0; j < list3.Count; j++)
		{
			this.otherAttText.text += dictionary2[list3[j]];
		}
	}
	/// <summary>
	/// Returns the name at position index of message 8006 field 1 split on '|', optionally in color
	/// 10003. The callers use indices up to 22, so the string needs at least 23 parts.
	/// </summary>
	private string OtherAttrName(int index, bool haveColor = true)
	{
		if (haveColor)
		{
			return DateFile.instance.SetColoer(10003, DateFile.instance.massageDate[8006][1].Split(new char[]
			{
				'|'
			})[index], false);
		}
		return DateFile.instance.massageDate[8006][1].Split(new char[]
		{
			'|'
		})[index];
	}
	/// <summary>
	/// Copies the resource values into actorValueText one by one. The returned array must be at
	/// least as long as actorValueText.
	/// </summary>
	private void UpdateSocialText(int key)
	{
		int[] actorResources = this.GetActorResources(key);
		for (int i = 0; i < this.actorValueText.Length; i++)
		{
			this.actorValueText[i].text = actorResources[i].ToString();
		}
	}
	/// <summary>
	/// Refreshes the basic-attribute page for one actor: action buttons, the six defence values,
	/// the other panels, and the injury and samsara toggles.
	/// </summary>
	private void UpdateBaseAttr(int key)
	{
		int num = int.Parse(DateFile.instance.GetActorDate(key, 27, false));
		int num2 = int.Parse(DateFile.instance.GetActorDate(key, 11, false));
		// For any actor other than the main one, each button is shown only when all its conditions
		// hold. For the main actor, all four buttons are hidden.
		if (key != DateFile.instance.MianActorID())
		{
			this.actorBackButton.SetActive(!this.isEnemy && !DateFile.instance.battleStart && num2 > 3 && DateFile.instance.gameLine >= 10 && !DateFile.instance.setNewMianActor && num != 1 && DateFile.instance.ActorIsWorking(key) == null);
			this.setNewMianActorButton.SetActive(DateFile.instance.setNewMianActor && !DateFile.instance.battleStart && num != 1 && num2 > 3);
			this.releaseActorButton.SetActive(!this.isEnemy && !DateFile.instance.battleStart && num == 1 && !DateFile.instance.setNewMianActor);
			this.actorTalkButton.SetActive(!this.isEnemy && int.Parse(DateFile.instance.GetActorDate(key, 8, false)) == 1 && !DateFile.instance.battleStart && (!this.cantChanageTeam || DateFile.instance.acotrTeamDate.Contains(key)) && num != 1 && !DateFile.instance.setNewMianActor && DateFile.instance.ActorIsWorking(key) == null);
		}
		else
		{
			this.actorBackButton.SetActive(false);
			this.setNewMianActorButton.SetActive(false);
			this.releaseActorButton.SetActive(false);
			this.actorTalkButton.SetActive(false);
		}
		bool flag = DateFile.instance.ActorIsInBattle(key) != 0;
		// The array position is the index passed to GetDeferDefuse, so changing the order of these
		// texts changes which value each one shows.
		UnityEngine.UI.Text[] array = new UnityEngine.UI.Text[]
		{
			this.defText,
			this.mefText,
			this.dirText,
			this.bloText,
			this.relText,
			this.eveText
		};
		for (int i = 0; i < array.Length; i++)
		{
			array[i].text = BattleVaule.instance.GetDeferDefuse(!this.isEnemy, key, flag, i, 0).ToString();
		}
		this.UpdateMianQi(key, 2);
		this.UpdateOtherAttText(key, null);
		this.UpdateSamsaraActor(key);
		this.UpdateSocialText(key);
		this.ChangeHealth(key, 0);
		// Refreshes poison entries 0 to 5.
		for (int j = 0; j < 6; j++)
		{
			this.UpdatePoison(key, j);
		}
		// Fields 34 to 37 enable injury toggles 3 to 6. If a toggle that is on becomes disabled,
		// it is switched off and toggle 7 is turned on instead.
		for (int k = 0; k < 4; k++)
		{
			bool flag2 = int.Parse(DateFile.instance.GetActorDate(key, 34 + k, false)) == 1;
			this.actorInjuryToggles[k + 3].interactable = flag2;
			if (!flag2 && this.actorInjuryToggles[k + 3].isOn)
			{
				if (this.actorInjuryToggles[k + 3].isOn)
				{
					this.actorInjuryToggles[k + 3].isOn = false;
				}
				this.actorInjuryToggles[7].isOn = true;
			}
		}
		// The samsara toggle is enabled only when life-date list 801 is not empty. If it is on
		// when the list is empty, the selection first moves to the basic-attribute toggle.
		if (DateFile.instance.GetLifeDateList(key, 801, false).Count > 0)
		{
			this.samsaraToggle.interactable = true;
		}
		else
		{
			if (this.samsaraToggle.isOn)
			{
				this.samsaraToggle.isOn = false;
				this.actorBaseAttrToggle.isOn = true;
			}
			this.samsaraToggle.interactable = false;
		}
		// Runs last, after the injury toggles have been adjusted, using the current injuryTyp.
		this.GetActorInjury(key, this.injuryTyp);
	}
}
