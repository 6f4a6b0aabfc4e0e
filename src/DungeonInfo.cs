/*
 * ScriptableObject asset, created from the asset menu with the default file name "DungeonInfo",
 * that stores a dungeon's name, floor maximum, clear condition and a multiline explanatory text,
 * exposed through getters. Unlike DungeonData, the floor maximum here is a stored number, not a
 * count of floor entries.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "DungeonInfo")]
public class DungeonInfo : ScriptableObject
{
    [SerializeField]
    private string mDungeonName;                    // ダンジョンの名称
    [SerializeField]
    private int mFloorMax;                          // フロアの最大数
    [SerializeField]
    private Common.ClearCondition mClearCondition;  // クリア条件

    [SerializeField, Multiline(4)]
    private string mExplanatoryText;                // 説明文

    // ダンジョン名称を取得
    public string GetDungeonName()
    {
        return mDungeonName;
    }

    // フロア数の最大を取得
    public int GetFloorMax()
    {
        return mFloorMax;
    }

    // クリア条件を取得
    public Common.ClearCondition GetClearCondition()
    {
        return mClearCondition;
    }

    // 説明読を取得
    public string GetExplanatoryText()
    {
        return mExplanatoryText;
    }
}
