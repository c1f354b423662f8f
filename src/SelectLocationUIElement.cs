/*
 * Handles one location tile. SetLock switches the lock image and the button together, and a click
 * stores the tile id as the selected location and opens that location's race menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLocationUIElement : MonoBehaviour {
	public int id;
	public Text nameText;
	public Button selectButton;
	public GameObject lockImageGO;
	public Image locationImage;
	public void SetLock(bool value)
	{
		selectButton.interactable = !value;
		lockImageGO.SetActive(value);
	}

	void Start()
	{
		selectButton.onClick.AddListener (() => {
            PlayerData.instance.selectedLocation = id;
            MenuController.instance.ShowShowSelectRaceMenu(id);
        });
	}
}
