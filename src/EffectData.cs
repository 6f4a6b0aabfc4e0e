/*
 * Serializable record tying an effect id to its prefab; EffectDatabase sorts and indexes entries
 * by the id's integer value.
 */
using UnityEngine;

/// <summary>
/// 演出情報
/// </summary>
[System.Serializable]
public class EffectData
{
    //ID
    [SerializeField] Common.EffectId mEffectId;
    //演出
    [SerializeField] GameObject mEffectPrefab;

    public int GetEffectIdToInt() { return (int)mEffectId; }

    public GameObject GetEffectPrefab() { return mEffectPrefab; }
}
