/*
 * Skill selection window. On opening, it fills up to mLineData.Count rows from the player's
 * equipped skills; each frame it then reads input to move a cursor, close on cancel, or use the
 * highlighted skill. A skill is used only if its row has an action, its cost is within the
 * player's stamina and it is not sealed. Direction skills hand the row to DirectionManager; the
 * others spend stamina, queue the player's action and set the game process to Update. WindowOpen
 * resets mSelectLine, mSkillCount and the rows that UpdateWindow then works on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SkillWindowManager : WindowBase
{
    //=============================================================
    //
    // 取得系
    //
    //=============================================================

    // 詳細表示
    [Header("詳細ウィンドウ")]
    [SerializeField] // 背景
    Image mImgBackGroundDetail;
    [SerializeField] // スキル名
    Text mTextSkillName;
    [SerializeField] // コスト
    Text mTextSkillCost;
    [SerializeField] // コストの値
    Text mTextSkillCostValue;
    [SerializeField] // 使用できない理由
    Text mTextError;
    [SerializeField] // スキルの説明
    Text mTextSkillText;

    // 選択表示
    [Header("選択ウィンドウ")]
    [SerializeField] // 背景
    Image mImgBackGroundSelect;
    [SerializeField] // 選択バー
    Image mImgSelectBar;
    [SerializeField] // スキルがない時
    Text mTextNone;
    [SerializeField] // ライン情報
    List<SkillWindowLine> mLineData;

    //=============================================================
    //
    // 表示系
    //
    //=============================================================

    // 詳細の更新
    void UpdateLine(bool playSE = true)
    {
        // 詳細の表示
        SkillWindowLine data = mLineData[mSelectLine];
        mTextSkillName.text = data.GetSkillName();
        mTextSkillCostValue.text = data.GetSkillCost();
        mTextSkillText.text = data.mText;
        // An empty row has empty cost text, so the cost caption is hidden along with its value.
        mTextSkillCost.enabled = (mTextSkillCostValue.text != "");

        // エラーの表示
        mTextError.text = "";
        // Stamina is checked before sealing, so a sealed skill the player cannot afford shows only
        // the stamina message. A zero-cost skill never shows it.
        if (data.mCost > 0
            && data.mCost > CharacterManager.mPlayer.mStamina)
        {
            mTextError.text = "気力が足りません。";
        }
        else if (data.mIsSealed)
        {
            mTextError.text = "装備が封印されています。";
        }
        mTextError.enabled = (mTextError.text != "");

        // 選択バーの表示
        UpdateSelectBarPos(playSE);
    }

    // 選択ウィンドウの表示をする
    void DisplaySelectWindow()
    {
        List<Common.EquipmentSkill> armSkills = PlayerEquipInfo.GetAllEquipSkill();

        // 装備しているアイコンを表示する
        mSkillCount = 0;
        for (int i = 0; i < armSkills.Count; i++)
        {
            // Skills with no player action in the database are skipped without using a row. Skills
            // beyond the row count are dropped, so mSkillCount counts filled rows only.
            SkillPlayerAction skillInfo = DataBaseManager.mSkillDatabase.GetSkillPlayerAction(armSkills[i]);

            // 最大数以上は出さない
            if (skillInfo != null
                && mSkillCount < mLineData.Count)
            {
                mLineData[mSkillCount].Display(skillInfo);
                mSkillCount++;
            }
        }

        // 余りBoxのリセット
        for (int i = mSkillCount; i < mLineData.Count; i++)
        {
            // Leftover rows are blanked so skills from an earlier opening do not remain visible.
            mLineData[i].Display(null);
        }

        // スキルがないウィンドウを表示するかを決定
        mTextNone.enabled = (mSkillCount == 0);
    }

    //=============================================================
    //
    // 機能系
    //
    //=============================================================
    // 選択しているバーの位置の更新
    void UpdateSelectBarPos(bool playSE)
    {
        mImgSelectBar.transform.position = new Vector3(mImgSelectBar.transform.position.x, mLineData[mSelectLine].GetTranformY(), mImgSelectBar.transform.position.z);

        // 移動SE
        if (playSE)
        {
            SoundManager.PlaySE(Common.SE_Id.Select);
        }
    }

    //=============================================================
    //
    // ウィンドウ情報
    //
    //=============================================================
    //=============================================================
    // 状態情報
    //=============================================================
    int mSelectLine;
    /// <summary>
    /// Seconds accumulated while an arrow is held, compared with the option's cursor wait time to
    /// throttle repeated cursor steps.
    /// </summary>
    float mWaitTime = 0.0f;
    /// <summary>
    /// Number of filled rows, used as the upper bound passed to Common.IntLoop for the cursor.
    /// </summary>
    int mSkillCount = 0;

    //=============================================================
    //
    // 公開メソッド
    //
    //=============================================================

    // 初期化処理
    public void InitSkillWindow()
    {
        gameObject.SetActive(false);
    }

    // ウィンドウオープン
    public void WindowOpen()
    {
        gameObject.SetActive(true);

        // あとはウィンドウの実際の処理を行う
        ButtonLock();

        // 色を変える
        mImgBackGroundDetail.color = OptionData.GetWindowColor(mImgBackGroundDetail.color.a);
        // Like the detail background, this one keeps its own alpha and takes only the option
        // color.
        mImgBackGroundSelect.color = OptionData.GetWindowColor(mImgBackGroundSelect.color.a);

        // 初期値を代入
        mSelectLine = 0;
        DisplaySelectWindow();
        // The first row is shown without the move sound; the open sound plays next instead.
        UpdateLine(false);

        // SE
        SoundManager.PlaySE(Common.SE_Id.WindowOpen);
    }

    // ウィンドウ更新処理
    public void UpdateWindow()
    {
        InputArrowButtonInfo inputArrowButtonInfo = InputManager.GetInputArrowButtonInfo();
        InputCenterButtonInfo inputCenterButtonInfo = InputManager.GetInputCenterButtonInfo();

        // キャンセルの押下
        if (InputManager.GetInputCancel())
        {
            // windowを閉じる
            WindowManager.WindowClose();

            SoundManager.PlaySE(Common.SE_Id.Cancel);
            return;
        }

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
                // The timer grows by frame time while an arrow is held. On release it is set to
                // 100, so the next press moves at once whenever the wait time is below 100.
                mWaitTime = mWaitTime + Time.deltaTime;
            }
        }

        // センターボタンの押下
        if (inputCenterButtonInfo != null
            && inputCenterButtonInfo.mActive)
        {
            // 空じゃないデータ、足りているCOST、封印ではない
            if (mLineData[mSelectLine].mActionType != Common.CharacterActionType.None
                && mLineData[mSelectLine].mCost <= CharacterManager.mPlayer.mStamina
                && mLineData[mSelectLine].mIsSealed == false)
            {
                // 方向入力が必要なスキル
                if (mLineData[mSelectLine].mIsSelectDirection)
                {
                    // Direction skills close this window and pass the row to DirectionManager; no
                    // stamina is spent in this method for them.
                    WindowManager.WindowClose();
                    DirectionManager.SetSkill(mLineData[mSelectLine]);
                }
                else
                {
                    SoundManager.PlaySE(Common.SE_Id.WindowOpen);

                    // ログの表示
                    LogManager.AddNewText(CharacterManager.mPlayer.GetNameColorCode() + "は" + mLineData[mSelectLine].GetSkillName() + "を放った！");

                    // コストの消費
                    CharacterManager.mPlayer.ConsumeStamina(mLineData[mSelectLine].mCost, false);

                    // 行動をさせる
                    CharacterManager.SetActionCharacter(CharacterManager.mPlayer, mLineData[mSelectLine].mActionType, CharacterManager.mPlayer.GetDirection());
                    ItemAnimationManager.SetUseItemSprite(mLineData[mSelectLine].GetIcon());
                    GameProcess.SetProcess(GameProcess.Process.Update);

                    WindowManager.WindowClose();
                }
                // Returning skips cursor movement this frame. An unusable skill does nothing at
                // all, because the arrow branch is an else-if that is skipped whenever the center
                // button is active.
                return;
            }
        }
        else if (inputArrowButtonInfo != null
            && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            // カーソル速度用初期化処理
            mWaitTime = 0;

            // カーソルの移動
            mSelectLine = Common.IntLoop(mSelectLine - inputArrowButtonInfo.mDirection.y, 0, mSkillCount);
            // The new index is the old one minus the y input, passed to Common.IntLoop with 0 and
            // mSkillCount, so a positive y steps toward row 0. UpdateLine then refreshes the
            // details and plays the move sound.
            UpdateLine();
        }
    }
}
