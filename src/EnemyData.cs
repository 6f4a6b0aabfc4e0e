/*
 * Serializable stats, behaviour, drops, actions, image and resistances of one enemy type, filled
 * in the inspector. The race is not serialized; EnemyDataList sets it when the entry is looked up.
 * GetActionInfo turns the action entries into new EnemyActionInfo objects. GetDropItemId picks a
 * drop by comparing a random roll against the running sum of drop weights.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

[System.Serializable]
public class EnemyData
{
    [SerializeField] private string mName;
    [SerializeField] private EnemyId mEnemyId;
    [SerializeField] private int mHp;
    [SerializeField] private int mAttak;
    [SerializeField] private int mDefense;
    [SerializeField] private int mExp;
    [SerializeField] private EnemyAI mEnemyAI;
    [SerializeField] private MoveType mMoveType;
    [SerializeField] private MoveSpeed mMoveSpeed;
    [Header("ドロップアイテム上から優先順")]
    [SerializeField] private List<DropItem> mDropItems = new List<DropItem>();
    [Header("固有の行動")]
    [SerializeField] private List<EnemyAction> mEnemyActions;
    [Header("敵画像")]
    [SerializeField] private Texture mTexture;
    [Header("属性耐性 (-100, -50, 0, 50, 100)")]
    [SerializeField] private int mResistanceExplosion;
    [SerializeField] private int mResistanceFire;

    /// <summary>
    /// This auto-property has no serialized backing field, so it keeps its default until
    /// EnemyDataList.GetEnemyData assigns its group's race. GetRace returns the same value.
    /// </summary>
    public CharacterRace mEnemyRace { get; private set; }
    public void SetEnemyRace(CharacterRace enemyRace) { mEnemyRace = enemyRace; }
    public CharacterRace GetRace() { return mEnemyRace; }
    public EnemyId GetEnemyId() { return mEnemyId; }
    public string GetEnemyName() { return mName; }
    public int GetHp() { return mHp; }
    public int GetAttack() { return mAttak; }
    public int GetDefense() { return mDefense; }
    public int GetExp() { return mExp; }
    public EnemyAI GetEnemyAI() { return mEnemyAI; }
    public MoveType GetMoveType() { return mMoveType; }
    public MoveSpeed GetMoveSpeed() { return mMoveSpeed; }
    public Texture GetTexture() { return mTexture; }
    public int GetResistanceExplosion() { return mResistanceExplosion; }
    public int GetResistanceFire() { return mResistanceFire; }
    public List<EnemyActionInfo> GetActionInfo()
    {
        // A never-assigned action list gives null rather than an empty list.
        if (mEnemyActions == null) { return null; }
        List<EnemyActionInfo> actions = new List<EnemyActionInfo>();
        for(int i=0; i<mEnemyActions.Count; i++)
        {
            // Each call builds new EnemyActionInfo objects with copied condition lists, so
            // changing the result does not touch this data.
            EnemyActionInfo action = new EnemyActionInfo();
            action.SetTrrigerConditions(mEnemyActions[i].GetTriggerConditions());
            action.SetProbability(mEnemyActions[i].GetProbability());
            action.SetActionType(mEnemyActions[i].GetCharacterActionType());
            actions.Add(action);
        }
        return actions;
    }
    public ItemId GetDropItemId()
    {
        // Drop chances are cumulative in list order. For example, with probabilities 30 and 20, a
        // roll below 30 gives the first item, 30 to 49 gives the second, and anything above
        // gives None. This is why earlier entries take priority.
        int r = GetRandomInt(0, 100);
        int pro = 0;
        // An empty drop list skips the loop and gives None, as does a roll at or above the total
        // of all weights.
        for(int i = 0; i < mDropItems.Count; i++)
        {
            pro += mDropItems[i].GetProbability();
            if(r < pro)
            {
                return mDropItems[i].GetItemId();
            }
        }
        return ItemId.None;//アイテム出ない
    }
}
