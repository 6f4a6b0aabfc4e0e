using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps one operation label so the select bar can be aligned to that label's world Y position.
/// </summary>
[System.Serializable]
class OperaionItem
{
    [SerializeField]
    Text            mOperationText;

    public void     SetText(string text)
    {
        mOperationText.text = text;
    }

    public float    GetPostionY()
    {
        return mOperationText.transform.position.y;
    }
}

public class ItemDetailWindowManager : WindowBase
{
    [SerializeField]
    Image                           mImgBackGroundContentWindow;

    [SerializeField]
    Image                           mImgBackGroundSelectWindow;

    // 選択バー
    [SerializeField]
    Image                           mImgSelectBar;

    // アイコン
    [SerializeField]
    Image                           mImgItemIcon;

    // 封印されているか
    [SerializeField]
    Image                           mImgItemSealed;

    // アイテム名
    [SerializeField]
    Text                            mTextItemName;

    // アイテムの説明文
    [SerializeField]
    Text                            mExplanatoryText;

    // 操作内容
    [SerializeField]
    List<OperaionItem>              mOperationItems;

    /// <summary>
    /// Index of the highlighted operation line, from 0 to mOperationItems.Count - 1; UpdateWindow
    /// picks the action by its numeric value.
    /// </summary>
    int                             mSelectLine;

    /// <summary>
    /// Seconds since the last cursor step. It is reset to 0 after each move and set to 100 when no
    /// arrow is held, so the next press moves at once.
    /// </summary>
    float                           mWaitTime;

    /// <summary>
    /// Set in SetItemInfo when the window opens; the label text and the confirm checks read from
    /// this item.
    /// </summary>
    Item                            mItemInfo;

    // アイテムボックスの何番目かのアイテム
    int                             mItemBoxNo;

    // 選択バーの位置を更新する
    void UpdateSelectBarPos(bool playSE)
    {
        // 選択番号を指している場所に置く
        mImgSelectBar.transform.position = new Vector3(mImgSelectBar.transform.position.x, mOperationItems[mSelectLine].GetPostionY(), mImgSelectBar.transform.position.z);

        // WindowOpen positions the bar silently, and only arrow steps pass true to play the select
        // sound.
        if (playSE)
        {
            SoundManager.PlaySE(Common.SE_Id.Select);
        }
    }

    // intをItemDetailOperationTypeに変換する
    Common.ItemDetailOperationType IntToItemDetailOperationType(int operation)
    {
        // Converts by numeric value, so the labels assume that the enum values follow the order of
        // mOperationItems.
        return (Common.ItemDetailOperationType)System.Enum.ToObject(typeof(Common.ItemDetailOperationType), operation);
    }

    // 操作内容 = 装備、投げる、置く、やめる　を更新する
    void        UpdateOprationInfo()
    {
        for (int i = 0; i < mOperationItems.Count; i++)
        {
            string operationText    = StringConverter.GetOperationString(mItemInfo.mItemType, mItemInfo.IsEquiped(), IntToItemDetailOperationType(i));
            mOperationItems[i].SetText(operationText);
        }
    }

    // アイテム情報を表示する
    void        SetItemInfo()
    {
        // The index comes from WindowManager's current selection, so the window must be opened
        // while that selection still points at the chosen item.
        mItemBoxNo                      = WindowManager.GetSelectNo();

        // アイテム情報を得る
        mItemInfo                       = ItemBox.GetItem(mItemBoxNo);

        // 装備アイテムデータを得る
        EquipmentData equipItemData     = mItemInfo.GetEquipmentData();

        // 他のアイテムデータを得る
        ItemData itemData               = DataBaseManager.mItemDatabase.GetItemData(mItemInfo.mItemType, mItemInfo.mItemId);

        // アイテム種類を得る
        Common.ItemType itemType        = itemData.GetItemType();

        // 封印されているか
        mImgItemSealed.enabled          = mItemInfo.mIsSealed;

        // アイコンイメージを更新する
        mImgItemIcon.sprite             = DataBaseManager.mIconDatabase.GetItemIcon(itemType);

        // アイテム名を更新する
        mTextItemName.text              = itemData.GetItemNameColorCode(mItemInfo.mProving, mItemInfo.mUseTime);

        // 装備アイテム以外とアクセサリー
        if (itemType < Common.ItemType.Weapon || itemType == Common.ItemType.Accessory)
        {
            // This branch covers item types ordered before Weapon in the enum, plus Accessory. All
            // other types take the equipment branch, which concatenates status text and skill
            // text.
            mExplanatoryText.text = itemData.GetExplanatoryText(mItemInfo.mProving);
        }
        // 装備アイテム
        else
        {
            mExplanatoryText.text = equipItemData.GetStatusText();
            mExplanatoryText.text += equipItemData.GetSkillText(mItemInfo.mItemType);
        }
        // The labels are refreshed last because they read the equipped state of the item set just
        // above.
        UpdateOprationInfo();
    }

