using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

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

    public const string Named = "{\"mUserName\":\"テスト\"}";
    static readonly string[] Arrows = { "Up", "UpRight", "Right", "DownRight", "Down", "DownLeft", "Left", "UpLeft" };

    /// <summary>What the screen showed when the last run started.</summary>
    public static List<string> mStartLines { get; private set; }

    /// <summary>
    /// Boots with a named player (or the given common save) and starts a run of the dungeon on
    /// repeatable floors, help mode on or off.
    /// </summary>
    public static GameHost StartRun(Common.DungeonId id, int seed, bool helpMode = false, string common = Named)
    {
        GameHost game = Boot(false, ("saveCommon.json", common));
        game.Play("press BackGround", "press " + Dungeon(id));
        if (GameData.mHelpMode != helpMode)
        {
            game.Run("press HelpMode");
        }
        UnityEngine.Random.InitState(seed);
        mStartLines = game.Run("press GameStart");
        return game;
    }

    /// <summary>The name a dungeon's stage button shows.</summary>
    public static string Dungeon(Common.DungeonId id)
    {
        return DataBaseManager.mDungeonDataBase.GetDungeonData(id).GetDungeonName();
    }

    /// <summary>The name of the arrow button for one of the eight directions.</summary>
    public static string Arrow(Vector2Int dir)
    {
        return Arrows[Common.GetAllDirection().IndexOf(dir)];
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

/// <summary>
/// Every test of the game: they run one at a time (one scene per process), and each fails if the
/// game logged an error while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly int mErrors = UnityEngine.Debug.errors.Count;

    public virtual void Dispose()
    {
        // どのジョブもエラーを出さない
        Assert.Equal(new List<string>(), UnityEngine.Debug.errors.GetRange(mErrors, UnityEngine.Debug.errors.Count - mErrors));
    }
}
