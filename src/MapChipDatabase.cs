/*
 * Picks the map chip set for the current field and forwards sprite and water queries to it.
 * SetMapChip has to run before the getters. It stores the index of the first entry with a matching
 * field type, or logs an error and falls back to index 0.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class MapChipDatabase : MonoBehaviour
{
    // 各ダンジョン、各フロアの壁代とか通路代のスプライトと壁の判定のスプライトを載せてる
    // 壁の周りの描画等→GetFloorSprite()
    [SerializeField] private List<MapChipData> mMapChipDatas;

    // 現在いるダンジョンのマップとか
    private int mNowMapChipNo;

    public void SetMapChip(FieldType fieldType)
    {
        mNowMapChipNo = -1;

        for (int i = 0; i < mMapChipDatas.Count; i++)
        {
            if (mMapChipDatas[i].GetFieldType() == fieldType)
            {
                mNowMapChipNo = i;
                Debug.Log("MapChip : " + mMapChipDatas[mNowMapChipNo].GetFieldType());
                break;
            }
        }

        // もし見つからなかったら一番最初のやつを出す
        if (mNowMapChipNo < 0)
        {
            Debug.LogError("該当するマップチップがありません");
            mNowMapChipNo = 0;
        }
    }

    public bool IsWaterTerrain() { return mMapChipDatas[mNowMapChipNo].IsWaterTerrain(); }
    public Sprite GetSpriteWall() { return mMapChipDatas[mNowMapChipNo].GetWall(); }
    public Sprite GetSpriteStairs() { return mMapChipDatas[mNowMapChipNo].GetStairs(); }
    /// <summary>
    /// Goes through MapChipData.GetFloorSprite, so each call builds a new texture and sprite.
    /// </summary>
    public Sprite CreateFloorSprite(Vector2Int posSquare) { return mMapChipDatas[mNowMapChipNo].GetFloorSprite(posSquare); }
}
