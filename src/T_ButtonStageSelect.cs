/*
 * A stage button in the title-screen stage list. Init binds it to a dungeon: it sets the label to
 * the dungeon name, applies the window colour and uses the StageSelect button id. On pointer down
 * it stores its dungeon id in T_InputManager before reporting the press, which the stage info
 * window reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ステージ選択ボタン
/// </summary>
public class T_ButtonStageSelect : T_ButtonController, IPointerDownHandler
{
    /// <summary>ダンジョンID</summary>
    private Common.DungeonId mDungeonId;

    /// <summary>
    /// 処理呼び出し
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // The dungeon id is recorded before the press, so whoever handles StageSelect can already
        // read mSelectedDungeonId.
        T_InputManager.SetDungeonId(mDungeonId);
        OnDown();
    }

    /// <summary>
    /// ボタン初期化
    /// </summary>
    /// <param name="dungeonId">ダンジョンID</param>
    public void Init(Common.DungeonId dungeonId)
    {
        mDungeonId = dungeonId;
        DungeonData dungeonData = DataBaseManager.mDungeonDataBase.GetDungeonData(mDungeonId);
        // Reads the dungeon name with no null check, so the id must exist in the dungeon database.
        transform.Find("Text").gameObject.GetComponent<Text>().text = dungeonData.GetDungeonName();
        GetComponent<Image>().color = OptionData.GetWindowColor();

        // Every stage button reports the same StageSelect id; they are told apart only by the
        // stored dungeon id.
        SetButtonId(Common.T_BUTTON_ID.StageSelect);
    }
}
