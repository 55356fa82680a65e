/*
 * Drives the main menu (scene 0) and the loading scene (scene 2) and checks what each button
 * writes to the save in PlayerPrefs, which panels it switches and what platform calls and ad
 * requests it prints. Every test starts from empty PlayerPrefs through the Game base. The last
 * test covers MultiKeyDictionary on its own.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    /// <summary>
    /// Compares six save keys in a fixed order; NextTask and HomeOwned must be 0, and a missing key
    /// reads as 0.
    /// </summary>
    static void AssertNewGame(int cash, int shirts, int burger, int water)
    {
        Assert.Equal(new[] { cash, 0, shirts, 0, burger, water },
            new[] { "Cash", "NextTask", "ShirtsTaken", "HomeOwned", "Burger", "Water" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void LoadIsOfferedOnlyWithASave()
    {
        Start(0);
        Assert.Contains("Button.interactable = False", Run("show LoadButton"));
        // Reaching a task point writes enough to the save for the menu to offer Load.
        Run("click Menu loadGame", "wait 0.04", "enter TaskPoint Player", "wait 0.02", "click MainGameManager MainMenu");
        Assert.Contains("Button.interactable = True", Run("show LoadButton"));
    }

    [Fact]
    public void NewGameResetsTheSaveAndLoadsTheCity()
    {
        // The old cash of 5 and task of 4 are replaced, the loading panel shows at once and the
        // city's player appears by 0.04 s.
        PlayerPrefs.SetInt("Cash", 5);
        PlayerPrefs.SetInt("NextTask", 4);
        Start(0);
        Run("click Menu newGame");
        Assert.True(Find("LoadingPanel").activeSelf);
        AssertNewGame(100, 3, 5, 8);
        Assert.Equal(3, PlayerPrefs.GetInt("Bandages"));
        Run("wait 0.04");
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void ContinueKeepsTheSave()
    {
        PlayerPrefs.SetInt("NextTask", 3);
        Start(0);
        // list prints the scene's objects, which after loading include Player.
        Assert.Contains("Player", Run("click Menu loadGame", "wait 0.04", "list"));
        Assert.Equal(3, PlayerPrefs.GetInt("NextTask"));
    }

    [Fact]
    public void SettingsAndBack()
    {
        Start(0);
        Run("click Menu settings");
        Assert.False(Find("MenuPanel").activeSelf);
        Assert.True(Find("SettingsPanel").activeSelf);
        Run("click Menu BackButton");
        Assert.True(Find("MenuPanel").activeSelf);
        Assert.False(Find("SettingsPanel").activeSelf);
    }

    [Fact]
    public void ShareOffersTheStoreLink()
    {
        Start(0);
        var shared = Run("click Menu share");
        Assert.StartsWith("Share Via", shared);
        Assert.Contains("setType(text/plain)", shared);
        Assert.Contains("EXTRA_SUBJECT, Share App)", shared);
        Assert.Contains("EXTRA_TEXT, https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier + ")", shared);
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStore()
    {
        Start(0);
        // MoreGames and RateUs open store searches built from the company name and bundle
        // identifier. The output is matched exactly, so an interstitial request after MoreGames
        // and none after RateUs are both required.
        var opened = Run("click Menu MoreGames", "wait 0.02", "click Menu RateUs", "wait 0.02");
        Assert.Equal("OpenURL market://search?q=pub:" + Application.companyName + "\nAd: interstitial\nOpenURL market://details?id=" + Application.bundleIdentifier + "\n", opened);
    }

    [Fact]
    public void QuitAsksForAnAdAndQuitsTwoSecondsLater()
    {
        Start(0);
        Assert.Contains("Ad: interstitial", Run("click Menu QuitGame", "wait 1.9"));
        Assert.False(Application.quitting);
        Run("wait 0.2");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void LoadingScreenStartsANewGameWithTheFullArmoury()
    {
        // After one step the bar shows 1% (fill 0.01), and the save already holds cash 1000, 1
        // shirt, 10 burgers, 10 water, and all four weapons bought with full ammunition.
        Start(2);
        Run("wait 0.02");
        Assert.Equal("1%", Get<Text>("LoadingText").text);
        Assert.Equal(0.01f, Get<Image>("LoadingBar").fillAmount);
        AssertNewGame(1000, 1, 10, 10);
        foreach (var (weapon, bullets) in new[] { ("M4", 30), ("Ak47", 30), ("Pistol", 15), ("Rpg", 20) })
        {
            Assert.Equal(1, PlayerPrefs.GetInt(weapon + "Bought"));
            Assert.Equal(bullets, PlayerPrefs.GetInt(weapon + "Bullets"));
        }
        Run("wait 0.02");
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void MultiKeyDictionaryIndexerAddsTheOuterKeyButContainsKeyDoesNot()
    {
        // Reading map["b"] creates an empty inner dictionary for "b", while ContainsKey never adds
        // one.
        var map = new MultiKeyDictionary<string, int, string>();
        map["a"][1] = "x";
        Assert.True(map.ContainsKey("a", 1));
        Assert.False(map.ContainsKey("a", 2));
        Assert.False(map.ContainsKey("b", 1));
        Assert.False(map.ContainsKey("b"));
        Assert.Empty(map["b"]);
        Assert.True(map.ContainsKey("b"));
    }
}
