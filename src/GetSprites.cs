/*
 * Holds the sprite sets other scripts reach through instance, and loads comma-separated data
 * tables into nested dictionaries keyed by row id and then column id. Awake indexes the bundled
 * TextAssets by name, then loads the TextColor_Date table, which GetDate needs to expand color
 * markers. Each table is read from Data/<name>.txt under the application data path if that file
 * exists, otherwise from the bundled asset of that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text.RegularExpressions;

public class GetSprites : MonoBehaviour
{
    public static GetSprites instance;

    public TextAsset[] baseGameDateAsset;
    /// <summary>
    /// Bundled table text keyed by asset name, used when no file exists on disk.
    /// </summary>
    public Dictionary<string, string> baseGameDate;

    public Sprite[] homeMapBack;
    public Texture2D[] cursorTexture;

    public Sprite[] goodnessIcon;
    //资源制作
    public Sprite[] makeResourceIcon;

	public Sprite[] timeWorkImage;
    //1天切片,1夜切片 
    public Sprite[] timePaseSprite;

    public Sprite[] battleUseImage;
    //0-7是8个危险等级
    public Sprite[] battlerDangerIcon;
    //0-3是中毒等级
    public Sprite[] poisonSprites;

    public Sprite[] trunChangeImage;

    public Sprite[] worldMapPlayerIcon;
    //武学切片
    public Sprite[] skillImage;
    public Sprite[] bigSkillImage;
    //功法切片
    public Sprite[] gongFaImage;
    public Sprite[] bigGongFaImage;

    public Sprite[] eventSprites;

    public Sprite[] partIcon;

    public Sprite[] gangPowerIcon;

    public Sprite[] trunEventImage;

    public Sprite[] readStateIcon;
    public Sprite[] studyStateImage;
    public Sprite[] bookPageIcon;
    //武功属性切片
    public Sprite[] attSprites;
    //剧情地点
    public Sprite[] storyPlaceIcon;

    //需要用到的图，需要程序容易修改名字
    //物品切片
    public UnityEngine.Sprite[] itemSprites;
    //物品底图
    public UnityEngine.Sprite[] itemBackSprites;
    //武学切片
    public Sprite[] gongFaSprites;
    //功法销毁材料切片
    public Sprite[] gongFaCostSprites;
    //家园地图
    public Sprite[] homeMapSprites;
    //剧情地图物体
    public Sprite[] storyMapTerrain;
    public Sprite[] storyMapBase;
    public Sprite[] storyMapArrow;
    //身体单位
    public Sprite[] injuryIcon;
    //星星切片
    public Sprite[] featureStarIcon;
    //建筑切片
    public Sprite[] mapPlaceIcon;
    //技能图标
    public Sprite[] baseSkillIcon;
    //家园分类图标
    public Sprite[] homeTypIcon;
    //蛐蛐资源图片
    public Sprite[] cricketPlaceImage;
    public Sprite[] cricketBox;
    //战斗地点类
    public Sprite[] battleTypSprite;
    public Sprite[] battleFristSprite;
    public Sprite[] battleTeamActionIcon;
    public Sprite[] battleEndTypImage;
    //建筑切片
    public List<Sprite> buildingSprites;
    //背景图片
    public Dictionary<int, Sprite[]> placeBack;
    //人物切片
    public Dictionary<int, Dictionary<int, string>> actorFaceDate;
    public Dictionary<int, Dictionary<int, List<Sprite[]>>> actorFace;
    public Dictionary<int, Dictionary<int, List<Sprite[]>>> actorFaceSmall;

    public Dictionary<int, Dictionary<int, Sprite[]>> childFace;
	public Dictionary<int, Dictionary<int, Sprite[]>> childFaceSmall;
    //蛐蛐切片
    public Dictionary<int, Sprite[]> cricketImage;

    /// <summary>
    /// Color table filled by GetTextColor; column 0 of each row is the text GetDate substitutes for
    /// that row's C_&lt;id&gt; marker.
    /// </summary>
    Dictionary<int, Dictionary<int, string>> textColor;
    /// <summary>
    /// Keys cached for GetDate's marker loop, so GetTextColor has to run before GetDate.
    /// </summary>
    List<int> textColorKeys;
    string dataPath;
    void GetTextColor(string dateName)
    {
        textColor = new Dictionary<int, Dictionary<int, string>>();
        string path = string.Format("{0}/Data/{1}.txt", dataPath, dateName);
        string value = null;
        if (File.Exists(path))
        {
            value = File.OpenText(path).ReadToEnd();
        }
        else
        {
            value = baseGameDate[dateName];
        }
        // Carriage returns are removed and lines split on '\n'; the first line supplies the column
        // ids for every row.
        string[] readTextLine = value.Replace("\r", "").Split("\n"[0]);
        string[] strDate = readTextLine[0].Split(new char[]
        {
            ','
        });
        for (int i = 0; i < readTextLine.Length; i++)
        {
            string[] date = readTextLine[i].Split(new char[]
           {
                ','
           });
            // Rows whose first cell is '#' or empty are skipped, the header too when it starts
            // that way; columns headed '#' or empty are dropped, and cells pass through
            // Regex.Unescape, so an escape such as \n becomes a real newline.
            if (!(date[0] == "#" || date[0] == ""))
            {
                Dictionary<int, string> daoA = new Dictionary<int, string>();
                for (int o = 0; o < strDate.Length; o++)
                {
                    if (!(strDate[o] == "#" || strDate[o] == ""))
                    {
                        daoA.Add(int.Parse(strDate[o]), Regex.Unescape(date[o]));
                    }
                }
                // A repeated row id makes Dictionary.Add throw.
                textColor.Add(int.Parse(date[0]), daoA);
            }
        }
        textColorKeys = new List<int>(textColor.Keys);
    }
    /// <summary>
    /// Same parsing as GetTextColor, but it clears and fills the caller's dictionary and leaves out
    /// the column whose id equals passDateIndex (-1 by default).
    /// </summary>
    public void GetDate(string dateName, Dictionary<int, Dictionary<int, string>> dateList,int passDateIndex = -1)
    {
        dateList.Clear();
        string path = string.Format("{0}/Data/{1}.txt", dataPath, dateName);
        string value = null;
        if (File.Exists(path))
        {
             value = File.OpenText(path).ReadToEnd();
        }
        else
        {
            value = baseGameDate[dateName];
        }
        string[] readTextLine = value.Replace("\r", "").Split("\n"[0]);
        string[] strDate = readTextLine[0].Split(new char[]
        {
            ','
        });
        for (int i = 0; i < readTextLine.Length; i++)
        {
            string[] date = readTextLine[i].Split(new char[]
           {
                ','
           });
            if (!(date[0] == "#" || date[0] == ""))
            {
                Dictionary<int, string> daoA = new Dictionary<int, string>();
                for (int o = 0; o < strDate.Length; o++)
                {
                    if (!(strDate[o] == "#" || strDate[o] == "") && int.Parse(strDate[o]) != passDateIndex)
                    {
                        // Each C_<id> marker becomes that color row's column 0 text and C_D
                        // becomes </color>; with row 3 holding <color=#f00>, "C_3HiC_D" turns into
                        // "<color=#f00>Hi</color>".
                        if (date[o].Contains("C_"))
                        {
                            for (int r = 0; r < textColorKeys.Count; r++)
                            {
                                date[o] = date[o].Replace("C_"+ textColorKeys[r], textColor[textColorKeys[r]][0]);
                            }
                             date[o] = date[o].Replace("C_D", "</color>");
                        }
                        daoA.Add(int.Parse(strDate[o]), Regex.Unescape(date[o]));
                    }
                }
                // Only the Add is locked, which orders it against other code that locks the same
                // dictionary.
                lock (dateList)
                {
                    dateList.Add(int.Parse(date[0]), daoA);
                }
            }
        }
    }
    void Awake()
    {
        instance = this;
        // Cached once for both loaders.
        dataPath = Application.dataPath;
        baseGameDate = new Dictionary<string, string>();
        for (int i = 0; i < baseGameDateAsset.Length; i++)
        {
            // Asset names must be unique, since Add throws on a repeated key.
            baseGameDate.Add(baseGameDateAsset[i].name, baseGameDateAsset[i].text);
        }
        // Runs last because it reads baseGameDate when no file exists, and GetDate needs the color
        // keys it sets.
        GetTextColor("TextColor_Date");
    }
}
