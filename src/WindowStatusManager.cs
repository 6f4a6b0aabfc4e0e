/*
 * Status menu page. InitDisplay fills labels from the player's stats and equipment and copies the
 * player's condition list, showing one icon per condition up to the number of icon frames.
 * InitProcess puts the cursor on the first condition and shows the selection marker only when
 * conditions exist. When there are at least two, horizontal input moves the cursor across them and
 * updates the name and detail text. Cancel returns to the menu select process. InitProcess works
 * on the list that InitDisplay copied.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class WindowStatusManager : MenuWindowBase
{
    //=============================================================
    // 取得系
    //=============================================================
    [SerializeField]
    Text mTextLv;
    [SerializeField]
    Text mTextNextExp;
    [SerializeField]
    Text mTextAttack;
    [SerializeField]
    Text mTextDefense;
    [SerializeField]
    Text mTextWeapon;
    [SerializeField]
    Text mTextShield;
    [SerializeField]
    Text mTextAccessory;
    [SerializeField]
    List<Image> mConditionIconFrames = new List<Image>();

    [SerializeField]
    Text mTextConditionName;
    [SerializeField]
    Text mTextConditionDetail;
    [SerializeField]
    Image mImgSelectConditionFrame; // 選択コンディション
    [SerializeField]
    Image mImgSelectCondition; // 選択コンディション
    //=============================================================
    // 状態
    //=============================================================
    int mSelectNo;
    [SerializeField]
    List<Image> mConditionIcons = new List<Image>();
    /// <summary>
    /// A copy of the player's conditions taken in InitDisplay; the cursor and detail text index
    /// into it.
    /// </summary>
    List<Condition> mPlayerConditions = new List<Condition>();

    //=============================================================
    // 表示系
    //=============================================================
    // 初期表示
    void InitDisplay()
    {
        // テキストの初期化
        mTextLv.text = CharacterManager.mPlayer.mLv.ToString();
        mTextNextExp.text = CharacterManager.mPlayer.GetExpNextLevel().ToString();

        mTextAttack.text = CharacterManager.mPlayer.mAttack.ToString();
        // The defense shown is the shield's value from PlayerEquipInfo, not a player stat.
        mTextDefense.text = PlayerEquipInfo.GetShieldDefense().ToString();

        mTextWeapon.text = PlayerEquipInfo.GetWeaponName();
        mTextShield.text = PlayerEquipInfo.GetShieldName();
        mTextAccessory.text = PlayerEquipInfo.GetAccessoryName();

        // コンディションリストを取得
        mPlayerConditions.Clear();
        // A new list is built from the player's conditions, so later changes to the player's list
        // do not affect this page until the next InitDisplay.
        mPlayerConditions = new List<Condition>(CharacterManager.mPlayer.mConditions.mConditions);

        // コンディションの表示
        for (int i = 0; i < mConditionIconFrames.Count; i++)
        {
            // Frames beyond the condition count are hidden, and conditions beyond the frame count
            // get no icon.
            if (i < mPlayerConditions.Count)
            {
                mConditionIconFrames[i].enabled = true;
                mConditionIcons[i].enabled = true;
                mConditionIcons[i].sprite = DataBaseManager.mIconDatabase.GetConditionIcon(mPlayerConditions[i].mConditionType);
            }
            else
            {
                mConditionIconFrames[i].enabled = false;
                mConditionIcons[i].enabled = false;
            }
        }

        // 選択中のアイコンの初期化
        mImgSelectConditionFrame.enabled = false;
        // The selection marker stays hidden until InitProcess checks whether any condition exists.
        mImgSelectCondition.enabled = false;
        mTextConditionName.text = "【状態】";
        mTextConditionDetail.text = "";
    }

    // カーソル変更
    void UpdateSelect(int input)
    {
        // Example with three conditions: at index 2 with input 1, the sum 3 is passed to
        // Common.IntLoop with bounds 0 and 3.
        mSelectNo = Common.IntLoop(mSelectNo + input, 0, mPlayerConditions.Count);

        // 選択アイコンの変更
        mImgSelectConditionFrame.transform.position = mConditionIconFrames[mSelectNo].transform.position;

        // テキスト
        if (mPlayerConditions.Count > 0)
        {
            // The name and description come from the condition database, keyed by the selected
            // condition's type.
            mTextConditionName.text = "【状態】 " + DataBaseManager.mConditionDatabase.GetConditionName(mPlayerConditions[mSelectNo].mConditionType);
            mTextConditionDetail.text = DataBaseManager.mConditionDatabase.GetConditionText(mPlayerConditions[mSelectNo].mConditionType);
        }
        else
        {
            mTextConditionName.text = "【状態】";
            mTextConditionDetail.text = "";
        }

    }

    //=============================================================
    //
    // 親クラスからのオーバーライド
    //
    //=============================================================

    //=============================================================
    // 表示
    //=============================================================
    public override void DisplayContents()
    {
        DisplayWindowContents();
        InitDisplay();
    }

    //=============================================================
    // 初期処理
    //=============================================================
    public override void InitProcess()
    {
        // ボタンをロック
        ButtonLock();

        // カーソルの初期化
        mSelectNo = 0;
        // UpdateSelect(0) keeps the index at 0 and refreshes the marker position and text for the
        // first condition.
        UpdateSelect(0);

        // コンディションがあったら表示する
        if (mPlayerConditions.Count > 0)
        {
            mImgSelectConditionFrame.enabled = true;
            mImgSelectCondition.enabled = true;
        }
        else
        {
            mImgSelectConditionFrame.enabled = false;
            mImgSelectCondition.enabled = false;
        }
    }

    //=============================================================
    // 更新
    //=============================================================
    public override void UpdateProcess()
    {
        if (InputManager.GetInputCancel())
        {
            // ウィンドウの切り替え処理
            WindowManager.MenuWindowChangeProcessSelect();

            SoundManager.PlaySE(Common.SE_Id.Cancel);
            return;
        }
        else
        {
            // Cursor movement and its throttle timer run only with two or more conditions; with
            // one, there is nothing to move to.
            InputArrowButtonInfo inputArrowButtonInfo = InputManager.GetInputArrowButtonInfo();

            // カーソルの移動
            if (mPlayerConditions.Count >= 2)
            {
                // 方向入力がなければ、カーソル速度を戻しておく
                if (inputArrowButtonInfo == null)
                {
                    // カーソルの速度をはやくする
                    mWaitTime = 100f;
                }
                else
                {
                    // カーソルの速度をゆっくりにしていく
                    if (mWaitTime < OptionData.GetCursorWaitTime())
                    {
                        mWaitTime = mWaitTime + Time.deltaTime;
                    }
                }

                // Uses the x input, unlike the vertical menus, and plays the move sound here
                // because UpdateSelect plays none.
                if (inputArrowButtonInfo != null
                    && mWaitTime >= OptionData.GetCursorWaitTime())
                {
                    // カーソル速度用初期化処理
                    mWaitTime = 0;

                    // カーソルの移動
                    UpdateSelect(inputArrowButtonInfo.mDirection.x);

                    // SE
                    SoundManager.PlaySE(Common.SE_Id.Select);
                }
            }
        }
    }
}
