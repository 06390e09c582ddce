/*
 * Drives the menu scene from launch through the command scripts of the Play base class, checking
 * the screens, buttons and PlayerPrefs it leaves behind. Moving between screens involves slide
 * animations, so each tap is paired with a wait long enough for its slide, and some tests check
 * that taps during a slide or under a popup are ignored. Service stubs are set up before a tap:
 * Advertisement.Ready decides how a video ends, and GooglePlayConnection.State together with
 * playerloggedin decides whether launch signs in. Relaunch starts the menu again so saved values
 * are read back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// 2.8 seconds covers the slide from the main menu to truck selection.
    /// </summary>
    const string ToTrucks = "tap btnPlay", Slide = "wait 2.8", ToLevels = "tap btngotolevels";

    [Fact]
    public void FirstLaunchSeedsTheSaveAndEveryLaunchReadsItBack()
    {
        // A first launch with no save seeds level1locked to yes and sound on, logs the main menu
        // view, shows a banner and signs in once, marking askedlogin and playerloggedin.
        string shown = Do("wait 0.1", "show");
        Assert.Equal("yes", PlayerPrefs.GetString("level1locked"));
        Assert.Contains("TotalScore: 0", shown);
        Assert.Contains("volume 1, sound icon soundOn", shown);
        Assert.Contains("Analytics: view MainMenu", Printed);
        Assert.Contains("AdMob: banner SMART_BANNER", Printed);
        Assert.Equal(1, PlayerPrefs.GetInt("askedlogin"));
        Assert.Equal(1, PlayerPrefs.GetInt("playerloggedin"));

        // Values written before Relaunch must come back: cash as the total score, the stars, sound
        // off, and level3locked copied from PlayerPrefs into the game dictionary.
        PlayerPrefs.SetInt("cash", 700);
        PlayerPrefs.SetInt("totalstars", 9);
        PlayerPrefs.SetInt("GameSound", 0);
        PlayerPrefs.SetString("level3locked", "no");
        shown = Relaunch("show");
        Assert.Contains("TotalScore: 700", shown);
        Assert.Contains("TotalStars: 9", shown);
        Assert.Contains("volume 0, sound icon soundOff", shown);
        Assert.Equal("no", CommonFunctions.getGameDictionaryData("level3locked"));
    }

    [Fact]
    public void SoundButtonFlipsIconVolumeAndSetting()
    {
        Assert.Contains("volume 0, sound icon soundOff", Do("tap btnSound", "show"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameSound"));
        Assert.Contains("volume 1, sound icon soundOn", Do("tap btnSound", "show"));
        Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
    }

    [Fact]
    public void TruckSelectionShowsLocksAndStarNeedsWithArrowsHiddenAtTheEnds()
    {
        string first = Do(ToTrucks, Slide, "show");
        Assert.Contains("buttons: btnbacktomenu btnnextvehicle btngotolevels", first);
        Assert.Contains("truck 1/5", first);
        // These are the star needs for trucks 2 to 5. In a fresh save the levels button is absent
        // on each of them.
        int[] needs = { 40, 100, 160, 200 };
        for (int truck = 1; truck < 5; truck++)
        {
            string shown = Do("tap btnnextvehicle", "wait 1.1", "show");
            Assert.Contains("truck " + (truck + 1) + "/5", shown);
            Assert.Contains("TruckUnlockStars: " + needs[truck - 1], shown);
            Assert.DoesNotContain("btngotolevels", shown);
        }
        // On the last truck the next arrow is gone, leaving only back and previous.
        Assert.Contains("buttons: btnbacktomenu btnprevvehicle\n", Do("show"));
        Assert.Contains("screen MenuUI", Do("tap btnbacktomenu", "wait 1.2", "show"));
    }

    [Fact]
    public void LevelPagesSlideMoveTheMarkerAndAreSaved()
    {
        // Page 1 lists level 0 unlocked with no stars and level 1 locked, and has no previous
        // arrow. Page 6 starts at level 60, so each page holds twelve levels and six pages cover 0
        // to 71.
        string shown = Do(ToTrucks, Slide, ToLevels, "wait 1.2", "show");
        Assert.Contains("buttons: btnbacktoTrucks btnnextLevel\n", shown);
        Assert.Contains("level page 1/6 (marker on dot 1): 0:0* 1:locked", shown);
        for (int page = 2; page <= 6; page++)
            shown = Do("tap btnnextLevel", "wait 0.8", "show");
        Assert.Contains("level page 6/6 (marker on dot 6): 60:locked", shown);
        Assert.Contains("buttons: btnbacktoTrucks btnprevLevel\n", shown);
        // The saved page counts from zero, so page 6 is stored as 5.
        Assert.Equal(5, PlayerPrefs.GetInt("currPage"));
        Assert.Contains("level page 5/6 (marker on dot 5)", Do("tap btnprevLevel", "wait 0.8", "show"));
        Assert.Contains("screen VehicleUI", Do("tap btnbacktoTrucks", "wait 2", "show"));
    }

    [Fact]
    public void LevelTapsAreIgnoredWhileAPageSlides()
    {
        // tap 0 and the previous arrow land while the first slide is still running and are
        // ignored. The scene stays on the menu with no popup, and the list ends on page 2.
        Do(ToTrucks, Slide, ToLevels, "wait 1.2", "tap btnnextLevel", "tap 0", "tap btnprevLevel");
        string shown = Do("wait 0.8", "show");
        Assert.Equal("menu", Engine.scene);
        Assert.DoesNotContain("popup", shown);
        Assert.Contains("level page 2/6", shown);
    }

    [Fact]
    public void AnUnlockedLevelLoadsTheGameWithTheChosenTruck()
    {
        PlayerPrefs.SetString("monstertruck1locked", "no");
        // Truck index 1 is unlocked in the save before relaunch, so selection can move to it and
        // still reach the level list.
        Relaunch(ToTrucks, Slide, "tap btnnextvehicle", "wait 1", ToLevels, "wait 1.2");
        Assert.Contains("popup popuploading", Do("tap 0", "show"));
        // wait 0 after the 0.3 second delay advances once more without game time passing, before
        // the scene is checked.
        Do("wait 0.3", "wait 0");
        Assert.Equal("gameplay", Engine.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("selectedcar"));
        Assert.True(GameObject.Find("player1").activeSelf);
        Assert.Contains("txt_Level: LEVEL: 1", Do("show"));
    }

    [Fact]
    public void ALockedLevelAsksForAVideoAndBlocksTheMenuUntilAnswered()
    {
        Do(ToTrucks, Slide, ToLevels, "wait 1.2");
        // While the unlock popup is open, the back button cannot be touched. Declining closes the
        // popup and frees the buttons.
        string shown = Do("tap 5", "wait 0.3", "show", "tap btnbacktoTrucks");
        Assert.Contains("popup popupunlocklevel", shown);
        Assert.Contains("No button 'btnbacktoTrucks' can be touched now", shown);
        Assert.Contains("buttons: btnbacktoTrucks", Do("tap btnvideono", "wait 0.3", "show"));

        // With no ad ready, tapping yes swaps to the no-ads popup.
        shown = Do("tap 5", "wait 0.3", "tap btnvideoyes", "wait 0.3", "show");
        Assert.Contains("popup popupnoads", shown);
        Assert.DoesNotContain("popupunlocklevel", shown);
        Assert.Contains("buttons: btnbacktoTrucks", Do("tap btnnoadsback", "wait 0.3", "show"));

        // A skipped video leaves level 5 locked, while a finished one unlocks it with 0 stars and
        // closes the popup.
        Advertisement.Ready(ShowResult.Skipped);
        Assert.Contains("5:locked", Do("tap 5", "wait 0.3", "tap btnvideoyes", "wait 0.3", "show"));
        Advertisement.Ready(ShowResult.Finished);
        shown = Do("tap 5", "wait 0.3", "tap btnvideoyes", "wait 0.3", "show");
        Assert.Contains("5:0*", shown);
        Assert.Contains("buttons: btnbacktoTrucks", shown);
    }

    [Fact]
    public void LeaderboardShowsWhenSignedInElseConnects()
    {
        Assert.Contains("Google Play: leaderboards", Do("wait 0.1", "tap btnLeaderBoard"));

        // With Google Play unconfigured and the player logged out, relaunch does not connect. The
        // leaderboard button then connects instead of showing the boards.
        GooglePlayConnection.State = GPConnectionState.STATE_UNCONFIGURED;
        PlayerPrefs.SetInt("playerloggedin", 0);
        Assert.DoesNotContain("connecting", Relaunch("wait 0.1"));
        Assert.Contains("Google Play: connecting", Do("tap btnLeaderBoard"));
    }

    [Fact]
    public void MoreGamesShowsAnAdWhenReadyElseTheNoAdsPopup()
    {
        // With no ad ready the no-ads popup shows. Once Ready(Finished) is set, the video plays
        // and no popup follows.
        Assert.Contains("popup popupnoads", Do("tap btnMoreGames", "wait 0.3", "show"));
        Do("tap btnnoadsback", "wait 0.3");
        Advertisement.Ready(ShowResult.Finished);
        string shown = Do("tap btnMoreGames", "wait 0.3", "show");
        Assert.Contains("Unity Ads: video Finished", shown);
        Assert.DoesNotContain("popup", shown);
    }

    [Fact]
    public void RateOpensTheStore()
    {
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Do("tap btnRate"));
    }

    [Fact]
    public void BackOpensTheExitPopupOnTheMainMenuOnly()
    {
        // Back opens the exit popup only on the main menu and does nothing on truck selection.
        // Tapping exit yes sets Engine.quit.
        Assert.Contains("popup popupexit", Do("back", "wait 0.3", "show"));
        Assert.DoesNotContain("popup", Do("tap btnexitno", "wait 0.3", "show"));
        Assert.DoesNotContain("popup", Do(ToTrucks, Slide, "back", "wait 0.3", "show"));
        Do("tap btnbacktomenu", "wait 1.2", "back", "wait 0.3", "tap btnexityes");
        Assert.True(Engine.quit);
    }
}
