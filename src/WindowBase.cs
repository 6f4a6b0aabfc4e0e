/*
 * Base class for windows that set the arrow limit and the action-button locks to a fixed state
 * when they open, using per-window flags serialized in the inspector.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    [Header("方向ボタンの制限")]

    [SerializeField]
    private Common.LimitArrowButton mLimitArrowButton;

    [Header("その他のボタンの制限")]

    [SerializeField]
    private bool mLockSkill;

    [SerializeField]
    private bool mLockMenu;

    [SerializeField]
    private bool mLockWait;

    [SerializeField]
    private bool mLockOk;

    [SerializeField]
    private bool mLockCancel;

    [SerializeField]
    private bool mLockInfo;

    [SerializeField]
    private bool mLocknSort;

    [SerializeField]
    private bool mLockItem;

    /// <summary>
    /// Every flag is written, so buttons whose flag is off are unlocked rather than left as they
    /// were. The arrow limit goes to the shared arrow button manager.
    /// </summary>
    public void ButtonLock()
    {
        // 方向ボタンの制限をかける
        CommonManager.mArrowButtonManager.UpdateInputLimit(mLimitArrowButton);

        // その他の入力制限
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Skill, mLockSkill);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Menu, mLockMenu);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Wait, mLockWait);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Ok, mLockOk);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Cancel, mLockCancel);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Sort, mLocknSort);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Item, mLockItem);
    }

    /// <summary>
    /// 特定のボタンの入力制限をする
    /// </summary>
    /// <param name="buttonId">入力制限したいボタンID</param>
    public void ButtonLock(Common.ButtonId buttonId)
    {
        // Locks a single button and leaves every other button unchanged.
        ActionButtonManager.UpdateButtonLock(buttonId, true);
    }
}
