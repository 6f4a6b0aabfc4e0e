/*
 * Exercises the title screen end to end. Each test boots the shared GameHost through TestGame with
 * a fresh save folder and any seeded save files, then drives it with "press", "type" and "wait"
 * commands or with raw frames. It checks the printed lines, ScreenTexts(), frame counts and the
 * JSON written under SaveData/. Because every test inherits GameTest, an error logged during a
 * test fails it at Dispose, and the "Game" collection keeps the tests from running in parallel
 * against the one scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title jobs (J01-J19) as a player meets them: the start program's scene and GameManager,
/// driven by its commands, checked on the screen texts and the save files.
/// </summary>
[Collection("Game")]
public class TitleJobTests : GameTest
{
    /// <summary>
    /// The minimal common save with a user name set: booting with it skips name entry, which an
    /// unnamed boot asks for (J08).
    /// </summary>
    const string Named = TestGame.Named;

    /// <summary>
    /// Walks the dungeon order and returns the shown name of the first entry that is neither the
    /// tutorial nor boss select, so tests press a real stage by its button text; null if the order
    /// holds only those two.
    /// </summary>
    static string FirstStage()
    {
        foreach (Common.DungeonId id in DataBaseManager.mDungeonDataBase.GetDungeonOrder())
        {
            if (id != Common.DungeonId.Tutorial && id != Common.DungeonId.BossSelect)
            {
                return TestGame.Dungeon(id);
            }
        }
        return null;
    }

    static string BossSelect()
    {
        return TestGame.Dungeon(Common.DungeonId.BossSelect);
    }

    [Fact]
    public void J01_BootFadesInToTheTitle()
    {
        // Taken before Boot so the difference counts every frame Boot ran; the 120-frame bound
        // stands for the two covered seconds at 60 frames per second.
        int start = Time.frameCount;
        GameHost game = TestGame.Boot();
        Assert.Equal(new List<string>() { "TextTapToStart: TAP TO START", "TextApiVersion: ver 1.0" }, game.ScreenTexts());
        // 画面を覆ったまま2秒、その後フェードが明ける
        Assert.True(Time.frameCount - start >= 120);
    }

    [Fact]
    public void J02_SceneSwitchWaitsForTheFade()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named));
        game.Play("press BackGround", "press " + FirstStage());
        int start = Time.frameCount;
        // Run returns every line printed while the fade covered the screen and the scene switched;
        // the order check puts the GameStart line before the first HP text of the new scene.
        List<string> lines = game.Run("press GameStart");
        // 画面を覆うまで（アルファ0.05ずつ20フレーム）タイトルのまま
        Assert.True(Time.frameCount - start >= 20);
        Assert.DoesNotContain(game.ScreenTexts(), l => l.StartsWith("TextTapToStart") || l.StartsWith("TextDungeonName"));
        Assert.Contains(game.ScreenTexts(), l => l.StartsWith("TextHp: "));
        Assert.True(lines.IndexOf("GameStart:") < lines.FindIndex(l => l.StartsWith("TextHp: ")));
    }

    [Fact]
    public void J03_SavedNameAndBossesAreLoadedAtStart()
    {
        // Only the first boss is active in this save, so boss select must show ON then OFF; the
        // default would be all bosses (J04), so this proves the list was loaded.
        GameHost game = TestGame.Boot(false, ("saveCommon.json", "{\"mUserName\":\"セーブ\",\"mBossOption\":{\"mActiveBossIdList\":[\"" + Common.mBossIds[0] + "\"]}}"));
        List<string> lines = game.Play("press BackGround", "press " + BossSelect());
        Assert.DoesNotContain(lines, l => l.StartsWith("TextNameTitle"));
        Assert.Equal(new List<string>() { "Button: ON", "Button: OFF" }, lines.FindAll(l => l.StartsWith("Button: ")).GetRange(0, 2));
    }

    [Fact]
    public void J04_NameOkSavesTheCommonData()
    {
        GameHost game = TestGame.Boot();
        game.Play("press BackGround", "type 保存", "press NameOk");
        string json = File.ReadAllText(TestGame.SavePath("saveCommon.json"));
        Assert.Contains("\"mUserName\":\"保存\"", json);
        // With no prior save, the default active list holds every boss id as an int, comma-joined:
        // ids 3 and 5 would be written as [3,5].
        Assert.Contains("\"mActiveBossIdList\":[" + string.Join(",", Common.mBossIds.ConvertAll(id => (int)id)) + "]", json);
    }

    [Fact]
    public void J05_ClearSaveFlagDeletesTheSavesAtStart()
    {
        // 保存フォルダがまだ無くても起動できる
        Assert.Contains("TextTapToStart: TAP TO START", TestGame.Boot(true).ScreenTexts());
        // The first boot above had no saves at all; here two files are seeded and the flag must
        // delete both before the title, including the common save, which is why the tap then asks
        // for a name.
        GameHost game = TestGame.Boot(true, ("saveCommon.json", Named), ("saveScoreData.json", "{}"));
        Assert.False(File.Exists(TestGame.SavePath("saveScoreData.json")));
        Assert.Contains("TextNameTitle: 名前を入力してください", game.Run("press BackGround"));
    }

    [Fact]
    public void J07_TitleWaitsWithBlinkingTapToStart()
    {
        GameHost game = TestGame.Boot();
        // Reads the alpha straight from the Text component: the half-second wait prints nothing,
        // so the blink shows only as a changed alpha, never as a text change.
        Text tap = GameObject.Find("TextTapToStart").GetComponent<Text>();
        float alpha = tap.color.a;
        Assert.Empty(game.Run("wait 0.5"));
        Assert.NotEqual(alpha, tap.color.a);
        Assert.Equal(new List<string>() { "TextTapToStart: TAP TO START", "TextApiVersion: ver 1.0" }, game.ScreenTexts());
    }

    [Fact]
    public void J08_TapAsksForANameOrShowsTheStages()
    {
        Assert.Contains("TextNameTitle: 名前を入力してください", TestGame.Boot().Run("press BackGround"));
        // With a name saved, the tap lists the stages and the tap text line comes back with no
        // value, showing it was blanked.
        List<string> lines = TestGame.Boot(false, ("saveCommon.json", Named)).Run("press BackGround");
        Assert.Contains("UIButtonSelectDungeon: " + FirstStage(), lines);
        Assert.Contains("TextTapToStart:", lines);
    }

    [Fact]
    public void J09_NameEntryRefusesAnEmptyNameAndSavesTheName()
    {
        GameHost game = TestGame.Boot();
        game.Run("press BackGround");
        // OK with nothing typed prints nothing and writes no common save; only a typed name is
        // saved and returns to the title.
        Assert.Empty(game.Run("press NameOk"));
        Assert.False(File.Exists(TestGame.SavePath("saveCommon.json")));
        List<string> lines = game.Play("type 勇者", "press NameOk");
        Assert.Contains("TextTapToStart: TAP TO START", lines);
        Assert.Contains("\"mUserName\":\"勇者\"", File.ReadAllText(TestGame.SavePath("saveCommon.json")));
        Assert.Contains("UIButtonSelectDungeon: " + FirstStage(), game.Run("press BackGround"));
    }

    [Fact]
    public void J10_StageListHasOneButtonPerDungeon()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named));
        List<string> lines = game.Run("press BackGround").FindAll(l => l.StartsWith("UIButtonSelectDungeon: "));
        // Unlike FirstStage, the expected list keeps the tutorial and boss select, one button per
        // entry in database order.
        var expected = DataBaseManager.mDungeonDataBase.GetDungeonOrder().ConvertAll(id => "UIButtonSelectDungeon: " + TestGame.Dungeon(id));
        Assert.Equal(expected, lines);
        // A second tap on the background leaves the stage list and returns to the title text.
        Assert.Contains("TextTapToStart: TAP TO START", game.Run("press BackGround"));
    }

    [Fact]
    public void J11_StageInfoShowsNameFloorsAndClearCondition()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named));
        game.Run("press BackGround");
        List<string> lines = game.Run("press " + FirstStage());
        // The id the press stored is read back, so the expected texts come from the dungeon
        // actually selected; a floor max of 11 would show "10F".
        DungeonData data = DataBaseManager.mDungeonDataBase.GetDungeonData(T_InputManager.mSelectedDungeonId);
        Assert.Contains("TextDungeonName: " + FirstStage(), lines);
        Assert.Contains("TextFloor: " + (data.GetFloorMax() - 1) + "F", lines);
        Assert.Contains("TextClearInfo: " + Common.mClearConditionText[data.GetClearCondition()], lines);
        Assert.Contains("TextHelpModeValue: OFF", lines);
    }

    [Fact]
    public void J12_HelpModeToggles()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named));
        game.Play("press BackGround", "press " + FirstStage());
        // Help starts OFF (J11), so the first press turns it ON; the second press is checked on
        // the button label instead of the value line.
        Assert.Contains("TextHelpModeValue: ON（スコアが20％減少します）", game.Run("press HelpMode"));
        Assert.Contains("TextHelpButton: お助け機能：OFF", game.Run("press HelpMode"));
    }

    [Fact]
    public void J14_BossSelectTogglesAndSaves()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named));
        List<string> lines = game.Play("press BackGround", "press " + BossSelect());
        foreach (Common.EnemyId id in Common.mBossIds)
        {
            Assert.Contains("TextBossName: " + DataBaseManager.mEnemyDataBase.GetEnemyData(id).GetEnemyName(), lines);
        }
        // Each press flips the toggle, so the third leaves it OFF; the saved list then holds only
        // mBossIds[1], which shows the pressed toggle is the first boss's.
        Assert.Equal(new List<string>() { "Button: OFF" }, game.Run("press Button"));
        Assert.Equal(new List<string>() { "Button: ON" }, game.Run("press Button"));
        game.Run("press Button");
        Assert.Contains("MessageWindow: ボス出現データを保存しました。", game.Run("press BossOk"));
        Assert.Contains("\"mActiveBossIdList\":[" + (int)Common.mBossIds[1] + "]", File.ReadAllText(TestGame.SavePath("saveCommon.json")));
    }

    [Fact]
    public void J15_RankingShowsScoresOrEmptyRows()
    {
        GameHost game = TestGame.Boot();
        List<string> lines = game.Run("press RankingButton");
        // With no score file, each of the RANKING_MAX rows shows the no-data text.
        Assert.Equal(Constant.Ranking.RANKING_MAX, lines.FindAll(l => l == "TextResult: データがありません。").Count);
        game.Run("press BackGround");
        // Written while the ranking is closed; reopening reloads it. Play time 3723 seconds must
        // show as 1:02:03, and minute 5 as 05.
        File.WriteAllText(TestGame.SavePath("saveScoreData.json"), "{\"mScoreDatas\":[{\"mScore\":1234,\"mPlayTime\":3723,\"mResultText\":\"地下3階で力尽きた\","
            + "\"mDateTime\":{\"year\":2026,\"month\":3,\"day\":7,\"hour\":9,\"minute\":5}}]}");
        lines = game.Run("press RankingButton");
        Assert.Equal(new List<string>() { "TextDate: 2026/03/07 09:05", "TextRank: 1.", "TextResult: 地下3階で力尽きた", "TextScore: 1234", "TextPlayTime: 1:02:03",
            "TextRank: 2.", "TextResult: データがありません。" }, lines.GetRange(2, 7));
        game.Run("press BackGround");
    }

    [Fact]
    public void J16_MenuSlidesInAndOut()
    {
        GameHost game = TestGame.Boot();
        // 押すとメニューが SlideTime フレームかけて滑り込む
        GameObject button = GameObject.Find("MenuButton");
        RectTransform menu = GameObject.Find("MenuBackGround").GetComponent<RectTransform>();
        // Down and up are sent as separate events with one frame between, so the press spans a
        // frame; the loop then counts the frames in which the menu's x moved, which must equal
        // SlideTime within 30 frames.
        ExecuteEvents.PointerDown(button);
        List<string> lines = game.RunFrames(1);
        ExecuteEvents.PointerUp(button);
        int moves = 0;
        for (int i = 0; i < 30; i++)
        {
            float x = menu.anchoredPosition.x;
            lines.AddRange(game.RunFrames(1));
            moves += menu.anchoredPosition.x != x ? 1 : 0;
        }
        Assert.Equal(Constant.TitleMenu.SlideTime, moves);
        Assert.Equal(new List<string>() { "License: ライセンス", "Credit: クレジット", "ClearData: データ削除" }, lines);
        // Closing prints the three labels emptied, and the title texts stay as they were.
        Assert.Equal(new List<string>() { "License:", "Credit:", "ClearData:" }, game.Run("press MenuButton"));
        Assert.Equal(new List<string>() { "TextTapToStart: TAP TO START", "TextApiVersion: ver 1.0" }, game.ScreenTexts());
    }

    [Fact]
    public void J17_LicenceAndCreditTexts()
    {
        GameHost game = TestGame.Boot();
        game.Run("press MenuButton");
        Assert.Contains(game.Run("press License"), l => l.StartsWith("TextDisplay: This game uses the following software. / Newtonsoft.Json 13.0.3"));
        Assert.Equal(new List<string>() { "TextDisplay:", "Cancel:" }, game.Run("press Cancel"));
        Assert.Contains(game.Run("press Credit"), l => l.StartsWith("TextDisplay: Credits / "));
        game.Run("press Cancel");
    }

    [Fact]
    public void J18_ClearDataDeletesTheSaves()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named), ("saveScoreData.json", "{}"));
        game.Run("press MenuButton");
        Assert.Contains("TextClearData: セーブデータを全て削除しますか？", game.Run("press ClearData"));
        Assert.Contains("MessageWindow: データを削除しました。", game.Run("press ClearDataOk"));
        // Every file in SaveData is gone but the folder itself remains.
        Assert.Empty(Directory.GetFiles(Path.Combine(TestGame.mSaveDir, "SaveData")));
        Assert.Contains("TextNameTitle: 名前を入力してください", game.Run("press BackGround"));
    }

    [Fact]
    public void J19_MessageShowsForTwoSeconds()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", Named));
        game.Play("press MenuButton", "press ClearData");
        int start = Time.frameCount;
        List<string> lines = game.Run("press ClearDataOk");
        int shown = lines.IndexOf("MessageWindow: データを削除しました。");
        // The message line must print and later be followed by an empty MessageWindow line, the
        // window cleared; 120 to 140 frames allows two seconds plus the steps around it.
        Assert.True(shown >= 0 && lines.IndexOf("MessageWindow:") > shown);
        Assert.InRange(Time.frameCount - start, 120, 140);
    }
}
