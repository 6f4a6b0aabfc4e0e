/*
 * Stores effect prefabs and returns them by effect id, either as the prefab or as new instances.
 * Init must run first, because GetEffect indexes the sorted list by the id's integer value. That
 * only lines up when the ids run 0, 1, 2 with no gaps or repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectDatabase : MonoBehaviour
{

	//エフェクトのデータが入ったリスト
	[SerializeField] List<EffectData> mEffectDatas = new List<EffectData>();
    
    //起動時にDB整備
    public void Init()
    {
        
        // エフェクトリストを昇順にする
        for (int j = 0; j < mEffectDatas.Count - 1; j++)
        {
            for (int i = 0; i < mEffectDatas.Count - 1 - j; i++)
            {
                // Ascending bubble sort by id; ids 2, 0, 1 end as 0, 1, 2.
                if (mEffectDatas[i].GetEffectIdToInt() > mEffectDatas[i + 1].GetEffectIdToInt())
                {
                    EffectData tmp = mEffectDatas[i];
                    mEffectDatas[i] = mEffectDatas[i + 1];
                    mEffectDatas[i + 1] = tmp;
                }
            }
        }

    }

    //使用個所で演出を指定して、演出再生
    public GameObject GetEffect(Common.EffectId effectId)
    {
        //対象のエフェクトデータを返す
        return mEffectDatas[(int)effectId].GetEffectPrefab();
    }

    //連続で、演出再生 or 演出を各場所に出したい場合
    public List<EffectController> GetEffectList(Common.EffectId effectId, int count)
    {
        // A zero or negative count gives an empty list. Each instance comes from the prefab held
        // by DataBaseManager.mEffectDataBase, and Init has not yet been called on its controller.
        List<EffectController> tmpEffectList = new List<EffectController>();

        //指定された数、リストに格納
        for (int i = 0; i < count; i++)
        {
            //対象のエフェクトデータを返す
            GameObject tmpEffect = Instantiate(DataBaseManager.mEffectDataBase.GetEffect(effectId));
            //リストに入れていく
            tmpEffectList.Add(tmpEffect.GetComponent<EffectController>());
        }

        return tmpEffectList;
    }
}
