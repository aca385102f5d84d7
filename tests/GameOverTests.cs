/*
 * Tests the game-over scene, reached in one of two ways: World.ToGameOver plays a single scoring
 * hit, while Over loads the scene straight from the menu without a round. The tests check the
 * animated score count, the statistics and the saved high score, experience points and level-ups
 * with their saved values, the extra experience after the ad stub reports a finished view, the
 * help panel's slide, and the buttons that change scene or open links.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class GameOverTests
{
    /// <summary>
    /// Loads GameOver right after startup without playing, so no score was earned; the short wait
    /// runs a few frames before LevelXP is looked up.
    /// </summary>
    static LevelXP Over()
    {
        Start();
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
        Program.Wait(0.1f);
        return Find<LevelXP>();
    }

    [Fact]
    public void PanelCountsTheScoreAndShowsTheStatistics()
    {
        ToGameOver();
        // One hit scores 4, and the shown count runs up over time: it is partway at 1.3 seconds
        // and done by 2.3.
        Program.Wait(1.3f);
        Assert.InRange(int.Parse(Text("GameOver/Panel/Score/Score")), 1, 3);
        Program.Wait(1f);
        Assert.Equal("4", Text("GameOver/Panel/Score/Score"));
        // With no earlier rounds, the high score, the average and today's high all equal this
        // round's 4.
        foreach (var line in new[] { "High Score", "Average", "Today High" })
            Assert.Equal("4", Text("GameOver/Data/" + line + "/Score"));
        Assert.Contains("<highscore>4</highscore>", File.ReadAllText(file));
    }

    [Fact]
    public void ScoreBringsXPAndALevel()
    {
        // 198 XP plus the round's 4 makes 202. Passing 200 raises the saved level from 0 to 1,
        // which is shown as LEVEL 2, and leaves 2 XP, so the bar shows 2 of the 700 the next level
        // needs.
        ToGameOver(new GameData { currxp = 198, endlessmode = true });
        Program.Wait(2.5f);
        Assert.Equal("LEVEL 2 - 12 LAPS", Text("GameOver/Level/Text"));
        Assert.Single(Engine.Objects, o => o.name == "LevelUp(Clone)");
        Assert.Equal(2f / 700f, At("GameOver/Level/Bar").localScale.x, 0.0001f);
        Assert.Contains("<level>1</level>", File.ReadAllText(file));
        Assert.Contains("<currxp>2</currxp>", File.ReadAllText(file));
    }

    [Fact]
    public void DoubleXPAfterTheAd()
    {
        ToGameOver();
        // The round's 4 XP are in by 3 seconds. The ad stub reports a finished view at once, and
        // the extra XP bring the total to 12.
        Program.Wait(3f);
        Assert.Equal(4, GameSettings.settings.currxp);
        Program.Click("OnDoubleXP");
        Program.Wait(1f);
        Assert.Equal(12, GameSettings.settings.currxp);
    }

    [Fact]
    public void XPCarriesOverMoreThanOneLevel()
    {
        // 1000 XP starting from level 0: 200 reach level 1, 700 more reach level 2, and 100
        // remain. This shows as LEVEL 3 with 14 laps, against 12 laps at LEVEL 2.
        Over().Progress(1000);
        Program.Wait(10f);
        Assert.Equal(2, GameSettings.settings.level);
        Assert.Equal(100, GameSettings.settings.currxp);
        Assert.Equal("LEVEL 3 - 14 LAPS", Text("GameOver/Level/Text"));
    }

    [Fact]
    public void HelpPanelOpensAndCloses()
    {
        Over();
        var help = At("GameOver/Levelingup/Help");
        Program.Click("OnQuestion");
        // The panel appears at once, while the help card starts at y 0 and slides to 960 within
        // 1.5 seconds; closing fades the panel out.
        Assert.Equal(1f, At("GameOver/Levelingup").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0f, help.position.y);
        Program.Wait(1.5f);
        Assert.Equal(960f, help.position.y, 0.01f);
        Program.Click("OnClose");
        Program.Wait(1.5f);
        Assert.Equal(0f, At("GameOver/Levelingup").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ButtonsRestartGoToTheMenuAndOpenLinks()
    {
        Over();
        Program.Click("OnRestart");
        // Each scene change must come within 2 seconds. Over is called again after each one
        // because the click left the GameOver scene.
        Until(() => Scene == "GameScene", 2f);
        Over();
        Program.Click("OnMenu");
        Until(() => Scene == "MainMenu", 2f);
        Over();
        Printed();
        // Printed drains the output first so only these clicks' lines count. Rate opens the
        // Android store link, and the opened links must come in click order.
        foreach (var button in new[] { "OnFacebook", "OnTwitter", "OnRate" })
            Program.Click(button);
        var opened = Printed().Split('\n').Where(l => l.StartsWith("OpenURL"));
        Assert.Equal(new[] { Constants.FACEBOOK_LINK, Constants.TWITTER_LINK, Constants.APP_LINK_ANDROID }.Select(l => "OpenURL: " + l), opened);
    }
}
