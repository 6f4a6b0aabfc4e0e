/*
 * Serializable pair of an enemy id and its boss icon sprite, searched by IconDatabase.GetBossIcon.
 */
using UnityEngine;
using static Common;

[System.Serializable]
public class BossIconData
{
    [SerializeField] private EnemyId menemyId;
    [SerializeField] private Sprite mBossIcon;

    public EnemyId GetEnemyId() { return menemyId; }
    public Sprite GetIcon() { return mBossIcon; }
}
