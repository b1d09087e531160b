using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// This script control the behaviour of the mainui of the game.
/// </summary>
public class mainUi : MonoBehaviour
{
    public GameObject mainPanel;
    public GameObject levelSelectionPanel, modSelection;
    public GameObject exitPanel;
    public GameObject helpPanel;
    [Space(10)]
    [Header("Loading Area:")]
    public type loadingType;
    public GameObject loadingPanel;
    public Text progressText;
    public Image loadingBar;
    public Button loadingButton;
    public bool isLoading;
    public bool loadCompleted;
    public float delay;
    public AsyncOperation async;
    [Space(10)]
    public string rateUsLinkAndroid = "market://details?id=YOUR_ID";
    public string rateUsLinkIOS;
    [Space(10)]
    public string moreGamesLinkAndroid;
    public string moreGamesLinkIOS;
    [Space(10)]
    public string email;
    public string packageName;
    public string currentLevelString = "Current Level";
    [Space(10)]
    public List<scenes> totalScenes;
    [Space(10)]
    public List<mod> mods;
    int currentModIndex;
    public bool removePrefs;
    // Use this for initialization
    void Awake()
    {
        // Returning from a paused game can leave timeScale at 0.001, so it is reset here.
        Time.timeScale = 1;
        if(removePrefs)
        {
            // removePrefs wipes all saved progress before the keys are regenerated, so every level
            // starts over as unfinished.
            PlayerPrefs.DeleteAll();
        }
        //check whether sceneName string for progress recording exist or not. If not then set the string to "unfinished" always.  
        for (int i = 0; i < totalScenes.Count; i++)
        {
            // Each progress key holds either "unfinished" or "finished". A missing key is created
            // as unfinished, and its locked flag stays as set in the Inspector.
            if (!PlayerPrefs.HasKey(totalScenes[i].playerprefsString))
            {
                PlayerPrefs.SetString(totalScenes[i].playerprefsString, "unfinished");
                PlayerPrefs.Save();
                print("String for: " + totalScenes[i].playerprefsString + " has been generated.");
            }
            else
            if (PlayerPrefs.GetString(totalScenes[i].playerprefsString) == "finished")
                totalScenes[i].locked = false;
            else
                totalScenes[i].locked = true;
        }
        // The mod index is reset to 0 on every menu load. setMod then overwrites it when a mod is
        // picked.
        PlayerPrefs.SetInt("mod",0);
        for (int i = 0; i < mods.Count; i++)
        {
            
            for(int j=0;j<mods[i].levels.Count;j++)
            {
                if(!PlayerPrefs.HasKey(mods[i].levels[j].playerprefsString))
                {
                    PlayerPrefs.SetString(mods[i].levels[j].playerprefsString, "unfinished");
                    PlayerPrefs.Save();
                    // The first level of each mod always stays playable. New keys for later levels
                    // lock them and disable their buttons.
                    if(j>0)
                    {
                        mods[i].levels[j].locked = true;
                        mods[i].levels[j].sceneButton.interactable = false;
                    }
                    print("String for: " + mods[i].levels[j].playerprefsString + " has been generated.");
                }
                else if (PlayerPrefs.GetString(mods[i].levels[j].playerprefsString) == "finished")
                {
                    mods[i].levels[j].locked = false;
                    // A finished level unlocks the next one in list order, so the list order
                    // defines the unlock chain. The last level has no next level to unlock.
                    if(j+1<mods[i].levels.Count)
                    {
                        mods[i].levels[j + 1].locked = false;
                        mods[i].levels[j + 1].sceneButton.interactable = true;
                    }
                }
                // An unfinished later level stays locked on every load unless the level before it is finished.
                else if (j > 0 && PlayerPrefs.GetString(mods[i].levels[j - 1].playerprefsString) != "finished")
                {
                    mods[i].levels[j].locked = true;
                    mods[i].levels[j].sceneButton.interactable = false;
                }
            }
        }
    }
    private void Start()
    {
        //check for playerprefs strings to determinte which level is locked and which is not.
        for (int i = 0; i < totalScenes.Count; i++)
        {
            // A finished scene enables the next scene's button. A key that exists but is
            // unfinished leaves the button as set in the Inspector.
            if (PlayerPrefs.GetString(totalScenes[i].playerprefsString) == "finished" && i + 1 < totalScenes.Count)
            {
                print("Index: " + i + " unlocked.");
                totalScenes[i + 1].sceneButton.interactable = true;
            }
        }
        // Any failure in the banner call is swallowed, so the menu still starts.
        try
        {
            if (adsController.instance)
            {
                adsController.instance.showHideBanner(true);
            }
        }
        catch
        {

        }
    }
    // Update is called once per frame
    void Update()
    {
        handleLoading();
        //check for keypress of "Back" key on Android.
        if (ControlFreak2.CF2Input.GetKeyUp(KeyCode.Escape))
            showExitPanel();
    }
    //show or hide level selection panel.
    public void showLevelSelection()
    {
        adsController.instance.showInterstitial();
        levelSelectionPanel.SetActive(!levelSelectionPanel.activeSelf);
    }
    //hsow or hide mainmenu panel.
    public void showMainMenu()
    {
        mainPanel.SetActive(!mainPanel.activeSelf);
    }
    //show or hide the exit panel.
    public void showExitPanel()
    {
        adsController.instance.showInterstitial();
        exitPanel.SetActive(!exitPanel.activeSelf);
    }
    //show or hide sub level selection panel.
    public void showModSelection()
    {
        adsController.instance.showInterstitial();
        modSelection.SetActive(!modSelection.activeSelf);
    }
    //show or hide the help panel.
    public void showHelpPanel()
    {
        helpPanel.SetActive(!helpPanel.activeSelf);
    }
    public void showSubLevelSelection(int index)
    {
        adsController.instance.showInterstitial();
        mods[index].levelPanel.SetActive(true);
    }
    //generally used to quit the game.
    public void quit()
    {
        Application.Quit();
    }
    public void showHideCustomIconAds(bool val)
    {
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(val);
        }
    }
    public void showHideCustomInterstitialAds(bool val)
    {
        if (customAds.instance)
        {
            customAds.instance.showCustomInterstitials(val);
        }
    }

    //here the loading related functionality is handled. it looks messed up but works great! :)
    void handleLoading()
    {
        if (isLoading && !loadCompleted)
        {
            // While scene activation is held back, async.progress stops at 0.9, and adding 0.1
            // makes that a full bar. Example: progress 0.45 gives a bar scale of 0.55 and shows
            // "55%".
            loadingBar.rectTransform.localScale = new Vector3(async.progress + 0.1f, loadingBar.rectTransform.localScale.y, loadingBar.rectTransform.localScale.z);
            progressText.text = ((async.progress + 0.1f) * 100).ToString("##")+"%";
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = false;
                // loadCompleted makes this block run only once per load, so the Invoke or the
                // button listener is set up only once.
                loadCompleted = true;
                switch (loadingType)
                {
                    case type.autoDelayed:
                        // Invoke finds the method by its name string, so renaming activateScene
                        // breaks this. The delay runs on scaled time.
                        Invoke("activateScene", delay);
                        break;
                    case type.onButton:
                        loadingButton.gameObject.SetActive(true);
                        loadingButton.onClick.AddListener(delegate
                        {
                            activateScene();
                        }
                        );
                        print("Loading is finished and continue button is enabled.");
                        break;
                }
            }
        }
    }

    public void loadLevel(string sceneName)
    {
        // The banner is hidden for every scene except "Gameplay".
        if(sceneName!="Gameplay")
        {
            adsController.instance.showHideBanner(false);
        }
        // isLoading makes Update drive the bar from async on the following frames.
        isLoading = true;
        loadingPanel.SetActive(isLoading);

        async = Application.LoadLevelAsync(sceneName);
        // Held back from the start, so the scene waits for the delay or the continue button.
        async.allowSceneActivation = false;
        print("Loading " + sceneName + "Level...");
    }
    public void activateScene()
    {
        async.allowSceneActivation = true;
    }
    //rate this game.
    public void rateGame()
    {
        Application.OpenURL(rateUsLinkAndroid);
    }
    //more games.
    public void moreGames()
    {
        Application.OpenURL(moreGamesLinkAndroid);
    }
    //send feedback email.
    public void sendFeedback()
    {
        // The subject is packageName. %0D%0A is a URL-encoded line break in the body.
        Application.OpenURL("mailto:" + email + "?subject=" + packageName + "&body=Email%0D%0ABody");
    }

    public void setMod(int modIndex)
    {
        // Stored under "mod", which modActivator reads by default in the gameplay scene.
        PlayerPrefs.SetInt("mod", modIndex);
        currentModIndex = modIndex;
        print("Mod Set to: " + mods[modIndex].modName);
    }
    public void setLevel(int levelIndex)
    {
        // The index is recorded only after loadLevel has set isLoading, so a button has to call
        // loadLevel before setLevel.
        if (!isLoading)
            return;

        PlayerPrefs.SetInt(currentLevelString, levelIndex);
        print("Current Level Set To: " + mods[currentModIndex].levels[levelIndex].playerprefsString);
    }
    /// <summary>
    /// autoDelayed activates the loaded scene after delay seconds. onButton waits for the continue
    /// button.
    /// </summary>
    public enum type
    {
        autoDelayed,
        onButton
    }
    /// <summary>
    /// This is the helper class which is used to define the scene/level related information.
    /// </summary>
    [System.Serializable]
    public class scenes
    {
        public string playerprefsString;
        public Button sceneButton;
        public bool locked;
    }
    [System.Serializable]
    public class mod
    {
        public string modName;
        public List<level> levels;
        [Space(10)]
        public GameObject levelPanel;
        [System.Serializable]
        public class level
        {
            public string playerprefsString;
            public Button sceneButton;
            public bool locked;
        }
    }
}
