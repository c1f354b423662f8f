/*
 * A click stores this button's id as the selected race and then loads the game scene. It goes
 * through the menu controller if one exists, and otherwise through the in-game menu.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public int id = -1;
	public void Init()
	{
		GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => {
            PlayerData.instance.selectedRaceId = id;
			if(MenuController.instance){
                MenuController.instance.LoadScene("game");
			}else{
                GameController.instance.gameMenu.LoadScene("game");
			}
		});
	}

	void Start()
	{
		Init ();
	}
}
