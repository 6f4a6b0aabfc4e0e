/*
 * Plays BGM and SE from id-keyed clip lists set in the Inspector. Each lookup is a linear scan,
 * and the first entry with a matching id wins. Final volume is the entry's base volume scaled by
 * the 0–10 option setting divided by 10.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class SoundPlayer : MonoBehaviour
{
    //BGM
    [SerializeField]
    private AudioSource mAudioBGM = null;
    //SE
    [SerializeField]
    private AudioSource mAudioSE = null;

    //SE List
    [SerializeField]
    private List<SoundData> mSEDatas = new List<SoundData>();
    //BGM List
    [SerializeField]
    private List<SoundBGM> mBGMDatas = new List<SoundBGM>();

    /// <summary>
    /// Id of the last BGM requested; PlayBGM compares against it to avoid restarting the same
    /// track.
    /// </summary>
    private BGM_Id mNowBGM;
    private float mVolumeBGM;
    private float mVolumeSE;

    //指定したIDのBGMデータを取得
    private SoundBGM GetBGM(BGM_Id id)
    {
        // Returns the first matching entry, or null when the id is absent, which callers treat as
        // "play nothing".
        for (int i = 0; i < mBGMDatas.Count; i++)
        {
            if (id == mBGMDatas[i].GetId())
            {
                return mBGMDatas[i];
            }
        }
        return null;
    }

    //指定したIDのSEデータを取得
    private SoundData GetSE(SE_Id id)
    {
        for (int i = 0; i < mSEDatas.Count; i++)
        {
            if (id == mSEDatas[i].GetId())
            {
                return mSEDatas[i];
            }
        }
        return null;
    }

    //BGM再生
    public void PlayBGM(BGM_Id id)
    {
        //異なるBGMを再生
        if(id != mNowBGM)
        {
            // A repeated request for the current id does nothing, so the track keeps playing
            // without restarting.
            SoundBGM data = GetBGM(id);
            if (data != null) //指定したデータを取得できた場合
            {
                mAudioBGM.clip = data.GetBGM();
                mAudioBGM.Play();
                mAudioBGM.loop = data.IsLoop();

                //データ取得
                mVolumeBGM = data.GetVolume();

                //設定中のボリュームを再生
                SetVolumeBGM();
            }
        }
        //BGM情報を更新
        mNowBGM = id;
    }
    //BGM停止
    public void StopBGM()
    {
        mAudioBGM.Stop();
    }

    //SE再生
    public void PlaySE(SE_Id id)
    {
        // An unknown SE id is ignored; the SE source volume is set from the entry after
        // PlayOneShot is started.
        SoundData data = GetSE(id);
        if (data != null) //指定したデータを取得できた場合
        {
            //データ取得
            mVolumeSE = data.GetVolume();

            //再生
            mAudioSE.PlayOneShot(data.GetSE());

            //音量調整
            mAudioSE.volume = mVolumeSE * ((float)OptionData.mVolumeSE / 10.0f);
        }
    }

    //BGM　Volume設定
    public void SetVolumeBGM()
    {
        // Example: base volume 0.8 with option 7 gives 0.8 × 0.7 = 0.56; the cast to float avoids
        // integer division.
        mAudioBGM.volume = mVolumeBGM * ((float)OptionData.mVolumeBGM / 10.0f);
    }

    //現在のBGM_Idを取得
    public BGM_Id GetBGMId()
    {
        return mNowBGM;
    }
}
