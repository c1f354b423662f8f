/*
 * Unless the tutorial has already been shown, it opens the tutorial panel and freezes time.
 * Closing it saves the flag and resumes time at normal speed.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public GameObject TutorialPanel;
	private PlayerData Data;
	
	void Awake(){
	}
	
	void Start(){
		Data = PlayerData.instance;
		if(!Data.tutorialShow){
			TutorialPanel.SetActive(true);
			Time.timeScale = 0;
		}
	}

	public void OnCloseButtonClick(){
		Data.SetTutorialShownAndSave (true);
		TutorialPanel.SetActive (false);
		Time.timeScale = 1;
	}
}
