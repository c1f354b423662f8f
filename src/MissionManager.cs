/*
 * Runs a race session: picks the track for the selected race, loads its first sub-mission, places
 * the player, bots and waypoints, then counts progress until the last sub-mission ends in a win or
 * a loss. Progress arrives through OnActionDone or ChangeMissionProgress. When a sub-mission's
 * count reaches progressToFinish, the next sub-mission is loaded; after the last one,
 * CompleteMission decides the result, saves it and pays gold. Initialize reads raceId and
 * currentMission, so it must run after SetCurrentMissionId. It begins with CleanMission, so a
 * restart or the next level starts with timers, objects and firstType reset. The shared state is
 * thisMultiMission, thisMission, missionIndex and currentProgress.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MissionManager : MonoBehaviour
{
    #region PARAMS

    /// <summary>
    /// Kind of sub-mission. None is also the value CleanMission gives firstType, so any real type
    /// differs from it afterwards.
    /// </summary>
    public enum MissionType
    {
        None,
        Drag,
        CrashCars,
        RobotDefence,
        GetFinish,
        RobotDodge
    }
    private int maxProgress;
    private int curProggess;

    /// <summary>
    /// Base reward of a win, before the race and place terms.
    /// </summary>
    private int reward = 110;
    /// <summary>
    /// Extra gold per race index; it is used in the reward formula in CompleteMission.
    /// </summary>
    private int rewardStep = 30;
    private int addedPoint = 50;

    [SerializeField]
    public TaskController taskController;
    [SerializeField]
    public MultiMission[] missions;
    #endregion
    #region TEMP_PARAMS

    [HideInInspector]
    public MultiMission thisMultiMission;
    [HideInInspector]
    public Mission thisMission;
    /// <summary>
    /// Index into thisMultiMission.multiMission of the running sub-mission; LoadCurrentMission
    /// resets it to 0.
    /// </summary>
    private int missionIndex;
    /// <summary>
    /// Index into missions, taken from the race's trackId rather than from the race index.
    /// </summary>
    public int currentMission { get; private set; }
    public MissionType currentMissionType { get; private set; }
    /// <summary>
    /// Progress steps done in the current sub-mission; SetMission resets it to 0.
    /// </summary>
    public int currentProgress { get; private set; }
    /// <summary>
    /// Index into raceController.races for the race being run; StartNextLevel advances it.
    /// </summary>
    [HideInInspector]
    public int raceId;
    #endregion

    private RCCAIWaypointsContainer waypointContainer;
    /// <summary>
    /// Type of sub-mission 0. SetMission compares against it to skip ActivatePlayer for later
    /// sub-missions of the same type, and CleanMission resets it to None.
    /// </summary>
    private MissionType firstType;
    private bool isCrachCarsText;

    /// <summary>
    /// Overrides the lap target of the current sub-mission; LoadCurrentMission overwrites it with
    /// the race's lapCount on the next Initialize.
    /// </summary>
    public void SetLoopsCount(int amount)
    {
        thisMission.progressToFinish = amount;
    }

    #region UNITY_FUNCTIONS
    void Awake()
    {
    }

    /// <summary>
    /// Hooks the UI timer events once and then loads the selected race; Initialize does not add the
    /// handlers again, so they stay subscribed across restarts.
    /// </summary>
    void Start()
    {
        // When the countdown ends, the player's rigidbody becomes non-kinematic again, undoing the
        // freeze that SetPlayerPosition schedules, and the race timer starts.
        GameController.instance.gameMenu.OnStartTimerEnd += () =>
       {
           GameController.instance.player.SetActivePlayerRCC(true);
           GameController.instance.raceController.StartTimer();
           GameController.instance.gameMenu.SetResetButtonInMission();
       };
        // One lose handler for the mission timer, however often the race restarts.
        GameController.instance.gameMenu.InGameTimer.TimeEnd += () =>
       {
           GameController.instance.gameMenu.SetLoseText("You have lost the track");
           LoseMission();
       };

        SetCurrentMissionId(PlayerData.instance.selectedRaceId);
        Initialize();
        if (PlayerData.instance.currentRaceType == PlayerData.RaceType.CAREER)
        {
            // The career time limit is the per-lap time times the lap count, e.g. 145 s per lap
            // over 2 laps gives 290 s.
            int time = missions[currentMission].timeToLap * GameController.instance.raceController.races[raceId].lapCount;
            Debug.Log("settime");

            GameController.instance.gameMenu.SetTimerText(time);
        }
        GameController.instance.gameMenu.SetLapText(currentProgress + 1, thisMission.progressToFinish);
    }
    /// <summary>
    /// mission - track id
    /// </summary>
    public void SetCurrentMissionId(int missionId)
    {
        // raceId indexes races, while currentMission becomes that race's trackId, so several races
        // can share one track's missions.
        raceId = missionId;
        currentMission = GameController.instance.raceController.races[raceId].trackId;
    }

    /// <summary>
    /// Rebuilds the whole race from raceId and currentMission; Start, RestartMission and
    /// StartNextLevel all go through here.
    /// </summary>
    public void Initialize()
    {
        // Must come first: it stops the timers, switches the previous sub-mission's end objects
        // and resets firstType before the new sub-mission is loaded.
        CleanMission();
        GameController.instance.gameMenu.StartTimerAtStartRace();
        LoadCurrentMission();
        SetMission();

        if (!waypointContainer)
        {
            waypointContainer = FindObjectOfType<RCCAIWaypointsContainer>();
        }

        // The AI path is replaced only when the sub-mission has a checkpoint root; that root's
        // children, in sibling order, become the waypoints.
        if (thisMission.checkpoints)
        {
            waypointContainer.waypoints.Clear();
            GameController.instance.raceController.SetWaypointsCount(thisMission.checkpoints.childCount);
            Debug.Log(thisMission.checkpoints.childCount);
            // Add mission waypoints
            for (int i = 0; i < thisMission.checkpoints.childCount; i++)
            {
                waypointContainer.waypoints.Add(thisMission.checkpoints.GetChild(i));
            }
        }

        // Bots go to children whose names contain BotPlace, in sibling order, 2 units up; extra
        // places are ignored once every bot is placed, and extra bots keep their position.
        int botCounter = 0;
        for (int i = 0; i < thisMultiMission.transform.childCount; i++)
        {
            if (thisMultiMission.transform.GetChild(i).name.Contains("BotPlace") && botCounter < GameController.instance.raceController.bots.Length)
            {
                GameController.instance.raceController.bots[botCounter].position = thisMultiMission.transform.GetChild(i).position + Vector3.up * 2;
                GameController.instance.raceController.bots[botCounter].rotation = thisMultiMission.transform.GetChild(i).rotation;
                botCounter++;
            }
        }

        // One second later every bot is made kinematic, holding it at its place.
        Invoke("InvokedSetDeactiveBots", 1);
        //race initialize
        GameController.instance.raceController.Init();
        // Init may change the lap count (knock-out), so the lap text is written after it.
        GameController.instance.gameMenu.SetLapText(currentProgress + 1, thisMission.progressToFinish);
        GameController.instance.raceController.AddEnemySpeed(raceId);
    }
    private void InvokedSetDeactiveBots()
    {
        SetActiveBotRigid(false);
    }
    /// <summary>
    /// False makes every bot's rigidbody kinematic and true lets physics move it again; each bot
    /// needs a Rigidbody.
    /// </summary>
    public void SetActiveBotRigid(bool isActive)
    {
        for (int i = 0; i < GameController.instance.raceController.bots.Length; i++)
        {
            if (isActive)
            {
                GameController.instance.raceController.bots[i].GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                GameController.instance.raceController.bots[i].GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }
    public void RestartMission()
    {
        Initialize();
    }

    /// <summary>
    /// Selects sub-mission 0 of the current track and sets its lap target from the race, replacing
    /// any value from the inspector or from SetLoopsCount.
    /// </summary>
    private void LoadCurrentMission()
    {
        missionIndex = 0;
        // In debug builds a negative index stops here and leaves thisMission as it was.
        if (Debug.isDebugBuild && currentMission < 0)
        {
            Debug.Log("Current mission was not set");
            return;
        }

        thisMultiMission = missions[currentMission];
        thisMission = thisMultiMission.multiMission[missionIndex];
        thisMission.progressToFinish = GameController.instance.raceController.races[raceId].lapCount;
        GameController.instance.gameMenu.SetLapText(1, thisMission.progressToFinish);
        GameController.instance.gameMenu.SetDebugMissionText("R " + raceId.ToString() + " - T " + currentMission.ToString());

    }
    /// <summary>
    /// ActivatePlayer runs only when the type differs from firstType. After CleanMission firstType
    /// is None, so sub-mission 0 runs it unless its own type is None. A later sub-mission of the
    /// same type as sub-mission 0 keeps the player where it is and leaves currentMissionType
    /// unchanged.
    /// </summary>
    private void SetMission()
    {
        if (firstType != thisMission.missionType)
        {
            if (missionIndex == 0)
            {
                firstType = thisMission.missionType;
            }

            currentMissionType = thisMission.missionType;
            ActivatePlayer();
        }

        // Progress restarts with each sub-mission.
        currentProgress = 0;
        taskController.Navigator(thisMission);
        ActivateMissionObjects();
    }
    /// <summary>
    /// Starts the in-game timer when the sub-mission asks for one and applies type-specific UI,
    /// then teleports the player to the sub-mission start.
    /// </summary>
    private void ActivatePlayer()
    {
        isCrachCarsText = false;

        if (thisMission.isNeedTimer)
        {
            GameController.instance.gameMenu.StartInGameTimer(thisMission.timerDuration, true);
        }

        switch (currentMissionType)
        {
            case MissionType.CrashCars:

                isCrachCarsText = false;
                break;

            case MissionType.Drag:
                break;

            case MissionType.GetFinish:
                GameController.instance.gameMenu.SetRestartButtonInMission(true);
                break;
            case MissionType.RobotDefence:
                break;

            case MissionType.RobotDodge:
                break;

            default:
                break;
        }
        SetStartPosition();
    }
    /// <summary>
    /// Reached after the last sub-mission ends. It decides win or loss by race type; a win saves
    /// progress and pays gold, otherwise it falls through to LoseMission.
    /// </summary>
    public void CompleteMission()
    {
        GameController.instance.raceController.StopTimer();

        // Hides the next-race button after the last level.
        if (PlayerData.instance.selectedRaceId == PlayerData.instance.countLevels - 1)
        {
            GameController.instance.gameMenu.DeactivateNextMissionButton();
        }

        int playerPos = GameController.instance.raceController.CheckFinalPlace();
        // Career and knock-out races win with a final place of 1 to 3. A single ride wins while
        // the race timer is within timeToLap times lapCount, e.g. 290 s for 145 s over 2 laps; a
        // finish at exactly 290 s still counts as a win.
        if ((playerPos == 1 || playerPos == 2 || playerPos == 3) && (PlayerData.instance.currentRaceType == PlayerData.RaceType.CAREER ||
            PlayerData.instance.currentRaceType == PlayerData.RaceType.KNOCK_OUT_RACE) ||
            (PlayerData.instance.currentRaceType == PlayerData.RaceType.SINGLE_RIDE &&
            GameController.instance.missionManager.missions[GameController.instance.missionManager.currentMission].timeToLap *
            GameController.instance.raceController.races[GameController.instance.missionManager.raceId].lapCount - GameController.instance.raceController.timer >= 0))
        {
            //save result of race
            switch (PlayerData.instance.currentRaceType)
            {
                // Each race type keeps its own completed counter per location. It advances only
                // when the race just won is the next unbeaten one and the counter is below
                // countLevels - 1, so replaying an earlier race leaves it unchanged.
                case PlayerData.RaceType.SINGLE_RIDE:
                    if (PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceFreeComplitedCount < PlayerData.instance.countLevels - 1 &&
                            PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceFreeComplitedCount == PlayerData.instance.selectedRaceId)
                    {
                        PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceFreeComplitedCount++;
                    }
                    break;

                case PlayerData.RaceType.CAREER:
                    if (PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceComplitedCount < PlayerData.instance.countLevels - 1 &&
                        PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceComplitedCount == PlayerData.instance.selectedRaceId)
                    {
                        PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceComplitedCount++;
                    }
                    break;

                case PlayerData.RaceType.KNOCK_OUT_RACE:
                    if (PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceKnockOutComplitedCount < PlayerData.instance.countLevels - 1 &&
                        PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceKnockOutComplitedCount == PlayerData.instance.selectedRaceId)
                    {
                        PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceKnockOutComplitedCount++;
                    }
                    break;
                default:
                    break;
            }
            PlayerData.instance.countWinRace++;
            // The rate prompt shows on the 3rd, 5th, 7th and every later odd win.
            if (PlayerData.instance.countWinRace > 2 && PlayerData.instance.countWinRace % 2 == 1)
            {
                AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
            }

            // Single rides have no place, so they get the first-place reward. The reward is 110 +
            // 30 x race index - 20 x (place - 1); race 2 at third place gives 110 + 60 - 40 = 130.
            if (PlayerData.instance.currentRaceType == PlayerData.RaceType.SINGLE_RIDE)
            {
                playerPos = 1;
            }
            //draw rewards
            int reward = this.reward + rewardStep * PlayerData.instance.selectedRaceId - ((playerPos - 1) * 20);
            PlayerData.instance.AddGold(reward);
            GameController.instance.gameMenu.SetRewardText(reward);
            CleanMission();
            GameController.instance.gameMenu.ShowWinMenu();
            if (PlayerData.instance.currentRaceType != PlayerData.RaceType.SINGLE_RIDE)
            {
                GameController.instance.raceController.ShowFinalPlace(playerPos);
            }
            else
            {
                GameController.instance.raceController.ShowFinalTime();
            }
        }
        else
        {
            LoseMission();
        }
    }

    public void SetStartPosition()
    {
        // Passes true so the car's velocity is zeroed after the move.
        GameController.instance.player.SetPlayerPosition(thisMission.positionStart.position, thisMission.positionStart.rotation, true);
    }

    public void LoseMission()
    {
        CleanMission();
        GameController.instance.gameMenu.ShowLoseMenu();
    }
    /// <summary>
    /// Stops both timers, reactivates all checkpoints, switches the current sub-mission's end
    /// objects and deactivates the task controller. Resetting firstType makes the next SetMission
    /// run ActivatePlayer.
    /// </summary>
    void CleanMission()
    {
		 MIBEVO_Show.Instance.ShowNow();
        GameController.instance.raceController.StopTimer();
        GameController.instance.gameMenu.InGameTimer.StopTimerForced();
        taskController.ActiveAllCheckpoints();
        DeactivateMissionObjects();
        taskController.Activate(false);
        firstType = MissionType.None;
        GameController.instance.gameMenu.SetRestartButtonInMission(false);
    }
    #endregion

    #region PUBLIC_FUNCTIONS
    /// <summary>
    /// Inspector context-menu shortcut that adds one progress step.
    /// </summary>
    [ContextMenu("CompliteCurrentMission")]//for tester
    public void CompliteCurrentMission()
    {
        ChangeMissionProgress(1);
    }

    /// <summary>
    /// Counts bots whose own GameObject is active, so bots removed by DisableLastBot are not
    /// counted.
    /// </summary>
    public static int GetActiveBotsCount()
    {
        int counter = 0;
        foreach (var item in GameController.instance.raceController.bots)
        {
            if (item.gameObject.activeSelf)
            {
                counter++;
            }
        }
        return counter;
    }

    public static List<Transform> GetActiveBotCars()
    {
        List<Transform> cars = new List<Transform>();
        foreach (var item in GameController.instance.raceController.bots)
        {
            if (item.gameObject.activeSelf)
            {
                cars.Add(item);
            }
        }
        return cars;
    }

    /// <summary>
    /// Walks the bots in array order and disables the first active one with fewer laps than the
    /// player; at most one bot goes per call, and none if all are level or ahead. With the player
    /// on 2 laps and bots on 2, 1 and 1, the second bot is removed.
    /// </summary>
    public void DisableLastBot()
    {
        Debug.Log("Player lap info: " + GameController.instance.raceController.laps[0]);
        int lastBotIndex = -1;
        Transform lastBot;
        // Looks up laps by RacerId, since laps[0] is the player's lap count.
        for (int i = 0; i < GameController.instance.raceController.bots.Length; i++)
        {
            lastBot = GameController.instance.raceController.bots[i];
            lastBotIndex = lastBot.GetComponent<RacerId>().id;

            Debug.Log("Bot (" + lastBotIndex + ") lap info:" + GameController.instance.raceController.laps[lastBot.GetComponent<RacerId>().id]);

            if (lastBot.gameObject.activeSelf && GameController.instance.raceController.laps[lastBotIndex] < GameController.instance.raceController.laps[0])
            {
                Debug.Log("Отключаем одного из ботов");
                lastBot.gameObject.SetActive(false);
                break;
            }
        }
        Debug.Log("==================================================================");
    }

    /// <summary>
    /// Adds param steps to the current sub-mission. On reaching the target it moves to the next
    /// sub-mission or ends the race; otherwise it updates the lap text and starts a new lap.
    /// </summary>
    public void ChangeMissionProgress(int param)
    {
        // In knock-out races each step checks the player first. Being last among the player and
        // the active bots loses at once, e.g. place 3 with 2 bots active; otherwise one lagging
        // bot is dropped.
        if (PlayerData.instance.currentRaceType == PlayerData.RaceType.KNOCK_OUT_RACE)
        {
            int playerPlace = GameController.instance.raceController.CheckFinalPlace();
            if (playerPlace == GetActiveBotsCount() + 1)
            {
                Debug.Log("Показать поражение от выбывания.");
                GameController.instance.missionManager.LoseMission();
                return;
            }
            else
            {
                DisableLastBot();
            }
        }

        currentProgress += param;
        if (Debug.isDebugBuild)
        {
            Debug.Log("Current Mission: " + (missionIndex + 1) + "/" + thisMultiMission.multiMission.Length +
                  "\nProgress: " + currentProgress + "/" + thisMission.progressToFinish);
        }

        // Counts sub-missions instead of laps when the lap target is at least the sub-mission
        // count: 3 laps, 2 sub-missions and missionIndex 0 give 1. Otherwise it mirrors
        // currentProgress.
        curProggess = thisMission.progressToFinish >= thisMultiMission.multiMission.Length ? missionIndex + 1 : currentProgress;

        if (currentProgress == thisMission.progressToFinish)
        {
            // The finished sub-mission's end objects are switched here, before thisMission is
            // replaced below.
            DeactivateMissionObjects();
            if (missionIndex == thisMultiMission.multiMission.Length - 1)
            {
                CompleteMission();
            }
            else
            {
                missionIndex++;
                thisMission = thisMultiMission.multiMission[missionIndex];
                SetMission();
            }
        }
        else
        {
            GameController.instance.gameMenu.SetLapText(currentProgress + 1, thisMission.progressToFinish);
            taskController.StartNewLap();
        }
    }

    /// <summary>
    /// Only actions whose key matches the running sub-mission count; all others are ignored.
    /// </summary>
    public void OnActionDone(string key, int value)
    {
        if (thisMission.key == key)
        {
            ChangeMissionProgress(value);
        }
    }
    #endregion
    #region PRIVATE_FUNCTIONS
    /// <summary>
    /// Turns on objectsToActivate and turns off objectsToDeactivateStart, skipping null entries.
    /// </summary>
    private void ActivateMissionObjects()
    {
        int objectCount = thisMission.objectsToActivate.Length;
        if (objectCount > 0)
        {
            for (int i = 0; i < objectCount; i++)
            {
                if (thisMission.objectsToActivate[i] != null)
                {
                    thisMission.objectsToActivate[i].SetActive(true);
                }
            }
        }
        // The larger of the lap target and the sub-mission count, e.g. 3 laps over 2 sub-missions
        // gives 3.
        maxProgress = thisMission.progressToFinish >= thisMultiMission.multiMission.Length ? thisMission.progressToFinish : thisMultiMission.multiMission.Length;
        objectCount = thisMission.objectsToDeactivateStart.Length;
        if (objectCount > 0)
        {
            for (int i = 0; i < objectCount; i++)
            {
                if (thisMission.objectsToDeactivateStart[i] != null)
                {
                    thisMission.objectsToDeactivateStart[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Turns off objectsToDeactivate and turns on objectsToActivateFinish, skipping null entries.
    /// </summary>
    private void DeactivateMissionObjects()
    {
        int objectCount = thisMission.objectsToDeactivate.Length;
        if (objectCount > 0)
        {
            for (int i = 0; i < objectCount; i++)
            {
                if (thisMission.objectsToDeactivate[i] != null)
                {
                    thisMission.objectsToDeactivate[i].SetActive(false);
                }
            }
        }

        objectCount = thisMission.objectsToActivateFinish.Length;
        if (objectCount > 0)
        {
            for (int i = 0; i < objectCount; i++)
            {
                if (thisMission.objectsToActivateFinish[i] != null)
                {
                    thisMission.objectsToActivateFinish[i].SetActive(true);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Advances to the next race, wrapping to race 0 after the last one.
    /// </summary>
    public void StartNextLevel()
    {
        raceId++;
        if (raceId >= GameController.instance.raceController.races.Length)
        {
            raceId = 0;
        }
        SetCurrentMissionId(raceId);
        Initialize();
    }
}
/// <summary>
/// Race entry: trackId picks the missions element, and lapCount becomes the lap target.
/// </summary>
[System.Serializable]
public class Race
{
    public int trackId;
    public int lapCount = 2;
}
