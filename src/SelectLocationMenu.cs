/*
 * On each enable, fills every location element in order with its index, name and image from
 * PlayerData and unlocks it; element i reads locations[i].
 */
using UnityEngine;

public class SelectLocationMenu : MonoBehaviour {
	public SelectLocationUIElement[] elements;
	void OnEnable()
	{
		UpdateInfo ();
	}

	private void UpdateInfo()
	{
		Debug.Log (elements.Length);
		for (int i = 0; i < elements.Length; i++) {
            elements[i].id = i;
            elements[i].nameText.text = PlayerData.instance.locations[i].name;
            elements[i].locationImage.sprite = PlayerData.instance.locations[i].image;
            elements[i].SetLock(false);
        }
	}
}
