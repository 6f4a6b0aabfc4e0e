/*
 * Keeps one shared reference to each of the seven action buttons and switches their locks. The
 * references are looked up once, by scene object name, when the class is first used. Init sets the
 * default lock pattern, UpdateButtonLock changes one button chosen by ButtonId, and LockItemButton
 * is a shortcut for the item button.
 */
using UnityEngine;
using static Common;

//静的クラス
public static class ActionButtonManager
{
    /// <summary>
    /// Filled once by the static constructor on first use of the class; GameObject.Find returns
    /// null when no active object has the given name, so each named button must already exist in
    /// the scene by then.
    /// </summary>
    static ButtonController mButtonItem;    //アイテム表示ボタン
    static ButtonController mButtonSort;    //アイテム並び替えボタン
    static ButtonController mButtonOk;  //決定ボタン
    static ButtonController mButtonCansel;  //キャンセルボタン
    static ButtonController mButtonWait;    //行動しないボタン
    static ButtonController mButtonMenu;    //メニューボタン
    static ButtonController mButtonSkill;   //スキルボタン

    //静的コンストラクタ
    static ActionButtonManager()
    {
        //ボタン取得
        mButtonItem = GameObject.Find("ButtonItem").GetComponent<ButtonController>();
        mButtonSort = GameObject.Find("ButtonItemSort").GetComponent<ButtonController>();
        mButtonOk = GameObject.Find("ButtonOk").GetComponent<ButtonController>();
        mButtonCansel = GameObject.Find("ButtonCansel").GetComponent<ButtonController>();
        mButtonWait = GameObject.Find("ButtonWait").GetComponent<ButtonController>();
        mButtonMenu = GameObject.Find("ButtonMenu").GetComponent<ButtonController>();
        mButtonSkill = GameObject.Find("ButtonSkill").GetComponent<ButtonController>();
    }

    //ロック初期化
    public static void Init()
    {
        // Default pattern: Item, Wait, Menu and Skill are unlocked and visible, while Cancel, Ok
        // and Sort are locked, which hides their Image and Text rather than greying them out.
        mButtonItem.LockButton(false);
        mButtonWait.LockButton(false);
        mButtonMenu.LockButton(false);
        mButtonSkill.LockButton(false);
        
        mButtonCansel.LockButton(true);
        mButtonOk.LockButton(true);
        mButtonSort.LockButton(true);
    }

    //ボタンロック更新
    public static void UpdateButtonLock(ButtonId buttonId, bool flg)
    {
        //対象ボタンロック
        if (buttonId == ButtonId.Item)
        {
            // flg true locks (hides) the chosen button and false unlocks it; ButtonId.Cancel maps
            // to mButtonCansel, and an id with no branch here, such as None, only logs an error.
            mButtonItem.LockButton(flg);
        }
        else if (buttonId == ButtonId.Sort)
        {
            mButtonSort.LockButton(flg);
        }
        else if (buttonId == ButtonId.Ok)
        {
            mButtonOk.LockButton(flg);
        }
        else if (buttonId == ButtonId.Cancel)
        {
            mButtonCansel.LockButton(flg);
        }
        else if (buttonId == ButtonId.Wait)
        {
            mButtonWait.LockButton(flg);
        }
        else if (buttonId == ButtonId.Menu)
        {
            mButtonMenu.LockButton(flg);
        }
        else if (buttonId == ButtonId.Skill)
        {
            mButtonSkill.LockButton(flg);
        }
        else
        {
            Debug.LogError("UpdateButtonLock() ID不正" + buttonId);
        }
    }

    //アイテムボタンのみロック
    public static void LockItemButton()
    {
        // Locks the item button only and leaves the other six buttons as they are.
        mButtonItem.LockButton(true);
    }
}
