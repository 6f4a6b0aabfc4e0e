/*
 * Spawns floating damage and recovery numbers. Both public creators go through CreateText, which
 * instantiates the chosen prefab under the canvas and passes the position and value to its
 * DamageText component.
 */
using UnityEngine;

/// <summary>
/// ダメージ、回復量の表示
/// </summary>
public class DamageUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject mDamageTextPrefab = null;    // ダメージ表示(DamageText)
    [SerializeField]
    private GameObject mRecoverTextPrefab = null;   // 回復量表示(DamageText)
    [SerializeField]
    private RectTransform mCanvasRect = null;       // 表示するキャンバス

    public void CreateDamageText(Vector3 pos, int damage)
    {
        CreateText(mDamageTextPrefab, pos, damage);
    }

    public void CreateRecoverText(Vector3 pos, int value)
    {
        CreateText(mRecoverTextPrefab, pos, value);
    }

    public RectTransform GetCanvasRectTransform()
    {
        return mCanvasRect;
    }

    // DamageTextはキャンバスの座標で表示するのでキャンバスの子にする
    void CreateText(GameObject prefab, Vector3 pos, int value)
    {
        var go = Instantiate(prefab);
        // Passing false for worldPositionStays keeps the prefab's own local layout, instead of
        // adjusting it to hold its old world position under the new parent.
        go.GetComponent<RectTransform>().SetParent(mCanvasRect, false);
        go.GetComponent<DamageText>().Init(pos, value);
    }
}
