/*
 * Shows a message by firing the animator's "init" trigger and writing the text, reached through a
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class messageHandler : MonoBehaviour {

    public static messageHandler instance;
    public Animator anim;
    public Text messageText;
	// Use this for initialization
	void Awake () {
        instance = this;
	}
	
    public void showMessagePanel(string message)
    {
        anim.SetTrigger("init");
        messageText.text = message;
    }
}
