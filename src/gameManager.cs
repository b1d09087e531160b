using UnityEngine;

public class gameManager : MonoBehaviour {

    public static gameManager instance;
    public int scoresToWin;
	// Use this for initialization
	void Awake () {
        instance = this;
	}
}
