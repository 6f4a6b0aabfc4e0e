/*
 * Unity component that boots the shared systems and then runs the title and game scenes frame by
 * frame. Start sets up UI positions and input, optionally deletes saves, and loads the common save
 * data. It then initializes the managers, databases, sound and characters, and requests the title
 * scene with the initial fade. Update does one of two things. If a scene change is pending, it
 * waits for the fade manager to reach FadeIn, toggles the two root-object lists and initializes
 * the new scene's manager. Otherwise it forwards the frame to the current scene's UpdateScene.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("タイトルシーンのオブジェクト")]
    [SerializeField]
    private List<GameObject> mRootObjectTitleScene = new List<GameObject>();

    [Header("ゲームシーンのオブジェクト")]
    [SerializeField]
    private List<GameObject> mRootObjectGameScene = new List<GameObject>();

    [Header("開始時にSaveDataを削除")]
    [SerializeField]
    private bool mIsClearSaveData;

    [SerializeField]
    private UIPositionManager mGetUIPosManager;

    private void Awake()
    {
        // フレームレート設定
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        RuntimePlatform platform = Application.platform;

        mGetUIPosManager.InitUIPosition(platform);

        // マルチタッチを無効にする
        Input.multiTouchEnabled = false;

        // セーブフォルダ クリアしたい場合
        if (mIsClearSaveData)
        {
            Debug.Log("セーブデータクリア");
            SaveManager.DeleteSaveFolder();
        }

        // 共通データ
        InitCommonData();

        // 共通のデータマネージャー初期化
        CommonManager.Init();

        // データベースの初期化
        DataBaseManager.Init();

        // SE,BGM読み込み
        SoundManager.InitSoundManager();

        // キャラクター関係の初期化
        CharacterManager.Init();

        // ゲーム開始時はタイトルシーンにする
        SceneInfo.ChangeScene(Common.SceneId.Title, true);
        // ChangeScene has just set mSceneId to Title, so these calls show the title roots and hide
        // the game roots.
        SetActiveTitleScene();
        SetActiveGameScene();

        // タイトルシーンの状態を初期化する
        TitleSceneManager.Init();
    }

    void Update()
    {
        // シーン切り替え中
        if (SceneInfo.mIsChangeScene)
        {
            // Scene objects and the scene manager switch only once the fade reaches FadeIn. The
            // startup ChangeScene also passes through here, so TitleSceneManager.Init runs a
            // second time at that point.
            if (CommonManager.mFadeManager.mFadeProcess == FadeManager.FadeProcess.FadeIn)
            {
                SetActiveTitleScene();
                SetActiveGameScene();

                if (SceneInfo.mSceneId == Common.SceneId.Title)
                {
                    TitleSceneManager.Init();
                }
                else
                {
                    GameSceneManager.Init();
                }

                SceneInfo.FinishedSceneChange();
            }
        }
        else
        {
            if (SceneInfo.mSceneId == Common.SceneId.Title)
            {
                TitleSceneManager.UpdateScene();
            }
            else
            {
                GameSceneManager.UpdateScene();
            }
        }
    }

    private void SetActiveTitleScene()
    {
        // Any scene id other than Title hides these roots, and SetActiveGameScene applies the same
        // rule for Game.
        bool act = SceneInfo.mSceneId == Common.SceneId.Title;
        for (int i = 0; i < mRootObjectTitleScene.Count; i++)
        {
            mRootObjectTitleScene[i].SetActive(act);
        }
    }
    private void SetActiveGameScene()
    {
        bool act = SceneInfo.mSceneId == Common.SceneId.Game;
        for (int i = 0; i < mRootObjectGameScene.Count; i++)
        {
            mRootObjectGameScene[i].SetActive(act);
        }
    }

    private static void InitCommonData()
    {
        // The user name is copied into GameData, and OptionData and ItemSortManager are
        // initialized, before ClearData runs on the common slot.
        SaveManager.Load(Common.SaveId.Common);
        GameData.SetUserName(SaveManager.mCommonData.mUserName);
        OptionData.Init();
        ItemSortManager.Init();
        SaveManager.ClearData(Common.SaveId.Common);
    }
}
