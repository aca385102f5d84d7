/*
 * Tests parts of the game that no single scene owns: how the settings file is written, read back
 * and rebuilt, how the day's high score and the average follow each recorded score, how the sound
 * manager matches clip names, and how a toggle swaps a button's sprite. Each test begins with
 * World.Start, which rebuilds the game in a new temporary folder, so the settings file a test
 * reads and checks belongs to that test alone.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class EverywhereTests
{
    [Fact]
    public void SettingsAreSavedLoadedBackAndResetWhenBroken()
    {
        Start();
        var settings = GameSettings.settings;
        // With no settings file yet, the settings own endless mode; the broken file below instead
        // gives a fresh GameData, whose endless mode is off.
        Assert.True(settings.endlessmode);
        settings.sound = false;
        // Setting sound already wrote the file, so replacing the in-memory data with a new one and
        // loading again brings false back from disk.
        settings.data = new GameData();
        settings.Load();
        Assert.False(settings.sound);

        // Unparsable content makes Load fall back to defaults, with sound on and endless mode off,
        // and write them out as XML again.
        File.WriteAllText(file, "broken");
        settings.Load();
        Assert.True(settings.sound);
        Assert.False(settings.endlessmode);
        Assert.Contains("<GameData", File.ReadAllText(file));
    }

    [Fact]
    public void TodaysHighStartsAgainOnANewDayAndAverageIsTotalByRounds()
    {
        // Assigning highscore records a round. With 50 saved from one round, a score of 10 leaves
        // today's high at 50 and makes the average (50 + 10) / 2 = 30.
        Start(new GameData { todayshigh = 50, highscore = 50, playcount = 1, totalscore = 50 });
        var settings = GameSettings.settings;
        settings.highscore = 10;
        Assert.Equal(50u, settings.todayshigh);
        Assert.Equal(30u, settings.data.average);

        // Moving the last play to yesterday makes the next score, 20, start a new day's high and
        // sets the date back to today. The overall high stays 50, and the average truncates (60 +
        // 20) / 3 = 26.67 to 26.
        settings.data.lastPlayedDate = DateTime.Now.AddDays(-1);
        settings.highscore = 20;
        Assert.Equal(20u, settings.todayshigh);
        Assert.True(settings.data.IsStillToday());
        Assert.Equal(50u, settings.highscore);
        Assert.Equal(26u, settings.data.average);
    }

    [Fact]
    public void SoundManagerPlaysByClipNameAndIgnoresUnknownNames()
    {
        Start();
        var sound = Find<SoundManager>();
        // Drains the startup output, which includes the menu's music, so only the lines printed
        // below are compared.
        Printed();
        sound.PlayEffect("tap");
        sound.PlayEffect("bell");
        // "bell" names no clip, so neither call prints. PlayMusic of the clip the menu already
        // started prints nothing either, which leaves only the tap line.
        sound.StopMusic("bell");
        sound.PlayMusic("background_music");
        Assert.Equal("audio: play tap\n", Printed());
    }

    [Fact]
    public void ButtonImageStateFollowsTheToggle()
    {
        Start();
        var o = new GameObject("Toggle");
        var state = o.AddComponent<ButtonImageState>();
        state.image = o.AddComponent<Image>();
        state.states = new SpriteState { highlightedSprite = new Sprite(), disabledSprite = new Sprite() };
        var toggle = o.AddComponent<Toggle>();
        toggle.isOn = true;
        // On shows the highlighted sprite and off shows the disabled one, both taken from the same
        // SpriteState.
        state.StateChanged(toggle);
        Assert.Same(state.states.highlightedSprite, state.image.sprite);
        toggle.isOn = false;
        state.StateChanged(toggle);
        Assert.Same(state.states.disabledSprite, state.image.sprite);
    }
}
