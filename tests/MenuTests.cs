/*
 * Loads the main menu scene and exercises its windows, level buttons, quit dialog, ads, links and
 * purchases through menu handlers, key presses and waits. Progress comes from preferences set
 * before loading: the unlocked level count, cash and purchase flags, all cleared by Scene before
 * each test. Ad and application actions are seen only as printed lines read through Said. Timing
 * is checked by waiting just short of, and just past, the moment an action is expected.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void StartOpensUnlockedLevelsAndShowsProgress()
    {
        // With three levels unlocked, buttons 1 and 3 have their collider enabled and are tinted
        // white. Button 4 has its collider disabled, shows its first child and is tinted another
        // colour.
        PlayerPrefs.SetInt("Unlock Levels", 3);
        PlayerPrefs.SetInt("Cash", 100);
        Host.Load(0);
        foreach (int n in new[] { 1, 3, 4 })
        {
            GameObject _button = Find(n.ToString());
            Assert.Equal(n <= 3, _button.GetComponent<BoxCollider>().enabled);
            Assert.Equal(n > 3, _button.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(n <= 3, _button.GetComponent<UISprite>().color.Equals(Color.white));
        }
        Assert.Equal("Main Menu", Label("Header"));
        Assert.Equal(": 100$", Label("Cash"));
        Assert.Equal(0.2f, Find("XP Bar").transform.localScale.x, 4);
        Assert.Contains("Ads: banner hidden", Said());

        // Bought earlier (set by the test, as a paid store would), and back from a level's Next.
        PlayerPrefs.SetInt("Remove Adds", 1);
        // An unlock count of 15 plus the remove-ads flag hides both purchase buttons. The static
        // next-level flag makes the menu open on level selection, and the menu then clears the
        // flag.
        PlayerPrefs.SetInt("Unlock Levels", 15);
        Gamemanager._nextLevel = true;
        Host.Load(0);
        Assert.False(Shown("Remove Ads Button") || Shown("Unlock All Levels Button"));
        Assert.True(Shown("Level Selection") && Find("15").GetComponent<BoxCollider>().enabled);
        Assert.False(Gamemanager._nextLevel);
        // With ads removed, no banner line is printed at all.
        Assert.DoesNotContain("banner", Said());
    }

    [Fact]
    public void EscapeOpensTheQuitDialogOnceAndOnlyOnTheMainMenu()
    {
        Host.Load(0);
        // A second Escape while the dialog is open adds no second dialog or ad.
        Do("key Escape", "key Escape", "wait 1");
        Assert.True(Shown("Quit Dialog"));
        Assert.Single(Regex.Matches(Said(), "quit ad"));
        // Escape on level selection does nothing, because the dialog opens only from the main
        // menu.
        Do("MainMenuManager.OnQuitNo", "MainMenuManager.OnPlay", "key Escape");
        Assert.False(Shown("Quit Dialog"));
        // The cash label is re-read from preferences on a frame, not only at load.
        PlayerPrefs.SetInt("Cash", 7);
        Host.Frame();
        Assert.Equal(": 7$", Label("Cash"));
    }

    [Fact]
    public void PlayAndBackMoveBetweenWindows()
    {
        Host.Load(0);
        Do("MainMenuManager.OnPlay");
        Assert.True(Shown("Level Selection") && !Shown("Main Menu"));
        Assert.Equal("Level Selection", Label("Header"));
        // Back from level selection returns to the main menu, and Back there opens the quit dialog
        // just as Escape does.
        Do("MainMenuManager.OnBack");
        Assert.True(Shown("Main Menu") && !Shown("Level Selection"));
        Assert.Equal("Main Menu", Label("Header"));
        Do("MainMenuManager.OnBack");
        Assert.True(Shown("Quit Dialog"));
    }

    [Fact]
    public void PickingALevelStoresItsIndexAndDescribesIt()
    {
        Host.Load(0);
        // Level 3 is stored as index 2, the zero-based index the gameplay scene reads.
        Do("MainMenuManager.OnPlay", "MainMenuManager.OnLevelSelection 3");
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal("4", Label("Guards To Kill"));
        Assert.Equal("Escape from block 3", Label("Objective"));
        Assert.True(Shown("Level Description"));
    }

    [Fact]
    public void StartGameShowsLoadingAndAdsThenLoadsGameplay()
    {
        Host.Load(0);
        Said();
        Do("MainMenuManager.OnStartGame");
        // The loading screen hides the top bar and asks for a top banner at once.
        Assert.True(Shown("Loading") && !Shown("Top Bar"));
        Assert.Contains("banner at top", Said());
        // The interstitial comes between 1.4 and 1.6 s. Gameplay's objective dialog replaces the
        // loading screen between 2.9 and 3.1 s.
        Do("wait 1.4");
        Assert.DoesNotContain("interstitial", Said());
        Do("wait 0.2");
        Assert.Contains("interstitial", Said());
        Do("wait 1.3");
        Assert.True(Shown("Loading"));
        Do("wait 0.2");
        Assert.True(Shown("Objective Dialog"));
    }

    [Fact]
    public void QuitDialogShowsAdsThenQuitsOrCloses()
    {
        Host.Load(0);
        Do("key Escape");
        // Drops whatever the Escape itself printed.
        Said();
        // No ad line within 0.4 s; by 0.6 s the quit ad and a bottom banner are printed, in that
        // order.
        Do("wait 0.4");
        Assert.DoesNotContain("Ads", Said());
        Do("wait 0.2");
        Assert.Contains("Ads: quit ad\nAds: banner at bottom", Said());
        Do("MainMenuManager.OnQuitYes");
        Assert.Contains("Application: quit", Said());
        // Declining closes the dialog and hides the banner, and Escape can open the dialog again.
        Do("MainMenuManager.OnQuitNo");
        Assert.False(Shown("Quit Dialog"));
        Assert.Contains("banner hidden", Said());
        Do("key Escape");
        Assert.True(Shown("Quit Dialog"));
    }

    [Fact]
    public void LinksOpenTheirUrls()
    {
        Host.Load(0);
        Do("MainMenuManager.OnRateUs", "MainMenuManager.OnOpenGame1", "MainMenuManager.OnOpenGame2");
        // Each link handler prints one open line, and the captured path suffixes must appear in
        // call order.
        Assert.Equal(new[] { "rate-us", "game-1", "game-2" },
            Regex.Matches(Said(), "open https://example.com/(.*)").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void UnpaidPurchasesUnlockNothingAndBoughtItemsHide()
    {
        Host.Load(0);
        // Without payment, each purchase prints not paid and changes no preference.
        Do("MainMenuManager.OnRemoveAdds", "MainMenuManager.OnUnlockAllLevels");
        Assert.Equal(2, Regex.Matches(Said(), "not paid").Count);
        Assert.Equal(0, PlayerPrefs.GetInt("Remove Adds"));
        // The default of 1 lets the check pass whether the key is absent or still 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock Levels", 1));
        Assert.True(Shown("Remove Ads Button") && Shown("Unlock All Levels Button"));

        PlayerPrefs.SetInt("Remove Adds", 1);
        // inappRefresh re-reads the purchase preferences. The remove-ads flag hides its button,
        // and an unlock count of 15 hides the unlock-all button.
        Do("MainMenuManager.inappRefresh");
        Assert.True(!Shown("Remove Ads Button") && Shown("Unlock All Levels Button"));
        PlayerPrefs.SetInt("Unlock Levels", 15);
        Do("MainMenuManager.inappRefresh");
        Assert.False(Shown("Unlock All Levels Button"));
    }

    [Fact]
    public void RewardedVideoSetsTheRewardAndCloseErrorHidesTheClickedButton()
    {
        Host.Load(0);
        Do("MainMenuManager.onrewardedvideo");
        Assert.True(MainMenuManager.reward);
        Assert.Contains("rewarded video", Said());
        // CloseError takes the name of the button to hide.
        Do("MainMenuManager.CloseError Error Button");
        Assert.False(Shown("Error Button"));
    }
}
