/*
 * Logs the attached Image's minimum width and height when the method is chosen from the Inspector
 * context menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetImageSize : MonoBehaviour
{
	//Attributes
	public Image image;
	// Use this for initialization
	void Start ()
	{
		// Replaces any Image assigned in the Inspector with this GameObject's own Image.
		image = GetComponent<Image> ();
	}

	[ContextMenu("Get image")]
	public void GetIMGSize()
	{
		Debug.Log("Image W: " + image.minWidth + " H: " + image.minHeight);
	}
}
