/*
 * Base for action buttons: LockButton stores the lock in mLock and hides the button's Image and
 * optional Text while locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButtonBase : MonoBehaviour
{
    [SerializeField]
    private Text mText = null;

    //ロック中か
    protected bool mLock = false;

    //ロック設定
    public void LockButton(bool flg)
    {
        mLock = flg;
        GetComponent<Image>().enabled = !mLock;
        if (mText != null) mText.enabled = !mLock;
    }
}
