/*
 * Runs the paged inventory list with ten rows per page. mSelectRow is the page and mSelectLine is
 * the row within it, and GetSelectItemNo combines them into an item box index. Each frame, left
 * and right change the page with wrap-around, up and down move within the rows that hold items,
 * and confirm either opens the detail window or, in target-selection mode, applies the pending
 * ItemSelectTargetManager item to the chosen item. All input is ignored while ItemSortManager is
 * processing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemWindowManager : WindowBase
{
    // 1ページに表示するアイテム数
    const int                               DisplayItemMax = 10;

    [SerializeField]
    private Image                           mImgBackBround;

    // 選択バー
    [SerializeField]
    private Image                           mImgSelectBar;

    // ページ
    [SerializeField]
    private Text                            mPageText;

    /// <summary>
    /// UpdateDisplayInfo indexes this list from 0 to DisplayItemMax - 1, so it needs at least ten
    /// entries.
    /// </summary>
    [SerializeField]
    private List<ItemWindowLine>            mLineData;



    // 使用アイテムを選択対象を選んで使用する場合
    [SerializeField]
    private GameObject                      mWindowSelectTargetItem;

    [SerializeField]
    private Image                           mImgBackGroundWindowSelect;

    [SerializeField]
    private Image                           mImgIconUseItem;

    [SerializeField]
    private Text                            mTextUseItem;

    /// <summary>
    /// Current page index, from 0 to GetSelectRowMax().
    /// </summary>
    int                                     mSelectRow;

    /// <summary>
    /// Row on the current page, kept between 0 and GetSelectLineMax() by the arrow handling.
    /// </summary>
    int                                     mSelectLine;

    float                                   mWaitTime;

    /// <summary>
    /// True when the window is opened to pick a target for another item; it locks the sort button
    /// and shows the prompt window.
    /// </summary>
    bool                                    mIsSelectTargetItem;

    // 選択バーの位置を更新する
    void UpdateSelectBarPos(bool playSE)
    {
        // 選択番号を指している場所に置く
        mImgSelectBar.transform.position = new Vector3(mImgSelectBar.transform.position.x, mLineData[mSelectLine].GetTranformY(), mImgSelectBar.transform.position.z);

        if (playSE)
        {
            SoundManager.PlaySE(Common.SE_Id.Select);
        }
    }

    // 1ページに表示する数を得る
    int             GetDisplayItemCount()
    {
        // Counts the items from this page's first slot onward, clamped to 0 through 10; with 23
        // items on page index 2, this gives 23 - 20 = 3.
        int count = ItemBox.GetItemListCount() - DisplayItemMax * mSelectRow;

        if (count < 0)
        {
            return 0;
        }

        if (count > DisplayItemMax)
        {
            return DisplayItemMax;
        }

        return count;
    }

    // 行の最大選択番号を得る
    int             GetSelectRowMax()
    {
        // Index of the last page: 23 items give 22 / 10 = 2, 10 items give 0, and an empty box
        // gives -1 / 10, which C# truncates to 0.
        return (ItemBox.GetItemListCount() - 1) / DisplayItemMax;
    }

    // 列の最大選択番号を得る
    int             GetSelectLineMax()
    {
        // An empty page yields 0, so the cursor still has a row to sit on.
        int count = GetDisplayItemCount();

        if (count > 0)
        {
            return count - 1;
        }

        return 0;
    }

    // 使用アイテム選択(対象を選択するアイテムを使う際に表示するウィンドウ)を表示する
    void DisplayWindowSelectTargetItem()
    {
        // The prompt is filled only when the flag is set, but the prompt window is shown or hidden
        // by the flag in either case.
        if (mIsSelectTargetItem)
        {
            mImgIconUseItem.sprite = DataBaseManager.mIconDatabase.GetItemIcon(ItemSelectTargetManager.mUseItem.GetItemType());
            mTextUseItem.text = ItemSelectTargetManager.mUseItem.GetItemNameColorCode(true, -1) + "をどれに使う？";

            // 背景更新
            mImgBackGroundWindowSelect.color = OptionData.GetWindowColor(mImgBackGroundWindowSelect.color.a);
        }

        mWindowSelectTargetItem.SetActive(mIsSelectTargetItem);
    }

    void CloseWindow()
    {
        if (mIsSelectTargetItem)
        {
            mWindowSelectTargetItem.SetActive(false);
        }
        WindowManager.WindowClose();
    }

    //---------------------------------------------------------------
    // publicメソッド
    //---------------------------------------------------------------
    public void     InitItemWindow()
    {
        gameObject.SetActive(false);
    }

    public int      GetSelectItemNo()
    {
        // Page 1 and row 4 give item box index 14.
        return mSelectRow * DisplayItemMax + mSelectLine;
    }

    /// <summary>
    /// Passing false for selectInit keeps the previous page and row, and the bar stays where it
    /// was.
    /// </summary>
    public void     WindowOpen(bool selectInit, bool selectTargetItem)
    {
        gameObject.SetActive(true);
        ButtonLock();
        mWaitTime           = 100f;

        // 対象をアイテムを選択かどうかを更新する
        mIsSelectTargetItem = selectTargetItem;

        // 対象をアイテムを選択する場合できない
        if(mIsSelectTargetItem)
        {
            ButtonLock(Common.ButtonId.Sort);
        }

        // ページと場所は初期化しない
        if (selectInit)
        {
            mSelectRow      = 0;
            mSelectLine     = 0;

            // 選択したアイテムの番号を反映して選択バーの位置を更新する
            UpdateSelectBarPos(false);
        }

        // 禁断のスクロールによるアイテム選択中なら使用選択ダイアログを表示する
        DisplayWindowSelectTargetItem();

        // アイテム情報を更新する
        UpdateDisplayInfo();

        // ウィンドウの色を更新する
        mImgBackBround.color = OptionData.GetWindowColor(mImgBackBround.color.a);
    }

    public void     UpdateDisplayInfo()
    {
        // アイテムの表示を更新する
        for (int i = 0; i < DisplayItemMax; i++)
        {
            // All ten rows are refreshed, and a row whose GetItem result is null is blanked. The
            // page text then shows 1-based numbers, so 23 items on the first page read "（ 1 / 3
            // ）".
            mLineData[i].UpdateDisoplay(ItemBox.GetItem(mSelectRow * DisplayItemMax + i));
        }

        // ページ番号を表示する
        mPageText.text = "（ " + (mSelectRow + 1) + " / " + (GetSelectRowMax() + 1) + " ）";
    }

    public void     UpdateWindow()
    {
        // アイテムの並べ替え中ならリターン
        if (ItemSortManager .mProcessing)
        {
            // While sorting, every input is ignored, including cancel.
            return;
        }

        // 矢印の入力情報を取得する
        InputArrowButtonInfo    arrowInfo   = InputManager.GetInputArrowButtonInfo();
        InputCenterButtonInfo   centerInfo  = InputManager.GetInputCenterButtonInfo();

        // ウィンドウを閉じる
        if (InputManager.GetInputCancel())
        {
            CloseWindow();
            SoundManager.PlaySE(Common.SE_Id.Cancel);
            return;
        }

        // カーソル入力待ち時間を更新する
        if (arrowInfo == null)
        {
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
            // アイテムボックスアイテム番号
            int itemBoxNo = GetSelectItemNo();

            // 存在するアイテムなら行動する
            if (itemBoxNo < ItemBox.GetItemListCount())
            {
                // 投げるまたは使用対象アイテムに使用する
                if(mIsSelectTargetItem)
                {
                    // 対象アイテムでなければ
                    if (itemBoxNo != ItemSelectTargetManager.mUseItemBoxNo)
                    {
                        // Confirm on a row past the item count does nothing, and the pending item
                        // cannot target its own slot. The target index is set before UseItem runs.
                        ItemSelectTargetManager.SetTargetItemNo(itemBoxNo);
                        ItemBox.UseItem(ItemSelectTargetManager.mUseItemBoxNo, false);
                        GameProcess.SetProcess(GameProcess.Process.Update);
                        WindowManager.WindowClose();
                    }
                }
                // アイテム詳細情報ウィンドウを表示する
                else
                {
                    // The detail window takes its item index from WindowManager.GetSelectNo in its
                    // own WindowOpen.
                    WindowManager.OpenItemDetailWindow();
                }
            }
        }
        else if (arrowInfo != null && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            mWaitTime = 0;

            int x = arrowInfo.mDirection.x;
            int y = -arrowInfo.mDirection.y;

            if (x != 0)
            {
                int oldSelectRow = mSelectRow;

                // The page wraps around; with three pages, left from page 0 goes to page 2 and
                // right from page 2 goes to page 0.
                mSelectRow += x;

                if (mSelectRow < 0)
                {
                    mSelectRow  = GetSelectRowMax();
                }
                else if (mSelectRow > GetSelectRowMax())
                {
                    mSelectRow  = 0;
                }
                
                // 行が変更されたなら
                if(oldSelectRow != mSelectRow)
                {
                    // The display refreshes only when the page actually changed, and the row is
                    // pulled back to the last filled row; row 7 moving to a final page of 3 items
                    // becomes row 2.
                    UpdateDisplayInfo();

                    // 表示行数を超えたら
                    int selectLineMax = GetSelectLineMax();
                    if (mSelectLine > selectLineMax)
                    {
                        mSelectLine = selectLineMax;
                    }
                }
            }

            // 選択しているアイテムをだどる
            if (y != 0)
            {
                // Both axes can apply in one step; the page changes first, and then the row wraps
                // within the filled rows of the new page.
                mSelectLine += y;

                // 行の指定は一定
                if (mSelectLine < 0)
                {
                    mSelectLine     = GetSelectLineMax();
                }
                else if (mSelectLine > GetSelectLineMax())
                {
                    mSelectLine     = 0;
                }
            }

            // The bar moves and the select sound plays on every accepted arrow step.
            UpdateSelectBarPos(true);
        }
    }
}
