/*
 * Serializable per-level entry: the HP and attack added at that level and the cumulative
 * experience needed, per its headers.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLvData
{
    [Header("加算ステータス")]
    [SerializeField]private int mAddHp;
    [SerializeField]private int mAddAttack;
    [Header("レベルアップに必要な累計経験値")]
    [SerializeField]private int mNeededExp;

    public int GetAddHp() {  return mAddHp; }
    public int GetAddAttack() { return mAddAttack; }
    public int GetNeededExp() { return mNeededExp; }

}
