/*
 * Static references to title-scene managers, filled by the static constructor on the first access
 * of any member, rather than by an explicit Init. The named scene objects must therefore exist
 * when the class is first touched. If any lookup throws, the runtime wraps it in
 * TypeInitializationException and the type stays unusable for the rest of the run.
 */
using UnityEngine;

public static class T_CommonManager
{
    public static TitleMenuManager mTitleMenuManager { get; private set;}

    public static StageSelectWindowManager mStageSelectWindowManager { get; private set; }

    public static RankingManager mRankingManager { get; private set;}

    public static NameWindowManager mNameInputWindowManager { get; private set; }

    public static T_ClearDataWindow mClearDataWindow { get; private set; }

    public static MessageWindowManager mMessageWindowManager { get; private set; }

    public static T_BossSelectManager mBossSelectManager { get; private set; }

    static T_CommonManager()
    {
        mRankingManager = GameObject.Find("RankingManager").GetComponent<RankingManager>();

        // Windows are found under TitleCanvas with Transform.Find, which also reaches inactive
        // children, unlike GameObject.Find.
        Transform canvasParent = GameObject.Find("TitleCanvas").transform;
        mTitleMenuManager = canvasParent.Find("TitleMenu").GetComponent<TitleMenuManager>();
        mStageSelectWindowManager = canvasParent.Find("StageSelectWindow").GetComponent<StageSelectWindowManager>();
        mNameInputWindowManager = canvasParent.Find("NameInputWindow").GetComponent<NameWindowManager>();
        mClearDataWindow = canvasParent.Find("ClearDataWindow").GetComponent<T_ClearDataWindow>();
        mMessageWindowManager = canvasParent.Find("MessageWindow").GetComponent<MessageWindowManager>();
        mBossSelectManager = canvasParent.Find("BossSelectWindow").GetComponent<T_BossSelectManager>();
    }
}
