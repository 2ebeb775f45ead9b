/*
 * Writes and reads save slots as JSON files under the persistent data path, with one directory per
 * slot and the shared setting files beside those directories. A save is requested by setting a
 * flag, and LateUpdate on the main thread then starts two background threads for the slot files
 * and a third for the world file. Each slot file is first written under a name ending in '~', and
 * once both slot threads report done, EnsureFiles renames all eight temporary files to their final
 * names, but only if every one of them exists. Loaders try the versioned name first, then fall
 * back to a '.tw' name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

/* 保存读取，包含很多类型的保存读取
 */

public class SaveDateFile : MonoBehaviour
{
	/// <summary>
	/// Set to this component in Awake.
	/// </summary>
	public static SaveDateFile instance;

	/// <summary>
	/// Slot number that Dirpath uses when called without an argument; every save method writes to
	/// this slot, while the loaders take the slot as a parameter.
	/// </summary>
	public int dateId;
	/// <summary>
	/// datePath is set to Application.persistentDataPath in Awake; every file name set there starts
	/// with '/' so it can be appended straight onto a directory path.
	/// </summary>
	public string datePath; public string saveDateName;
	public string GameSettingName, homeBuildingName, PlaceResourceName, WorldDateName1, WorldDateName2, WorldDateName3, WorldDateName4, SystemSettingName, NewGameSettingName, actorLifeName;
	/// <summary>
	/// Suffix appended to every current file name; when that file is missing, loaders look for the
	/// same name with ".tw" in its place.
	/// </summary>
	public string saveVersionName;
    /// <summary>
    /// When true, GetSaveFilesSuffix adds "_test" to the SaveFiles folder name, and Awake may seed
    /// SaveFiles_test from an existing SaveFiles folder under Application.dataPath.
    /// </summary>
    public bool testBranch = false;
    //线程分离
    public bool saveSaveDate = false; public bool saveWorldDate = false; public bool saveSaveDateOK1 = false; public bool saveSaveDateOK2 = false; private Thread saveThread1, saveThread2; private static readonly object saveLockObject1 = new object(); private static readonly object saveLockObject2 = new object();


    /// <summary>
    /// Only raises the flag; the write runs on a thread started by the next LateUpdate, so the file
    /// is not on disk when this returns.
    /// </summary>
    public void SaveNewWorldDate()
    {
        saveWorldDate = true;
    }

    /// <summary>
    /// If an earlier save's threads are still alive, the request stays pending and LateUpdate
    /// starts it once they have finished.
    /// </summary>
    public void SaveGameDate()
    {
        //　　保存游戏  
        saveSaveDate = true;
    }

    string Dirpath(int _dateId = -1)
    {
        if (_dateId == -1)
            _dateId = dateId;
        // With datePath "/p", testBranch off and slot 3 this gives "/p/SaveFiles/Date_3"; with
        // testBranch on it gives "/p/SaveFiles_test/Date_3".
        return string.Format("{0}/SaveFiles{1}/Date_{2}", datePath, GetSaveFilesSuffix(), _dateId);
    }

    /// <summary>
    /// Sets DateFile.instance.playTime before FillDate so the snapshot carries the time of this
    /// save; the file is written under the '~' name and is only promoted by EnsureFiles.
    /// </summary>
    private void SaveSaveDate()
    {
        // Created on every save because the slot directory may not exist yet, for example after
        // DeleteFile removed it.
        CreateDirectory(Dirpath());
        string filename = string.Format("{0}{1}{2}~", Dirpath(), saveDateName, saveVersionName);
        // Clears a temporary file left by an earlier save that was never promoted.
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        DateFile.instance.playTime = DateTime.Now.ToString("yyyy - MM - dd   [ HH : mm ]");
        DateFile.SaveDate saveDate = new DateFile.SaveDate();
        saveDate.FillDate();
        SetData(filename, saveDate);
    }