    /// <summary>
    /// Reopens the item window with false as its first argument. When selectTargetItem is true, the
    /// item window opens in target-selection mode and the cancel sound is skipped.
    /// </summary>
    void        CloseWindow(bool selectTargetItem = false)
    {
        WindowManager.OpenItemWindow(false, selectTargetItem);
        gameObject.SetActive(false);
        
        if (!selectTargetItem)
        {
            SoundManager.PlaySE(Common.SE_Id.Cancel);
        }
    }

    //---------------------------------------------------------------
    // publicメソッド
    //---------------------------------------------------------------
    public void     InitItemDetailWindow()
    {
        // The window starts hidden, and WindowOpen activates it.
        gameObject.SetActive(false);
    }

    public void     WindowOpen()
    {
        gameObject.SetActive(true);
        ButtonLock();
        mSelectLine         = 0;

        // 選択したアイテムの番号を反映して選択バーの位置を更新する
        UpdateSelectBarPos(false);
        // This starts high so that a first arrow press passes the wait check immediately, as long
        // as the configured wait is below 100 seconds.
        mWaitTime           = 100f;

        // アイテム情報を表示する
        SetItemInfo();

        // ウィンドウの色を更新する
        mImgBackGroundContentWindow.color = OptionData.GetWindowColor(mImgBackGroundContentWindow.color.a);
        // Each background passes its own current alpha to OptionData.GetWindowColor.
        mImgBackGroundSelectWindow.color = OptionData.GetWindowColor(mImgBackGroundSelectWindow.color.a);
    }

