/*
 * Holds the current title-screen state, starting at None; only SetProcess changes it.
 */
using static Common;

public static class TitleProcess
{
    public static TITLE_PROCESS mProcess { get; private set; } = TITLE_PROCESS.None;

    //プロセスを変更する
    public static void SetProcess(TITLE_PROCESS process)
    {
        mProcess = process;
    }
}