    /// <summary>
    /// Runs on the first save thread, like SaveWorldMapState, SaveWorldMapWorkState and
    /// SaveSaveDate.
    /// </summary>
    private void SaveGameSetting()
    {
        CreateDirectory(Dirpath());
        string filename = string.Format("{0}{1}{2}~", Dirpath(), GameSettingName, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        DateFile.GameSetting gameSetting = new DateFile.GameSetting();
        gameSetting.FillDate();
        SetData(filename, gameSetting);
    }

    /// <summary>
    /// Runs on the second save thread, together with SavePlaceShowDate, SavePlaceResource and
    /// SaveActorLife.
    /// </summary>
    private void SaveHomeBuildingDate()
    {
        CreateDirectory(Dirpath());
        string filename = string.Format("{0}{1}{2}~", Dirpath(), homeBuildingName, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        DateFile.HomeBuildingDate homeBuildingDate = new DateFile.HomeBuildingDate();
        homeBuildingDate.FillDate();
        SetData(filename, homeBuildingDate);
    }


	private void SaveWorldMapState()
	{
		CreateDirectory(Dirpath());
		// The world map state is stored under WorldDateName2; LoadWorldMapState reads the same
		// name.
		string filename = string.Format("{0}{1}{2}~", Dirpath(), WorldDateName2, saveVersionName);
		if (File.Exists(filename))
		{
			File.Delete(filename);
		}

		DateFile.WorldMapState worldMapState = new DateFile.WorldMapState();
		worldMapState.FillDate();
		SetData(filename, worldMapState);
	}

    private void SaveWorldMapWorkState()
    {
        CreateDirectory(Dirpath());
        // Stored under WorldDateName4, matching LoadWorldMapWorkState.
        string filename = string.Format("{0}{1}{2}~", Dirpath(), WorldDateName4, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }

        DateFile.WorldMapWorkState worldMapWorkState = new DateFile.WorldMapWorkState();
        worldMapWorkState.FillDate();
        SetData(filename, worldMapWorkState);
    }


    private void SavePlaceShowDate()
    {
        CreateDirectory(Dirpath());
        // Stored under WorldDateName3, matching LoadPlaceShowDate.
        string filename = string.Format("{0}{1}{2}~", Dirpath(), WorldDateName3, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        DateFile.PlaceShowDate placeShowDate = new DateFile.PlaceShowDate();
        placeShowDate.FillDate();
        SetData(filename, placeShowDate);
    }

    private void SavePlaceResource()
    {
        CreateDirectory(Dirpath());
        string filename = string.Format("{0}{1}{2}~", Dirpath(), PlaceResourceName, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }

        DateFile.PlaceResource placeResource = new DateFile.PlaceResource();
        placeResource.FillDate();
        SetData(filename, placeResource);
    }

    private void SaveActorLife()
    {
        CreateDirectory(Dirpath());
        string filename = string.Format("{0}{1}{2}~", Dirpath(), actorLifeName, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }

        DateFile.ActorLife actorLife = new DateFile.ActorLife();
        actorLife.FillDate();
        SetData(filename, actorLife);
    }

    /// <summary>
    /// 写入世界信息
    /// </summary>
    private void SaveWorldDate()
    {
        // Unlike the slot files, this one is promoted right here rather than by EnsureFiles, which
        // is why WorldDateName1 is absent from the EnsureFiles list.
        CreateDirectory(Dirpath());
        string filename = string.Format("{0}{1}{2}~", Dirpath(), WorldDateName1, saveVersionName);
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        string tempFilename = string.Format("{0}{1}{2}", Dirpath(), WorldDateName1, saveVersionName);
        DateFile.WorldDate worldDate = new DateFile.WorldDate();
        worldDate.FillDate();
        SetData(filename, worldDate);

        // The old final file is deleted first because File.Move throws when the target exists;
        // between the delete and the move, only the '~' copy is on disk.
        if (File.Exists(tempFilename))
        {
            File.Delete(tempFilename);
        }
        File.Move(filename, tempFilename);
    }

    /// <summary>
    /// 写入系统信息(写入在外部)
    /// </summary>
    public void SaveSystemSetting()
    {
        // This file sits in the SaveFiles folder itself rather than in a slot directory, so all
        // slots share it; it is written synchronously on the calling thread.
        CreateDirectory(datePath + "/SaveFiles" + GetSaveFilesSuffix());
        // With datePath "/p" and testBranch off, this is "/p/SaveFiles/Game_Setting.twV0~".
        string filename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{SystemSettingName}{saveVersionName}~";
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        string tempFilename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{SystemSettingName}{saveVersionName}";
        DateFile.SystemSetting systemSetting = new DateFile.SystemSetting();
        systemSetting.FillDate();
        SetSetting(filename, systemSetting);

        if (File.Exists(tempFilename))
        {
            File.Delete(tempFilename);
        }
        File.Move(filename, tempFilename);
    }

    /// <summary>
    /// 写入新游戏设置(写入在外部)
    /// </summary>
    public void SaveNewGameSetting()
    {
        // Shared across slots like the system setting, but written with SetData instead of
        // SetSetting.
        CreateDirectory(datePath + "/SaveFiles" + GetSaveFilesSuffix());
        string filename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{NewGameSettingName}{saveVersionName}~";
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        string tempFilename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{NewGameSettingName}{saveVersionName}";
        DateFile.NewGameSetting newGameSetting = new DateFile.NewGameSetting();
        newGameSetting.FillDate();
        SetData(filename, newGameSetting);

        if (File.Exists(tempFilename))
        {
            File.Delete(tempFilename);
        }
        File.Move(filename, tempFilename);
    }



    /// <summary>
    /// Returns null when neither the versioned file nor the '.tw' file exists; exceptions from
    /// reading or parsing are not caught here.
    /// </summary>
    public DateFile.SaveDate LoadSaveDate(int _dateId)	
    {
        string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), saveDateName, saveVersionName);

        if (File.Exists(filename))
		{
			// False because SetData writes current files as plain JSON.
			return (DateFile.SaveDate)GetData(filename, typeof(DateFile.SaveDate), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), saveDateName, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			// The '.tw' fallback goes through the decrypt path unless GetData recognises its
			// header first.
			return (DateFile.SaveDate)GetData(Tfilename, typeof(DateFile.SaveDate), true);
		}		
			
	}

	/// <summary>
	/// Same lookup order as LoadSaveDate, applied to GameSettingName.
	/// </summary>
	public DateFile.GameSetting LoadGameSetting(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), GameSettingName, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.GameSetting)GetData(filename, typeof(DateFile.GameSetting), false);
		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), GameSettingName, ".tw");
			if (!File.Exists(Tfilename))
			{
				return null;
			}

			return (DateFile.GameSetting)GetData(Tfilename, typeof(DateFile.GameSetting), true);
		}
	}

	public DateFile.HomeBuildingDate LoadHomeBuildingDate(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), homeBuildingName, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.HomeBuildingDate)GetData(filename, typeof(DateFile.HomeBuildingDate), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), homeBuildingName, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.HomeBuildingDate)GetData(Tfilename, typeof(DateFile.HomeBuildingDate), true);
		}
	}

	public DateFile.WorldDate LoadWorldDate(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName1, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.WorldDate)GetData(filename, typeof(DateFile.WorldDate), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName1, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.WorldDate)GetData(Tfilename, typeof(DateFile.WorldDate), true);
		}
	}

	public DateFile.WorldMapState LoadWorldMapState(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName2, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.WorldMapState)GetData(filename, typeof(DateFile.WorldMapState), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName2, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.WorldMapState)GetData(Tfilename, typeof(DateFile.WorldMapState), true);
		}
	}

    public DateFile.WorldMapWorkState LoadWorldMapWorkState(int _dateId)
    {
        string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName4, saveVersionName);
        if (File.Exists(filename))
        {
            return (DateFile.WorldMapWorkState)GetData(filename, typeof(DateFile.WorldMapWorkState), false); //读取存档文件

        }
        else
        {
            string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName4, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
            if (!File.Exists(Tfilename))
            {
                return null;
            }
            return (DateFile.WorldMapWorkState)GetData(Tfilename, typeof(DateFile.WorldMapWorkState), true);
        }
    }

    public DateFile.PlaceShowDate LoadPlaceShowDate(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName3, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.PlaceShowDate)GetData(filename, typeof(DateFile.PlaceShowDate), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), WorldDateName3, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.PlaceShowDate)GetData(Tfilename, typeof(DateFile.PlaceShowDate), true);
		}
	}

	/// <summary>
	/// Reads the file that SavePlaceResource writes.
	/// </summary>
	public DateFile.PlaceResource LoadResource(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), PlaceResourceName, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.PlaceResource)GetData(filename, typeof(DateFile.PlaceResource), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), PlaceResourceName, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.PlaceResource)GetData(Tfilename, typeof(DateFile.PlaceResource), true);
		}
	}

	public DateFile.ActorLife LoadActorLife(int _dateId)
	{
		string filename = string.Format("{0}{1}{2}", Dirpath(_dateId), actorLifeName, saveVersionName);
		if (File.Exists(filename))
		{
			return (DateFile.ActorLife)GetData(filename, typeof(DateFile.ActorLife), false); //读取存档文件

		}
		else
		{
			string Tfilename = string.Format("{0}{1}{2}", Dirpath(_dateId), actorLifeName, ".tw");   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.ActorLife)GetData(Tfilename, typeof(DateFile.ActorLife), true);
		}
	}

	/// <summary>
	/// Reads from the shared SaveFiles folder rather than a slot directory, so it takes no slot
	/// number.
	/// </summary>
	public DateFile.NewGameSetting LoadNewGameSetting()
	{
		string filename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{NewGameSettingName}{saveVersionName}";
		if (File.Exists(filename))
		{
			return (DateFile.NewGameSetting)GetData(filename, typeof(DateFile.NewGameSetting), false); //读取存档文件

		}
		else
		{
			string Tfilename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{NewGameSettingName}.tw";   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.NewGameSetting)GetData(Tfilename, typeof(DateFile.NewGameSetting), true);
		}
	}

	/// <summary>
	/// Both the versioned file and the '.tw' file are read by GetSetting, which does no header
	/// check and no decryption.
	/// </summary>
	public DateFile.SystemSetting LoadSystemSetting()
	{
		string filename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{SystemSettingName}{saveVersionName}";
		if (File.Exists(filename))
		{
			return (DateFile.SystemSetting)GetSetting(filename, typeof(DateFile.SystemSetting)); //读取设置文件

		}
		else
		{
			string Tfilename = $"{datePath}/SaveFiles{GetSaveFilesSuffix()}{SystemSettingName}.tw";   // 对旧的存档文件名兼容，使用.tw旧文档
			if (!File.Exists(Tfilename))
			{
				return null;
			}
			return (DateFile.SystemSetting)GetSetting(Tfilename, typeof(DateFile.SystemSetting));
		}
	}

	/// <summary>
	/// Removes the whole slot directory, temporary '~' files included; a missing directory does
	/// nothing.
	/// </summary>
	public void DeleteFile(int fileid)
	{
		string filename = Dirpath(fileid);
		if (Directory.Exists(filename))
		{
			Directory.Delete(filename, true);
		}
	}

	/// <summary>
	/// The first loop only checks: if any of the eight '~' files is missing, it returns before
	/// renaming anything, so an incomplete save leaves the previous final files untouched.
	/// </summary>
	public void EnsureFiles()
	{
		string[] nameArray = new string[]
		{
			GameSettingName, WorldDateName2, WorldDateName4,
			saveDateName, homeBuildingName, WorldDateName3, PlaceResourceName, actorLifeName
		};
		string dirPath = Dirpath();
		string[] sourceNameArray = new string[nameArray.Length];
		string[] targetNameArray = new string[nameArray.Length];
		for (int i = 0; i < nameArray.Length; i++)
		{
			sourceNameArray[i] = dirPath + nameArray[i] + saveVersionName + '~';
			targetNameArray[i] = dirPath + nameArray[i] + saveVersionName;
			if (!File.Exists(sourceNameArray[i]))
			{
				return;
			}
		}

		for (int j = 0; j < nameArray.Length; j++)
		{
			string sourceName = sourceNameArray[j];
			string targetName = targetNameArray[j];

			// Deleting first is required because File.Move will not overwrite an existing target.
			if (File.Exists(targetName))
			{
				File.Delete(targetName);
			}
			File.Move(sourceName, targetName);
		}
	}






	/// <summary>
	/// 线程分离
	/// </summary>
	void LateUpdate()
	{

		if (saveSaveDate && !(saveThread1 != null && saveThread1.IsAlive) && !(saveThread2 != null && saveThread2.IsAlive))  // a new save waits for the last one's threads, whose flags would count for it
        {
			// The flag is cleared before the threads start, so a request made while they run is
			// held for a later frame.
			saveSaveDate = false;
			// Each save thread decrements this once, so it falls from 2 to 0 when both have
			// finished.
			DateFile.instance.showSave = 2;  // 图标刷新

			// Clearing both flags here stops a value left by an earlier save from pairing with
			// this save's threads.
			saveSaveDateOK1 = false; saveSaveDateOK2 = false;
			//线程分离2
			SaveThreadStart1();
			SaveThreadStart2();
		}

		// Both flags are only ever set by the threads and checked here, so promotion always runs
		// on the main thread, in some frame after the second thread finishes.
		if (saveSaveDateOK1 && saveSaveDateOK2)  // 确保保存存档在所有完成后才进行数据的移动
		{
			saveSaveDateOK1 = false; saveSaveDateOK2 = false;
			EnsureFiles();  // SaveFiles/Date_0/TW_Save_Date_0.twV0~  --> SaveFiles/Date_0/TW_Save_Date_0.twV0

		}

		// No alive check here; a second request while a world save runs starts another thread, and
		// the lock in UpdateWorld makes the two writes run one after the other.
		if (saveWorldDate)
        {
			saveWorldDate = false;
			WorldThreadStart();
        }

	}


	void SaveThreadStart1()
	{
		Thread thread = new Thread(UpdateSave1);
		thread.IsBackground = true;
		thread.Start();
		// The reference is kept so that LateUpdate can test IsAlive before starting the next save.
		saveThread1 = thread;
	}

	void SaveThreadStart2()
	{
		Thread thread = new Thread(UpdateSave2);
		thread.IsBackground = true;
		thread.Start();
		saveThread2 = thread;
	}
	void WorldThreadStart()
	{
		Thread thread = new Thread(UpdateWorld);
		thread.IsBackground = true;
		thread.Start();
	}

	/// <summary>
	/// The OK flag is set only after all four files are written, so EnsureFiles cannot run on a
	/// partly written set.
	/// </summary>
	void UpdateSave1()
	{ 
		lock (saveLockObject1)
		{
			SaveGameSetting();
			SaveWorldMapState();
			SaveWorldMapWorkState();
			SaveSaveDate();
			saveSaveDateOK1 = true;
			DateFile.instance.showSave--;
		}
	}
	void UpdateSave2()
	{
		lock (saveLockObject2)
		{
			SaveHomeBuildingDate();
			SavePlaceShowDate();
			SavePlaceResource();
			SaveActorLife();
			saveSaveDateOK2 = true;
			DateFile.instance.showSave--;
		}
	}

	void UpdateWorld()
	{
		// Locks the DateFile instance, which serializes overlapping world saves and any other code
		// that locks the same object.
		lock (DateFile.instance)
		{
			SaveWorldDate();
		}
	}















	void Awake()
	{
		instance = this;
		datePath = Application.persistentDataPath;
		saveDateName = "/TW_Save_Date_0";
		GameSettingName = "/TW_Save_Date_1";
		homeBuildingName = "/TW_Save_Date_2";
		PlaceResourceName = "/TW_Save_Date_3";
		WorldDateName1 = "/TW_Save_Date_4";
		WorldDateName2 = "/TW_Save_Date_5";
		WorldDateName3 = "/TW_Save_Date_6";
        WorldDateName4 = "/TW_Save_Date_7";
        actorLifeName = "/TW_Save_Date_8";

        SystemSettingName = "/Game_Setting";
		NewGameSettingName = "/New_Setting";
		saveVersionName = ".twV0";

        // Runs last, after the file names are set.
        CopySaveFilesToTest();
    }
    /// <summary>
    /// 创建文件夹
    /// </summary>
    /// <param name="fileName">文件夹路径</param>
    void CreateDirectory(string fileName)
    {
        if (Directory.Exists(fileName))
        {
            return;
        }
        else
            Directory.CreateDirectory(fileName);
    }
    /// <summary>
    /// Uses Newtonsoft.Json with default settings; the same library reads the data back in
    /// DeserializeObject.
    /// </summary>
    string SerializeObject(object pObject)
    {
        string serializeString = "";
        serializeString = Newtonsoft.Json.JsonConvert.SerializeObject(pObject);
        return serializeString;
    }

    object DeserializeObject(string pString, Type pType)
    {
        object deserializeObject = Newtonsoft.Json.JsonConvert.DeserializeObject(pString, pType);
        return deserializeObject;
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="pObject"></param>
    void SetData(string fileName, object pObject)
    {
        // File.CreateText replaces any existing file at that path and writes UTF-8.
        string pString = SerializeObject(pObject);

		StreamWriter sw = File.CreateText(fileName);
        sw.Write(pString);
        sw.Close();
    }
	/// <summary>
	/// 读取存档数据，兼容旧的存档格式
	/// </summary>
	/// <param name="fileName"></param>
	/// <param name="pType"></param>
	/// <returns></returns>
	public object GetData(string fileName, Type pType, bool rijndeal = true)
	{
		// Reads the whole file and compares its first six bytes with two fixed headers; on a
		// match, ActorLife or SaveDate is built from the raw bytes by its own Load, whatever pType
		// is. Files shorter than six bytes throw IndexOutOfRangeException here.
		byte[] fileNameByte = File.ReadAllBytes(fileName);
		if (fileNameByte[0] == 95 && fileNameByte[1] == 97 && fileNameByte[2] == 76 && fileNameByte[3] == 105 && fileNameByte[4] == 101 && fileNameByte[5] == 102
			)
		{
			DateFile.ActorLife al = new DateFile.ActorLife();
			al.Load(fileNameByte);
			return al;
		}
		else if(fileNameByte[0] == 95 && fileNameByte[1] == 115 && fileNameByte[2] == 68 && fileNameByte[3] == 65 && fileNameByte[4] == 84 && fileNameByte[5] == 65
			)
        {
			DateFile.SaveDate sd = new DateFile.SaveDate();
			sd.Load(fileNameByte);
			return sd;
		}
		else
        {
			// No header matched, so the text is read as JSON, optionally after decryption.
			return _oldGetData(fileName, pType, rijndeal);
        }	
	}

	public object _oldGetData(string fileName, Type pType, bool rijndeal)  //老存档使用的读档方法
    {
		StreamReader reader = File.OpenText(fileName);

		string pString = reader.ReadToEnd();

		// The decrypt step expects the whole file text to be Base64.
		if (rijndeal)  //是否解密
		{
			pString = RijndaelDecrypt(pString, "");
		}


		reader.Close();
		return DeserializeObject(pString, pType);
	}
    /// <summary>
    /// 存储设置数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="pObject"></param>
    void SetSetting(string fileName, object pObject)
    {
        // Writes plain JSON in the same way as SetData.
        string pString = SerializeObject(pObject);
        StreamWriter sw = File.CreateText(fileName);
        sw.Write(pString);
        sw.Close();
    }
    /// <summary>
    /// 读取设置数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="pType"></param>
    /// <returns></returns>
    public object GetSetting(string fileName, Type pType)
    {
        StreamReader reader = File.OpenText(fileName);
        string pString = reader.ReadToEnd();
        reader.Close();
        return DeserializeObject(pString, pType);
    }
    /// <summary>
    /// Rijndael解密
    /// </summary>
    /// <param name="pString"></param>
    /// <param name="pKey"></param>
    /// <returns></returns>
    private string RijndaelDecrypt(string pString, string pKey)
    {
        Byte[] keyArray = UTF8Encoding.UTF8.GetBytes(pKey);
        // Base64-decodes the text, decrypts it with ECB and PKCS7 padding using the UTF-8 bytes of
        // pKey as the key, and decodes the result as UTF-8.
        Byte[] toEncryptArray = Convert.FromBase64String(pString);

        RijndaelManaged rDel = new RijndaelManaged
        {
            Key = keyArray,
            Mode = CipherMode.ECB,
            Padding = PaddingMode.PKCS7
        };
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

	public string GetSaveFilesSuffix()
    {
		// This suffix goes directly after "SaveFiles" in every path, so test data lives in a
		// separate folder tree.
		return testBranch ? "_test" : "";
    }

    private void CopySaveFilesToTest() 

    {
        if (!testBranch)
            return;

        string sourceDir = $"{Application.dataPath}/SaveFiles";

        string targetDir = $"{Application.dataPath}/SaveFiles_test";

        // The copy runs only while SaveFiles_test is absent, which limits it to the first launch.
        if (Directory.Exists(targetDir))
            return;

        if (!Directory.Exists(sourceDir))
            return;

        if (!SaveFileCopyDir(sourceDir, targetDir))
        {
            // Removing the partial copy lets a later launch try again, since the copy is skipped
            // whenever the target folder exists.
            Directory.Delete(targetDir, true);
        } 
    }

    /// <summary>
    /// Copies recursively, skips Unity .meta files, overwrites files of the same name, and stops at
    /// the first exception, which it logs before returning false; paths are joined with a
    /// backslash.
    /// </summary>
    bool SaveFileCopyDir(string srcPath, string destPath)
    {
        try
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);

            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //获取目录下（不包含子目录）的文件和子目录

            foreach (FileSystemInfo i in fileinfo)
            {
                if (i is DirectoryInfo)     //判断是否文件夹
                {
                    Directory.CreateDirectory(destPath + @"\" + i.Name);   //目标目录下不存在此文件夹即创建子文件夹

                    if (!SaveFileCopyDir(i.FullName, destPath + @"\" + i.Name))
                        return false;
                }
                else
                {
                    if (i.Name.EndsWith(".meta"))
                        continue;

                    File.Copy(i.FullName, destPath + @"\" + i.Name, true);
                    //不是文件夹即复制文件，true表示覆盖同名文件
                }
            }

            return true;
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }
    }


}
