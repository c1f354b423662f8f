/*
 * Shows a message by activating the text object and writing the message into its child Text; a
 * null or empty message is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour {
	[SerializeField]
	private GameObject textObject;
	private Text textMessage;

    void Start()
    {
        textMessage = textObject.GetComponentInChildren<Text>();
    }

	public void ShowText(string text)
	{
		if (string.IsNullOrEmpty (text))
			return;

		textObject.SetActive (true);
		textObject.GetComponentInChildren<Text> ().text = text;
	}
}
