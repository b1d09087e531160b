/*
 * Tests the gameplay scene through the GameTest base, whose constructor wipes saved prefs and
 * captures console output before each fact. Most facts reach a level through Play, which drives
 * the host with typed clicks, keys and waits, and then check the singleton managers, which object
 * names are shown, and the printed lines. Stub devices print a line instead of playing, so sounds,
 * ads and animator triggers are asserted as text in Output.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using RuntimeGizmos;
using Xunit;

public class GameplayTests : GameTest
{
    [Fact]
    public void GameplayStartActivatesTheSavedLevel()
    {
        // Prefs are written before Host.Start so the menu reads them when it starts; level 1
        // stored as finished is what makes Mod2Level2 selectable.
        PlayerPrefs.SetString("Mod2Level1", "finished");
        PlayerPrefs.SetString("Mod2Level2", "unfinished");
        Host.Start();
        // This is Play without the final Start click, so the objective panel is still up for the
        // asserts below.
        Do("click Play", "click Mod2", "click Mod2Level2", "wait 6", "click Continue", "wait 1");
        Assert.True(Shown("Mod2Level2") && !Shown("Mod2Level1") && !Shown("Mod1"));
        // Five points under the level's second child, one of them inactive.
        Assert.Equal(5, gameManager.instance.scoresToWin);
        Assert.Equal(5, scoresManager.instance.scoresToWin);
        Assert.Equal("Mod2, level 2: push the crates onto all 5 points.", inGameUiManager.instance.objectiveText.text);
        Assert.False(inGameUiManager.instance.gameStarted);
        // gameStarted stays false until the objective panel's Start button is clicked, which also
        // hides that panel.
        Do("click Start");
        Assert.True(inGameUiManager.instance.gameStarted);
        Assert.False(Shown("Objective"));
    }

    [Fact]
    public void ReferencesSetOnModActivatorWin()
    {
        gameManager other = null;
        // The callback acts only in a scene with a modActivator, here the Gameplay scene loaded
        // below; in the menu scene it returns at once.
        Host.Start(() =>
        {
            if (!Find<modActivator>()) return;
            // Set in the Inspector to a manager whose own Awake has not run.
            other = new GameObject("Other", typeof(gameManager)).GetComponent<gameManager>();
            other.gameObject.SetActive(false);
            Find<modActivator>().gameManager = other;
        });
        Application.LoadLevel("Gameplay");
        // The level's count of 2 goes to the manager referenced in the Inspector and to
        // scoresManager, while the singleton gameManager keeps 0.
        Assert.Equal(2, other.scoresToWin);
        Assert.Equal(0, gameManager.instance.scoresToWin);
        Assert.Equal(2, scoresManager.instance.scoresToWin);
    }

    [Fact]
    public void PauseTogglesPanelAndTime()
    {
        Play(1, 1);
        Do("key P");
        Assert.True(Shown("Pause") && !Shown("Controls"));
        // Pausing sets timeScale to 0.001, not 0, and also asks for icon ads.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Contains("icon ads would be shown", Output);
        Do("key Escape");
        Assert.True(!Shown("Pause") && Shown("Controls"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EndPanelsShowTextsAndClips()
    {
        Play(1, 1);
        var ui = inGameUiManager.instance;
        // No text or clip is passed, so each panel shows its default text and plays its default
        // clip, and Controls is hidden once they are up.
        ui.showLosePanel(true);
        ui.showGameOverPanel(true);
        ui.showGameOverRewardedVideoPanel(true);
        ui.showWinPanel(true);
        Assert.True(Shown("Lose") && Shown("GameOver") && Shown("GameOverVideo") && Shown("Win") && !Shown("Controls"));
        Assert.Equal("The crates are stuck.", ui.loseText.text);
        Assert.Equal("Game over.", ui.gameoverText.text);
        Assert.Equal("Game over. Watch a video to go on?", ui.gameoverTextRewardVideo.text);
        Assert.Equal("Level complete!", ui.winText.text);
        Assert.Contains("Sound: lose", Output);
        Assert.Contains("Sound: gameover", Output);
        Assert.Contains("Sound: win", Output);
        // Passing a string replaces the lose panel's default text.
        ui.showLosePanel(true, "Out of moves.");
        Assert.Equal("Out of moves.", ui.loseText.text);
    }

    [Fact]
    public void WinOverloadsUseTheirParameters()
    {
        Play(1, 1);
        var ui = inGameUiManager.instance;
        // The second bool decides whether a clip plays: with false, neither the default win clip
        // nor the given fanfare is printed.
        ui.showWinPanel(true, false);
        ui.showWinPanel(true, false, new AudioClip { name = "fanfare" });
        Assert.DoesNotContain("Sound: win", Output);
        Assert.DoesNotContain("Sound: fanfare", Output);
        ui.showWinPanel(true, true, new AudioClip { name = "fanfare" });
        Assert.Contains("Sound: fanfare", Output);
        ui.showWinPanel(true, "All crates home.");
        Assert.Equal("All crates home.", ui.winText.text);
        // Even with a delay of 0 this overload works as a coroutine, so a wait must run it before
        // its text is set.
        ui.StartCoroutine(ui.showWinPanel(true, "Perfect!", 0));
        Do("wait 1");
        Assert.Equal("Perfect!", ui.winText.text);
    }

    [Fact]
    public void DelayedPanelsWaitUnscaledSecondsAndWinCancelsGameOver()
    {
        Play(1, 1);
        var ui = inGameUiManager.instance;
        // The pause leaves timeScale at 0.001, so the delayed panels can only appear in these
        // waits if they count unscaled time.
        Do("key P");
        ui.StartCoroutine(ui.showGameOverPanel(true, 1));
        ui.StartCoroutine(ui.showLosePanel(true, "Too slow.", 1));
        Do("wait 5");
        Assert.False(Shown("GameOver") || Shown("Lose"));
        // By the second wait the game-over panel shows and the lose coroutine has written its
        // text.
        Do("wait 6");
        Assert.True(Shown("GameOver"));
        Assert.Equal("Too slow.", ui.loseText.text);
        ui.showGameOverPanel(false);
        ui.StartCoroutine(ui.showGameOverPanel(true, 1));
        ui.StartCoroutine(ui.showGameOverPanel(true, "Time is up.", 1));
        // The win panel is shown before the delays end: win stays true, while the delayed text
        // overload still writes its game-over text.
        ui.showWinPanel(true);
        Do("wait 11");
        Assert.True(ui.win);
        Assert.Equal("Time is up.", ui.gameoverText.text);
    }

    [Fact]
    public void PanelButtonsRestartReturnAndAskForVideo()
    {
        Play(1, 1);
        var ui = inGameUiManager.instance;
        // Restart reloads the level, so a new inGameUiManager replaces the old one and the
        // timeScale of 0.001 left by the pause is back to 1.
        Do("key P", "click Restart");
        Assert.NotSame(ui, inGameUiManager.instance);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        inGameUiManager.instance.showGameOverRewardedVideoPanel(true);
        Do("click WatchVideo");
        Assert.Contains("Ads: rewarded video would be shown.", Output);
        // Main menu loads scene 0, where a mainUi exists again.
        Do("key P", "click MainMenu");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Find<mainUi>());
    }

    [Fact]
    public void SaveProgressFinishesTheLevelAndUnlocksTheNext()
    {
        Play(1, 1);
        // saveProgress marks Mod1Level1 finished and stores 1, the zero-based index of the next
        // level.
        modActivator.instance.saveProgress();
        Assert.Equal("finished", PlayerPrefs.GetString("Mod1Level1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Current Level"));
        Do("key P", "click MainMenu");
        Assert.True(Find<mainUi>().mods[0].levels[1].sceneButton.interactable);
        // The last level keeps its index.
        Do("click Play", "click Mod1", "click Mod1Level2", "wait 6", "click Continue", "wait 1");
        modActivator.instance.saveProgress();
        Assert.Equal("finished", PlayerPrefs.GetString("Mod1Level2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Current Level"));
    }

    [Fact]
    public void ObjectListAimsRemovesAndCentres()
    {
        Play(1, 1);
        var list = hierarchyComponent.instance;
        var crate = GameObject.Find("Crate");
        // The crate is moved first so the camera positions asserted below come from a known point.
        crate.transform.position = new Vector3(4, 2, 7);
        var barrel = new GameObject("Barrel", typeof(refContainer));
        list.addObject(crate);
        list.addObject(barrel);
        // Each addObject adds a button under buttonsParent, named and labelled after the object,
        // in the order the objects were added.
        var crateButton = list.objects[0].assignedButton;
        var barrelButton = list.objects[1].assignedButton;
        Assert.Same(list.buttonsParent, barrelButton.transform.parent);
        Assert.Equal("Barrel", barrelButton.name);
        Assert.Equal("Barrel", barrelButton.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // Clicking the barrel and then the crate leaves the crate selected: only its button turns
        // blue with white text, and the barrel's button goes back to white.
        EventSystem.Click(barrelButton.gameObject);
        EventSystem.Click(crateButton.gameObject);
        Assert.Same(crate.transform, TransformGizmo.instance.target);
        Assert.Equal(new Vector3(4, 5, -10), Camera.main.transform.position);
        Assert.Equal(Color.blue, crateButton.image.color);
        Assert.Equal(Color.white, crateButton.GetComponentInChildren<UnityEngine.UI.Text>().color);
        Assert.Equal(Color.white, barrelButton.image.color);
        list.removeObject(barrel);
        // removeObject destroys both the object and its button, and the selection stays on the
        // crate.
        Assert.False(barrel || barrelButton);
        Assert.Same(crate.transform, TransformGizmo.instance.target);
        // The centre is the listed crate's alone, with nothing of the origin or the removed barrel.
        Do("key I");
        Assert.Equal(new Vector3(4, 12, -3), Camera.main.transform.position);
        list.removeObject(crate);
        Assert.Null(TransformGizmo.instance.target);
        Do("key I");
        Assert.Equal(new Vector3(0, 10, -10), Camera.main.transform.position);
    }

    [Fact]
    public void DragFollowsPointerOnWholeUnits()
    {
        Play(1, 1);
        // The pointer moves from (490, 390) to (570, 430) while Crate is held, and on release the
        // crate stands on whole units at (4, 0, 4).
        Do("mouse 490 390", "press Crate", "mouse 570 430", "release");
        Assert.Equal(new Vector3(4, 0, 4), GameObject.Find("Crate").transform.position);
        Assert.Contains("Crate stands at (4, 0, 4)", Output);
    }

    [Fact]
    public void MessagePanelShowsTheMessage()
    {
        Play(1, 1);
        // Showing a message sets its text and fires the animator's init trigger, which the stub
        // Animator prints.
        messageHandler.instance.showMessagePanel("Crate placed.");
        Assert.Equal("Crate placed.", messageHandler.instance.messageText.text);
        Assert.Contains("Animator trigger: init", Output);
    }
}
