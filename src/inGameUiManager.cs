/*
 * Runs the in-level screens: pause, objective, win, lose and game over. Most show methods follow
 * one pattern: they play a clip through aSource, request an interstitial, set a state flag, fill a
 * text and toggle a panel. They also set cfPanel to the opposite state and toggle the custom icon
 * ads. The IEnumerator overloads must be started with StartCoroutine; they wait in real seconds,
 * so the delay still passes while pause has slowed time. Pausing scales time down, and Awake and
 * restartButton set it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class inGameUiManager : MonoBehaviour {

    public static inGameUiManager instance;
    public GameObject pausePanel;
    public GameObject gameOverPanel, losePanel, winPanel, objectivePanel;
    public GameObject gameOverPanelRewardedVideo;
    [Space(10)]
    public GameObject cfPanel;
    [Space(10)]
    public bool paused, gameOver, gameStarted, win;
    [Space(10)]
    public AudioClip winClip;
    public AudioClip loseClip, gameOverClip, objectiveClip;
    /// <summary>
    /// Awake reuses an existing AudioSource or adds one, so PlayOneShot has a source without any
    /// editor setup.
    /// </summary>
    public AudioSource aSource;
    [TextArea(5, 10)]
    public string objectiveDescription;
    public Text objectiveText;
    [TextArea(5, 10)]
    public string winMessage;
    public Text winText;
    [TextArea(5, 10)]
    public string loseMessage;
    public Text loseText;
    [TextArea(5, 10)]
    public string gameoverMessage;
    public Text gameoverText;
    [TextArea(5, 10)]
    public string gameoverMessageRewardVideo;
    public Text gameoverTextRewardVideo;
    /// <summary>
    /// When true, Start opens the objective panel and copies objectiveDescription into it.
    /// </summary>
    public bool useLegacyObjectivePanel;

    void Awake()
    {
        // Time.timeScale carries over between scene loads, so a scene reached from the pause state
        // would otherwise start at 0.001.
        Time.timeScale = 1;
        instance = this;
        // The ternary uses Unity's overloaded bool check on components.
        aSource = GetComponent<AudioSource>() ? GetComponent<AudioSource>() : gameObject.AddComponent<AudioSource>();
    }
    void Start()
    {
        if (useLegacyObjectivePanel)
        {
            showObjectivePanel(true);
            objectiveText.text = objectiveDescription;
        }
        // Custom icon ads start hidden and are shown again by each result or pause screen.
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	    // Toggles from the panel's own active state, not from the paused flag.
	    if(Input.GetKeyUp(KeyCode.Escape)||ControlFreak2.CF2Input.GetKeyUp(KeyCode.P))
        {
            showPausePanel(!pausePanel.activeSelf);
        }
	}

    public void showGameOverPanel(bool value)
    {
        // An interstitial is requested on every call, before the panel is filled.
        adsController.instance.showInterstitial();
        if(gameOverClip)
        aSource.PlayOneShot(gameOverClip);
        gameOver = value;
        gameoverText.text = gameoverMessage;
        gameOverPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Game over panel called.");
        if(customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// WaitForSecondsRealtime ignores timeScale, so a delay of 2 lasts two real seconds even at
    /// 0.001.
    /// </summary>
    public IEnumerator showGameOverPanel(bool value, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        // Only this overload checks win after waiting, so a win reached during the delay keeps its
        // screen and this one is skipped.
        if (!win)
        {
            adsController.instance.showInterstitial();
            if (gameOverClip)
                aSource.PlayOneShot(gameOverClip);
            gameOver = value;
            gameoverText.text = gameoverMessage;
            gameOverPanel.SetActive(value);
            cfPanel.SetActive(!value);
            print("Game over panel called.");
            if (customAds.instance)
            {
                customAds.instance.showCustomIconAds(value);
            }
        }
    }
    /// <summary>
    /// Same as above, but with a caller-supplied message and no win check.
    /// </summary>
    public IEnumerator showGameOverPanel(bool value,string message, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        adsController.instance.showInterstitial();
        if (gameOverClip)
            aSource.PlayOneShot(gameOverClip);
        gameOver = value;
        gameoverText.text = message;
        gameOverPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Game over panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// Uses its own panel and text, but sets the same gameOver flag.
    /// </summary>
    public void showGameOverRewardedVideoPanel(bool value)
    {
        adsController.instance.showInterstitial();
        if (gameOverClip)
            aSource.PlayOneShot(gameOverClip);
        gameOver = value;
        gameoverTextRewardVideo.text = gameoverMessageRewardVideo;
        gameOverPanelRewardedVideo.SetActive(value);
        cfPanel.SetActive(!value);
        print("Game over rewarded video panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// Setting gameOver here means the flag alone cannot tell a loss from a game over.
    /// </summary>
    public void showLosePanel(bool value)
    {
        if(loseClip)
        aSource.PlayOneShot(loseClip);

        adsController.instance.showInterstitial();
        gameOver = value;
        loseText.text = loseMessage;
        losePanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Lose panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// playAudio set to false suppresses the lose clip but changes nothing else.
    /// </summary>
    public void showLosePanel(bool value, bool playAudio)
    {
        if (loseClip && playAudio)
            aSource.PlayOneShot(loseClip);

        adsController.instance.showInterstitial();
        gameOver = value;
        loseText.text = loseMessage;
        losePanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Lose panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// A null clip or a false playAudio skips the sound.
    /// </summary>
    public void showLosePanel(bool value, bool playAudio, AudioClip clip)
    {
        if (clip && playAudio)
            aSource.PlayOneShot(clip);
        adsController.instance.showInterstitial();
        gameOver = value;
        loseText.text = loseMessage;
        losePanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Lose panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// message replaces loseMessage for this call only.
    /// </summary>
    public void showLosePanel(bool value, string message)
    {
        if (loseClip)
            aSource.PlayOneShot(loseClip);
        
        adsController.instance.showInterstitial();
        gameOver = value;
        loseText.text = message;
        losePanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Lose panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// Waits in real seconds before the same steps as the message overload.
    /// </summary>
    public IEnumerator showLosePanel(bool value,string message , float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (loseClip)
            aSource.PlayOneShot(loseClip);

        adsController.instance.showInterstitial();
        gameOver = value;
        loseText.text = message;
        losePanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Lose panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// Sets win, not gameOver, which the delayed game-over overload reads.
    /// </summary>
    public void showWinPanel(bool value)
    {
        adsController.instance.showInterstitial();
        if (winClip)
            aSource.PlayOneShot(winClip);
        win = value;
        winText.text = winMessage;
        winPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Win panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// playAudio set to false suppresses the win clip only.
    /// </summary>
    public void showWinPanel(bool value,bool playAudio)
    {
        adsController.instance.showInterstitial();
        if (winClip && playAudio)
            aSource.PlayOneShot(winClip);
        win = value;
        winText.text = winMessage;
        winPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Win panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// The caller supplies the clip, and a null clip plays nothing.
    /// </summary>
    public void showWinPanel(bool value, bool playAudio, AudioClip clip)
    {
        adsController.instance.showInterstitial();
        if (clip && playAudio)
            aSource.PlayOneShot(clip);
        
        win = value;
        winText.text = winMessage;
        winPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Win panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// message replaces winMessage for this call.
    /// </summary>
    public void showWinPanel(bool value, string message)
    {
        adsController.instance.showInterstitial();
        if (winClip)
            aSource.PlayOneShot(winClip);
        
            win = value;
        winText.text = message;
        winPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Win panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }
    /// <summary>
    /// Coroutine form of the message overload, delayed in real seconds.
    /// </summary>
    public IEnumerator showWinPanel(bool value,string message , float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        adsController.instance.showInterstitial();
        if (winClip)
            aSource.PlayOneShot(winClip);
        win = value;
        winText.text = message;
        winPanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Win panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }

    public void showPausePanel(bool value)
    {
        pausePanel.SetActive(value);
        paused = value;
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
        // At 0.001, one real second advances scaled time by one millisecond.
        if (value)
            Time.timeScale = 0.001f;
        else
            Time.timeScale = 1;
        cfPanel.SetActive(!value);
        print("Pause panel called.");
    }

    public void showObjectivePanel(bool value)
    {
        if(objectiveClip)
        aSource.PlayOneShot(objectiveClip);
        // Showing the objective clears gameStarted, and hiding it sets it.
        gameStarted = !value;
        objectivePanel.SetActive(value);
        cfPanel.SetActive(!value);
        print("Objective panel called.");
        if (customAds.instance)
        {
            customAds.instance.showCustomIconAds(value);
        }
    }

    public void restartButton()
    {
        // Time scale is reset first, so a restart from the pause panel does not load nearly
        // frozen.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void mainmenuButton()
    {
        // Leaves timeScale as it is.
        Application.LoadLevel("mainmenu");
    }
    public void watchVideoButton()
    {
        print("Watch video is requested.");
        print("Rewarded Video Called.");
        // Only requests the video; nothing here grants a reward.
        adsController.instance.showRewardedVideo();
    }
}
