/*
 * Stores two JSON save files, common data and score ranking, in a platform-dependent folder using
 * JsonUtility. Save first rebuilds the static data object from live game state (GameData,
 * OptionData, CommonManager) and then writes it. Load reads a file back into mCommonData or
 * mScoreData. Saving a score reloads the ranking from disk, inserts the new entry in descending
 * order and trims the list to RANKING_MAX. ClearData only drops the in-memory object and leaves
 * files untouched.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static Common;

public static class SaveManager
{
    //セーブデータ
    public static SaveDataCommon mCommonData { get; private set; } = null;
    public static SaveDataScore mScoreData { get; private set; } = null;

    //セーブデータ一覧
    private static Dictionary<SaveId, string> mFileNames = new Dictionary<SaveId, string>()
    {
        { SaveId.Common, "saveCommon.json"},
        { SaveId.Score, "saveScoreData.json"},
    };

    //データの保存用フォルダのpass取得
    static string GetSaveFolderPath()
    {
        // Android uses persistentDataPath directly; other platforms use a SaveData subfolder under
        // dataPath.
        if (Application.platform == RuntimePlatform.Android)
        {
            return Application.persistentDataPath; //Andoroid用
        }
        else
        {
            return Application.dataPath + "/SaveData"; //Editer、PC用
        }
    }
    //セーブファイルのパス取得
    static string GetFilePath(SaveId saveId)
    {
        // Dictionary lookup throws KeyNotFoundException for any SaveId other than Common and
        // Score.
        string fileName = mFileNames[saveId];
        if (Application.platform == RuntimePlatform.Android)
        {
            return GetSaveFolderPath() + "/" + fileName;
        }
        else
        {
            string path = GetSaveFolderPath();
            // Only the non-Android branch creates the folder, so file writes on desktop do not
            // fail on a first run.
            if (!Directory.Exists(path))
            {
                //フォルダが存在しない場合
                Directory.CreateDirectory(path); //フォルダ作成
            }
            return path + "/" + fileName;
        }
    }

    //共通読込
    static void LoadCommonData()
    {
        // Starts from a fresh object so the default checks below still run when no file exists.
        mCommonData = new SaveDataCommon();//新規生成

        string filePath = GetFilePath(SaveId.Common);
        if (File.Exists(filePath))
        {
            //ファイルが存在する場合
            var sr = new StreamReader(filePath);
            string json = sr.ReadToEnd();
            sr.Close();
            // FromJson builds a new object, replacing the fresh one above; fields missing from the
            // JSON keep their defaults.
            mCommonData = JsonUtility.FromJson<SaveDataCommon>(json);
        }

        //例外判定
        if (mCommonData.mUserName.Length == 0) mCommonData.mUserName = "";
        // mExistData false means no option block was saved (new object or old file), so the stored
        // option defaults are written in.
        if (!mCommonData.mDataOption.mExistData)
        {
            //設定データ無しの場合
            SaveDataOption addOption = new SaveDataOption();
            addOption.mExistData = true;
            addOption.mWindowColorR = 5;
            addOption.mWindowColorG = 5;
            addOption.mWindowColorB = 5;
            addOption.mVolumeBGM = 7;
            addOption.mVolumeSE = 5;
            addOption.mSpeedGame = 0;
            addOption.mSpeedSelectCursor = 0;
            addOption.mMapBackGround = 1;
            addOption.mDisplayEquip = 1;
            mCommonData.mDataOption = addOption;
        }
        // An empty boss list is refilled with every id in Common.mBossIds, so the list is never
        // left empty after loading.
        if (mCommonData.mBossOption.mActiveBossIdList.Count == 0)
        {
            //BOSSが全滅している場合
            foreach(EnemyId enemyId in Common.mBossIds)mCommonData.mBossOption.mActiveBossIdList.Add(enemyId);
        }
    }
    //共通設定 保存
    static void SetCommonData()
    {
        //共通データ
        mCommonData = new SaveDataCommon(); //リセット
        // Rebuilds mCommonData from current game values, discarding whatever was loaded before.
        mCommonData.mUserName = GameData.mUserName;

        //オプションデータ
        SaveDataOption saveDataOption = new SaveDataOption();
        saveDataOption.mExistData = true;
        saveDataOption.mWindowColorR = OptionData.mWindowColorR;
        saveDataOption.mWindowColorG = OptionData.mWindowColorG;
        saveDataOption.mWindowColorB = OptionData.mWindowColorB;
        saveDataOption.mVolumeBGM = OptionData.mVolumeBGM;
        saveDataOption.mVolumeSE = OptionData.mVolumeSE;
        saveDataOption.mSpeedGame = OptionData.mSelectGameSpeed;
        saveDataOption.mSpeedSelectCursor = OptionData.mSelectCursorSpeed;
        saveDataOption.mMapBackGround = OptionData.mselectMapBackGround;
        saveDataOption.mDisplayEquip = OptionData.mIsDisplayEquipInfo;
        mCommonData.mDataOption = saveDataOption;

        //ボスデータ
        BossOption bossOption = new BossOption();
        // Copies the boss ids element by element into a new list owned by the save object.
        for (int i = 0; i < OptionData.mBossIdList.Count; i++) bossOption.mActiveBossIdList.Add(OptionData.mBossIdList[i]);
        mCommonData.mBossOption = bossOption;
    }

    //スコア読込
    static void LoadScoreData()
    {
        //スコアデータ読込
        string filePath = GetFilePath(SaveId.Score);
        if (File.Exists(filePath))
        {
            //ファイルが存在する場合
            var sr = new StreamReader(filePath);
            string json = sr.ReadToEnd();
            sr.Close();
            // The new object is immediately replaced by FromJson's result; a missing file leaves
            // mScoreData null instead.
            mScoreData = new SaveDataScore();
            mScoreData = JsonUtility.FromJson<SaveDataScore>(json);
        }
        else
        {
            //ファイルが存在しない場合
            mScoreData = null;
        }
    }
    //スコア保存
    static void SetScoreData()
    {
        SaveScore saveScore = new SaveScore();
        saveScore.mScore = CommonManager.mResultManager.mScoreTotal;
        saveScore.mPlayTime = CommonManager.mTimeManager.mPlayTime;
        saveScore.mResultText = CommonManager.mResultManager.GetResultTextString();
        saveScore.mDateTime = new MyDateTime(System.DateTime.Now);

        //スコア読み込み
        LoadScoreData();
        // With no existing file, the new score becomes a one-entry ranking and no trimming is
        // needed.
        if (mScoreData == null)
        {
            //新規生成
            mScoreData = new SaveDataScore();
            mScoreData.mScoreDatas.Add(saveScore);
        }
        else
        {
            //スコアを比較し、ランキングに組み込む
            bool isEntry = false;
            for (int i = 0; i < mScoreData.mScoreDatas.Count; i++)
            {
                // Strict greater-than keeps ties after older entries: with [500, 300, 100] a new
                // 300 is inserted at index 2, giving [500, 300, 300, 100].
                if (saveScore.mScore > mScoreData.mScoreDatas[i].mScore)
                {
                    mScoreData.mScoreDatas.Insert(i, saveScore);
                    isEntry = true;
                    break;
                }
            }
            // A score not above any entry, or an empty list, goes to the end.
            if (!isEntry)mScoreData.mScoreDatas.Add(saveScore);

            //ランキング外を削除
            while (mScoreData.mScoreDatas.Count > Constant.Ranking.RANKING_MAX)
            {
                // Removes from the tail, i.e. the lowest scores, until the count is RANKING_MAX.
                mScoreData.mScoreDatas.RemoveAt(mScoreData.mScoreDatas.Count - 1);
            }
        }
    }

    //ファイル削除
    private static void DeleteFile(string filePath)
    {
        // FileInfo.Delete does not throw when the file is absent.
        new FileInfo(filePath).Delete();
    }

    //セーブフォルダを削除
    public static void DeleteSaveFolder()
    {
        // Deletes every file directly inside the save folder; subfolders and the folder itself
        // stay.
        DirectoryInfo directoryInfo = new DirectoryInfo(GetSaveFolderPath());
        FileInfo[] files = directoryInfo.GetFiles();
        if (files.Length != 0)
        {
            foreach (FileInfo file in files)
            {
                Debug.Log("delete file : "+file);
                file.Delete();
            }
        }
    }

    //ClearData:指定したデータを削除する
    public static void ClearData(SaveId saveId)
    {
        //共通データ
        if (saveId == SaveId.Common)
        {
            // Only the in-memory reference is cleared; the file on disk is kept until Save or
            // DeleteSaveFolder.
            mCommonData = null;
            return;
        }
        //スコアデータ
        if (saveId == SaveId.Score)
        {
            mScoreData = null;
            return;
        }

        Debug.LogError("ClearData() ID不正 : saveId = " + saveId);
    }
    //Save
    public static void Save(SaveId saveId)
    {
        //Jsonに変換
        string json = "";

        //共通データ
        if(saveId == SaveId.Common)
        {
            // Common data is rebuilt from live option values, so any loaded mCommonData is
            // overwritten.
            SetCommonData();
            json = JsonUtility.ToJson(mCommonData);
        }
        //スコアデータ
        else if (saveId == SaveId.Score)
        {
            // SetScoreData reloads the ranking from disk before inserting, so only the file's
            // contents plus the new score are written.
            SetScoreData();
            json = JsonUtility.ToJson(mScoreData);
        }
        //予想外のID
        else
        {
            Debug.LogError("Save() ID不正 : saveId = " + saveId);
        }

        //保存
        string filePath = GetFilePath(saveId);
        // StreamWriter overwrites any existing file at this path with the new JSON.
        StreamWriter sw = new StreamWriter(filePath);
        sw.Write(json);
        sw.Flush();
        sw.Close();
    }
    //Load
    public static void Load(SaveId saveId)
    {
        //共通データ
        if (saveId == SaveId.Common)
        {
            // Loading common data also fills in default options and the boss list when they are
            // missing.
            LoadCommonData();
            return;
        }
        //スコアデータ
        if (saveId == SaveId.Score)
        {
            LoadScoreData();
            return;
        }

        Debug.LogError("Load() ID不正 : saveId = " + saveId);
    }

    //GetHighScore
    public static int GetHighScore()
    {
        //スコア読込
        LoadScoreData();

        //ハイスコア取得
        int hight_score = 0;
        if (mScoreData != null && mScoreData.mScoreDatas.Count > 0)
        {
            // Index 0 is the highest score because SetScoreData keeps the list in descending
            // order.
            hight_score = mScoreData.mScoreDatas[0].mScore;
        }
        //スコアデータ削除
        ClearData(SaveId.Score);

        // mScoreData has been cleared above, so this call leaves no ranking in memory; missing or
        // empty data returns 0.
        return hight_score;
    }
}
