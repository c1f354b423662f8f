/*
 * Drives the race HUD and the win and lose panels for the game scene. Other code pushes values in
 * through the Set methods, which only write text, and opens the panels with ShowWinMenu and
 * ShowLoseMenu. StartTimerAtStartRace runs a three-step countdown, then enables bot physics
 * through the mission manager and invokes OnStartTimerEnd. The button handlers pass rescue,
 * restart and next race to GameController's player and mission manager, while the menu button
 * leaves through the loading scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game scene's HUD and its win and lose panels.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public Timer InGameTimer;
    public Action OnStartTimerEnd;
    public GameObject startTimerGO;
    public Text startTimerText;
    public Text timerText;
    public Text lapText;
    public Text placeText;
    public Text debugMissionText;
    public Text loseText;
    public Text rewardText;
    public Text finalTimeText;
    public Text finalPlaceText;
    public GameObject resetButtonGO;
    public GameObject restartButtonGO;
    public GameObject winMenu;
    public GameObject loseMenu;
    public GameObject nextMissionButtonGO;
    public GameObject loadingScreenGO;
    /// <summary>
    /// Handle to the running countdown, or null when none runs, so a new start can stop the old
    /// one.
    /// </summary>
    private Coroutine startTimer;

    public void StartTimerAtStartRace()
    {
        // Stopping first keeps two countdowns from writing the text and releasing the bots twice;
        // a restart always begins again at 3.
        if (startTimer != null)
            StopCoroutine(startTimer);
        startTimer = StartCoroutine(StartTimerTick());
    }

    /// <summary>
    /// 3, 2, 1 in game time, so a paused game holds the countdown; then the bots are released.
    /// </summary>
    IEnumerator StartTimerTick()
    {
        startTimerGO.SetActive(true);
        for (int i = 3; i > 0; i--)
        {
            startTimerText.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        startTimerGO.SetActive(false);
        // Cleared before the callbacks run, so a countdown started from OnStartTimerEnd keeps its
        // handle instead of being overwritten with null.
        startTimer = null;
        GameController.instance.missionManager.SetActiveBotRigid(true);
        OnStartTimerEnd();
    }

    public void StartInGameTimer(int duration, bool isNeedStartWait)
    {
        InGameTimer.StartTimer(duration, isNeedStartWait);
    }

    public void SetTimerText(int time)
    {
        timerText.text = time.ToString();
    }

    public void SetLapText(int lap, int laps)
    {
        // Shows the lap over the total, e.g. lap 2 of 3 gives "2/3".
        lapText.text = lap + "/" + laps;
    }

    public void SetPlaceText(int place)
    {
        placeText.text = place.ToString();
    }

    public void SetDebugMissionText(string text)
    {
        debugMissionText.text = text;
    }

    public void SetLoseText(string text)
    {
        loseText.text = text;
    }

    public void SetRewardText(int reward)
    {
        rewardText.text = reward.ToString();
    }

    public void SetFinalTime(int time)
    {
        finalTimeText.text = time.ToString();
    }

    public void SetFinalPlace(int place)
    {
        finalPlaceText.text = place.ToString();
    }

    public void SetResetButtonInMission()
    {
        // Only shows the button; nothing in this class hides it again.
        resetButtonGO.SetActive(true);
    }

    public void SetRestartButtonInMission(bool isActive)
    {
        restartButtonGO.SetActive(isActive);
    }

    public void ShowWinMenu()
    {
        winMenu.SetActive(true);
    }

    public void ShowLoseMenu()
    {
        loseMenu.SetActive(true);
    }

    public void DeactivateNextMissionButton()
    {
        nextMissionButtonGO.SetActive(false);
    }

    public void OnResetButtonClick()
    {
        GameController.instance.player.SimpleRescue();
    }

    public void OnRestartButtonClick()
    {
        // The panels are hidden before the mission restarts so they do not cover the new run.
        HidePanels();
        GameController.instance.missionManager.RestartMission();
    }

    /// <summary>
    /// The next race runs in this scene; the stored race id follows the one started.
    /// </summary>
    public void OnNextButtonClick()
    {
        HidePanels();
        GameController.instance.missionManager.StartNextLevel();
        // Read after StartNextLevel, so it stores the id of the race just started, not the one
        // that finished.
        PlayerData.instance.selectedRaceId = GameController.instance.missionManager.raceId;
    }

    public void OnMenuButtonClick()
    {
        LoadScene("menu");
    }

    private void HidePanels()
    {
        winMenu.SetActive(false);
        loseMenu.SetActive(false);
    }

    /// <summary>
    /// As MenuController.LoadScene: the loading scene then loads the stored scene.
    /// </summary>
    public void LoadScene(string s)
    {
        loadingScreenGO.SetActive(true);
        // Must be stored before the scene switch, because the loading scene needs it when it
        // starts.
        PlayerData.instance.loadSceneName = s;
        SceneManager.LoadScene("loading");
    }
}
