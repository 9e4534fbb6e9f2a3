/*
 * Each test starts a fresh run of the menu and checks it through the same text commands the
 * example reads from standard input. Start writes the given saved progress to a new temporary
 * prefs file, resets the static GameContants fields the menu reads, then builds the menu scene and
 * runs one frame so the Start methods happen. The tests then send lines through Program.Do and
 * assert on active flags, texts, sprite names, PlayerPrefs values and the Engine.host log.
 * GameContants, PlayerPrefs, RCC_Settings and PlayGamesScript.scores are static and carry over
 * between tests, so each test relies on Start's resets and on the assembly running tests one at a
 * time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>A new run with the given saved progress, its menu scene started.</summary>
    static MainMenus Start(string prefs = "")
    {
        // Setting the path also drops the cached prefs, so the new file is read at first use.
        PlayerPrefs.path = Path.GetTempFileName();
        // One key=value pair per line, the format PlayerPrefs reads back.
        File.WriteAllText(PlayerPrefs.path, prefs);
        // With the flag cleared, the menu reads the saved values again; the second test leaves it
        // set to check that a Restart keeps the values the run already holds.
        GameContants.isPrefInitialized = false;
        // Another test changes the current vehicle, and the field is static, so it is reset here.
        GameContants.currentVehicle = 0;
        return Restart();
    }

    static MainMenus Restart()
    {
        MainMenus m = Program.MenuScene();
        Engine.Frame();
        return m;
    }

    static void Do(MainMenus m, params string[] lines)
    {
        foreach (string line in lines) Program.Do(m, line);
    }

    /// <summary>
    /// Returns the sprite name of the Image on the given child; for levels, child 0 is the level
    /// image and child 1 the level name.
    /// </summary>
    static string Sprite(GameObject g, int child) => g.transform.GetChild(child).GetComponent<Image>().sprite.name;

    [Fact]
    public void StartReadsSavedProgressAndShowsTheMenu()
    {
        // The Score line is expected to reach the leaderboard, and UNLOCK_VEHICLE2=1 to unlock
        // vehicle 2 only, next to the free vehicle 0.
        MainMenus m = Start("UNLOCK_LEVEL=3\nUNLOCK_VEHICLE2=1\nCOINS_IN_HAND=700\nScore=42");
        Assert.True(m.loadingImage.activeSelf);
        Assert.Equal("700", m.cointInHandTxt.text);
        Assert.Equal(new[] { true, false, true, false }, GameContants.UnlockedVehiclesStatus);
        Assert.Equal("level3", Sprite(m.levels, 1));
        Assert.Contains("Play music0 (loop)", Engine.host);
        Assert.False(m.commonBG.activeSelf);
        Assert.True(Camera.main.GetComponent<Animator>().enabled);
        Assert.True(m.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(42, PlayGamesScript.scores["LEADERBOARD_ID_PLACEHOLDER"]);
        // After 3 seconds, or 150 frames, the loading image is expected to be hidden and one
        // ChartBoost ad to have been requested.
        Engine.Run(3);
        Assert.False(m.loadingImage.activeSelf);
        Assert.Equal(1, Object.FindObjectOfType<AdsCallingManager>().chartBoostShown);
    }

    [Fact]
    public void ReturningToTheMenuKeepsTheRunsProgressAndShowsTheCoins()
    {
        Start("COINS_IN_HAND=700");
        // This saved value must not show after Restart, because the in-run coins (700) are kept.
        PlayerPrefs.SetInt("COINS_IN_HAND", 5);
        Assert.Equal("700", Restart().cointInHandTxt.text);
    }

    [Fact]
    public void CareerGoesToLevelsAndFreeLoadsVehicleSelection()
    {
        MainMenus m = Start();
        Do(m, "PlayGame");
        Assert.False(m.mainMenu.activeSelf);
        Assert.True(m.SecondEnv.activeSelf && m.careerMode.activeSelf && m.freeMode.activeSelf);
        Do(m, "CarrierMode", "WeatherSet 2");
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
        Assert.Equal(2, PlayerPrefs.GetInt("Weather"));
        Assert.True(m.levelSelectionMenu.activeSelf);
        Do(m, "FreeMode", "WeatherSet 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Mode"));
        Assert.Contains("LoadScene VehicleSelection", Engine.host);
    }

    [Fact]
    public void LevelBrowserWrapsAndLockedLevelsCantBeSelected()
    {
        MainMenus m = Start("UNLOCK_LEVEL=1");
        GameContants.currentVehicle = 1;
        // The browser is expected to start at the saved level (1), so NextLevel shows level 2,
        // which is locked: the lock (child 2) shows and vehicle selection stays closed.
        Do(m, "NextLevel", "SelectLevel");
        Assert.Equal("levelImage2", Sprite(m.levels, 0));
        Assert.Equal("level2", Sprite(m.levels, 1));
        Assert.True(m.levels.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(m.vehicleSelectionMenu.activeSelf);
        // The browser goes from 2 to 1 to 0, then wraps round to 9; NextLevel then wraps to 0,
        // which is unlocked, so vehicle selection opens, showing the lock because vehicle 1 is
        // locked.
        Do(m, "PrevLevel", "PrevLevel", "PrevLevel");
        Assert.Equal("level9", Sprite(m.levels, 1));
        Do(m, "NextLevel", "SelectLevel");
        Assert.False(m.levels.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(m.vehicleSelectionMenu.activeSelf);
        Assert.True(m.vehicleLock.activeSelf);
    }

    [Fact]
    public void VehicleBrowserWrapsAndShowsLockAndPrice()
    {
        MainMenus m = Start();
        // Going back from vehicle 0 wraps round to vehicle 3, whose price "20,000" is expected to
        // be shown as "20000".
        Do(m, "PreviousVehicle");
        Assert.Equal("vehicle3", m.vehicleImage.sprite.name);
        Assert.Equal("Truck", m.vehicleName.text);
        Assert.True(m.vehicleLock.activeSelf && m.coinsRequiredForBuyVehicle.transform.parent.gameObject.activeSelf);
        Assert.Equal("20000", m.coinsRequiredForBuyVehicle.text);
        Do(m, "NextVehicle");
        Assert.Equal("Hatchback", m.vehicleName.text);
        Assert.False(m.vehicleLock.activeSelf || m.coinsRequiredForBuyVehicle.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void SelectVehiclePlaysAnUnlockedOneAndBuysALockedOneThatLastsARestart()
    {
        // Vehicle 0 is free and plays at once. Vehicle 2 costs 12,500, which 6000 coins can't pay,
        // so the coins stay the same. Vehicle 1 costs 5,000: 6000 − 5000 leaves 1000.
        MainMenus m = Start("COINS_IN_HAND=6000");
        Do(m, "SelectVehicle");
        Assert.Equal(1, GameContants.currentScene);
        Assert.Contains("LoadScene 2", Engine.host);
        Do(m, "NextVehicle", "NextVehicle", "SelectVehicle");
        Assert.True(m.vehicleLock.activeSelf);
        Assert.Equal(6000, GameContants.coinsInHand);
        Do(m, "PreviousVehicle", "SelectVehicle");
        Assert.False(m.vehicleLock.activeSelf || m.coinsRequiredForBuyVehicle.transform.parent.gameObject.activeSelf);
        Assert.Equal("1000", m.cointInHandTxt.text);

        // Setting the path to itself drops the cached prefs, and vehicle 1's unlock is cleared in
        // memory, so the asserts below pass only if the purchase was saved.
        PlayerPrefs.path = PlayerPrefs.path;
        GameContants.isPrefInitialized = false;
        GameContants.UnlockedVehiclesStatus[1] = false;
        Assert.Equal("1000", Restart().cointInHandTxt.text);
        Assert.True(GameContants.UnlockedVehiclesStatus[1]);
    }

    [Fact]
    public void BackKeyClosesSettingsThenWalksBackAndQuitsAtTheMainMenu()
    {
        MainMenus m = Start();
        // Opens settings over vehicle selection; the first Escape is expected to close only the
        // settings.
        Do(m, "PlayGame", "CarrierMode", "WeatherSet 0", "SelectLevel", "showSettingMenu", "Escape");
        Assert.False(m.settingMenu.activeSelf);
        Assert.True(m.vehicleSelectionMenu.activeSelf);
        Do(m, "Escape");
        Assert.True(m.levelSelectionMenu.activeSelf);
        Assert.False(m.vehicleSelectionMenu.activeSelf);
        Do(m, "Escape");
        Assert.False(m.levelSelectionMenu.activeSelf);
        Assert.True(m.SecondEnv.activeSelf);
        // Walking back from level selection is expected to request exactly one interstitial ad.
        Assert.Equal(1, Object.FindObjectOfType<AdsCallingManager>().addsShown);
        Do(m, "ExistGame");
        Assert.True(m.mainMenu.activeSelf && m.EnviornmentSelectionBG.activeSelf);
        Assert.False(m.SecondEnv.activeSelf);
        Assert.DoesNotContain("Quit", Engine.host);
        Do(m, "Escape");
        Assert.Contains("Quit", Engine.host);
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndShowTheirState()
    {
        MainMenus m = Start();
        Do(m, "showSettingMenu", "MusicOnOffBTN true", "MusicOnOffBTN false");
        Assert.True(m.settingMenu.activeSelf);
        Assert.Equal("musicButton0", m.musicBTN.GetComponent<Image>().sprite.name);
        Do(m, "SoundOnOffBTN false");
        Assert.Equal("soundButton1", m.soundBTN.GetComponent<Image>().sprite.name);
        Do(m, "SoundOnOffBTN true");
        Assert.Equal("soundButton0", m.soundBTN.GetComponent<Image>().sprite.name);
        // Closing the settings must log nothing new, so no click sound is played.
        int played = Engine.host.Count;
        Do(m, "closeSettingMenu");
        Assert.Equal(played, Engine.host.Count);
        Assert.False(m.settingMenu.activeSelf);
    }

    [Fact]
    public void ControlsSetTheSteeringAndHideTheChosenMarker()
    {
        MainMenus m = Start();
        // Ids 0, 1 and 2 are expected to choose the steering wheel, the accelerometer and the
        // buttons. The chosen button's marker is disabled and the other two stay enabled.
        for (int id = 0; id < 3; id++)
        {
            Do(m, "ChangeVehicleControls " + id);
            Assert.Equal(id, GameContants.vehicleControls);
            Assert.Equal(id == 0, RCC_Settings.Instance.useSteeringWheelForSteering);
            Assert.Equal(id == 1, RCC_Settings.instance.useAccelerometerForSteering);
            Assert.Equal(new[] { id != 0, id != 1, id != 2 },
                new[] { m.steeringBTN, m.accelerationBTN, m.rightLeftBTN }.Select(b => b.transform.GetChild(0).GetComponent<Image>().enabled));
        }
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheirAddresses()
    {
        MainMenus m = Start();
        Do(m, "MoreGames", "RateUs");
        // Checks only the scheme of the MoreGames address, and the RateUs address built from
        // Application.identifier.
        Assert.Contains(Engine.host, l => l.StartsWith("OpenURL https://"));
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, Engine.host);
    }

    [Fact]
    public void SwitchMenuModeSwapsThe2DBackgroundAndThe3DCamera()
    {
        MainMenus m = Start();
        // The first switch goes to 2D, with the background and menu image on and the camera
        // animator off; the second switches back.
        foreach (bool is2D in new[] { true, false })
        {
            Do(m, "SwitchMenuMode");
            Assert.Equal(is2D, m.commonBG.activeSelf);
            Assert.Equal(is2D, m.mainMenu.GetComponent<Image>().enabled);
            Assert.Equal(!is2D, Camera.main.GetComponent<Animator>().enabled);
        }
    }
}
