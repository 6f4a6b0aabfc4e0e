/*
 * One row of the skill selection list. Display copies a skill's icon, name, cost, description,
 * action type and direction flag into the row's UI and cached properties, or blanks everything
 * when given null. The owning window reads the cached properties to decide whether the skill can
 * be used and which action to run. It uses the getters to align its cursor and fill its detail
 * pane.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class SkillWindowLine
{
    //=============================================================
    // 取得系
    //=============================================================
    // エディター側
    [SerializeField] // アイコン
    Image mIcon;
    [SerializeField] // スキル名
    Text mTextSkillName;
    [SerializeField] // コスト
    Text mTextSkillCost;

    //=============================================================
    // 状態
    //=============================================================
    public bool mIsSealed { get; private set; }  // 装備か封印されているか
    public int mCost { get; private set; }  // コスト
    public string mText { get; private set; }   // 説明
    public Common.CharacterActionType mActionType { get; private set; } // 実行するアクション
    public bool mIsSelectDirection { get; private set; }    // 方向を選択するスキルか

    //=============================================================
    // 取得系
    //=============================================================
    // 選択アイコンの位置を取得する
    public float GetTranformY()
    {
        // World-space y of the name label, which the window copies to its selection bar to line it
        // up with this row.
        return mTextSkillName.transform.position.y;
    }

    // アイコンを取得
    public Sprite GetIcon()
    {
        return mIcon.sprite;
    }

    // 名前を取得
    public string GetSkillName()
    {
        return mTextSkillName.text;
    }

    // コストを取得
    public string GetSkillCost()
    {
        return mTextSkillCost.text;
    }

    //=============================================================
    // 表示系
    //=============================================================
    public void Display(SkillPlayerAction data)
    {
        if (data != null)
        {
            mIcon.sprite = DataBaseManager.mIconDatabase.GetItemIcon(data.GetItemType());
            mIcon.enabled = true;

            mTextSkillName.text = data.GetSkillName();
            mCost = data.GetCost();
            mTextSkillCost.text = mCost.ToString();

            // データ保管
            mText = data.GetText();
            mActionType = data.GetCharacterActionType();
            mIsSelectDirection = data.IsSelectDirection();

            // Seal status is looked up by the skill's item type. A sealed row only gets the
            // unselectable text color and keeps all its data, so callers must still test
            // mIsSealed.
            mIsSealed = PlayerEquipInfo.IsSealed(data.GetItemType());
            if (mIsSealed)
            {
                mTextSkillName.color = Common.ConvertColorCodeToColor(Constant.ColorCodeUI.TEXT_CANT_SELECT);
            }
            else
            {
                mTextSkillName.color = Color.white;
            }
        }
        else
        {
            // An empty row reports action None and cost 0, which is exactly what the window's
            // usability check rejects.
            mIcon.enabled = false;
            mIsSealed = false;

            mTextSkillName.text = "";
            mCost = 0;
            mTextSkillCost.text = "";
            mText = "";
            mActionType = Common.CharacterActionType.None;
            mIsSelectDirection = false;
        }
    }
}
