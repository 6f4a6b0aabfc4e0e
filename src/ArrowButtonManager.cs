/*
 * Sets the arrow buttons and the center button from the player's surroundings.
 * UpdateButtonImageArrow checks each button's direction from the player's square. A steppable
 * square makes that button a Move button; otherwise an enemy in reach makes it an Attack button;
 * otherwise it is set to None. UpdateInputLimit and SetInputLimit instead show only the chosen
 * directions, as Move buttons, and hide the rest. After setting the buttons, both of them clear
 * stored arrow input. ClearInputLimit shows every button again and, by default, recomputes its
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowButtonManager : MonoBehaviour
{
    //矢印ボタンリスト
    [SerializeField]
    List<ArrowButtonController> mButtons = new List<ArrowButtonController>();

    [Header("ボタン画像")]
    [SerializeField]
    Sprite mImgButtonCenter; //真ん中のボタン画像
    [SerializeField]
    Sprite mImgButtonCenterDash;
    [SerializeField]
    Sprite mImgButtonAttack;
    [SerializeField]
    Sprite mImgButtonAttack2;
    [SerializeField]
    Sprite mImgButtonMove;
    [SerializeField]
    Sprite mImgButtonMove2;
    [SerializeField]
    Sprite mImgButtonCon;//x
    [Header("ボタン操作クラス")]
    [SerializeField]
    CenterButtonController mButtonCenter;

    

    /// <summary>
    /// 真ん中下じとん"x"ボタンの更新
    /// </summary>
    public void UpdateButtonImageCenter()
    {
        // Uses the dash sprite while GameData.mIsDash is set, and the normal center sprite
        // otherwise.
        if(GameData.mIsDash) {
            mButtonCenter.UpdateButtonImage(mImgButtonCenterDash);
        } else {
            mButtonCenter.UpdateButtonImage(mImgButtonCenter);
        }
    }
    /// <summary>
    /// 上下左右の矢印ボタンの画像更新
    /// </summary>
    public void UpdateButtonImageArrow()
    {
        Vector2Int vPlayerPos = CharacterManager.mPlayer.GetPosSquare();

        //攻撃可能か判定して矢印ボタンを設定する
        foreach (ArrowButtonController arrow in mButtons)
        {
            // Movement is tested first, so Attack is offered only where the player cannot step,
            // for example when an enemy occupies the target square.
            if (IsCanMovePlayer(vPlayerPos, arrow.GetDirection(), CharacterManager.mPlayer.mMoveType))
            {
                arrow.SetInfo(Common.ButtonStatus.Move, GetImageMove(arrow.GetDirection()));
                continue;
            }
            if (CharacterManager.IsCanAttack(vPlayerPos, arrow.GetDirection(), "EnemyTag"))//攻撃
            {
                arrow.SetInfo(Common.ButtonStatus.Attack, GetImageAttack(arrow.GetDirection()));
                continue;
            }
            // A null sprite leaves the button's image unchanged; only its tint switches to the off
            // colour.
            arrow.SetInfo(Common.ButtonStatus.None, null);
        }
    }

    public void UpdateInputLimit(Common.LimitArrowButton limit)
    {
        List<Vector2Int> vDirection = new List<Vector2Int>();

        //方向リストの設定
        if (limit == Common.LimitArrowButton.All)
        {
            vDirection = Common.GetAllDirection();
        }
        else if (limit == Common.LimitArrowButton.DirectionVH)
        {
            vDirection = Common.GetDirectionVH();
        }
        else if (limit == Common.LimitArrowButton.DirectionV)
        {
            vDirection.Add(Common.DirUp());
            vDirection.Add(Common.DirDown());
        }
        else if (limit == Common.LimitArrowButton.DirectionH)
        {
            vDirection.Add(Common.DirLeft());
            vDirection.Add(Common.DirRight());
        }
        else
        {
            // An unrecognised limit is logged and returns before any button or stored input is
            // touched.
            Debug.LogError("UpdateInputLimit() Error " + limit);
            return;
        }

        //矢印ボタンの設定
        foreach (ArrowButtonController arrow in mButtons)
        {
            bool bMatch = false;//リストに一致するものがあるか

            // A button stays visible only if its serialized direction equals one in the list; for
            // example, DirectionV keeps the up and down buttons and hides every other button.
            foreach (Vector2Int vdir in vDirection)
            {
                if (arrow.GetDirection() == vdir)
                {
                    bMatch = true;
                    break;
                }
            }

            if(bMatch)
            {
                // Visible buttons are forced to Move without checking whether the player could
                // actually step that way.
                arrow.SetInfo(Common.ButtonStatus.Move, GetImageMove(arrow.GetDirection()));
                arrow.SetActiveSelf(true);
                continue;
            }
            arrow.SetActiveSelf(false);
        }
        // Drops any arrow press registered before the limit changed.
        InputManager.DeleteInputArrowButton();
    }

    /// <summary>
    /// 行動選択不可の矢印ボタンを非アクティブにする
    /// </summary>
    public void SetInputLimit(List<Vector2Int> activeDirections)
    {
        bool match;
        foreach (ArrowButtonController arrow in mButtons)
        {
            match = false;
            // Matches buttons as UpdateInputLimit does, but against the caller's list; an empty
            // list hides every button.
            foreach (var direction in activeDirections)
            {
                if (arrow.GetDirection() == direction)
                {
                    match = true;
                }
            }
            if (match)
            {
                arrow.SetInfo(Common.ButtonStatus.Move, GetImageMove(arrow.GetDirection()));
                arrow.SetActiveSelf(true);
                continue;
            }
            arrow.SetActiveSelf(false);
        }
        InputManager.DeleteInputArrowButton();
    }

    /// <summary>
    /// 行動の制限をなくす
    /// </summary>
    public void ClearInputLimit(bool isUpdateImage = true)
    {
        //矢印ボタンの表示　全てアクティブにする
        foreach (ArrowButtonController arrow in mButtons)
        {
            arrow.SetActiveSelf(true);
        }

        // Passing false keeps each button's status and sprite as the previous limit left them.
        if (isUpdateImage)
        {
            UpdateButtonImageArrow();
        }
    }

    /// <summary>
    /// 攻撃時のボタン画像を取得する
    /// </summary>
    /// <param name="dir_vec"></param>
    /// <returns></returns>
    Sprite GetImageAttack(Vector2Int dir_vec)
    {
        // A direction with a zero component, such as (0,1), uses the first sprite; (1,1) has both
        // components nonzero and gets the second one.
        if (dir_vec.x == 0 || dir_vec.y == 0)
        {
            return mImgButtonAttack;
        }
        return mImgButtonAttack2;
    }
    /// <summary>
    /// 移動時のボタン画像を取得する
    /// </summary>
    /// <param name="dir_vec"></param>
    /// <returns></returns>
    Sprite GetImageMove(Vector2Int dir_vec)
    {
        if (dir_vec.x == 0 || dir_vec.y == 0)
        {
            return mImgButtonMove;
        }
        return mImgButtonMove2;
    }

    bool IsCanMovePlayer(Vector2Int playerPos, Vector2Int direction, Common.MoveType moveType)
    {
        //向いている方向のマスのベクトルを取得（方向に何もなければ移動可能ボタン）
        Vector2Int dirVecSquare = playerPos + direction;
        // When this list is non-empty, every side square beside the player must be free of walls,
        // and at least one must be free of enemies.
        List<Vector2Int> SideDirections = Common.GetSideDirection(direction);

        //プレイヤーの進行方向が進めるマスかどうか
        if (!(CharacterManager.IsCanMoveTerrain(DungeonSquareManager.GetTerrain(dirVecSquare), moveType) && EnemyManager.GetEnemy(dirVecSquare) == null))
        {
            return false;
        }

        if (SideDirections.Count > 0)
        {
            //プレイヤーが斜め移動できるかどうか
            int count = 0;
            foreach (var dir in SideDirections)
            {
                Vector2Int SideVecSquare = playerPos + dir;
                //マスが壁か
                if (DungeonSquareManager.GetTerrain(SideVecSquare) == Common.Terrain.Wall)
                {
                    //壁があるので進めない
                    return false;
                }
                //進行方向のマスに敵がいるかどうか
                if (EnemyManager.GetEnemy(SideVecSquare) != null)
                {
                    count++;
                }
            }
            // Example with two side squares: enemies on both give count 2 and block the move,
            // while an enemy on one gives count 1 and the move stays allowed.
            if (count == SideDirections.Count)
            {
                return false;
            }
        }
        return true;
    }
}
