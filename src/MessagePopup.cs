/*
 * Writes the given title and message into the popup's two text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour {

	public Text titleText;
	public Text messageText;
	
	public void SetMessage(string title, string msg) {
		messageText.text = msg;
		titleText.text = title;
	}
}
