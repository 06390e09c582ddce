/*
 * Drives the gameplay scene through the command scripts of the Play base class and checks both the
 * printed text and the state left behind. Level takes a zero-based level index, then the truck
 * index, as Truck(0) active and Truck(1) inactive show, then commands. Do runs more commands in
 * the same session. The text returned holds the 'show' dumps and printed lines such as sounds and
 * service calls. Commands like wait, enter, exit, crash, press, release and tap advance game time
 * or touch named objects and buttons, so each test is an ordered script whose waits must outlast
 * the delays it checks. PlayerPrefs and the game dictionary carry over between Level calls within
 * one test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : Play
{
    /// <summary>
    /// Five seconds of game time covers the start lights. The HUD buttons and the clock only appear
    /// once it has passed, as the first test checks at 2.5 and 5 seconds.
    /// </summary>
    const string Countdown = "wait 5";

    /// <summary>
    /// Fetches the Vehicle2D on the object named player plus the index; for example, Truck(1) reads
    /// player1.
    /// </summary>
    static Vehicle2D Truck(int i) { return Get<Vehicle2D>("player" + i); }

    [Fact]
    public void LevelStartsWithItsLabelEnvironmentAndFinishThenLightsThenHudClockAndCamera()
    {
        // Index 12 is shown as LEVEL: 13 because the level argument counts from zero. A show right
        // after loading lists no HUD buttons yet.
        string shown = Level(12, 0, "show");
        Assert.Contains("txt_Level: LEVEL: 13", shown);
        Assert.Contains("environment Port, sky SkySea", shown);
        Assert.Contains("start lights: 0/4 on", shown);
        Assert.Contains("buttons: \n", shown);
        Assert.Equal(320, At("Finish").position.x);
        Assert.True(Truck(0).gameObject.activeInHierarchy);
        Assert.False(Truck(1).gameObject.activeInHierarchy);

        // Halfway through the countdown, two of the four lights are on. After another 2.5 seconds
        // the countdown is over, the four buttons appear and the clock has begun counting down.
        Assert.Contains("start lights: 2/4 on", Do("wait 2.5", "show"));
        shown = Do("wait 2.5", "show");
        Assert.Contains("buttons: btnGas btnBrake btnTiltFront btnTiltBack", shown);
        Assert.Contains("TimeLeft: 00:29", shown);
        Assert.Equal(new Vector3(0, 5, -10), At("Main Camera").position);
    }

    [Fact]
    public void EachRangeOfTwelveLevelsHasItsEnvironmentAndSky()
    {
        // Indices 0 and 23 fall in the first two ranges of twelve (Forest, then Port). Index 24
        // starts Desert, 47 ends Beach, 48 starts Railway and 71, the last level, is Winter. Each
        // of the pairs 23/24 and 47/48 checks one range ending as the next begins.
        Assert.Contains("environment Forest, sky SkyDay", Level(0, 0, "show"));
        Assert.Contains("environment Port, sky SkySea", Level(23, 0, "show"));
        Assert.Contains("environment Desert, sky SkyDay", Level(24, 0, "show"));
        Assert.Contains("environment Beach, sky SkySea", Level(47, 0, "show"));
        Assert.Contains("environment Railway, sky SkyDay", Level(48, 0, "show"));
        Assert.Contains("environment Winter, sky SkySnow", Level(71, 0, "show"));
    }

    [Fact]
    public void HudButtonsDriveBrakeAndTiltTheTruckWithSpeedClamped()
    {
        // After the countdown, holding gas for 0.2 seconds sets the torque to 40 and spins the
        // back wheel with negative z angular velocity. Releasing the button drops the torque back
        // to 0.
        Level(0, 0, Countdown, "press btnGas", "wait 0.2");
        Rigidbody wheel = Get<Rigidbody>("Back Wheel");
        Assert.Equal(40, Truck(0).currentTorgue);
        Assert.True(wheel.angularVelocity.z < 0);
        Do("release btnGas");
        Assert.Equal(0, Truck(0).currentTorgue);

        // While held, braking freezes the wheel's rotation and zeroes its spin. Releasing lets the
        // wheel turn again.
        Do("press btnBrake", "wait 0.1");
        Assert.True(wheel.freezeRotation);
        Assert.Equal(Vector3.zero, wheel.angularVelocity);
        Do("release btnBrake");
        Assert.False(wheel.freezeRotation);

        Do("press btnTiltFront", "wait 0.2", "release btnTiltFront");
        Assert.True(Truck(0).physics.angularVelocity.z < 0);
        // A speed of 50, built from 30 and 40, must come back clamped to 13 within 0.1 seconds,
        // checked to two decimal places.
        Truck(0).physics.velocity = new Vector3(30, 40, 0);
        Do("wait 0.1");
        Assert.Equal(13, Truck(0).physics.velocity.magnitude, 2);
    }

    [Fact]
    public void WhenTheTimeRunsOutTheGameIsOverAndTheFinishIsRefused()
    {
        // Setting level0time to 6 gives a clock of 00:05 once the countdown ends. Waiting 6.5 more
        // seconds lets it reach zero before the finish is entered, so the failed popup wins and no
        // cleared popup appears.
        CommonFunctions.changeGameDictionary("level0time", "6");
        Assert.Contains("TimeLeft: 00:05", Level(0, 0, Countdown, "show"));
        string shown = Do("wait 6.5", "enter Finish", "wait 0.3", "show");
        Assert.Contains("popup popuplevelfailed", shown);
        Assert.Contains("lblTime: Time - 00:00", shown);
        Assert.DoesNotContain("popuplevelcleared", shown);
    }

    [Fact]
    public void NitroAndBoostRaiseTorqueAndPushTheTruck()
    {
        // Nitro at once plays its sound, raises the torque to 500, lights the flame and pushes the
        // truck forward. nos2 then sets 100, and booster sets 300 with an upward push. After 5
        // seconds the torque is back to the base 40, and Find no longer sees the flame.
        string printed = Level(0, 0, "enter nos");
        Assert.Contains("sound: NOS", printed);
        Assert.Equal(500, Truck(0).torque);
        Assert.True(GameObject.Find("nos_flameL").activeSelf);
        Assert.True(Truck(0).physics.velocity.x > 0);
        Do("enter nos2");
        Assert.Equal(100, Truck(0).torque);
        Do("enter booster");
        Assert.Equal(300, Truck(0).torque);
        Assert.True(Truck(0).physics.velocity.y > 0);
        Do("wait 5");
        Assert.Equal(40, Truck(0).torque);
        Assert.Null(GameObject.Find("nos_flameL"));
    }

    [Fact]
    public void ObstaclesBreakFallAndTurnWhenMet()
    {
        // Hitting the stone plays the destroy sound and turns off its collider at once. 0.3
        // seconds later the stone is gone and an explosion clone exists.
        Assert.Contains("sound: DestroySound", Level(0, 0, "enter stone"));
        Assert.False(Get<Collider>("stone").enabled);
        // The brick gains a Rigidbody and rotateobj disappears. Leaving the container sets drag 6
        // and freezes every axis but vertical movement. Leaving the crate sets mass 100, and
        // leaving the roof removes it.
        Do("enter brick", "enter rotateobj", "enter rotator", "exit container", "exit crate", "exit roof", "wait 0.3");
        Assert.Null(GameObject.Find("stone"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.NotNull(Get<Rigidbody>("brick"));
        Assert.Null(GameObject.Find("rotateobj"));
        Assert.True(Get<RotateObject>("rotator").enabled);
        Assert.Equal(6, Get<Rigidbody>("container").drag);
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, Get<Rigidbody>("container").constraints);
        Assert.Equal(100, Get<Rigidbody>("crate").mass);
        Assert.Null(GameObject.Find("roof"));
    }

    [Fact]
    public void EachExplosionIsAtThePieceThatWasHitNotTheFirstWithItsTag()
    {
        // Explosions are expected at x 32, 47, 71 and 71, in creation order. roof2 is both exited
        // and crashed, giving two at the same spot. Each explosion sits at its own piece rather
        // than at the first object sharing its tag.
        Level(0, 0, "enter stone2", "enter rotateobj2", "exit roof2", "crash roof2");
        Assert.Equal(new float[] { 32, 47, 71, 71 }, Engine.Objects.Where(o => o.name == "Explosion(Clone)").Select(o => o.transform.position.x));
    }

    [Fact]
    public void StuntZoneSwapsToTheStuntCameraAndBack()
    {
        Level(0, 0, "enter stuntzone");
        Assert.True(Get<Camera>("cam0").enabled);
        Assert.False(Get<Camera>("Main Camera").enabled);
        Do("exit stuntzone");
        Assert.False(Get<Camera>("cam0").enabled);
        Assert.True(Get<Camera>("Main Camera").enabled);
    }

    [Fact]
    public void CollisionSoundsGoByNameAboveSpeedTwo()
    {
        // A crash at speed 2 is not above two and plays nothing, while 2.5 plays CollisionStone;
        // the Split count proves it played exactly once. The container and roofbeam crashes pick
        // the metal and wooden sounds by their names.
        string printed = Level(0, 0, "crash stone 2", "crash stone 2.5", "crash container 3", "crash roofbeam 3");
        Assert.Equal(1, printed.Split("sound: CollisionStone").Length - 1);
        Assert.Contains("sound: CollisionMetal", printed);
        Assert.Contains("sound: CollisionWooden", printed);
    }

    [Fact]
    public void FinishGivesStarsAndCashUnlocksTheNextLevelSubmitsTheScoreThenAnAd()
    {
        // Clearing right after the countdown earns 3 stars and 300 points. The win sound must come
        // before the interstitial ad, which is checked by their positions in the printed text.
        string printed = Level(0, 0, Countdown, "enter Finish", "wait 2.5", "show");
        Assert.Contains("popup popuplevelcleared, 3 stars", printed);
        Assert.Contains("lblScore: Score / 300", printed);
        Assert.Contains("lblTotalscore: TotalScore / 300", printed);
        Assert.Contains("lblTime: Level finished time / 00:00", printed);
        Assert.Contains("Google Play: score 300 to YOUR_LEADERBOARD_ID", printed);
        Assert.True(printed.IndexOf("sound: WinSound") < printed.IndexOf("AdMob: interstitial shown"));
        // The stars are saved to PlayerPrefs, and the next level's lock in the game dictionary
        // turns to no.
        Assert.Equal(3, PlayerPrefs.GetInt("totalstars"));
        Assert.Equal("no", CommonFunctions.getGameDictionaryData("level1locked"));
    }

    [Fact]
    public void StarsAndCashGoByWholeSecondsLeftAndOnlyABetterCountAddsStars()
    {
        // Four runs of level 0 with 2, 4, 9 and 4 seconds give 0, 1, 2 and 1 stars. The total only
        // rises when a run beats the best count so far, so the last run leaves it at 2. Cash grows
        // by 100 per star on every run: 0, 100, 300, 400.
        int[] seconds = { 2, 4, 9, 4 }, stars = { 0, 1, 2, 1 }, totalStars = { 0, 1, 2, 2 }, cash = { 0, 100, 300, 400 };
        for (int i = 0; i < seconds.Length; i++)
        {
            CommonFunctions.changeGameDictionary("level0time", seconds[i].ToString());
            Assert.Contains("popuplevelcleared, " + stars[i] + " stars", Level(0, 0, Countdown, "enter Finish", "wait 0.3", "show"));
            Assert.Equal(totalStars[i], PlayerPrefs.GetInt("totalstars"));
            Assert.Equal(cash[i], PlayerPrefs.GetInt("cash"));
        }
    }

    [Fact]
    public void NextTruckUnlocksAtItsStarNeedOnlyFromTheTruckBelowIt()
    {
        // With 150 stars on truck 2 nothing unlocks. Truck 3 needs 160 (see MenuTests), and truck
        // 1 is only unlocked from truck 0.
        PlayerPrefs.SetInt("totalstars", 150);
        Assert.Contains("popup popuplevelcleared", Level(0, 2, "enter Finish", "wait 0.3", "show"));
        Assert.Equal("yes", PlayerPrefs.GetString("monstertruck1locked"));
        Assert.Equal("yes", PlayerPrefs.GetString("monstertruck3locked"));

        // 37 stars sits three below truck 1's need of 40, so this clear on truck 0 crosses it. The
        // unlock popup shows first, and the cleared popup only comes after tapping yes.
        PlayerPrefs.SetInt("totalstars", 37);
        string shown = Level(1, 0, "enter Finish", "wait 0.3", "show");
        Assert.Contains("popup popupunlocktruck", shown);
        Assert.Contains("UnlockTruckMsg: congratulations! / You have / unlocked a new / truck /  / LUSOTO", shown);
        Assert.Equal("no", PlayerPrefs.GetString("monstertruck1locked"));
        Assert.Contains("popup popuplevelcleared", Do("tap btnUnlockTruckYes", "wait 0.3", "show"));
    }

    [Fact]
    public void CrashBurnsTheTruckThenShowsTheFailedPopupThenAnAd()
    {
        // The saved cash of 250 is what the failed popup reports as the total score. After the
        // mine crash, a burning copy replaces the truck, its wheel flies backward and the camera
        // widens to 100. The popup only appears after about 2.6 seconds, with the game over sound
        // before the ad.
        PlayerPrefs.SetInt("cash", 250);
        Level(0, 0, Countdown, "crash mine");
        Assert.False(Truck(0).gameObject.activeSelf);
        Assert.True(GameObject.Find("BurnTruck").activeSelf);
        Assert.True(GameObject.Find("BurnTruck/BackWheel/wh1").GetComponent<Rigidbody>().velocity.x < 0);
        Assert.Equal(100, Get<Camera>("Main Camera").fieldOfView);
        Assert.DoesNotContain("popup", Do("show"));
        string printed = Do("wait 2.6", "show", "wait 0.6");
        Assert.Contains("popup popuplevelfailed", printed);
        Assert.Contains("lblTotalscore: TotalScore - 250", printed);
        Assert.Contains("lblTime: Time - 00:27", printed);
        Assert.True(printed.IndexOf("sound: GameOverSound") < printed.IndexOf("AdMob: interstitial shown"));
    }

    [Fact]
    public void LevelClearedPopupGoesToTheNextLevelRestartsOrGoesHome()
    {
        // Index 3 is LEVEL: 4, so Next shows LEVEL: 5, and Restart from there stays on 5. Home
        // from the same popup returns to the main menu.
        Assert.Contains("txt_Level: LEVEL: 5", Level(3, 0, "enter Finish", "wait 0.3", "tap btnLCNext", "wait 0.6", "show"));
        Assert.Contains("txt_Level: LEVEL: 5", Do("enter Finish", "wait 0.3", "tap btnLCRestart", "wait 0.6", "show"));
        Assert.Contains("screen MenuUI", Do("enter Finish", "wait 0.3", "tap btnLChome", "wait 0.6", "show"));
    }

    [Fact]
    public void LevelFailedPopupRestartsOrGoesHome()
    {
        // Restart makes the truck active again. From a second failed popup, home returns to the
        // main menu.
        Level(2, 0, "crash mine", "wait 2.6", "tap btnLFRestart", "wait 0.6");
        Assert.True(Truck(0).gameObject.activeSelf);
        Assert.Contains("screen MenuUI", Do("crash mine", "wait 2.6", "tap btnLFhome", "wait 0.6", "show"));
    }

    [Fact]
    public void AfterTheLastLevelTheGameEndPopupRatesAndOpensTheLevelList()
    {
        // Index 71 is the last level, so Next on its cleared popup opens the game end popup
        // instead of a level. Rate opens the store page, the level button leads to the level list,
        // and home goes to the main menu.
        string shown = Level(71, 0, "enter Finish", "wait 0.3", "tap btnLCNext", "wait 0.3", "show", "tap btnGERateus");
        Assert.Contains("popup popupgameend", shown);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", shown);
        Assert.Contains("screen LevelUI", Do("tap btnGELevel", "wait 1.5", "show"));
        Assert.Contains("screen MenuUI", Level(71, 0, "enter Finish", "wait 0.3", "tap btnLCNext", "wait 0.3", "tap btnGEhome", "wait 0.6", "show"));
    }
}
