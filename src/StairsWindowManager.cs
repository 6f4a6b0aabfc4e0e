/*
 * Runs the stairs prompt that asks whether to go down to the next floor or stay. WindowOpen
 * applies the inherited button locks, puts the select bar on the go-down row and fills in the
 * dungeon and floor text. UpdateWindow is then called each frame to read arrow, OK and cancel
 * input. The bar position and mIsGoDown always change together, and OK reads mIsGoDown to decide
 * whether GameData.ChangeFloor runs before WindowManager.WindowClose.
 */
using UnityEngine;
using UnityEngine.UI;

// <summary>
// 上りか下りの選択ウィンドウ
// </summary>
public class StairsWindowManager : WindowBase
{
    [SerializeField]
    private Image mImgWindowBackGround;

    [SerializeField]
    private Image mImgSelectWindowBackGround;

    [SerializeField]
    private Text mTextDungeonName;

    [SerializeField]
    private Text mTextFloor;

    [SerializeField]
    private Text mTextGoDown;

    [SerializeField]
    private Text mTextCancel;

    [SerializeField]
    private Image mImgSelectBar;

    // 下りかどうか
    private bool mIsGoDown;

    // ボタン押下待機時間
    private float mWaitTime;

    // <summary>
    // 選択バーの移動
    // </summary>
    // <param name="inputDirection">入力方向</param>
    private void SelectBarMove(Vector2Int inputDirection)
    {
        // The direction is not read, so any arrow input flips between the two rows.
        if (mIsGoDown)
        {
            SelectReturn();
        }
        else
        {
            SelectGoDown();
        }
    }

    // <summary>
    // 選択バー : [下る]に合わせる
    // </summary>
    private void SelectGoDown()
    {
        // Only the y coordinate follows the target text; the bar keeps its x and z.
        mImgSelectBar.transform.position
            = new Vector3(mImgSelectBar.transform.position.x, mTextGoDown.transform.position.y, mImgSelectBar.transform.position.z);
        mIsGoDown = true;
    }

    // <summary>
    // 選択バー : [やめる]に合わせる
    // </summary>
    private void SelectReturn()
    {
        mImgSelectBar.transform.position
            = new Vector3(mImgSelectBar.transform.position.x, mTextCancel.transform.position.y, mImgSelectBar.transform.position.z);
        mIsGoDown = false;
    }

    // <summary>
    // 初期化
    // </summary>
    public void InitStairsWindow()
    {
        // The window starts hidden, and WindowOpen is what activates it.
        gameObject.SetActive(false);
    }

    // <summary>
    // ウィンドウ開閉フラグの取得
    // </summary>
    public bool GetActiveSelf()
    {

        return gameObject.activeSelf;
    }

    // <summary>
    // ウィンドウオープン
    // </summary>
    public void WindowOpen()
    {
        gameObject.SetActive(true);

        // Applies the lock flags serialized on WindowBase for this window.
        ButtonLock();

        // 現在フロア・カーソルの初期化
        SelectGoDown();
        mTextDungeonName.text = GameData.mDungeonData.GetDungeonName();
        // GameData.mFloor is shown plus one, so an mFloor of 0 reads as basement floor 1.
        mTextFloor.text = "現在：地下 " + (GameData.mFloor + 1) + " 階";

        // Starting at 100 lets the first arrow input move the bar at once, as long as the
        // configured cursor wait is below 100.
        mWaitTime = 100f;

        // ウィンドウの色を現在の設定にする
        mImgWindowBackGround.color
            = OptionData.GetWindowColor(mImgWindowBackGround.color.a);
        mImgSelectWindowBackGround.color
            = OptionData.GetWindowColor(mImgSelectWindowBackGround.color.a);
    }

    // <summary>
    // 更新処理
    // </summary>
    public void UpdateWindow()
    {
        // 入力情報の取得
        // 上下ボタン
        InputArrowButtonInfo arrowButtonInfo
            = InputManager.GetInputArrowButtonInfo();
        // Ok(決定)ボタン
        InputCenterButtonInfo centerButtonInfo
            = InputManager.GetInputCenterButtonInfo();

        // 入力なしの場合はカーソル移動の待機時間をリセットしておく
        if (arrowButtonInfo == null)
        {
            // Releasing the arrows restores the large value, so the next press moves the bar
            // immediately instead of waiting.
            mWaitTime = 100f;
        }
        else
        {
            // カーソル移動のウェイト時間を進める
            if (mWaitTime < OptionData.GetCursorWaitTime())
            {
                // While an arrow is held, the time accumulates. With a 0.2 s wait at 60 fps, a
                // held arrow moves the bar again about every 12 frames.
                mWaitTime += Time.deltaTime;
            }
        }

        // キャンセルボタン入力
        if (InputManager.GetInputCancel())
        {
            // ウィンドウクローズ
            WindowManager.WindowClose();
            // Cancel closes the window without changing floor, and it returns before OK is checked
            // in the same frame.
            SoundManager.PlaySE(Common.SE_Id.Cancel);
            return;
        }

        // OKボタン入力
        if (centerButtonInfo != null)
        {
            // ウィンドウクローズ処理
            // 現在行動を下る場合は、フロアを変える
            if (mIsGoDown)
            {
                // The floor is changed before the window closes, and only when the go-down row is
                // selected.
                GameData.ChangeFloor();
                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                SoundManager.PlaySE(Common.SE_Id.Stairs);
            }
            else
            {
                SoundManager.PlaySE(Common.SE_Id.Cancel);
            }
            // ウィンドウをクローズ
            WindowManager.WindowClose();
            return;
        }

        // カーソル移動
        if (arrowButtonInfo != null
            && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            // カーソル移動の待機時間をリセットする
            mWaitTime = 0;
            // 選択バーの移動
            SelectBarMove(arrowButtonInfo.mDirection);
            // 効果音を鳴らす
            SoundManager.PlaySE(Common.SE_Id.Select);
        }
    }
}
