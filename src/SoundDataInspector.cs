/*
 * Serializable Inspector entries that pair a sound id with its AudioClip and a base volume;
 * SoundPlayer searches lists of them by id. The BGM entry adds a loop flag.
 */
using UnityEngine;
using static Common;

//SE
[System.Serializable]
class SoundData
{
    [SerializeField]
    private SE_Id mId;
    [SerializeField]
    private AudioClip mSE = null;
    [SerializeField]
    private float mVolume = 0.0f;

    public SE_Id GetId() { return mId; }
    public AudioClip GetSE() { return mSE; }
    public float GetVolume() { return mVolume; }
}

//BGM
[System.Serializable]
class SoundBGM
{
    [SerializeField]
    private BGM_Id mId;
    [SerializeField]
    private AudioClip mBGM = null;
    [SerializeField]
    private float mVolume = 0.0f;

    /// <summary>
    /// Applied to the BGM AudioSource when this clip starts playing.
    /// </summary>
    [SerializeField]
    private bool mLoop = false;


    public BGM_Id GetId() { return mId; }
    public AudioClip GetBGM() { return mBGM; }
    public float GetVolume() { return mVolume; }
    public bool IsLoop() { return mLoop; }
}
