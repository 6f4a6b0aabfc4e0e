/*
 * Represents one trap on a square: its id, position, visibility and whether it still works. Init
 * reads the sprite and break flag from the trap database and places the object on the square.
 * Stepping on a working trap reveals it, plays a sound, logs its name and queues its action for
 * the player. A breakable trap may then stop working. Hidden traps are fully transparent, and
 * unusable shown ones are drawn at alpha 0.3.
 */
using UnityEngine;

public class TrapController : MonoBehaviour
{
    public bool mIsDisplay { get; private set; }
    public Common.TrapId mTrapId { get; private set; }
    public Vector2Int mPosSquare { get; private set; }
    bool mIsBreak;  //壊れるかどうか
    bool mIsCanUse;    //使えるかどうか
    int mUseTime;

    /// <summary>
    /// Because display defaults to false, a newly placed trap starts hidden.
    /// </summary>
    public void Init(Common.TrapId trap, Vector2Int saurePos, bool display = false)
    {
        mTrapId = trap;
        mPosSquare = saurePos;
        transform.position = DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
        var trapData = DataBaseManager.mTrapDatabase.GetTrapData(mTrapId);
        GetComponent<SpriteRenderer>().sprite = trapData.GetSprite();
        mIsBreak = trapData.IsBreak();
        mIsCanUse = true;
        mUseTime = 0;
        UpdateDisplay(display);
    }

    /// <summary>
    /// Makes the trap usable and visible again with its use count cleared; the break flag from Init
    /// is kept.
    /// </summary>
    public void ResetTrap()
    {
        mIsCanUse = true;
        mUseTime = 0;
        UpdateDisplay(true);            //罠は現れる。
    }

    /// <summary>
    /// Leaves the trap visible but faded instead of hiding it.
    /// </summary>
    public void DestroyTrap()
    {
        mIsCanUse = false;
        UpdateDisplay(true);
    }

    public void UpdateDisplay(bool display)
    {
        mIsDisplay = display;
        if (mIsDisplay)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, mIsCanUse ? 1 : 0.3f);
        }
        else
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
    }

    public void SteppedOn()
    {
        if (mIsCanUse)   //使えるとき
        {
            UpdateDisplay(true);
            SoundManager.PlaySE(Common.SE_Id.Trap);
            var trapData = DataBaseManager.mTrapDatabase.GetTrapData(mTrapId);
            LogManager.AddNewText(trapData.GetName() + "を踏んだ！");
            // The action is queued before the break check, so the use that breaks the trap still
            // takes effect.
            CharacterManager.AddStockAction(CharacterManager.mPlayer, trapData.GetTrapAction(), CharacterManager.mPlayer.GetDirection());
            if (mIsBreak)
            {
                mUseTime++;
                if (mUseTime > 4)
                {
                    LogManager.AddStackText(trapData.GetName() + "は壊れてしまった。");
                    DestroyTrap();
                    return;
                }
                if (Common.GetRandomInt(0, 100) < 50)  //50%の確率で破損
                {
                    LogManager.AddStackText(trapData.GetName() + "は壊れてしまった。");
                    DestroyTrap();
                }
            }
        }
    }
}
