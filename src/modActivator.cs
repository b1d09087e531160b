/*
 * Reads the chosen mod and level indexes from PlayerPrefs and enables that mod's container and
 * that level's object. It counts the level's completionPoint components as the score to win and
 * hands the level description to the UI manager. saveProgress marks the current level finished and
 * stores the next index.
 */
using UnityEngine;
using System.Collections.Generic;

public class modActivator : MonoBehaviour {

    public static modActivator instance;
    public int modIndex;
    public int currentLevelIndex;
    [Space(10)]
    public List<mod> mods;
    [Space(10)]
    public scoresManager scoresManager;
    public gameManager gameManager;
    public inGameUiManager uiManager;
    public bool removePrefs;
    /// <summary>
    /// PlayerPrefs key; mainUi writes the same "mod" key.
    /// </summary>
    public string modString = "mod";
    [Space(10)]
    public string currentLevelString = "Current Level";
	// Use this for initialization
	void Awake () {
        if(removePrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        instance = this;
        // GetInt returns 0 for a missing key, so a first run starts at mod 0, level 0.
        modIndex = PlayerPrefs.GetInt(modString);
        currentLevelIndex = PlayerPrefs.GetInt(currentLevelString);

        // Static instances are used only when nothing was assigned in the inspector.
        if (gameManager.instance && !this.gameManager)
        {
            this.gameManager = gameManager.instance;
        }
        if (scoresManager.instance && !this.scoresManager)
        {
            this.scoresManager = scoresManager.instance;
        }

        for (int i = 0; i < mods.Count; i++)
        {
            if(i==modIndex)
            {
                mods[i].modLevelsObject.SetActive(true);
            }
        }
        // modIndex must be a valid index into mods.
        for(int i=0;i<mods[modIndex].levels.Count;i++)
        {
            if(PlayerPrefs.GetString(mods[modIndex].levels[i].playerprefsString)=="finished")
            {
                mods[modIndex].levels[i].isCompleted = true;
            }
            if(i == currentLevelIndex)
            {
                mods[modIndex].levels[currentLevelIndex].levelObject.SetActive(true);
                if (scoresManager)
                {
                    // The level object needs a second child; inactive points count too, so four
                    // completionPoints under it give scoresToWin 4.
                    this.scoresManager.scoresToWin = mods[modIndex].levels[currentLevelIndex].levelObject.transform.GetChild(1).GetComponentsInChildren<completionPoint>(true).Length;
                }
                if (gameManager)
                {
                    this.gameManager.scoresToWin = mods[modIndex].levels[currentLevelIndex].levelObject.transform.GetChild(1).GetComponentsInChildren<completionPoint>(true).Length;
                }
                // Set during Awake, before inGameUiManager.Start copies objectiveDescription into
                // its text.
                uiManager.objectiveDescription = mods[modIndex].levels[i].discription;
                print(mods[modIndex].modName + "/" + mods[modIndex].levels[currentLevelIndex].playerprefsString + " activated.");
            }
        }
	}

    public void saveProgress()
    {
        
        // The current level is marked before the index moves on.
        PlayerPrefs.SetString(mods[modIndex].levels[currentLevelIndex].playerprefsString, "finished");
        // The index stops at the last level: with three levels, 0 becomes 1 but 2 stays 2.
        if (currentLevelIndex + 1 < mods[modIndex].levels.Count)
            currentLevelIndex++;
        PlayerPrefs.SetInt(currentLevelString, currentLevelIndex);
        // Prints the level the index now points to, which can be the next one.
        print("Level " + mods[modIndex].levels[currentLevelIndex].playerprefsString + " saved.");
    }

    [System.Serializable]
    public class mod
    {
        public string modName;
        public GameObject modLevelsObject;
        [Header("Levels: ")]
        public List<level> levels;
        [System.Serializable]
        public class level
        {
            public string playerprefsString;
            public GameObject levelObject;
            public bool isCompleted;
            [Space(10)]
            [TextArea(5, 10)]
            public string discription;
        }
    }
}
