/*
 * Keeps the player's option settings and turns them into values for the game. Init must run first,
 * because it creates the boss list that Reset and SetBossList fill. Init loads the saved values
 * when saved option data exists and otherwise calls Reset for the defaults. Most setters check
 * their input and ignore values out of range, which keeps the previous value. Cursor speed and
 * game speed are stored as indexes into fixed tables.
 */
using System.Collections.Generic;
using UnityEngine;

public static class OptionData
{                           


    /// <summary>
    /// Indexed by mSelectCursorSpeed: 0 gives 0.2, 1 gives 0.15, 2 gives 0.1.
    /// </summary>
    static List<float>			mCursorWaitTime;			//カーソルの更新遅延時間
    /// <summary>
    /// Indexed by mSelectGameSpeed: 0 gives 1.0, 1 gives 2.0.
    /// </summary>
    static List<float>          mGameSpeed;

    public static int mWindowColorR { get; private set; }	
    public static int mWindowColorG { get; private set; }
    public static int mWindowColorB { get; private set; }
    public static int mVolumeBGM { get; private set; }
    public static int mVolumeSE { get; private set; }
    public static int mSelectCursorSpeed { get; private set; }			
    public static int mSelectGameSpeed { get; private set; }	
    public static int mselectMapBackGround { get; private set; }
    public static int mIsDisplayEquipInfo { get; private set; }								//装備更新表示有無
    public static List<Common.EnemyId> mBossIdList { get; private set; }

    static OptionData()
    {
        List<float> curSpeed = new List<float>();
        curSpeed.Add(0.2f);
        curSpeed.Add(0.15f);
        curSpeed.Add(0.1f);
        mCursorWaitTime = curSpeed;

        List<float> gameSpeed = new List<float>();
        gameSpeed.Add(1.0f);
        gameSpeed.Add(2.0f);
        mGameSpeed = gameSpeed;
    }            
    //-------------------void--------------------------------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        mBossIdList = new List<Common.EnemyId>();

        // Saved values go through the same range-checked setters as the defaults, so an invalid
        // saved value keeps the previous one.
        if (SaveManager.mCommonData.mDataOption.mExistData)
        {
            SetWindowColor(SaveManager.mCommonData.mDataOption.mWindowColorR, SaveManager.mCommonData.mDataOption.mWindowColorG, SaveManager.mCommonData.mDataOption.mWindowColorB);
            SetVolumeBGM(SaveManager.mCommonData.mDataOption.mVolumeBGM);
            SetVolumeSE(SaveManager.mCommonData.mDataOption.mVolumeSE);
            UpdateCursorSpeed(SaveManager.mCommonData.mDataOption.mSpeedSelectCursor);
            UpdateGameSpeed(SaveManager.mCommonData.mDataOption.mSpeedGame);
            UpdateMapBackGround(SaveManager.mCommonData.mDataOption.mMapBackGround);
            UpdateEquipDisplay(SaveManager.mCommonData.mDataOption.mDisplayEquip);
            
            // The saved boss list is copied item by item into the new list.
            for(int i = 0; i < SaveManager.mCommonData.mBossOption.mActiveBossIdList.Count; i++)
            {
                mBossIdList.Add(SaveManager.mCommonData.mBossOption.mActiveBossIdList[i]);
            }
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Reset()
    {
        SetWindowColor(5, 5, 5);
        SetVolumeBGM(7);
        SetVolumeSE(5);
        UpdateCursorSpeed(0);
        UpdateGameSpeed(0);
        UpdateMapBackGround(1);
        UpdateEquipDisplay(1);

        // Clears the list instead of creating it, so Init must have run before Reset is called.
        mBossIdList.Clear();
        for (int i = 0; i < Common.mBossIds.Count; i++)
        {
            mBossIdList.Add(Common.mBossIds[i]);
        }
    }


    /// <summary>
    /// ウィンドウの色を返す
    /// </summary>
    public static Color GetWindowColor()
    {
        // Each channel is stored as 0 to 10 and scaled by 10/255; for example, 5 gives 50/255,
        // about 0.196.
        return new Color(mWindowColorR * 10f / 255f, mWindowColorG * 10f / 255f, mWindowColorB * 10f / 255f);
    }

    /// <summary>
    /// Keeps the stored RGB values and only replaces the alpha.
    /// </summary>
    public static Color GetWindowColor(float a)
    {
        float r = GetWindowColor().r;
        float g = GetWindowColor().g;
        float b = GetWindowColor().b;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// ウィンドウの色を決定  0～10の値で入力
    /// </summary>
    public static void SetWindowColor(int r, int g ,int b)
    {
        // Each channel is checked on its own, so one bad value does not stop the other two from
        // being set.
        if (0 <= r && r <= 10)
        {
            mWindowColorR = r;
        }
        if (0 <= g && g <= 10)
        {
            mWindowColorG = g;
        }
        if (0 <= b && b <= 10)
        {
            mWindowColorB = b;
        }
    }

    public static void UpdateCursorSpeed(int speed)
    {
        if (0 <= speed && speed < mCursorWaitTime.Count)
        {
            mSelectCursorSpeed = speed;
        }
    }

    public static void UpdateMapBackGround(int mapBG)
    {
        // Accepts 0, 1 or 2, which gives an alpha of 0, 0.2 or 0.4 in GetMapBackGroundAlpha.
        if(0 <= mapBG && mapBG < 3)
        {
            mselectMapBackGround = mapBG;
        }
    }

    public static void UpdateEquipDisplay(int no)
    {
        // Stored as 0 or 1 instead of a bool; IsDisplayEquipInfo turns 1 into true.
        if (no == 0 || no == 1)
        {
            mIsDisplayEquipInfo = no;
        }
    }

    public static void UpdateGameSpeed(int speed)
    {
        if(0 <= speed && speed < mGameSpeed.Count)
        {
            mSelectGameSpeed = speed;
        }
    }

    /// <summary>
    /// カーソルの動きの更新遅延時間を返す
    /// </summary>
    public static float GetCursorWaitTime()
    {
        return mCursorWaitTime[mSelectCursorSpeed];
    }

    public static float GetGameSpeed()
    {
        return mGameSpeed[mSelectGameSpeed];
    }

    public static int GetCharacterMoveTime()
    {
        // Index 0 (normal speed) gives 16; any other index gives 12.
        if(mSelectGameSpeed == 0)
        {
            return 16; //標準
        }
        return 12; //倍速
    }

    public static float GetMapBackGroundAlpha()
    {
        return 0.2f * mselectMapBackGround;
    }

    public static bool IsDisplayEquipInfo()
    {
        return mIsDisplayEquipInfo == 1;
    }

    public static void SetVolumeBGM(int volume)
    {
        // Volumes are stored without a range check.
        mVolumeBGM = volume;
    }

    public static void SetVolumeSE(int volume)
    {
        mVolumeSE = volume;
    }

    public static void SetBossList(List<Common.EnemyId> bossIds)
    {
        mBossIdList.Clear();
        for (int i = 0; i < bossIds.Count; i++)
        {
            mBossIdList.Add(bossIds[i]);
        }

        // An empty list falls back to every id in Common.mBossIds, so the boss list is never left
        // empty here.
        if(mBossIdList.Count == 0)
        {
            for (int i = 0; i < Common.mBossIds.Count; i++)
            {
                mBossIdList.Add(Common.mBossIds[i]);
            }
        }

    }
}
