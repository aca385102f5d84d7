/*
 * Tests the main menu: its opening music and button animation, the delayed start of a classic or
 * endless round, the endless-mode lock against the store stub, the settings panel and its saved
 * switches, and the buttons that open links or mail. Start with no file gives settings that own
 * endless mode, so notOwned is loaded wherever the lock and the store are under test.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static World;

public class MainMenuTests
{
    /// <summary>
    /// A fresh GameData has endless mode off, unlike the settings made when no file exists.
    /// </summary>
    static readonly GameData notOwned = new GameData();

    [Fact]
    public void MenuOpensWithMusicButtonsAndWaves()
    {
        Start();
        Assert.Contains("audio: play background_music", Printed());
        var play = At("Menu/Buttons/Play");
        // The Play button starts at y 0 and rises to 900 within 1.5 seconds.
        Assert.Equal(0f, play.position.y);
        Program.Wait(1.5f);
        Assert.Equal(900f, play.position.y, 0.01f);
        var wave = Find<Wave>().gameObject;
        Program.Wait(2.5f);
        // Compared with == rather than Assert.Null: the reference to a destroyed Unity object is
        // still there, and it only equals null through the overloaded operator.
        Assert.True(wave == null);
    }

    [Fact]
    public void PlayLoadsTheClassicRoundTwoSecondsLater()
    {
        Start();
        Program.Wait(1.5f);
        Printed();
        // Clicked after the buttons have finished rising. The mode is set and the tap plays at
        // once, but the scene changes only between 1.9 and 2.1 seconds later, while the Play
        // button moves down.
        Program.Click("OnPlay");
        Assert.Contains("audio: play tap", Printed());
        Assert.Equal(GameManager.GamePlayMode.Classic, GameManager.instance.gameMode);
        Program.Wait(1.9f);
        Assert.Equal("MainMenu", Scene);
        Assert.True(At("Menu/Buttons/Play").position.y < 900f);
        Program.Wait(0.2f);
        Assert.Equal("GameScene", Scene);
    }

    [Fact]
    public void EndlessPlaysWhenOwnedAndAsksTheStoreWhenNot()
    {
        Start();
        Program.Click("OnEndlessMode");
        Program.Wait(2.1f);
        Assert.Equal(GameManager.GamePlayMode.Infinity, GameManager.instance.gameMode);
        // When endless mode is owned, the click goes straight to a round in Infinity mode.
        Assert.Equal("99998", Text("Laps"));

        // Without ownership the store stub declines the purchase, so the menu stays, the flag
        // stays false and the lock stays shown.
        Start(notOwned);
        Program.Click("OnEndlessMode");
        Program.Wait(2.1f);
        Assert.Contains("purchase failed: id: " + Constants.IAP_ENDLESS_MODE, Printed());
        Assert.Equal("MainMenu", Scene);
        Assert.False(GameSettings.settings.endlessmode);
        Assert.True(At("Menu/Buttons/Endless/Lock").gameObject.activeSelf);
    }

    [Fact]
    public void CompletedPurchaseUnlocksEndlessMode()
    {
        Start(notOwned);
        // The store stub never completes a purchase, so the test hands IAPManager the product
        // itself; the lock then hides and the flag is saved.
        Find<IAPManager>().ProcessPurchase(new Product(Constants.IAP_ENDLESS_MODE));
        Assert.False(At("Menu/Buttons/Endless/Lock").gameObject.activeSelf);
        Assert.Contains("<endlessmode>true</endlessmode>", File.ReadAllText(file));
    }

    [Fact]
    public void SettingsPanelOpensAndCloses()
    {
        Start();
        var panel = Find<Settings>().GetComponent<CanvasGroup>();
        var sound = At("Settings/Sound");
        Program.Click("OnSettings");
        Assert.Equal(1f, panel.alpha);
        // The panel becomes visible at once while the sound button slides from x 1080 to 540
        // within 1.5 seconds; closing fades the panel and slides the button back.
        Assert.Equal(1080f, sound.position.x);
        Program.Wait(1.5f);
        Assert.Equal(540f, sound.position.x, 0.01f);
        Program.Click("OnClose");
        Program.Wait(1.5f);
        Assert.Equal(0f, panel.alpha);
        Assert.Equal(1080f, sound.position.x, 0.01f);
    }

    [Fact]
    public void SoundOffIsSavedAndSilencesEffects()
    {
        Start();
        Program.Click("OnSound");
        // The switch is saved at once, and with sound off even the play click's tap effect prints
        // no audio line.
        Assert.Contains("<sound>false</sound>", File.ReadAllText(file));
        Printed();
        Program.Click("OnPlay");
        Assert.DoesNotContain("audio", Printed());
    }

    [Fact]
    public void MusicStopsAndPlaysAgain()
    {
        Start();
        Program.Click("OnMusic");
        // Each click flips music, stopping or restarting the background clip and saving the new
        // value.
        Assert.Contains("audio: stop background_music", Printed());
        Assert.Contains("<music>false</music>", File.ReadAllText(file));
        Program.Click("OnMusic");
        Assert.Contains("audio: play background_music", Printed());
        Assert.True(GameSettings.settings.music);
    }

    [Fact]
    public void CustomerSupportWritesAMail()
    {
        Start();
        Program.Click("OnCostumerSupport");
        // The address is opened as a mailto link with the subject Hi and an empty body.
        Assert.Contains("OpenURL: mailto:" + Constants.COSTUMER_SUPPORT_EMAIL + "?subject=Hi&body=", Printed());
    }

    [Fact]
    public void RestoreFindsNothing()
    {
        Start(notOwned);
        // The restore stub reports success without any products, so the finished message prints
        // but endless mode stays off.
        Program.Click("OnRestorePurchase");
        Assert.Contains("restore purchases finished", Printed());
        Assert.False(GameSettings.settings.endlessmode);
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        Start();
        foreach (var button in new[] { "OnFacebook", "OnTwitter", "OnRate", "OnMoreGames" })
            Program.Click(button);
        // The tap sound printed by each click is removed, so the four link lines must follow one
        // another in click order.
        Assert.Contains(string.Join("\n", "OpenURL: " + Constants.FACEBOOK_LINK, "OpenURL: " + Constants.TWITTER_LINK,
            "OpenURL: " + Constants.APP_LINK_ANDROID, "OpenURL: " + Constants.MORE_APP_LINS), Printed().Replace("audio: play tap\n", ""));
    }

    [Fact]
    public void VideoSettingFlipsAndShows()
    {
        Start();
        Program.Click("OnVideo");
        Assert.Contains("<video>true</video>", File.ReadAllText(file));
        // Program.Show lists the scene, so the button's image must now carry the "Video on" sprite
        // in full white.
        Assert.Contains("Menu/Buttons/Video/Image color RGBA(1.000, 1.000, 1.000, 1.000) sprite \"Video on\"", Program.Show());
    }
}
