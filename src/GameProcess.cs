/// <summary>
/// Global state of the in-game turn loop.
/// </summary>
public static class GameProcess
{
    /// <summary>
    /// ゲーム中の処理
    /// </summary>
    public enum Process
    {
        Input,      // 入力中
        Update,     // 入力不可な状態（実行中、演出中）
        TurnEnd,    // ターン終了/開始前
        Result,     // リザルト

        // ボスタイムに入った時のエフェクト演出
        BossEffect,

        /// <summary>
        /// Counts the number of processes; it is not a usable state.
        /// </summary>
        ProcessMax  // 処理の数
    };

    // ゲーム中の処理 現在値
    public static Process mProcess { get; private set; } = Process.Input;


    /// <summary>
    /// ゲーム中の処理を変える
    /// </summary>
    /// <param name="process">変更したいゲーム中の処理</param>
    public static void SetProcess(Process process)
    {
        mProcess = process;
    }
}
