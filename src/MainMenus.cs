/*
 * Runs the main-menu scene. Saved progress is loaded into the static GameContants once per
 * session. The player then moves through the main menu, mode choice (SecondEnv), weather, level
 * and vehicle panels, each shown by toggling GameObjects, until a gameplay scene loads. Mode and
 * weather are stored as the "Mode" and "Weather" PlayerPrefs, and WeatherSet reads Mode back to
 * choose its next step. GameContants.currentLevel and currentVehicle carry the choices into later
 * scenes, and BackKeyPressed undoes one panel at a time by checking which panel is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

 
public class MainMenus : MonoBehaviour
{

    public GameObject mainMenu;
    public GameObject levelSelectionMenu;
    public GameObject vehicleSelectionMenu;
    public GameObject settingMenu;
    public GameObject commonBG;
    public GameObject loadingImage;


    /// <summary>
    /// Children are read by index: 0 shows levelImageSprites, 1 shows levelSprites and 2 is the
    /// lock overlay for levels above UnlockedLevel.
    /// </summary>
    public GameObject levels;
    public GameObject vehicleLock;
    public Sprite [] vehiclesSprites;
    public string [] vehiclesNames;
    public Sprite [] levelSprites;
    public Sprite[] levelImageSprites;
    public Image vehicleImage;
    public Text vehicleName;
    public Text cointInHandTxt;
    /// <summary>
    /// Its parent object is the price panel, hidden whenever the current vehicle is unlocked.
    /// </summary>
    public Text coinsRequiredForBuyVehicle;

    public GameObject SecondEnv;

    public GameObject musicBTN;
    public GameObject soundBTN;
    public GameObject steeringBTN;
    public GameObject accelerationBTN;
    public GameObject rightLeftBTN;

    public Sprite [] soundOfOnSprites;
    public Sprite [] musicOfOnSprites;

    public GameObject WheatherSetting;
    public GameObject freeMode;
    public GameObject careerMode;
    public GameObject EnviornmentSelectionBG;

    /// <summary>
    /// Starts true, but Start calls SwitchMenuMode once, so the scene opens with it false: commonBG
    /// hidden, the main-menu Image off and the camera Animator running.
    /// </summary>
    bool is2DMenu = true;

    AdsCallingManager adsManager;

    // Use this for initialization
    void Start()
    {
        // adsManager is assigned a few lines below, but LoadingScreen only uses it after its
        // three-second wait, so it is set by then.
        StartCoroutine(LoadingScreen());
        SecondEnv.SetActive(false);
        mainMenu.SetActive(true);
        adsManager = FindObjectOfType<AdsCallingManager>();
        // The static flag limits the PlayerPrefs read to once per run, so reloading this scene
        // keeps the in-memory values.
        if (!GameContants.isPrefInitialized)
        {
            //LoadPrefabData
            GameContants.isPrefInitialized = true;
            GameContants.UnlockedLevel = PlayerPrefs.GetInt("" + GameContants.PlayPrefNames.UNLOCK_LEVEL, 0);

            // Only vehicles 1 to 3 are read, and index 0 keeps whatever GameContants starts with.
            // Each key is the UNLOCK_VEHICLE text followed by the index.
            for (int i = 1; i < 4; i++)
            {
                GameContants.UnlockedVehiclesStatus[i] = PlayerPrefs.GetInt("" + GameContants.PlayPrefNames.UNLOCK_VEHICLE + i, 0) != 0;
            }

            Debug.Log("CL:" + GameContants.UnlockedLevel);

           
            GameContants.coinsInHand = PlayerPrefs.GetInt("" + GameContants.PlayPrefNames.COINS_IN_HAND, 0);

            PlayerPrefs.Save();
        }
        cointInHandTxt.text = "" + GameContants.coinsInHand;

        // Level browsing opens on the highest unlocked level.
        GameContants.currentLevel = GameContants.UnlockedLevel;
        levels.transform.GetChild(1).GetComponent<Image>().sprite = levelSprites[GameContants.currentLevel];

        SoundManager.Instance.PlayMusic(0);

        transform.GetChild(0).gameObject.SetActive(true);

        SwitchMenuMode();


        // Submits the stored "Score" pref, or 0 if it was never saved.
        PlayGamesScript.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", PlayerPrefs.GetInt("Score"));
    }

    IEnumerator LoadingScreen()
    {
        loadingImage.SetActive(true);
        yield return new WaitForSeconds(3);
        loadingImage.SetActive(false);
        adsManager.showChartBoost();
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the back button reports Escape, so it follows the same path as the on-screen
        // back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackKeyPressed();
        }
    }

    public void PlayGame()
    {
        
        SoundManager.Instance.PlaySound(0);
       
        mainMenu.SetActive(false);
        ModeSelection();
        WheatherSetting.SetActive(false);

    }
    public void ModeSelection()
    {
        SecondEnv.SetActive(true);
        careerMode.SetActive(true);
        freeMode.SetActive(true);
       
    }
    /// <summary>
    /// Mode 0 is career, which WeatherSet sends to level selection.
    /// </summary>
    public void CarrierMode()
    {
        PlayerPrefs.SetInt("Mode", 0); 
        WheatherSetting.SetActive(true);
        EnviornmentSelectionBG.SetActive(false);

    }
    /// <summary>
    /// Mode 1 is free mode, which WeatherSet sends to the "VehicleSelection" scene.
    /// </summary>
    public void FreeMode()
    {
        EnviornmentSelectionBG.SetActive(false);
        PlayerPrefs.SetInt("Mode", 1);
        WheatherSetting.SetActive(true);
    }
    /// <summary>
    /// Cycles over ten levels, 0 to 9, wrapping from 9 to 0, so both level sprite arrays need at
    /// least ten entries.
    /// </summary>
    public void NextLevel()
    {
        SoundManager.Instance.PlaySound(0);

        if ((GameContants.currentLevel + 1) < 10)
        {
            GameContants.currentLevel++;
        }
        else
        {
            GameContants.currentLevel = 0;
        }
        showLevel();
    }

    public void PrevLevel()
    {
        SoundManager.Instance.PlaySound(0);
        if (GameContants.currentLevel - 1 < 0)
        {
            GameContants.currentLevel = 9;
        }
        else
        {
            GameContants.currentLevel--;
        }
        showLevel();
    }
    
    /// <summary>
    /// Locked levels can be browsed but not picked: with UnlockedLevel 2 and currentLevel 3, a
    /// click only plays the sound. Otherwise the vehicle panel opens with the lock set for the
    /// vehicle already in currentVehicle.
    /// </summary>
    public void SelectLevel()
    {
        SoundManager.Instance.PlaySound(0);
        if (GameContants.currentLevel > GameContants.UnlockedLevel)
        {
            return;
        }

        if (!GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            vehicleLock.SetActive(true);
        }
        else
        {
            vehicleLock.SetActive(false);
        }
        vehicleSelectionMenu.SetActive(true);

     

        levelSelectionMenu.SetActive(false);
    }

   /// <summary>
   /// The overlay is hidden first, so it only shows for levels above UnlockedLevel.
   /// </summary>
   void showLevel()
    {
        SoundManager.Instance.PlaySound(0);

        levels.transform.GetChild(2).gameObject.SetActive(false);
        if (GameContants.currentLevel > GameContants.UnlockedLevel)
        {
            levels.transform.GetChild(2).gameObject.SetActive(true);
        }

        levels.transform.GetChild(0).GetComponent<Image>().sprite = levelImageSprites[GameContants.currentLevel];
        levels.transform.GetChild(1).GetComponent<Image>().sprite = levelSprites[GameContants.currentLevel];
    }
    /// <summary>
    /// An unlocked vehicle starts play at build index 2. A locked one is bought if affordable, and
    /// a second press is then needed to load. Prices are text with separators: "1,500" parses to
    /// 1500, so 2000 coins leave 500. With too few coins nothing happens.
    /// </summary>
    public void SelectVehicle()
    {
        SoundManager.Instance.PlaySound(0);
        if (GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            GameContants.currentScene = 1;
            SceneManager.LoadScene(2);
        }
        else
        {
            int cost = int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",", ""));
            if (cost <= GameContants.coinsInHand)
            {
                // Coins and the unlock are saved straight away; Start reads the unlock back from the
                // UNLOCK_VEHICLE keys.
                GameContants.coinsInHand -= cost;
                PlayerPrefs.SetInt("" + GameContants.PlayPrefNames.COINS_IN_HAND, GameContants.coinsInHand);
                PlayerPrefs.SetInt("" + GameContants.PlayPrefNames.UNLOCK_VEHICLE + GameContants.currentVehicle, 1);
                PlayerPrefs.Save();

                GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle] = true;

                cointInHandTxt.text = GameContants.coinsInHand + "";
                vehicleLock.SetActive(false);
                coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);

            }

        }
    }

    public void MoreGames()
    {
        SoundManager.Instance.PlaySound(0);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games+Team");
    }

    /// <summary>
    /// Opens this app's store page through its package identifier.
    /// </summary>
    public void RateUs()
    {
        SoundManager.Instance.PlaySound(0);
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>
    /// Acts as the back button, so it quits only while the main menu is active.
    /// </summary>
    public void ExistGame()
    {
        SoundManager.Instance.PlaySound(0);
        BackKeyPressed();
    }

    /// <summary>
    /// The order of checks matters. Settings can sit over any panel, and the level and vehicle
    /// panels open while SecondEnv stays active, so they must be tested before it. Leaving level
    /// selection shows an ad, and leaving SecondEnv restores the background the mode buttons hid.
    /// </summary>
    public void BackKeyPressed()
    {
        SoundManager.Instance.PlaySound(0);
        if (settingMenu.activeSelf)
        {
            settingMenu.SetActive(false);
        }
        else if (mainMenu.activeSelf)
        {
            Application.Quit();
        }
        else if (levelSelectionMenu.activeSelf)
        {


           
            SecondEnv.SetActive(true);
            levelSelectionMenu.SetActive(false);
            adsManager.showAdds();
        }
        else if (vehicleSelectionMenu.activeSelf)
        {
            levelSelectionMenu.SetActive(true);
            vehicleSelectionMenu.SetActive(false);
        }
        else if(SecondEnv.activeSelf)
        {
            mainMenu.SetActive(true);
            SecondEnv.SetActive(false);
            Debug.Log("isFalse" + SecondEnv);
            EnviornmentSelectionBG.SetActive(true);

        }
     
    }

    /// <summary>
    /// Wraps by vehiclesSprites.Length, so vehiclesNames, vehiclePrices and UnlockedVehiclesStatus
    /// need at least as many entries. The price shows without separators, so "1,500" displays as
    /// 1500.
    /// </summary>
    public void NextVehicle()
    {
        GameContants.currentVehicle++;
        if (GameContants.currentVehicle >= vehiclesSprites.Length)
        {
            GameContants.currentVehicle = 0;
        }

        vehicleImage.sprite = vehiclesSprites[GameContants.currentVehicle];
        vehicleName.text = vehiclesNames[GameContants.currentVehicle];


        if (!GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            vehicleLock.SetActive(true);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(true);
            coinsRequiredForBuyVehicle.text = int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",", "")) + "";
        }
        else
        {
            vehicleLock.SetActive(false);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// From index 0 it wraps to the last vehicle.
    /// </summary>
    public void PreviousVehicle()
    {
        GameContants.currentVehicle--;
        if (GameContants.currentVehicle < 0)
        {
            GameContants.currentVehicle = vehiclesSprites.Length - 1;
        }


        vehicleImage.sprite = vehiclesSprites[GameContants.currentVehicle];
        vehicleName.text = vehiclesNames[GameContants.currentVehicle];



        if (!GameContants.UnlockedVehiclesStatus[GameContants.currentVehicle])
        {
            vehicleLock.SetActive(true);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(true);
            coinsRequiredForBuyVehicle.text = int.Parse(GameContants.vehiclePrices[GameContants.currentVehicle].Replace(",", "")) + "";

        }
        else
        {
            vehicleLock.SetActive(false);
            coinsRequiredForBuyVehicle.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The volume value is used as a sprite index, so musicOfOnSprites needs an entry for each
    /// value SoundManager returns.
    /// </summary>
    public void MusicOnOffBTN(bool isToggleRequired)
    {
        SoundManager.Instance.PlaySound(0);
        // With no toggle the button shows the current state.
        int vol = isToggleRequired ? SoundManager.Instance.ToggleMusicVolume() : SoundManager.Instance.MusicVolume;
        musicBTN.GetComponent<Image>().sprite = musicOfOnSprites[vol];
    }

    public void SoundOnOffBTN(bool isToggleRequired)
    {
        SoundManager.Instance.PlaySound(0);
        int vol = isToggleRequired ? SoundManager.Instance.ToggleSoundVolume() : SoundManager.Instance.SoundVolume;
        soundBTN.GetComponent<Image>().sprite = soundOfOnSprites[vol];
    }

    /// <summary>
    /// ID 0 steers with the wheel, 1 with the accelerometer and 2 with neither. Each button's first
    /// child Image is off for the chosen mode and on for the others. Any other ID is stored but
    /// changes nothing.
    /// </summary>
    public void ChangeVehicleControls(int controlID)
    {
        SoundManager.Instance.PlaySound(0);
        GameContants.vehicleControls = controlID;
        switch (controlID)
        {

            case 0:
                RCC_Settings.Instance.useSteeringWheelForSteering = true;
                RCC_Settings.instance.useAccelerometerForSteering = false;

                steeringBTN.transform.GetChild(0).GetComponent<Image>().enabled = false;
                accelerationBTN.transform.GetChild(0).GetComponent<Image>().enabled = true;
                rightLeftBTN.transform.GetChild(0).GetComponent<Image>().enabled = true;

                break;

            case 1:
                RCC_Settings.instance.useAccelerometerForSteering = true;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;

                steeringBTN.transform.GetChild(0).GetComponent<Image>().enabled = true;
                accelerationBTN.transform.GetChild(0).GetComponent<Image>().enabled = false;
                rightLeftBTN.transform.GetChild(0).GetComponent<Image>().enabled = true;

                break;

            case 2:
                RCC_Settings.instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;

                steeringBTN.transform.GetChild(0).GetComponent<Image>().enabled = true;
                accelerationBTN.transform.GetChild(0).GetComponent<Image>().enabled = true;
                rightLeftBTN.transform.GetChild(0).GetComponent<Image>().enabled = false;

                break;
        }
    }

    public void showSettingMenu()
    {
        SoundManager.Instance.PlaySound(0);
        settingMenu.SetActive(true);
    }

    public void closeSettingMenu()
    {
        SoundManager.Instance.PlaySound(0);
        settingMenu.SetActive(false);
    }

    /// <summary>
    /// Each call flips between the 2D look (background and panel image on, camera animation off)
    /// and the reverse.
    /// </summary>
    public void SwitchMenuMode()
    {
        SoundManager.Instance.PlaySound(0);
        is2DMenu = !is2DMenu;
        commonBG.SetActive(is2DMenu);
        mainMenu.GetComponent<Image>().enabled = is2DMenu;
        Camera.main.GetComponent<Animator>().enabled = !is2DMenu;
    }

    /// <summary>
    /// Mode reads 0 if never set, so a missing choice counts as career. Free mode shows the loading
    /// image and loads the scene.
    /// </summary>
    public void WeatherSet(int num)
    {
        PlayerPrefs.SetInt("Weather", num);
        if (PlayerPrefs.GetInt("Mode") == 0)
        {

            levelSelectionMenu.SetActive(true);
        }
        else
        {
            StartCoroutine(LoadingScreen());
            SceneManager.LoadScene("VehicleSelection");

        }
    }


   
}
