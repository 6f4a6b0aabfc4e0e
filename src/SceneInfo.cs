/// <summary>
/// Tracks the current scene and whether a change is pending. ChangeScene is ignored while a change
/// is pending; otherwise it records the target, raises the flag and starts a full fade whose third
/// argument is -0.05 on the initial call and 0.05 otherwise. GameManager.Update polls the flag and
/// calls FinishedSceneChange, which lowers the flag and clears the fade.
/// </summary>
public static class SceneInfo
{
    public static Common.SceneId mSceneId { get; private set; }
    public static bool mIsChangeScene { get; private set; }

    /// <summary>
    /// シーンを切り替える
    /// <para>切り替え終了時にSetActiveをfalseにする</para>
    /// </summary>
    /// <param name="sceneId">遷移先シーン</param>
    public static void ChangeScene(Common.SceneId sceneId, bool init = false)
    {
        if (!mIsChangeScene)
        {
            mSceneId = sceneId;
            mIsChangeScene = true;

            // 最初のフェードイン用
            if (init)
            {
                CommonManager.mFadeManager.StartFade(Common.FadeId.All, 2.0f, -0.05f, true);
            }
            else
            {
                CommonManager.mFadeManager.StartFade(Common.FadeId.All, 2.0f, 0.05f, true);
            }
        }
    }

    /// <summary>
    /// シーンの切り替えが終了したことを明示し、フェードの設定をクリアする
    /// </summary>
    public static void FinishedSceneChange()
    {
        mIsChangeScene = false;
        CommonManager.mFadeManager.ClearFade();
    }
}
