/*
 * Supplies tutorial events tied to map squares and the text pages for each tutorial id. In the
 * tutorial dungeon, GameData calls InitFloorEvent on every floor refresh, which loads a copy of
 * that floor's events. GetTutorialId then reports an event when the player stands on its square,
 * and GetTutorialTextList finds the pages for an id.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialDatabase : MonoBehaviour
{
    [Header("イベント")]
    [SerializeField]
    private List<TutorialEventFloor> mEventsFloor;

    [Header("遊び方：テキスト")]
    [SerializeField]
    private List<TutorialText> mTutorialTextData;

    private List<TutorialEvent> mEventList = new List<TutorialEvent>();

    public void InitFloorEvent()
    {
        mEventList.Clear();
        // mEventsFloor is indexed by floor number, so it needs an entry for every floor reached.
        // GetEvents returns a copy, so the removals in GetTutorialId never alter the serialized
        // list.
        mEventList = mEventsFloor[GameData.mFloor].GetEvents();
    }

    public Common.TutorialId GetTutorialId()
    {
        Common.TutorialId tutorialId = Common.TutorialId.None;

        for (int i = 0; i < mEventList.Count; i++)
        {
            // A match returns the event's id and removes it from the copy, so each event fires
            // once per floor load. If no square matches, None is returned.
            if (CharacterManager.mPlayer.GetPosSquare() == mEventList[i].GetPos())
            {
                tutorialId = mEventList[i].GetTutorialId();

                // チュートリアルリセットを防ぐため、削除する
                mEventList.RemoveAt(i);

                break;
            }
        }

        return tutorialId;
    }

    public List<string> GetTutorialTextList(Common.TutorialId tutorialId)
    {
        for (int i = 0; i < mTutorialTextData.Count; i++)
        {
            if (mTutorialTextData[i].GetTutorialId() == tutorialId)
            {
                return mTutorialTextData[i].GetTexts();
            }
        }

        // An id with no text entry gets null, while a found entry returns its texts as a new list.
        return null;
    }
}

[System.Serializable]
class TutorialEventFloor
{
    [SerializeField]
    private List<TutorialEvent> mEvents;

    public List<TutorialEvent> GetEvents()
    {
        return new List<TutorialEvent>(mEvents);
    }
}

[System.Serializable]
class TutorialEvent
{
    [SerializeField]
    private Vector2Int mPos;     // 座標

    [Header("発生イベント")]
    [SerializeField]
    private Common.TutorialId mTutorialId;

    public Vector2Int GetPos()
    {
        return mPos;
    }
    public Common.TutorialId GetTutorialId()
    {
        return mTutorialId;
    }
}

[System.Serializable]
class TutorialText
{
    [SerializeField]
    private Common.TutorialId mId;

    [Header("テキスト 横:27｜縦:3")]
    [SerializeField, Multiline(3)]
    private List<string> mText;

    public Common.TutorialId GetTutorialId()
    {
        return mId;
    }

    public List<string> GetTexts()
    {
        return new List<string>(mText);
    }
}
