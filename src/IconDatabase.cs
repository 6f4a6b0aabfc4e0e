/*
 * Holds four inspector tables of icons, for item types, status conditions, title buttons and
 * bosses, and finds a sprite in each by its key. Each lookup scans its list from the start and
 * returns the first match's sprite, so later duplicates are ignored. It returns null when nothing
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class IconDatabase : MonoBehaviour
{
    [Header("アイテムアイコン")]
    [SerializeField] private List<IconData> mIconDatas = new List<IconData>();
    [Header("状態異常アイコン")]
    [SerializeField] private List<ConditionIconData> mConditionIconDatas = new List<ConditionIconData>();
    [Header("タイトル画面のボタンアイコン")]
    [SerializeField] private List<TitleButtonIconData> mTitleButtonIcon = new List<TitleButtonIconData>();
    [Header("ボスアイコン")]
    [SerializeField] private List<BossIconData> mBossIconDatas = new List<BossIconData>();
    /// <summary>
    /// Keyed by item type, not item id, so all items of one type share an icon.
    /// </summary>
    public Sprite GetItemIcon(ItemType itemType)
    {
        for (int i = 0; i < mIconDatas.Count; i++)
        {
            if (mIconDatas[i].GetItemType() == itemType)
            {
                return mIconDatas[i].GetIcon();
            }
        }
        return null;
    }

    public Sprite GetConditionIcon(ConditionType conditionType)
    {
        for (int i = 0; i < mConditionIconDatas.Count; i++)
        {
            if (conditionType == mConditionIconDatas[i].GetConditionType())
            {
                return mConditionIconDatas[i].GetIcon();
            }
        }
        return null;
    }

    public Sprite GetTitleButtonIcon(Common.T_BUTTON_ID buttonId)
    {
        for (int i = 0; i < mTitleButtonIcon.Count; i++)
        {
            if (buttonId == mTitleButtonIcon[i].GetButtonId())
            {
                return mTitleButtonIcon[i].GetIcon();
            }
        }
        return null;
    }

    /// <summary>
    /// Only enemies listed in the boss table get a sprite; any other id gives null.
    /// </summary>
    public Sprite GetBossIcon(EnemyId enemyId)
    {
        for (int i = 0; i < mBossIconDatas.Count; i++)
        {
            if (enemyId == mBossIconDatas[i].GetEnemyId())
            {
                return mBossIconDatas[i].GetIcon();
            }
        }
        return null;
    }
}
