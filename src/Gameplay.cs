/*
 * Runs one gameplay scene. Awake reads the selected level and vehicle from PlayerPrefs, shows only
 * that level's object and spawns the chosen vehicle at its start point. Start hides every
 * checkpoint except the first, and CheckPointReached reveals the rest in order. Each frame, Update
 * counts down the level time, checks whether all checkpoints are completed and starts at most one
 * completion or failure sequence. Time.timeScale carries the shared state: near-zero values freeze
 * play, values below 1 hide GameObjectsToHide and values under 0.5 hide the gameplay buttons.
 * Scene changes load in the background behind the loading screen and switch once loading is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Per-level data set in the Inspector; a level's position in Gameplay.levels is the index stored
/// under LevelSelected.
/// </summary>
[System.Serializable]
public class Level
{
    public Transform startingLocation;
    public GameObject levelObject;
    /// <summary>
    /// Parent whose children each carry a Checkpoint; child order is the reveal order, and the
    /// level completes only when every child reports checkPointCompleted.
    /// </summary>
    public GameObject checkPoints;
    [HideInInspector]
    public bool objectiveCompleted;
    [HideInInspector]
   public string ObjectiveText;
   /// <summary>
   /// -100 means no time limit: Update fails on time only when levelTime is above -100, so any
   /// value at or below it turns the countdown off.
   /// </summary>
   public float levelTime = -100;
   
}
/// <summary>
/// Dialog roots toggled by Gameplay; loadingScreen's active state also tells showLevelObjective
/// that a scene load is under way.
/// </summary>
[System.Serializable]
public class Dialogs
{
    public GameObject PauseMenu;
    public GameObject levelComplete;
    public GameObject levelFailed;
    public GameObject loadingScreen;
    public GameObject levelObjective;
    
}

public class Gameplay : MonoBehaviour {
    [HideInInspector]
    public int currentLevel;
    [HideInInspector]
    public int currentVehicle;
    [HideInInspector]
    public float LevelTimer;

    [HideInInspector]
    public SoundManager soundManager;
    [HideInInspector]
    public int currentCheckPoint;
    [HideInInspector]
    public float timeForLevel;
    [HideInInspector]
    public bool levelFailed;
    [Header("Gameplay Script by Alex Morgan")]
    public Dialogs dialogs;
    public GameObject[] Vehicles;
    public Level[] levels;
    public GameObject GameplayButtons;
    public GameObject CurrentBus;
    public UnityEngine.UI.Text objectiveText;
    public GameObject[] GameObjectsToHide;
    public GameObject Siren;
    public Sprite SirenON;
    public Sprite SirenOFF;
  
  
    /// <summary>
    /// Cleared when an end sequence starts, so LevelComplete or LevelFailed runs once even though
    /// Update keeps seeing the same condition.
    /// </summary>
    bool shouldCallCompleteOrFailed = true;
    void Awake()
    {
        // Time scale carries across scene loads, and ActivateScene leaves it at 0.99, so full
        // speed is restored here.
        Time.timeScale = 1;
        currentLevel = PlayerPrefs.GetInt(GameConstants.LevelSelected);
        currentVehicle = PlayerPrefs.GetInt(GameConstants.VehicleSelected);
        Siren.SetActive((currentVehicle == 2 || currentVehicle == 3)? true : false);
        // An out-of-range level index skips level setup and the vehicle spawn, leaving CurrentBus
        // at its Inspector value.
        if (currentLevel < levels.Length)
        {
            for(int i = 0; i < levels.Length; i++)
            {
                levels[i].levelObject.SetActive((i == currentLevel) ? true : false);
            }
            if (currentVehicle < Vehicles.Length)
            {
                // Spawns the vehicle at the start point's position and facing.
                CurrentBus = Instantiate(Vehicles[currentVehicle], levels[currentLevel].startingLocation.position, levels[currentLevel].startingLocation.rotation);



            }
        }

        soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        RCC_Settings.instance.controllerType =   RCC_Settings.ControllerType.Mobile;
        RCC_Settings.instance.useAccelerometerForSteering = false;
        
    }
 

    /// <summary>
    /// WaitForSeconds uses scaled time, so once showLevelObjective freezes time after 1 second, the
    /// banner waits until the objective dialog is hidden.
    /// </summary>
    IEnumerator showBannerAd()
    {
        yield return new WaitForSeconds(2);
        ConsoliPELDERIXUtills.showBanner();
    }
    void Start () {
        timeForLevel = levels[currentLevel].levelTime;
        StartCoroutine(showBannerAd());
        // The coroutine waits 1 second before reading ObjectiveText, so GenerateObjective on the
        // next line has already filled it in.
        StartCoroutine(showLevelObjective());
        GenerateObjective();
        // Starts at index 1 so only the first checkpoint stays active; with three children,
        // children 1 and 2 are hidden here.
        for (int i = 1; i < levels[currentLevel].checkPoints.transform.childCount; i++)
        {
            levels[currentLevel].checkPoints.transform.GetChild(i).gameObject.SetActive(false);

        }
     
    }
    /// <summary>
    /// Advances the counter and activates that child; with 3 children, successive calls move
    /// 0→1→2→3, activating children 1 and 2, and the last call shows nothing.
    /// </summary>
    public void CheckPointReached()
    {
        currentCheckPoint++;
        if (currentCheckPoint < levels[currentLevel].checkPoints.transform.childCount)
        {
            levels[currentLevel].checkPoints.transform.GetChild(currentCheckPoint).gameObject.SetActive(true);
        }
    }
    void GenerateObjective()
    {
        levels[currentLevel].ObjectiveText = "Go to the location shown in map";
    }

    // Update is called once per frame
    void Update () {
        // Any reduced scale hides these objects, which covers pauses, dialogs, the end-of-level
        // slowdown and the 0.99 loading scale.
        if (Time.timeScale < 1)
        {
            for (int i = 0; i < GameObjectsToHide.Length; i++)
            {
                GameObjectsToHide[i].SetActive(false);
               
            }
        }
        else
        {
            for (int i = 0; i < GameObjectsToHide.Length; i++)
            {
                GameObjectsToHide[i].SetActive(true);

            }
        }
        // Counts down the level's time only at full speed, so paused and slowed time is excluded.
        if (Time.timeScale == 1)
        {
            timeForLevel -= Time.deltaTime;
        }
        CheckLevelObjectiveCompleted();
        // Completion is checked first, so a frame that meets both conditions counts as a win.
        if (levels[currentLevel].objectiveCompleted && shouldCallCompleteOrFailed)
        {
            StartCoroutine(LevelComplete());
            StartCoroutine(SlowDownTime());
            shouldCallCompleteOrFailed = false;
        }
        if (shouldCallCompleteOrFailed)
        {
            if ((levels[currentLevel].levelTime > -100 && timeForLevel < 0) || levelFailed)
            {
                StartCoroutine(LevelFailed());
                StartCoroutine(SlowDownTime());
                shouldCallCompleteOrFailed = false;
            }
        }

        // During SlowDownTime the buttons stay visible at 0.75 and 0.5 and disappear at 0.25.
        GameplayButtons.SetActive((Time.timeScale >= 0.5f)? true : false);
        
        
	}
  
    /// <summary>
    /// ANDs the completed flags of all children; a level with no checkpoints leaves the flag true
    /// and completes on its first Update.
    /// </summary>
    void CheckLevelObjectiveCompleted()
    {
        bool checkForComplete = true;
        for (int i = 0; i < levels[currentLevel].checkPoints.transform.childCount; i++)
        {
            checkForComplete = checkForComplete && levels[currentLevel].checkPoints.transform.GetChild(i).GetComponent<Checkpoint>().checkPointCompleted;
        }
        if (checkForComplete)
            levels[currentLevel].objectiveCompleted = true;
    }

    IEnumerator showLevelObjective()
    {
        yield return new WaitForSeconds(1);
        // Home or Restart may already be loading a scene; freezing time now would stall that load.
        if (dialogs.loadingScreen.activeSelf)
            yield break;
        objectiveText.text = levels[currentLevel].ObjectiveText;
        dialogs.levelObjective.SetActive(true);
        // Freezes play while the dialog is shown; HideObjectiveDialog restores full speed.
        Time.timeScale  = .00001f;
    }
    public void HideObjectiveDialog()
    {
        dialogs.levelObjective.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// For a pause, the ad is shown directly with showAd(id); otherwise the other ad call is tried
    /// first, with showAd(id) as the fallback when it returns false. Either way the screen name is
    /// logged, such as "Level 2 Failed".
    /// </summary>
    IEnumerator showTheAds(int id, string functionName)
    {
        if (functionName == "Paused")
        {
            ConsoliPELDERIXUtills.showAd(id);
            
        }
        else
        {
            bool adShown = PELDERIXLoopmeAds.showLoopmeAd();
            if (!adShown)
                ConsoliPELDERIXUtills.showAd(id);
        }
        ConsoliPELDERIXUtills.logScreen("Level " + currentLevel +" " + functionName);

        yield return new WaitForSeconds(0.000000001f);

    }

    public void SirenPressed()
    {
        // Flips the button sprite between on and off; the next line mutes the siren audio whenever
        // the sprite is not SirenON.
        Siren.GetComponent<UnityEngine.UI.Image>().sprite = (Siren.GetComponent<UnityEngine.UI.Image>().sprite == SirenON) ? SirenOFF : SirenON;
        soundManager.SirenAudioSource.mute = (Siren.GetComponent<UnityEngine.UI.Image>().sprite == SirenON)? false:true;
    }
    public void PauseButtonPressed()
    {
        dialogs.PauseMenu.SetActive(true);
        GameplayButtons.SetActive(false);
        Time.timeScale = 0.00001f;
        StartCoroutine(showTheAds(3, "Paused"));
    }
    public void ResumeButtonPressed()
    {
        


        dialogs.PauseMenu.SetActive(false);
        GameplayButtons.SetActive(true);
        Time.timeScale = 1;
       
        
    }
    public void HomeClicked()
    {
        // Activation is held back so ActivateScene can choose when to switch; the loading screen
        // is shown first so the objective dialog skips freezing time.
        Time.timeScale = 1;
        dialogs.loadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(GameConstants.MainMenuScene);
        operation.allowSceneActivation = false;
        StartCoroutine(ActivateScene(operation));
    }
    public void RestartClicked()
    {
        Time.timeScale = 1;
        dialogs.loadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(GameConstants.GamePlayScene);
        operation.allowSceneActivation = false;
        StartCoroutine(ActivateScene(operation));
    }
    /// <summary>
    /// Lowers the scale by 0.25 each frame while it is above 0.26: 1 → 0.75 → 0.5 → 0.25, then
    /// stops.
    /// </summary>
    IEnumerator SlowDownTime()
    {
        while(Time.timeScale > .26f)
        {

            Time.timeScale -= .25f;
            yield return null;
        }
        
    }
    IEnumerator LevelComplete()
    {
       
        // This runs alongside SlowDownTime, so one scaled second here lasts about four real
        // seconds at the 0.25 scale.
        yield return new WaitForSeconds(1);
        // Unlocks the next level only when the one just finished is the highest unlocked and a
        // next level exists, so replaying earlier levels or the last one never adds more.
        if((currentLevel +1) == PlayerPrefs.GetInt(GameConstants.LevelsUnlocked, 1) && (currentLevel + 1) < levels.Length)
        {
            PlayerPrefs.SetInt(GameConstants.LevelsUnlocked, PlayerPrefs.GetInt(GameConstants.LevelsUnlocked, 1)+1);
        }


        StartCoroutine(showTheAds(3, "Completed"));
        soundManager.PlayMusic(3);
        Time.timeScale = 0.00001f;
        dialogs.levelComplete.SetActive(true);
        GameplayButtons.SetActive(false);
    }
    IEnumerator LevelFailed()
    {
        
        yield return new WaitForSeconds(1);
        soundManager.PlayMusic(2);
        Time.timeScale = 0.00001f;
        StartCoroutine(showTheAds(3, "Failed"));
        dialogs.levelFailed.SetActive(true);
        GameplayButtons.SetActive(false);
    }

    public void NextLevelClicked()
    {
        dialogs.loadingScreen.SetActive(true);
        // Selects the highest unlocked level index; after finishing index 2 with LevelsUnlocked at
        // 3, LevelComplete raised the count to 4, so index 3 loads.
        PlayerPrefs.SetInt(GameConstants.LevelSelected, PlayerPrefs.GetInt(GameConstants.LevelsUnlocked, 1)-1);
        AsyncOperation operation = SceneManager.LoadSceneAsync(GameConstants.GamePlayScene);
        operation.allowSceneActivation = false;
        StartCoroutine(ActivateScene(operation));
    }

    IEnumerator ActivateScene(AsyncOperation operation)
    {
        // Just under 1 so Update stops counting level time while loading; it also hides
        // GameObjectsToHide, as in a pause.
        Time.timeScale = .99f;
        // A load held back from activation stops its progress at 0.9, so this loop waits until the
        // scene is ready to switch.
        while (operation.progress < 0.9f)
        {
            yield return null;
        }
        
        yield return new WaitForSeconds(1);
        operation.allowSceneActivation = true;
    }
    public void RateUs()
    {
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }
}
