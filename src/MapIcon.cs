/*
 * Places a minimap icon at a square through MapManager.GetMapPos and shows or hides it by enabling
 * its Image; SetActiveFalse instead deactivates the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミニマップのアイコン（プレイヤー・敵・アイテム）
/// 表示・非表示は画像の有効無効で切り替える。オブジェクトを非アクティブにするのはプールへ返すときだけ。
/// </summary>
public class MapIcon : MonoBehaviour
{
    public void Init(Vector2Int pos)
    {
        UpdatePos(pos);
        Displqy();
    }

    /// <summary>
    /// マスの位置に移動
    /// </summary>
    public void UpdatePos(Vector2Int pos)
    {
        // GetMapPos builds the map squares on first use.
        GetComponent<RectTransform>().anchoredPosition = MapManager.GetMapPos(pos);
    }

    public void Displqy()
    {
        GetComponent<Image>().enabled = true;
    }

    public void Hide()
    {
        GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// プールへ返す
    /// </summary>
    public void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }
}
