/*
 * Static count of live effects: EffectController adds one in Init and removes one on destroy. A
 * count pushed below zero is logged as an error and reset to zero.
 */
using UnityEngine;

public static class EffectInfo
{
    //１ターンで実行した数
    public static int mEffectCount { get; private set; }
    static EffectInfo()
    {
        //初期化
        mEffectCount = 0;
    }

    public static void AddEffect()
    {
        mEffectCount += 1;//２重で演出がある可能性もあるので、演出数カウント
    }

    public static void DestroyEffect()
    {
        mEffectCount -= 1;//演出が消える際、全演出数カウント
        if(mEffectCount < 0)
        {
            //エラー時、０扱い
            Debug.LogError("エフェクト数が0を下回った");
            mEffectCount = 0;
        }
    }
}
