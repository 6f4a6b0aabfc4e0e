/*
 * A boss toggle button on the boss selection screen. It holds a boss id and an on/off flag. On
 * pointer down it records its id in T_InputManager before the base press handling, so
 * T_BossSelectManager can tell which line was tapped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ボス選択ボタン
/// </summary>
public class T_ButtonBoss : T_ButtonController, IPointerDownHandler
{
    /// <summary>ボスID</summary>
    public Common.EnemyId mBossId { get; private set; }

    /// <summary>チェックボックスON</summary>
    public bool mIsActive { get; private set; }

    /// <summary>
    /// 処理呼び出し
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // Re-implementing the interface makes this the pointer-down handler instead of the base
        // one. The id is stored first, so it is already set when the Boss press is reported.
        T_InputManager.SetBossId(mBossId);
        OnDown();
    }

    /// <summary>
    /// ボスIDセット
    /// </summary>
    /// <param name="bossId"></param>
    public void SetBossId(Common.EnemyId bossId)
    {
        mBossId = bossId;
    }

    /// <summary>
    /// チェックボックス登録
    /// </summary>
    /// <param name="flg"></param>
    public void SetActiveFlg(bool flg)
    {
        mIsActive = flg;
        // The child "Text" shows a green ON or a plain OFF, matching the flag.
        transform.Find("Text").gameObject.GetComponent<Text>().text = mIsActive ? "<color=#8AFF62>ON</color>" : "OFF";
    }

}
