using System;
using System.Collections.Generic;
using System.IO;
using Host;

/// <summary>
/// Boots the test process's one game (GameHost) with a fresh save folder under the temp folder, the
/// given save files written into its SaveData/ first.
/// </summary>
public static class TestGame
{
    public static string mSaveDir { get; private set; }

    public static GameHost Boot(bool clearSave = false, params (string file, string json)[] saves)
    {
        mSaveDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(mSaveDir);
        foreach (var save in saves)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavePath(save.file)));
            File.WriteAllText(SavePath(save.file), save.json);
        }
        return GameHost.Boot(Path.Combine(AppContext.BaseDirectory, "data"), mSaveDir, clearSave);
    }

    public static string SavePath(string file)
    {
        return Path.Combine(mSaveDir, "SaveData", file);
    }

    /// <summary>Runs the commands and returns every line they printed.</summary>
    public static List<string> Play(this GameHost game, params string[] commands)
    {
        var lines = new List<string>();
        foreach (string command in commands)
        {
            lines.AddRange(game.Run(command));
        }
        return lines;
    }
}
