/*
 * Holds title-screen button presses as one-shot flags and the dungeon and boss chosen there.
 * InputButton clears every flag and then sets the pressed one, so at most one flag is ever true.
 * Readers consume input: both getters clear all flags after reading, whichever id they asked
 * about. The selected dungeon and boss ids are set only through their setters and are not touched
 * by ResetInput.
 */
using UnityEngine;
using static Common;

//タイトル入力管理
public static class T_InputManager
{
    //タイトルで選択されたダンジョンID
    public static DungeonId mSelectedDungeonId { get; private set; }
    //タイトルで選択されたボスID
    public static EnemyId mBossId { get; private set; }
    //入力フラグ
    static bool mInputBackGround = false;
    /// <summary>
    /// One flag per T_BUTTON_ID value handled below; only InputButton sets them to true.
    /// </summary>
    static bool mInputMenu = false;
    static bool mInputLicense = false;
    static bool mInputCredit = false;
    static bool mInputCansel = false;
    static bool mInputGameStart = false;
    static bool mInputStageSelect = false;
    static bool mInputRanking = false;
    static bool mInputNameOk = false;
    static bool mInputClearData = false;
    static bool mInputHelpMode = false;
    static bool mInputBoss = false;

    static T_InputManager()
    {
        // Clears all flags on first use of the class.
        ResetInput();
    }
    //リセット
    public static void ResetInput()
    {
        // Clears only the button flags; the selected dungeon and boss ids are kept.
        mInputBackGround = false;
        mInputMenu = false;
        mInputLicense = false;
        mInputCredit = false;
        mInputCansel = false;
        mInputGameStart = false;
        mInputStageSelect = false;
        mInputRanking = false;
        mInputNameOk = false;
        mInputClearData = false;
        mInputHelpMode = false;
        mInputBoss = false;
    }
    //ステージ選択時に呼び出す　
    public static void SetDungeonId(DungeonId id)
    {
        mSelectedDungeonId = id;
    }

    //ボス選択時に呼び出す
    public static void SetBossId(EnemyId enemyId)
    {
        mBossId = enemyId;
    }

    //ボタン入力
    public static void InputButton(T_BUTTON_ID id)
    {
        // Clearing first means a new press replaces any unread one, so the latest press wins.
        ResetInput();
        if (id == T_BUTTON_ID.BackGround)
        {
            mInputBackGround = true;
        }
        else if (id == T_BUTTON_ID.Menu)
        {
            mInputMenu = true;
        }
        else if (id == T_BUTTON_ID.License)
        {
            mInputLicense = true;
        }
        else if (id == T_BUTTON_ID.Credit)
        {
            mInputCredit = true;
        }
        else if (id == T_BUTTON_ID.Cancel)
        {
            mInputCansel = true;
        }
        else if (id == T_BUTTON_ID.GameStart)
        {
            mInputGameStart = true;
        }
        else if (id == T_BUTTON_ID.StageSelect)
        {
            mInputStageSelect = true;
        }
        else if (id == T_BUTTON_ID.Ranking)
        {
            mInputRanking = true;
        }
        else if (id == T_BUTTON_ID.NameOk)
        {
            mInputNameOk = true;
        }
        else if (id == T_BUTTON_ID.ClearData)
        {
            mInputClearData = true;
        }
        else if (id == T_BUTTON_ID.HelpMode)
        {
            mInputHelpMode = true;
        }
        else if (id == T_BUTTON_ID.Boss)
        {
            mInputBoss = true;
        }
        else
        {
            // An unhandled id, such as None, leaves every flag cleared after the reset above.
            Debug.LogError("InputButton() ID不正 " + id);
        }
    }

    //フラグ取得　一度取得したとき、すべてリセット
    public static bool GetInputButton(T_BUTTON_ID id)
    {
        // Returns false for an unhandled id; the flag for the requested button is read before
        // anything is cleared.
        bool res = false;
        if (id == T_BUTTON_ID.BackGround)
        {
            res = mInputBackGround;
        }
        else if (id == T_BUTTON_ID.Menu)
        {
            res = mInputMenu;
        }
        else if (id == T_BUTTON_ID.License)
        {
            res = mInputLicense;
        }
        else if (id == T_BUTTON_ID.Credit)
        {
            res = mInputCredit;
        }
        else if (id == T_BUTTON_ID.Cancel)
        {
            res = mInputCansel;
        }
        else if (id == T_BUTTON_ID.GameStart)
        {
            res = mInputGameStart;
        }
        else if (id == T_BUTTON_ID.StageSelect)
        {
            res = mInputStageSelect;
        }
        else if (id == T_BUTTON_ID.Ranking)
        {
            res = mInputRanking;
        }
        else if (id == T_BUTTON_ID.NameOk)
        {
            res = mInputNameOk;
        }
        else if (id == T_BUTTON_ID.ClearData)
        {
            res = mInputClearData;
        }
        else if (id == T_BUTTON_ID.HelpMode)
        {
            res = mInputHelpMode;
        }
        else if (id == T_BUTTON_ID.Boss)
        {
            res = mInputBoss;
        }
        else
        {
            Debug.LogError("GetInputButton() ID不正 " + id);
        }

        // All flags are cleared even when a different button was pending, so one query discards
        // every unread press.
        ResetInput();
        return res;
    }
    //入力ボタンId 取得　一度取得したとき、すべてリセット
    public static T_BUTTON_ID GetInputButtonId()
    {
        // Returns None when nothing is pending; since at most one flag is set, the order of checks
        // never picks between two.
        T_BUTTON_ID res = T_BUTTON_ID.None;
        if (mInputBackGround)
        {
            res = T_BUTTON_ID.BackGround;
        }
        else if (mInputMenu)
        {
            res = T_BUTTON_ID.Menu;
        }
        else if (mInputLicense)
        {
            res = T_BUTTON_ID.License;
        }
        else if (mInputCredit)
        {
            res = T_BUTTON_ID.Credit;
        }
        else if (mInputCansel)
        {
            res = T_BUTTON_ID.Cancel;
        }
        else if (mInputGameStart)
        {
            res = T_BUTTON_ID.GameStart;
        }
        else if (mInputStageSelect)
        {
            res = T_BUTTON_ID.StageSelect;
        }
        else if (mInputRanking)
        {
            res = T_BUTTON_ID.Ranking;
        }
        else if (mInputNameOk)
        {
            res = T_BUTTON_ID.NameOk;
        }
        else if (mInputClearData)
        {
            res = T_BUTTON_ID.ClearData;
        }
        else if (mInputHelpMode)
        {
            res = T_BUTTON_ID.HelpMode;
        }
        else if (mInputBoss)
        {
            res = T_BUTTON_ID.Boss;
        }
        // Consumes the press, so the next call returns None until another button is pressed.
        ResetInput();
        return res;
    }
}
