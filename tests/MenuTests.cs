/*
 * Tests the main menu scene: saved prefs are seeded before Host.Start so the menu reads them on
 * start. Typed clicks, keys and waits then drive its panels, level locks, loading screen, links
 * and ad requests. The asserts check prefs, button state, which object names are shown and the
 * captured output, since stub devices print a line for quitting, opened URLs and ads.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuStartCreatesKeysAndSetsLocks()
    {
        // scene2 and Mod2Level1 are not seeded, so start has to create them, as unfinished.
        PlayerPrefs.SetString("Mod1Level2", "unfinished");
        PlayerPrefs.SetString("scene1", "finished");
        PlayerPrefs.SetString("Mod1Level1", "finished");
        PlayerPrefs.SetString("Mod2Level2", "finished");
        // mod is set to 1 here and read back as 0 after start.
        PlayerPrefs.SetInt("mod", 1);
        Host.Start();
        var ui = Find<mainUi>();
        Assert.Equal("unfinished", PlayerPrefs.GetString("scene2"));
        Assert.Equal("unfinished", PlayerPrefs.GetString("Mod2Level1"));
        // Mod1Level1 stored as finished unlocks Mod1's second level both in the per-mod list and
        // in totalScenes.
        Assert.True(ui.mods[0].levels[1].sceneButton.interactable);
        Assert.True(ui.totalScenes[1].sceneButton.interactable);
        // Mod 2: a new key for the first level leaves it playable; its finished last level unlocks nothing.
        Assert.True(ui.mods[1].levels[0].sceneButton.interactable);
        Assert.False(ui.totalScenes[0].locked || ui.mods[0].levels[1].locked);
        Assert.Equal(0, PlayerPrefs.GetInt("mod"));
    }

    [Fact]
    public void NewKeysLockLaterLevelsAndRemovePrefsWipesProgress()
    {
        PlayerPrefs.SetString("scene1", "finished");
        PlayerPrefs.SetString("Mod1Level1", "finished");
        // Setting removePrefs from the start callback makes start reset the seeded finished keys
        // to unfinished.
        Host.Start(() => { if (Find<mainUi>()) Find<mainUi>().removePrefs = true; });
        var ui = Find<mainUi>();
        Assert.Equal("unfinished", PlayerPrefs.GetString("Mod1Level1"));
        // With level 1 unfinished, level 2 is locked and its buttons are disabled in both lists.
        Assert.True(ui.mods[0].levels[1].locked);
        Assert.False(ui.mods[0].levels[1].sceneButton.interactable);
        Assert.False(ui.totalScenes[1].sceneButton.interactable);
        // The next launch keeps the unreached level locked.
        Host.Start();
        Assert.False(Find<mainUi>().mods[0].levels[1].sceneButton.interactable);
    }

    [Fact]
    public void PanelsOpenAndCloseAndQuitEnds()
    {
        Host.Start();
        Do("click Play");
        Assert.True(Shown("ModSelection") && !Shown("MainPanel"));
        Do("click Mod1");
        Assert.True(Shown("Mod1Levels"));
        // Backing out of both nested panels and then opening Levels leaves LevelSelection as the
        // only one of these shown.
        Do("click Mod1Back", "click ModsBack", "click Levels");
        Assert.True(Shown("LevelSelection") && !Shown("Mod1Levels") && !Shown("ModSelection"));
        Do("click LevelsBack", "click Help");
        Assert.True(Shown("MainPanel") && Shown("HelpPanel"));
        // With help closed, a first Escape opens the exit panel and a second closes it.
        Do("click HelpClose", "key Escape");
        Assert.True(Shown("ExitPanel") && !Shown("HelpPanel"));
        Do("key Escape");
        Assert.False(Shown("ExitPanel"));
        Do("click Exit", "click Quit");
        Assert.False(Engine.running);
        Assert.Contains("Application quit.", Output);
    }

    [Fact]
    public void LoadingSavesIndicesFollowsProgressAndContinues()
    {
        PlayerPrefs.SetString("Mod2Level1", "finished");
        PlayerPrefs.SetString("Mod2Level2", "unfinished");
        Host.Start();
        // Choosing Mod2Level2 stores the zero-based indices mod 1 and Current Level 1; after three
        // waits progress is 55%, both as text and as the bar's x scale of 0.55.
        Do("click Play", "click Mod2", "click Mod2Level2", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("mod"));
        Assert.Equal(1, PlayerPrefs.GetInt("Current Level"));
        Assert.True(Shown("Loading"));
        var ui = Find<mainUi>();
        Assert.Equal("55%", ui.progressText.text);
        Assert.Equal(0.55f, ui.loadingBar.rectTransform.localScale.x, 3);
        Do("wait 3");
        Assert.Equal("100%", ui.progressText.text);
        // Loading reaches 100% but the scene stays 0 until Continue is clicked, and this path
        // never hides the banner.
        Do("wait 5");
        Assert.Equal(0, Application.loadedLevel);
        Do("click Continue");
        Assert.Equal(1, Application.loadedLevel);
        Assert.DoesNotContain("banner would be hidden", Output);
    }

    [Fact]
    public void LoadingRules()
    {
        Host.Start();
        var ui = Find<mainUi>();
        // setMod and setLevel alone do not write Current Level.
        ui.setMod(1);
        ui.setLevel(1);
        Assert.False(PlayerPrefs.HasKey("Current Level"));
        // An autoDelayed load of mainmenu hides the banner and completes within 7 waits, but this
        // mainUi is still alive 5 waits later and is destroyed only by the last 7.
        ui.loadingType = mainUi.type.autoDelayed;
        ui.loadLevel("mainmenu");
        Assert.Contains("banner would be hidden", Output);
        Do("wait 7");
        Assert.True(ui.loadCompleted);
        Do("wait 5");
        Assert.True(ui);
        Do("wait 7");
        Assert.False(ui);
    }

    [Fact]
    public void LinksAndMailOpen()
    {
        Host.Start();
        // The stub prints each URL instead of opening it.
        Do("click Rate", "click MoreGames", "click Feedback");
        Assert.Contains("Open URL: market://details?id=com.example.crates", Output);
        Assert.Contains("Open URL: market://search?q=pub:Example", Output);
        Assert.Contains("Open URL: mailto:support@example.com?subject=com.example.crates&body=Email%0D%0ABody", Output);
    }

    [Fact]
    public void AdsAreAskedForByMenuAndPanels()
    {
        Host.Start();
        Assert.Contains("Ads: banner would be shown.", Output);
        Do("click IconAds", "click InterstitialAds", "click Play", "click Mod1", "click Mod1Back", "click ModsBack", "click Help", "click Levels", "key Escape");
        // Split yields one part more than there are matches, so Length - 1 is the count of 5; the
        // custom-ads line says interstitials and does not match.
        Assert.Equal(5, Output.Split("interstitial would be shown").Length - 1);
        Assert.Contains("Custom ads: icon ads would be shown.", Output);
        Assert.Contains("Custom ads: interstitials would be shown.", Output);
    }
}
