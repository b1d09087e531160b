/*
 * Builds the objects of each scene in code, with the values their scene files hold. MainMenu makes
 * the menu controller and a canvas of panels and buttons. Gameplay makes the camera, the managers,
 * the in-game UI, the object list and the levels of the two mods. Both builders run inside
 * Engine.Load, where no Awake runs until the whole scene exists, so every field set below is in
 * place when the scripts wake. The helpers at the end make RectTransform objects under a given
 * parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RuntimeGizmos;

/// <summary>
/// The game's two scenes as their scene files hold them: the objects, the fields that the Inspector
/// sets, and each button's onClick wired to the script method that the scene wires.
/// </summary>
public static class Scenes
{
    public static void MainMenu()
    {
        new GameObject("Main Camera", typeof(Camera));
        new GameObject("Ads", typeof(adsController));
        new GameObject("CustomAds", typeof(customAds));
        var ui = new GameObject("mainUi").AddComponent<mainUi>();
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        ui.loadingType = mainUi.type.onButton;
        ui.delay = 1;
        ui.rateUsLinkAndroid = "market://details?id=com.example.crates";
        ui.moreGamesLinkAndroid = "market://search?q=pub:Example";
        ui.email = "support@example.com";
        ui.packageName = "com.example.crates";

        // Only MainPanel starts active; every other panel is made inactive and is opened by
        // mainUi's methods.
        ui.mainPanel = Panel(canvas, "MainPanel", true);
        Label(ui.mainPanel, "Crates");
        // A click on Play calls both showMainMenu and showModSelection.
        AddButton(ui.mainPanel, "Play", ui.showMainMenu, ui.showModSelection);
        AddButton(ui.mainPanel, "Levels", ui.showMainMenu, ui.showLevelSelection);
        AddButton(ui.mainPanel, "Help", ui.showHelpPanel);
        AddButton(ui.mainPanel, "Exit", ui.showExitPanel);
        AddButton(ui.mainPanel, "Rate", ui.rateGame);
        AddButton(ui.mainPanel, "MoreGames", ui.moreGames);
        AddButton(ui.mainPanel, "Feedback", ui.sendFeedback);
        // The listeners take no arguments, so these lambdas supply the bool that the method needs.
        AddButton(ui.mainPanel, "IconAds", () => ui.showHideCustomIconAds(true));
        AddButton(ui.mainPanel, "InterstitialAds", () => ui.showHideCustomInterstitialAds(true));

        ui.levelSelectionPanel = Panel(canvas, "LevelSelection");
        ui.totalScenes = new List<mainUi.scenes>();
        // This makes two scene entries. Scene1 is interactable and unlocked; Scene2 starts locked
        // and not interactable. Their strings are "scene1" and "scene2".
        for (int i = 0; i < 2; i++)
        {
            // Both scene buttons load the same Gameplay scene.
            var sceneButton = AddButton(ui.levelSelectionPanel, "Scene" + (i + 1), () => ui.loadLevel("Gameplay"));
            sceneButton.interactable = i == 0;
            ui.totalScenes.Add(new mainUi.scenes { playerprefsString = "scene" + (i + 1), sceneButton = sceneButton, locked = i > 0 });
        }
        AddButton(ui.levelSelectionPanel, "LevelsBack", ui.showLevelSelection, ui.showMainMenu);

        ui.modSelection = Panel(canvas, "ModSelection");
        ui.mods = new List<mainUi.mod>();
        for (int m = 0; m < 2; m++)
        {
            // modIndex and levelIndex copy the loop variables, so each lambda keeps its own value.
            // A lambda that captured m would see 2, its value after the loop.
            int modIndex = m;
            string modName = "Mod" + (m + 1);
            AddButton(ui.modSelection, modName, () => ui.setMod(modIndex), () => ui.showSubLevelSelection(modIndex));
            // Each mod gets its own level panel directly under the canvas, such as Mod1Levels,
            // which is inactive at first.
            var mod = new mainUi.mod { modName = modName, levels = new List<mainUi.mod.level>(), levelPanel = Panel(canvas, modName + "Levels") };
            for (int l = 0; l < 2; l++)
            {
                int levelIndex = l;
                // A level button passes only its level index; the mod index was already passed by
                // the mod button's setMod.
                var levelButton = AddButton(mod.levelPanel, modName + "Level" + (l + 1), () => ui.loadLevel("Gameplay"), () => ui.setLevel(levelIndex));
                mod.levels.Add(new mainUi.mod.level { playerprefsString = modName + "Level" + (l + 1), sceneButton = levelButton });
            }
            // The back button closes its level panel directly rather than through a mainUi method.
            AddButton(mod.levelPanel, modName + "Back", () => mod.levelPanel.SetActive(false));
            ui.mods.Add(mod);
        }
        AddButton(ui.modSelection, "ModsBack", ui.showModSelection, ui.showMainMenu);

        ui.helpPanel = Panel(canvas, "HelpPanel");
        Label(ui.helpPanel, "Drag the crates onto the grid. P pauses the game.");
        AddButton(ui.helpPanel, "HelpClose", ui.showHelpPanel);

        ui.exitPanel = Panel(canvas, "ExitPanel");
        Label(ui.exitPanel, "Quit the game?");
        AddButton(ui.exitPanel, "Quit", ui.quit);
        AddButton(ui.exitPanel, "ExitClose", ui.showExitPanel);

        ui.loadingPanel = Panel(canvas, "Loading");
        // progressText starts empty, so Screen lists nothing for it until a script sets it.
        ui.progressText = Label(ui.loadingPanel, "");
        ui.loadingBar = UiObject(ui.loadingPanel, "LoadingBar").AddComponent<Image>();
        // The loading bar starts with an x scale of 0.
        ui.loadingBar.rectTransform.localScale = new Vector3(0, 1, 1);
        ui.loadingButton = AddButton(ui.loadingPanel, "Continue");
        // Continue is made and then hidden inside the loading panel.
        ui.loadingButton.gameObject.SetActive(false);
    }

    public static void Gameplay()
    {
        // The camera starts at (0, 10, -10) facing the origin. GhostFreeRoamCamera records this
        // pose in Awake as the one that resetPosRot returns to.
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(GhostFreeRoamCamera));
        camera.transform.position = new Vector3(0, 10, -10);
        camera.transform.LookAt(new Vector3(0, 0, 0));
        new GameObject("Gizmo", typeof(TransformGizmo));
        new GameObject("GameManager", typeof(gameManager));
        new GameObject("ScoresManager", typeof(scoresManager));
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;

        var ui = new GameObject("UiManager").AddComponent<inGameUiManager>();
        ui.useLegacyObjectivePanel = true;
        ui.winMessage = "Level complete!";
        ui.loseMessage = "The crates are stuck.";
        ui.gameoverMessage = "Game over.";
        ui.gameoverMessageRewardVideo = "Game over. Watch a video to go on?";
        ui.winClip = new AudioClip { name = "win" };
        ui.loseClip = new AudioClip { name = "lose" };
        ui.gameOverClip = new AudioClip { name = "gameover" };
        ui.objectiveClip = new AudioClip { name = "objective" };
        // Controls, Message and ObjectList are the only panels active at start.
        ui.cfPanel = Panel(canvas, "Controls", true);
        Label(ui.cfPanel, "Drag a crate with the mouse. P pauses, I centres the camera.");
        ui.objectivePanel = Panel(canvas, "Objective");
        ui.objectiveText = Label(ui.objectivePanel, "");
        // Start closes the objective panel through showObjectivePanel(false).
        AddButton(ui.objectivePanel, "Start", () => ui.showObjectivePanel(false));
        ui.pausePanel = Panel(canvas, "Pause");
        Label(ui.pausePanel, "Paused");
        AddButton(ui.pausePanel, "Resume", () => ui.showPausePanel(false));
        AddButton(ui.pausePanel, "Restart", ui.restartButton);
        AddButton(ui.pausePanel, "MainMenu", ui.mainmenuButton);
        ui.winPanel = Panel(canvas, "Win");
        ui.winText = Label(ui.winPanel, "");
        AddButton(ui.winPanel, "WinMainMenu", ui.mainmenuButton);
        ui.losePanel = Panel(canvas, "Lose");
        ui.loseText = Label(ui.losePanel, "");
        AddButton(ui.losePanel, "LoseRestart", ui.restartButton);
        ui.gameOverPanel = Panel(canvas, "GameOver");
        ui.gameoverText = Label(ui.gameOverPanel, "");
        AddButton(ui.gameOverPanel, "GameOverRestart", ui.restartButton);
        ui.gameOverPanelRewardedVideo = Panel(canvas, "GameOverVideo");
        ui.gameoverTextRewardVideo = Label(ui.gameOverPanelRewardedVideo, "");
        AddButton(ui.gameOverPanelRewardedVideo, "WatchVideo", ui.watchVideoButton);

        var message = Panel(canvas, "Message", true);
        var handler = message.AddComponent<messageHandler>();
        handler.anim = message.AddComponent<Animator>();
        handler.messageText = Label(message, "");

        var hierarchy = new GameObject("Hierarchy").AddComponent<hierarchyComponent>();
        hierarchy.objects = new List<hierarchyComponent.objs>();
        hierarchy.buttonsParent = (RectTransform)Panel(canvas, "ObjectList", true).transform;
        // Templates is inactive, so the ObjectButton under it cannot be found by GameObject.Find
        // or clicked; hierarchyComponent keeps it as refButton.
        var templates = new GameObject("Templates");
        templates.SetActive(false);
        hierarchy.refButton = AddButton(templates, "ObjectButton");
        hierarchy.offset = new Vector3(0, 10, -10);

        var activator = new GameObject("ModActivator").AddComponent<modActivator>();
        activator.uiManager = ui;
        activator.mods = new List<modActivator.mod>();
        // points rises by one per level across both mods: Mod1Level1 gets 2 points, Mod1Level2 3,
        // Mod2Level1 4 and Mod2Level2 5.
        int points = 2;
        for (int m = 0; m < 2; m++)
        {
            string modName = "Mod" + (m + 1);
            var mod = new modActivator.mod { modName = modName, modLevelsObject = new GameObject(modName), levels = new List<modActivator.mod.level>() };
            // Mod and level objects start inactive, so nothing under them wakes until something
            // activates them.
            mod.modLevelsObject.SetActive(false);
            for (int l = 0; l < 2; l++, points++)
            {
                var level = new GameObject(modName + "Level" + (l + 1));
                level.transform.parent = mod.modLevelsObject.transform;
                level.SetActive(false);
                // Pieces is made as the level's first child and Points as its second.
                var pieces = new GameObject("Pieces");
                pieces.transform.parent = level.transform;
                // The BoxCollider lets Input.Press accept the crate, and refContainer gives (0, 3,
                // -10) as the camera position for it.
                var crate = new GameObject("Crate", typeof(mouseDrag), typeof(BoxCollider), typeof(refContainer));
                crate.transform.parent = pieces.transform;
                crate.transform.position = new Vector3(2, 0, 3);
                crate.GetComponent<refContainer>().initCameraPosition = new Vector3(0, 3, -10);
                var goal = new GameObject("Points");
                goal.transform.parent = level.transform;
                for (int p = 0; p < points; p++)
                {
                    var point = new GameObject("Point" + (p + 1), typeof(completionPoint));
                    point.transform.parent = goal.transform;
                    // p + 1 < points leaves the last point inactive. For example, with points at
                    // 3, Point1 and Point2 are active and Point3 is not.
                    point.SetActive(p + 1 < points);
                }
                mod.levels.Add(new modActivator.mod.level { playerprefsString = modName + "Level" + (l + 1), levelObject = level, discription = modName + ", level " + (l + 1) + ": push the crates onto all " + points + " points." });
            }
            activator.mods.Add(mod);
        }
    }

    /// <summary>
    /// Every UI object carries a RectTransform and is parented under the given object.
    /// </summary>
    static GameObject UiObject(GameObject parent, string name)
    {
        var ui = new GameObject(name, typeof(RectTransform));
        ui.transform.parent = parent.transform;
        return ui;
    }

    static GameObject Panel(Transform canvas, string name, bool active = false)
    {
        var panel = UiObject(canvas.gameObject, name);
        panel.SetActive(active);
        return panel;
    }

    static Text Label(GameObject parent, string text)
    {
        var label = UiObject(parent, "Text").AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The button gets an Image, then a child "Text" holding its own name, then the Button with the
    /// given listeners. Screen prints it by name and does not descend into that label.
    /// </summary>
    static Button AddButton(GameObject parent, string name, params Action[] onClick)
    {
        var button = UiObject(parent, name);
        button.AddComponent<Image>();
        Label(button, name);
        var component = button.AddComponent<Button>();
        foreach (var call in onClick) component.onClick.AddListener(call);
        return component;
    }
}
