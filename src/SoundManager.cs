/*
 * Static front for the SoundPlayer component on the scene object named "Sound". InitSoundManager
 * must run before any other call, because every method goes through mSoundPlayer.
 */
using UnityEngine;
using static Common;

/*
 * 呼び出し方
 * 
 * SoundManager.PlaySE(SE_Id.WindowOpen);
 * SoundManager.PlayBGM(BGM_Id.Title);
 * 
 */

public static class SoundManager
{
    private static SoundPlayer mSoundPlayer = null;

    //初期化
    public static void InitSoundManager()
    {
        mSoundPlayer = GameObject.Find("Sound").GetComponent<SoundPlayer>();
    }

    //BGM再生
    public static void PlayBGM(BGM_Id id)
    {
        mSoundPlayer.PlayBGM(id);
    }
    //BGM停止
    public static void StopBGM()
    {
        mSoundPlayer.StopBGM();
    }
    //SE再生
    public static void PlaySE(SE_Id id)
    {
        // For ReferWeapn, the equipped weapon's attack SE plays first, and then the ReferWeapn SE
        // itself is also requested.
        if(id == SE_Id.ReferWeapn)
        {
            //攻撃SE
            mSoundPlayer.PlaySE(PlayerEquipInfo.GetAttackSE());
        }
        mSoundPlayer.PlaySE(id);
    }
    //BGM　Volume設定
    public static void SetVolumeBGM()
    {
        mSoundPlayer.SetVolumeBGM();
    }

    //現在のBGM_Idを取得
    public static BGM_Id GetBgmId()
    {
        return mSoundPlayer.GetBGMId();
    }
}
