/*
 * Asset listing the actions a thrown item triggers when it hits. GetActionList returns the asset's
 * own list, so changes to that list alter the asset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 投擲アイテム用のデータ
/// </summary>
[System.Serializable]
[CreateAssetMenuAttribute(fileName = "ItemThrowAssetData")]
public class ItemThrowAssetData : ScriptableObject
{
    /// <summary>
    /// 行動効果の情報リストを取得する
    /// </summary>
    public List<Action> GetActionList()
    {
        return mActions;
    }

    [SerializeField, Header("当たったら発動する能力")]
    public List<Action> mActions = new List<Action>();
}
