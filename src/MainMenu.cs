/*
 * Drives the main menu. Start counts visits toward a rate-us prompt, then applies saved unlocks
 * from PlayerPrefs to the level buttons, the remove-ads button and the vehicle lock panels. The
 * player picks a level, which is stored under LevelSelected, then browses vehicles by moving
 * vehicleVisible through the Vehicles children. VehicleSelected then stores the vehicle and shows
 * the loading screen. Update sees the active loading screen while shouldLoadScene is set and
 * starts one background load of the gameplay scene. Purchase callbacks from the IGSSInAppPurchases
 * interface write unlocks to PlayerPrefs, where both Start and the gameplay scene read them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Inspector groups of menu objects, nested by screen.
/// </summary>
[System.Serializable]
public class Screens
{
    public GameObject MainCanvas;
    [System.Serializable]
    public class Main
    {
        public GameObject rateUsDialogObj;
        public GameObject aboutUsDialogObj;
        [System.Serializable]
        public class SettingsClass
        {
            public Slider musicSlider;
            public Slider soundSlider;
            public GameObject RemoveAds;
            public GameObject RateUsDialog;
            public GameObject Settings;
        }
        [SerializeField]
        public SettingsClass settings;
    }
    [System.Serializable]
    public class Level
    {
        public GameObject levelSelectionObj;
        public GameObject levels;
        public GameObject UnlockAllLevels;
    }
    [System.Serializable]
    public class Vehicle
    {
        public GameObject vehicleSelectionObj;
        public GameObject Vehicles;
        [System.Serializable]
        public class VehicleManager
        {
            /// <summary>
            /// Starting lock state from the Inspector. Nothing here saves it per vehicle; the
            /// stored all-vehicles count brings unlocks back through UnlockAllVehicles.
            /// </summary>
            public bool isUnlocked;
            public int cost;
        }
        [SerializeField]
        public VehicleManager[] vehicleManager;
        public GameObject unlockVehicle;
        public GameObject unlockAllVehicle;
        public GameObject PreviousVehicleButton;
        public GameObject NextVehicleButton;
        public Text vehicleCostText;
    }
    [SerializeField]
    public Main MAINMENU;
    [SerializeField]
    public Level LEVELSELECTION;
    [SerializeField]
    public Vehicle VEHICLESELECTION;
    public GameObject loadingScreenObj;


}

public class MainMenu : MonoBehaviour, IGSSInAppPurchases
{
    public Screens allScreens;
    public GameObject InAppSheet;
    public MainMenuSoundManager soundManager;
    public PELDERIXInAppPurchases pelderixInApp;
    public int levelVisible;
    /// <summary>
    /// Index shared by the Vehicles children and vehicleManager; NextVehicle and PreviousVehicle
    /// keep it between 0 and 3.
    /// </summary>
    public int vehicleVisible;
    [System.Serializable]
    public class PrivacyPolicies
    {
        public string PELDERIX = "http://studio-a.example/privacy/";
        public string ELRITRO = "http://studio-b.example/privacy/";
        public string VG = "http://studio-c.example/privacy/";
        public string IXVORIO = "http://studio-d.example/privacy/";
        public string MELROVIK = "http://studio-e.example/privacy/";
        public string SELVATIX = "http://studio-f.example/privacy/";

    }
    [SerializeField]
    public PrivacyPolicies policies;
    IEnumerator ShowRateUsDialog()
    {
        yield return new WaitForSeconds(1);
        RateUsDialog();
    }
    void Start()
    {
        Time.timeScale = 1;
        // The counter rises on every visit, and the prompt appears on visits 3, 6, 9 and so on
        // until RateUs stores 1.
        PlayerPrefs.SetInt(GameConstants.RateUsCounter, PlayerPrefs.GetInt(GameConstants.RateUsCounter) + 1);
        if (((PlayerPrefs.GetInt(GameConstants.RateUsCounter) %3) == 0) && PlayerPrefs.GetInt(GameConstants.RateUs) == 0)
            StartCoroutine(ShowRateUsDialog());

        StartCoroutine(ShowBannerAd());

        if (PlayerPrefs.GetInt(GameConstants.RemoveAds, 0) == 1)
        {

            allScreens.MAINMENU.settings.RemoveAds.SetActive(false);
        }
        // Hides the unlock-all-levels offer once the stored count equals 10.
        if(PlayerPrefs.GetInt(GameConstants.LevelsUnlocked,1) == 10)
        {
            allScreens.LEVELSELECTION.UnlockAllLevels.SetActive(false);
        }
        int levelsUnlocked = PlayerPrefs.GetInt(GameConstants.LevelsUnlocked, 1);
        // With LevelsUnlocked at 3, buttons 0–2 hide their first child and buttons 3 and up are
        // made non-interactable.
        for (int i = 0; i < allScreens.LEVELSELECTION.levels.transform.childCount; i++)
        {
            if (i < levelsUnlocked)
            {
                allScreens.LEVELSELECTION.levels.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
                
            }
            else
            {
                allScreens.LEVELSELECTION.levels.transform.GetChild(i).GetComponent<Button>().interactable = false;
            }
        }

        // Reapplies a previous all-vehicles purchase, whose stored count equals the vehicle list
        // length.
        if (PlayerPrefs.GetInt(GameConstants.VehiclesUnlocked) == allScreens.VEHICLESELECTION.vehicleManager.Length)
        {
            UnlockAllVehicles();
        }
        // Sets the lock panel for the vehicle shown at start, before any browsing.
        if(allScreens.VEHICLESELECTION.vehicleManager[vehicleVisible].isUnlocked){
            
            allScreens.VEHICLESELECTION.unlockVehicle.SetActive(false);
        }else{
            allScreens.VEHICLESELECTION.unlockVehicle.SetActive(true);
        }

    }
    IEnumerator ShowBannerAd()
    {
        yield return new WaitForSeconds(2);
        ConsoliPELDERIXUtills.showBanner();
        ConsoliPELDERIXUtills.logScreen("Main Menu");
    }

    // Game Scene Buttons Codes

    public void PlayGame()
    {
        allScreens.LEVELSELECTION.levelSelectionObj.SetActive(true);
    }
    public void RateUs()
    {
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        PlayerPrefs.SetInt(GameConstants.RateUs, 1);
    }
    public void MoreApps()
    {
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    public void RateUsDialog()
    {
        // Toggles based on activeInHierarchy, so the same call opens and closes the dialog.
        allScreens.MAINMENU.rateUsDialogObj.SetActive(!allScreens.MAINMENU.rateUsDialogObj.activeInHierarchy);
    }

    public void AboutUsDialog()
    {
        allScreens.MAINMENU.aboutUsDialogObj.SetActive(!allScreens.MAINMENU.aboutUsDialogObj.activeInHierarchy);
    }

    public void PrivacyPolicy()
    {
        // Prefixes are checked in a fixed order and the first one contained in the bundle wins; a
        // bundle matching none opens nothing.
        string bundle = ConsoliAds.Instance.bundleIdentifier;

        if (bundle.Contains("com.pelderix"))
        {
            Application.OpenURL(policies.PELDERIX);
        }
        else if (bundle.Contains("com.ixvorio"))
        {
            Application.OpenURL(policies.IXVORIO);
        }
        else if (bundle.Contains("com.vg"))
        {
            Application.OpenURL(policies.VG);
        }
        else if (bundle.Contains("com.elritro"))
        {
            Application.OpenURL(policies.ELRITRO);
        }
        else if (bundle.Contains("com.melrovik"))
        {
            Application.OpenURL(policies.MELROVIK);
        }
        else if (bundle.Contains("com.ids"))
        {
            Application.OpenURL(policies.SELVATIX);
        }
    }

    public void LevelSelected(int val)
    {
        // Stored as a zero-based index that Gameplay uses to pick from its levels array.
        PlayerPrefs.SetInt(GameConstants.LevelSelected, val);
        // Browses back to the first vehicle, so the shown model, lock panel and index agree.
        while (vehicleVisible > 0)
            PreviousVehicle();
        allScreens.MainCanvas.SetActive(false);
        allScreens.VEHICLESELECTION.vehicleSelectionObj.SetActive(true);
    }

    public void Back()
    {
       // An ad is requested on every Back press before the level selection is closed.
       ConsoliPELDERIXUtills.showAd(1);
        if (allScreens.LEVELSELECTION.levelSelectionObj.activeInHierarchy)
        {
            allScreens.LEVELSELECTION.levelSelectionObj.SetActive(false);
        }
    }
    public void NextVehicle()
    {
       
        // Browsing caps at index 3, matching the check in Update that hides the Next button there.
        if (vehicleVisible < 3)
        {
            allScreens.VEHICLESELECTION.Vehicles.transform.GetChild(vehicleVisible).gameObject.SetActive(false);
            vehicleVisible++;
            allScreens.VEHICLESELECTION.Vehicles.transform.GetChild(vehicleVisible).gameObject.SetActive(true);
            if (allScreens.VEHICLESELECTION.vehicleManager[vehicleVisible].isUnlocked)
            {

                allScreens.VEHICLESELECTION.unlockVehicle.SetActive(false);
            }
            else
            {
                allScreens.VEHICLESELECTION.unlockVehicle.SetActive(true);
            }
            // "n0" adds the current culture's group separators: 15000 gives "15,000 Coins" under
            // an English culture.
            allScreens.VEHICLESELECTION.vehicleCostText.text = allScreens.VEHICLESELECTION.vehicleManager[vehicleVisible].cost.ToString("n0") + " Coins";
        }
     }
    public void PreviousVehicle()
    {
        
        if (vehicleVisible > 0)
        {
            allScreens.VEHICLESELECTION.Vehicles.transform.GetChild(vehicleVisible).gameObject.SetActive(false);
            vehicleVisible--;
            allScreens.VEHICLESELECTION.Vehicles.transform.GetChild(vehicleVisible).gameObject.SetActive(true);
            if (allScreens.VEHICLESELECTION.vehicleManager[vehicleVisible].isUnlocked)
            {

                allScreens.VEHICLESELECTION.unlockVehicle.SetActive(false);
            }
            else
            {
                allScreens.VEHICLESELECTION.unlockVehicle.SetActive(true);
            }
            allScreens.VEHICLESELECTION.vehicleCostText.text = allScreens.VEHICLESELECTION.vehicleManager[vehicleVisible].cost.ToString("n0") + " Coins";
        }
    }

    public void RestorePurchases()
    {
        InAppSheet.SetActive(true);
        // The sheet stays up until a purchase callback hides it.
        PELDERIXInAppPurchases.restorePurchases(this);
    }
    public void InAppButtonClicked(int no)
    {
        InAppSheet.SetActive(true);
        // SKU indexes follow PurchaseSuccessful: 0 removes ads, 1 unlocks all levels and 2 unlocks
        // all vehicles.
        PELDERIXInAppPurchases.PurchaseItem(pelderixInApp.SKUS[no].ID, this);
    }

    /// <summary>
    /// Logs which product was canceled and hides the sheet; an unknown ID only hides the sheet.
    /// </summary>
    public void PurchaseCanceled(string Id)
    {
        if (pelderixInApp.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");
            
        }
        if (pelderixInApp.SKUS[1].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[2].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Vehicles) InApp Canceled ###########################");
        }
        InAppSheet.SetActive(false);
    }
    public void PurchaseSuccessful(string Id)
    {
        if (Id.Equals(pelderixInApp.SKUS[0].ID))
        {
            ConsoliPELDERIXUtills.logScreen("Remove Ads In Apps Purchased Successfully");
            ConsoliPELDERIXUtills.removeAds();
            PlayerPrefs.SetInt(GameConstants.RemoveAds, 1);
            allScreens.MAINMENU.settings.RemoveAds.SetActive(false);
        }
        else if (Id.Equals(pelderixInApp.SKUS[1].ID))
        {
            ConsoliPELDERIXUtills.logScreen("Unlock All(Levels) In Apps Purchased Successfully");
            // Stores the number of level buttons, so on the next Start every button counts as
            // unlocked.
            PlayerPrefs.SetInt(GameConstants.LevelsUnlocked, allScreens.LEVELSELECTION.levels.transform.childCount);
            PlayerPrefs.Save();
            allScreens.LEVELSELECTION.UnlockAllLevels.SetActive(false);
        }
        else if(Id.Equals(pelderixInApp.SKUS[2].ID))
        {
            ConsoliPELDERIXUtills.logScreen("Unlock All(Vehicles) In Apps Purchased Successfully");
            // Stores the vehicle count under VehiclesUnlocked, which Start reads on later visits.
            PlayerPrefs.SetInt(GameConstants.VehiclesUnlocked, allScreens.VEHICLESELECTION.vehicleManager.Length);
            PlayerPrefs.Save();
            UnlockAllVehicles();
        }
        InAppSheet.SetActive(false);
    }

    /// <summary>
    /// Marks every entry unlocked in memory and hides both the single and all-vehicles unlock
    /// panels.
    /// </summary>
    void UnlockAllVehicles()
    {
        foreach (Screens.Vehicle.VehicleManager vehicle in allScreens.VEHICLESELECTION.vehicleManager)
            vehicle.isUnlocked = true;
        allScreens.VEHICLESELECTION.unlockVehicle.SetActive(false);
        allScreens.VEHICLESELECTION.unlockAllVehicle.SetActive(false);
    }

    public void VehicleSelected()
    {
        PlayerPrefs.SetInt(GameConstants.VehicleSelected, vehicleVisible);
        allScreens.MainCanvas.SetActive(true);
        allScreens.loadingScreenObj.SetActive(true);
        // Update starts the load on its next frame, now that the loading screen is active.
        shouldLoadScene = true;
      }
    public void BackToLevelSelection()
    {
        
        allScreens.VEHICLESELECTION.vehicleSelectionObj.SetActive(false);
        allScreens.MainCanvas.SetActive(true);
    }

    public void SettingsClicked()
    {
        allScreens.MAINMENU.settings.Settings.SetActive(true);
        // Unset values default to 1, full volume.
        allScreens.MAINMENU.settings.musicSlider.value = PlayerPrefs.GetFloat(GameConstants.Music,1);
        allScreens.MAINMENU.settings.soundSlider.value = PlayerPrefs.GetFloat(GameConstants.Sound,1);

    }

    public void HideSettings()
    {
        allScreens.MAINMENU.settings.Settings.SetActive(false);
    }
    public void toggleMusic()
    {
        // Saves the slider's value, then writes the stored value back to the slider before the
        // sound manager reapplies volumes.
        PlayerPrefs.SetFloat(GameConstants.Music, allScreens.MAINMENU.settings.musicSlider.value);
        allScreens.MAINMENU.settings.musicSlider.value = PlayerPrefs.GetFloat(GameConstants.Music, 1);
        soundManager.VolumeChanger();

    }
    public void toggleSound()
    {
        // Flips the stored level between 0 and 1 without reading the slider: 0 becomes 1, and any
        // other value, such as 0.4, becomes 0.
        PlayerPrefs.SetFloat(GameConstants.Sound, (PlayerPrefs.GetFloat(GameConstants.Sound, 1) == 0) ? 1 : 0);
        allScreens.MAINMENU.settings.soundSlider.value = PlayerPrefs.GetFloat(GameConstants.Sound, 1);
        soundManager.VolumeChanger();

    }

    

    void Update()
    {
     // Escape only requests an ad; it does not close any screen.
     if (Input.GetKeyDown(KeyCode.Escape))
        {
            ConsoliPELDERIXUtills.showAd(1);
        }
        // Hides Previous on the first vehicle and Next on index 3, the browsing limits.
        allScreens.VEHICLESELECTION.PreviousVehicleButton.SetActive((vehicleVisible == 0) ? false : true);
        allScreens.VEHICLESELECTION.NextVehicleButton.SetActive((vehicleVisible == 3) ? false : true);
        // Clearing the flag means only one load starts, even though the loading screen stays
        // active.
        if (allScreens.loadingScreenObj.activeInHierarchy && shouldLoadScene)
        {
            StartCoroutine(LoadTheScene());
            shouldLoadScene = false;
        }

    }

    IEnumerator LoadTheScene()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(GameConstants.GamePlayScene);
        operation.allowSceneActivation = false;
        while (operation.progress < 0.9f)
        {
            yield return null;
        }
        // Switches as soon as loading reaches 0.9, with no added delay.
        operation.allowSceneActivation = true;
    }
    /// <summary>
    /// Starts true, but Update also needs the active loading screen, so nothing loads until
    /// VehicleSelected shows it.
    /// </summary>
    public bool shouldLoadScene = true;
}
