using UnityEngine;

public class scoresManager : MonoBehaviour {

    public static scoresManager instance;
    public int scoresToWin;
	// Use this for initialization
	void Awake () {
        instance = this;
	}
}