    /// <summary>
    /// Cancel is checked first, so it takes priority over confirm and arrow input in the same
    /// frame.
    /// </summary>
    public void     UpdateWindow()
    {
        // 矢印の入力情報を取得する
        InputArrowButtonInfo arrowInfo      = InputManager.GetInputArrowButtonInfo();
        InputCenterButtonInfo centerInfo    = InputManager.GetInputCenterButtonInfo();

        // ウィンドウを閉じる
        if (InputManager.GetInputCancel())
        {
            CloseWindow();
            return;
        }

         // カーソル入力待ち時間を更新する
        if (arrowInfo == null)
        {
            // While an arrow is held, the timer accumulates until it reaches the configured wait;
            // this produces auto-repeat at that interval.
            mWaitTime           = 100f;
        }
        // スティック操作の入力待ち
        else if(mWaitTime < OptionData.GetCursorWaitTime())
        {
            mWaitTime += Time.deltaTime;
        }

        // ↑ ↓ キーで移動
        // enterで判定
        if (centerInfo != null && centerInfo.mActive)
        {
            // 決定
            if (mSelectLine == 0)
            {

                SoundManager.PlaySE(Common.SE_Id.WindowOpen);

                // アイテムを使用できるかどうか（装備は成功したら、終了後は下に遷移する）
                if (mItemInfo.mItemType < Common.ItemType.Weapon)
                {
                    // 使用不可
                    if(mItemInfo.mItemType == Common.ItemType.Card)
                    {
                        // Cards are ordered before Weapon but cannot be used here. The open sound
                        // has already played, and the window stays open.
                        return;
                    }

                    // 封印されているなら使用不可
                    if (mItemInfo.mIsSealed)
                    {
                        // A sealed usable item logs a message and closes the windows without being
                        // used.
                        LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(mItemInfo.mItemType, mItemInfo.mItemId).GetItemNameColorCode(mItemInfo.mProving, -1) + "は封印されているので使えない。");
                        WindowManager.WindowClose();
                        return;
                    }

                    // 使用アイテム
                    ItemData itemData       = DataBaseManager.mItemDatabase.GetItemData(mItemInfo.mItemType, mItemInfo.mItemId);

                    // サイレンス状態なら 本、食べ物、杖、きのこは使えない
                    if(CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.Silence))
                    {
                        // Silence blocks only food, books, staves and mushrooms; other usable
                        // types continue to the checks below.
                        if( mItemInfo.mItemType == Common.ItemType.Food ||
                            mItemInfo.mItemType == Common.ItemType.Book ||
                            mItemInfo.mItemType == Common.ItemType.Staff ||
                            mItemInfo.mItemType == Common.ItemType.Mushroom)
                        {
                            LogManager.AddNewText("口封じ状態なので" + itemData.GetItemNameColorCode(mItemInfo.mProving, -1) + "を使用できない。");
                            WindowManager.WindowClose();
                            return;
                        }
                    }
                    
                    // 使用対象を選択するもの
                    if (itemData.GetSelectTarget() != Common.SelectTarget.None)
                    {
                        // Items that need a target are handed to ItemSelectTargetManager together
                        // with their box index, and the item window reopens in target-selection
                        // mode to pick that target.
                        ItemSelectTargetManager.SetUseItem(itemData, mItemBoxNo);
                        CloseWindow(true);
                        return;
                    }
                    else
                    {
                        // Items without a target are used right away, and the game process
                        // switches to Update before the windows close.
                        ItemBox.UseItem(mItemBoxNo, true);
                        GameProcess.SetProcess(GameProcess.Process.Update);
                        WindowManager.WindowClose();
                        return;
                    }
                }
                // 装備アイテム（装備は成功したら、終了後は下に遷移する）
                else
                {
                    // アイテムを使用したので行動リストに追加する（倉庫に直接置いた場合足らない）
                    ItemBox.UpdateEquip(mItemBoxNo);
                    // The equip change, the player's waiting entry and the Update process are all
                    // set before DecideCharacterAction runs.
                    CharacterManager.AddWaitCharacter(CharacterManager.mPlayer);
                    GameProcess.SetProcess(GameProcess.Process.Update);

                    // 行動を更新する（誰か足らないと行動終了にならない）
                    CharacterManager.DecideCharacterAction();
                    WindowManager.WindowClose();
                }
            }
            // 投げる
            else if (mSelectLine == 1)
            {
                // The item is read again from ItemBox by index rather than taken from mItemInfo.
                Item throwItem = ItemBox.GetItem(mItemBoxNo);

                // 未装備ならウィンドウを閉じてミニマップに進行方向を表示する
                if (throwItem.IsEquiped() == false)
                {
                    WindowManager.WindowClose();
                    // The windows close before the index is handed to DirectionManager.
                    DirectionManager.SetItem(mItemBoxNo);
                }
                // 装備中なら投擲不可能メッセージを表示し、ウィンドウを閉じる
                else
                {
                    LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(throwItem.mItemType, throwItem.mItemId).GetItemNameColorCode(throwItem.mProving, -1) + "は装備中なので投げられない");
                    WindowManager.WindowClose();
                }
                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
            }
            // 置く&交換
            else if (mSelectLine == 2)
            {
                // 足元にアイテムを置く / 交換する
                ItemBox.PutOrExchangeItem(mItemBoxNo);

                // アイテムを使用したので行動リストに追加する（倉庫に直接置いた場合足らない）
                CharacterManager.AddWaitCharacter(CharacterManager.mPlayer);
                GameProcess.SetProcess(GameProcess.Process.Update);

                // 行動を更新する（誰か足らないと行動終了にならない）
                CharacterManager.DecideCharacterAction();
                WindowManager.WindowClose();
                
                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
            }
            // やめる
            else if (mSelectLine == 3)
            {
                // Backing out returns to the item list with its page and row kept, and plays the
                // cancel sound.
                CloseWindow();
                gameObject.SetActive(false);
            }
        }
        else if (arrowInfo != null && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            mWaitTime = 0;

            int y = -arrowInfo.mDirection.y;

            if (y != 0)
            {
                mSelectLine += y;

                // The line wraps around; with four lines, up from 0 gives 3 and down from 3 gives
                // 0.
                if (mSelectLine < 0)
                {
                    mSelectLine = mOperationItems.Count - 1;
                }
                else if (mSelectLine >= mOperationItems.Count)
                {
                    mSelectLine = 0;
                }
            }

            // The bar moves and the select sound plays on every accepted arrow step, including a
            // purely horizontal one that leaves the line unchanged.
            UpdateSelectBarPos(true);
        }
    }
}
