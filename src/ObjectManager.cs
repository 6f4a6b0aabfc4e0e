/*
 * Supplies scene objects for the dungeon, the map, the log and the stage-select UI. Pooled Get
 * methods first reactivate and return the first inactive object in their list, and otherwise
 * instantiate a new one under a configured parent. The SetAll...False methods deactivate a whole
 * pool so later Get calls reuse those objects. Dungeon squares, frames, enemies and traps have
 * creation caps, and past a cap the Get returns null. Map squares, log entries and stage buttons
 * are instead created fresh on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// マネージャー群
/// オブジェクトを呼び出して使用する。
/// </summary>
public class ObjectManager : MonoBehaviour
{
    #region ダンジョン攻略
    [Header("ダンジョンのマス")]
    [SerializeField]
    private GameObject mDungeonSquarePrefab = default;
    [SerializeField]
    private GameObject mDungeonSquareParent = default;
    [SerializeField]
    private GameObject mDungeonSquareFramePrefab = default;
    [SerializeField]
    private GameObject mDungeonSquareFrameParent = default;

    private List<GameObject> mDungeonSquares = new List<GameObject>();
    private List<GameObject> mDungeonSquareFrames = new List<GameObject>();

    /// <summary>
    /// Scans in creation order, so the oldest inactive square is reused first. A new one is made
    /// only when none is inactive and fewer than 1600 exist; with 1600 all active, the caller gets
    /// null.
    /// </summary>
    public GameObject GetDungeonSquareObject()
    {
        //一旦非アクティブのオブジェクトを見つける
        foreach (GameObject square in mDungeonSquares)
        {
            if (!square.activeSelf)
            {
                square.SetActive(true);
                return square;
            }
        }
        //非アクティブがないので新たに作る
        if (mDungeonSquares.Count < 1600)
        {
            var go = UnityEngine.Object.Instantiate(mDungeonSquarePrefab);
            // Assigning transform.parent keeps the new object's world transform, unlike the
            // SetParent(..., false) calls used for UI elements further down.
            go.transform.parent = mDungeonSquareParent.transform;
            mDungeonSquares.Add(go);
            return go;
        }
        return null;
    }

    /// <summary>
    /// Follows the same reuse-then-create rule as squares, with its own list and its own 1600 cap.
    /// </summary>
    public GameObject GetDungeonSquareFrameObject()
    {
        //一旦非アクティブのオブジェクトを見つける
        foreach (GameObject frame in mDungeonSquareFrames)
        {
            if (!frame.activeSelf)
            {
                frame.SetActive(true);
                return frame;
            }
        }
        //非アクティブがないので新たに作る
        if (mDungeonSquareFrames.Count < 1600)
        {
            var go = UnityEngine.Object.Instantiate(mDungeonSquareFramePrefab);
            go.transform.parent = mDungeonSquareFrameParent.transform;
            mDungeonSquareFrames.Add(go);
            return go;
        }
        return null;
    }

    [Header("罠")]
    [SerializeField]
    private GameObject mTrapPrefab = default;
    [SerializeField]
    private GameObject mTrapParent = default;

    List<GameObject> mTraps = new List<GameObject>();

    public GameObject GetTrapObject()
    {
        if (mTraps.Count > 0)
        {
            //一旦非アクティブのオブジェクトを見つける
            foreach (GameObject trap in mTraps)
            {
                if (!trap.activeSelf)
                {
                    trap.SetActive(true);
                    return trap;
                }
            }
        }
        // Creation is allowed while 12 or fewer traps exist, so the pool can reach 13 objects
        // before this returns null.
        if (mTraps.Count <= 12)
        {
            //非アクティブがないので新たに作る
            var go = UnityEngine.Object.Instantiate(mTrapPrefab);
            go.transform.parent = mTrapParent.transform;
            mTraps.Add(go);
            return go;
        }
        return null;
    }

    /// <summary>
    /// TrapManager calls this before placing a floor's traps, so those placements reuse these
    /// objects first.
    /// </summary>
    public void SetAllTrapActiveFalse()
    {
        foreach (GameObject trap in mTraps)
        {
            trap.SetActive(false);
        }
    }

    [Header("敵")]
    [SerializeField]
    private GameObject mEnemyPrefab = default;
    [SerializeField]
    private GameObject mEnemyParent = default;
    [SerializeField]
    private GameObject mCharacterShadowPrefab = default;

    List<GameObject> mEnemys = new List<GameObject>();

    public GameObject GetEnemyObject()
    {
        //一旦非アクティブのオブジェクトを見つける
        foreach (GameObject enemy in mEnemys)
        {
            if (!enemy.activeSelf)
            {
                enemy.SetActive(true);
                return enemy;
            }
        }
        // Each new enemy gets its own shadow instance as a child. Reused enemies keep the shadow
        // made with them, so the shadow is never created twice.
        if (mEnemys.Count < 10)
        {
            //非アクティブがないので新たに作る（敵は最大１０体）
            var go = UnityEngine.Object.Instantiate(mEnemyPrefab);
            //キャラクター影を作る
            var shadow = UnityEngine.Object.Instantiate(mCharacterShadowPrefab);
            go.transform.parent = mEnemyParent.transform;
            shadow.transform.parent = go.transform;
            shadow.transform.localPosition = new Vector3(0f, -16f, 0f);
            // This is set after parenting, because assigning the parent keeps the world transform
            // and can leave a compensating local scale.
            shadow.transform.localScale = new Vector3(1f, 1f, 1f);
            mEnemys.Add(go);
            return go;
        }
        return null;
    }

    [Header("アイテム")]
    [SerializeField]
    private GameObject mItemPrefab = default;
    [SerializeField]
    private GameObject mItemParent = default;

    List<GameObject> mItems = new List<GameObject>();

    /// <summary>
    /// Items have no cap, so unlike the other pooled Get methods this never returns null.
    /// </summary>
    public GameObject GetItemObject()
    {
        //一旦非アクティブのオブジェクトを見つける
        foreach (GameObject item in mItems)
        {
            if (!item.activeSelf)
            {
                item.SetActive(true);
                return item;
            }
        }
        //非アクティブがないので新たに作る
        var go = UnityEngine.Object.Instantiate(mItemPrefab);
        go.transform.parent = mItemParent.transform;
        mItems.Add(go);
        return go;
    }

    /// <summary>
    /// Deactivating is enough to return enemies to the pool; GetEnemyObject reactivates them.
    /// </summary>
    public void SetAllEnemyActiveFalse()
    {
        foreach (GameObject enemy in mEnemys)
        {
            enemy.SetActive(false);
        }
    }

    public void SetAllItemActiveFalse()
    {
        foreach (GameObject item in mItems)
        {
            item.SetActive(false);
        }
    }
    #endregion

    #region MAP
    [Header("Mapのマス")]
    [SerializeField]
    private GameObject mMapSquareParent = default;
    [SerializeField]
    private Image mImgMapSquarePrefab = default;

    /// <summary>
    /// Instantiates a new image on every call with no reuse. Passing false keeps the prefab's local
    /// layout values relative to the new parent.
    /// </summary>
    public Image GetImageObjectMapSquare()
    {
        var go = UnityEngine.Object.Instantiate(mImgMapSquarePrefab);
        go.rectTransform.SetParent(mMapSquareParent.GetComponent<RectTransform>(), false);
        return go;
    }

    [Header("Mapアイコン")]
    [SerializeField]
    private GameObject mMapIconItemsParent = default;
    [SerializeField]
    private GameObject mMapIconEnemysParent = default;
    [SerializeField]
    private GameObject mMapIconMobParent = default;

    [SerializeField]
    private GameObject mImgMapIconEnemy = default;
    [SerializeField]
    private GameObject mImgMapIconItem = default;
    [SerializeField]
    private GameObject mImgMapIconMob = default;

    private List<GameObject> mMapIconEnemyList = new List<GameObject>();
    private List<GameObject> mMapIconMobList = new List<GameObject>();
    private List<GameObject> mMapIconItemList = new List<GameObject>();

    /// <summary>
    /// Enemy map icons are pooled without a cap and parented by RectTransform, keeping local
    /// layout.
    /// </summary>
    public GameObject GetMapIconEnemy()
    {
        //一旦非アクティブのオブジェクトを見つける
        foreach (GameObject enemy in mMapIconEnemyList)
        {
            if (!enemy.activeSelf)
            {
                enemy.SetActive(true);
                return enemy;
            }
        }
        //非アクティブがないので新たに作る
        var go = UnityEngine.Object.Instantiate(mImgMapIconEnemy);
        go.GetComponent<RectTransform>().SetParent(mMapIconEnemysParent.GetComponent<RectTransform>(), false);
        mMapIconEnemyList.Add(go);
        return go;
    }

    /// <summary>
    /// Hides every enemy icon so the next GetMapIconEnemy calls reuse them.
    /// </summary>
    public void SetAllMapIconEnemyFalse()
    {
        foreach (GameObject enemy in mMapIconEnemyList)
        {
            enemy.SetActive(false);
        }
    }

    /// <summary>
    /// Works the same way as enemy icons, with its own list and parent.
    /// </summary>
    public GameObject GetMapIconItem()
    {
        //一旦非アクティブのオブジェクトを見つける
        foreach (GameObject item in mMapIconItemList)
        {
            if (!item.activeSelf)
            {
                item.SetActive(true);
                return item;
            }
        }
        //非アクティブがないので新たに作る
        var go = UnityEngine.Object.Instantiate(mImgMapIconItem);
        go.GetComponent<RectTransform>().SetParent(mMapIconItemsParent.GetComponent<RectTransform>(), false);
        mMapIconItemList.Add(go);
        return go;
    }

    public void SetAllMapIconItemFalse()
    {
        foreach (GameObject item in mMapIconItemList)
        {
            item.SetActive(false);
        }
    }
    #endregion

    #region ログ
    [Header("ログ")]
    [SerializeField]
    private GameObject mLogParent = default;
    [SerializeField]
    private GameObject mLogPrefb = default;

    /// <summary>
    /// Creates a fresh log entry on each call and runs Init on it before handing back its
    /// LogController.
    /// </summary>
    public LogController GetLogController()
    {
        var go = UnityEngine.Object.Instantiate(mLogPrefb);
        go.GetComponent<RectTransform>().SetParent(mLogParent.GetComponent<RectTransform>(), false);
        go.GetComponent<LogController>().Init();
        return go.GetComponent<LogController>();
    }
    #endregion

    #region UI
    [Header("UI")]
    [SerializeField]
    private GameObject mUIButtonSelectDungeon = default;
    [SerializeField]
    private GameObject mUIButtonSelectDungeonParent = default;
    /// <summary>
    /// Each call adds another button under the same parent; DeleteButtonStageSelect clears them
    /// all.
    /// </summary>
    public T_ButtonStageSelect GetButtonStageSelect()
    {
        var go = UnityEngine.Object.Instantiate(mUIButtonSelectDungeon);
        go.transform.SetParent(mUIButtonSelectDungeonParent.transform, false);
        return go.GetComponent<T_ButtonStageSelect>();
    }
    public void DeleteButtonStageSelect()
    {
        // Destroy removes objects at the end of the frame, so childCount does not shrink inside
        // this loop. Walking from the last child down would stay correct even if it did.
        for (int i = mUIButtonSelectDungeonParent.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(mUIButtonSelectDungeonParent.transform.GetChild(i).gameObject);
        }
    }
    #endregion
}
