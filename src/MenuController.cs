/*
 * Acts as the main menu hub, reached through the static instance. It swaps menu panels by index,
 * turns horizontal swipes into garage carousel steps, and stores steering and race type in
 * PlayerData. It starts a scene load by storing the target name and opening the loading scene. In
 * Start it caches PlayerData and the camera pose, hooks a reward handler onto the ad event, and
 * starts a once-a-second poll that shows the earn buttons when a rewarded ad is ready and
 * refreshes both gold labels.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
    public static MenuController instance;
    
    PlayerData Data;
    [HideInInspector]
    public Vector3 cameraStartPosition;
    [HideInInspector]
    public Quaternion cameraStartRotation;
	private Action _noMove;
	public Action MoveToLeft;
	public Action MoveToRight;
	
	public GarageMenu garageMenu;
	public UpgradesMenu upgradeMenu;
	public GameObject levelsMenu;
	public Button StartMenuButton;
	public GameObject SelectSteeringMenu;
    public GameObject StartMenu;
	public GameObject[] EarnButtons;
	public bool isEarnButtonNeeded = true;
	public GameObject[] menus;
	public GameObject rewardSpinGO;
	public GameObject loadingScreenGO;
	private Action onIncentivized;

	void Awake(){
		// MoveToLeft and MoveToRight start as an empty delegate so they are never null when a
		// swipe invokes them; the garage handlers are then chained on.
		_noMove = () => { };
		MoveToLeft = _noMove;
		MoveToRight = _noMove;
		MoveToLeft += () => {
			garageMenu.MoveToLeft();
		};
		MoveToRight += () => {
			garageMenu.MoveToRight();
		};
        // Set in Awake so that other components' Start methods can already use instance.
        instance = this;
    }

    public PlayerData GetData()
    {
        return Data;
    }

	void Start(){
        Data = PlayerData.instance;
        cameraStartPosition = Camera.main.transform.position;
        cameraStartRotation = Camera.main.transform.rotation;
        // Gold is only added while the reward spin object is not active in the hierarchy; the gold
        // labels refresh in either case.
        MIBEVO_Show.IncentivizedComplited += onIncentivized = delegate() {
			if(!rewardSpinGO.activeInHierarchy){
				Data.gold += 40;
			}
			garageMenu.UpdateGoldText();
			upgradeMenu.UpdateGoldText();
		};
		StartCoroutine (CheckIncentivized());
	}

	// The ad network outlives the menu: a menu loaded again must not pay the reward twice.
	void OnDestroy(){
		MIBEVO_Show.IncentivizedComplited -= onIncentivized;
	}
	
	private Vector3 startTouchPosition;
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			startTouchPosition = Input.mousePosition;
		}else if (Input.GetMouseButtonUp(0)) {
			// A release more than 50 pixels left of the press steps left, and more than 50 pixels
			// right steps right. Smaller movements count as taps. For example, a press at x 300
			// and a release at x 200 gives 100 > 50, so MoveToLeft runs.
			if (startTouchPosition.x - Input.mousePosition.x > 50){
				MoveToLeft();
			}else if (startTouchPosition.x - Input.mousePosition.x < -50){
				MoveToRight();
			}
		}
	}

    public void LoadScene(string s)
    {
		loadingScreenGO.SetActive (true);
        Data.loadSceneName = s;
        // The loading scene reads loadSceneName and loads that scene asynchronously, showing its
        // progress on a slider.
        SceneManager.LoadScene("loading");
	}

	public void OnEarnButtonClick()
	{
		MIBEVO_Show.Instance.ShowIncentivized();
	}

	public void SetSteeringType(string param)
	{
		// Maps Accelerometer to 0, Wheel to 1 and Arrows to 2. Any other string leaves the type
		// unchanged but still saves.
		if (param == "Accelerometer") {
			PlayerData.instance.steeringType = 0;
		}
		if (param == "Arrows") {
			PlayerData.instance.steeringType = 2;
		}
		if (param == "Wheel") {
			PlayerData.instance.steeringType = 1;
		}
		PlayerData.instance.SaveData ();
	}

	public void OnStartMenuButtonClick()
	{
		// The steering choice screen appears only until a SteeringType key exists in PlayerPrefs.
		if (!PlayerPrefs.HasKey ("SteeringType")) {
			SelectSteeringMenu.SetActive(true);
            StartMenu.SetActive(false);
		}else{
			levelsMenu.gameObject.SetActive(true);
            StartMenu.SetActive(false);
        }
	}

	IEnumerator CheckIncentivized()
	{
		WaitForSeconds time = new WaitForSeconds (1);
		// Runs while the component is enabled. The ad check happens at once, and the gold labels
		// update after each one-second wait.
		while (enabled) {
			SetActiveEarnButtons(MIBEVO_Show.IncentivizedAvailable);
			yield return time;
			garageMenu.UpdateGoldText ();
			upgradeMenu.UpdateGoldText ();
		}
	}
	
	private void SetActiveEarnButtons(bool isActive)
	{
		for (int i = 0; i < EarnButtons.Length; i++) {
			// With isEarnButtonNeeded off, the buttons stay hidden whatever the ad state is.
			if (isEarnButtonNeeded) {
				EarnButtons [i].gameObject.SetActive (isActive);
			} else {
				EarnButtons[i].gameObject.SetActive(false);
			}
		}
	}

	public void SetRaceType(string raceType)
	{
		// The enum name is parsed case-insensitively, so "career" matches CAREER. A string that
		// names no member makes Enum.Parse throw.
		PlayerData.instance.currentRaceType = (PlayerData.RaceType)System.Enum.Parse (typeof(PlayerData.RaceType), raceType, true);
	}

	private void ShowMenu(int id)
	{
		// Hides every panel and then shows menus[id], so each Show method depends on the order of
		// the menus array.
		for(int i = 0; i < menus.Length; i++){
			menus[i].SetActive(false);
		}
		menus [id].SetActive (true);
	}

	public void ShowStartMenu()
	{
		ShowMenu (0);
	}

	public void ShowSelectLocationMenu()
	{
		ShowMenu (1);
	}

	public void ShowShowSelectRaceMenu(int id)
	{
		// The location id picks the race menu: 0 opens panel 2, 1 opens panel 6 and 2 opens panel
		// 7. Any other id changes nothing.
		switch (id) {
            case 0:
                ShowMenu(2);
                break;
            case 1:
                ShowMenu(6);
                break;
            case 2:
                ShowMenu(7);
                break;
		}
	}

	public void ShowChooseSteeringMenu()
	{
		ShowMenu (3);
	}

	public void ShowGarageMenu()
	{
		ShowMenu (4);
	}

	public void ShowUpgradesMenu()
	{
		ShowMenu (5);
	}
}
