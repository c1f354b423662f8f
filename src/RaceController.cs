/*
 * Tracks a race: it switches bots on for the race type, counts each racer's checkpoints and laps,
 * ranks the player every half second and runs the race clock. In times, getPoints, laps and
 * lastCheckpoints, index 0 is the player and index i + 1 is bots[i]. Init has to run first,
 * because it builds these arrays, the bot caches and the AI controller list used by ranking and
 * lap counting. A racer completes a lap when its checkpoint count reaches the waypoint count minus
 * one; in knock-out races that can end the mission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceController : MonoBehaviour
{
	[HideInInspector]
	public Transform player;
	public Transform[] bots;
	[HideInInspector]
	public GameObject[] botsGOs;
	private RCCAICarController[] aiControllers;
	private int countOfWaypoints;
	public int botsCount = 6;
	public bool isItGame = true;
	private WaitForSeconds time = new WaitForSeconds(0.5f);
	/// <summary>
	/// Rows are racers (0 is the player) and columns are waypoints; each cell holds timer, in
	/// seconds, from when that racer passed the point.
	/// </summary>
	[HideInInspector]
	public int[,] times;
	[HideInInspector]
	public int[] getPoints;
	[HideInInspector]
	public int[] laps;
	public Race[] races;
	private int playerPlace = 1;
	private int playerLastCheckPoint;
	public int timer;
	[HideInInspector]
	public bool isTimerActive = true;
	private WaitForSeconds oneSecond = new WaitForSeconds(1f);
	public CarInfos[] botsCarsInfos;
	/// <summary>
	/// Set only for single rides; it makes Tick show the time remaining instead of the time
	/// elapsed.
	/// </summary>
	private bool isInvertTime;
	[HideInInspector]
	public int[] lastCheckpoints;
	public void Init()
	{
		// With isItGame off, Init leaves every array and cache unset.
		if(isItGame){
			player = GameController.instance.player.currentPlayerCarTransform;
			botsGOs = new GameObject[bots.Length];
			aiControllers = new RCCAICarController[bots.Length];
			botsCarsInfos = new CarInfos[bots.Length];
			for (int i = 0; i < aiControllers.Length; i++) {
				botsGOs [i] = bots [i].gameObject;
				aiControllers [i] = bots [i].GetComponent<RCCAICarController> ();
				botsCarsInfos [i] = bots [i].GetComponent<CarInfos> ();
				botsCarsInfos [i].GetColliders (bots[i]);
				// Caches each bot's base mesh bounds size and center on its CarInfos.
				botsCarsInfos [i].baseMeshSize = botsCarsInfos [i].baseModelMeshFilter.sharedMesh.bounds.size;
				botsCarsInfos [i].baseMeshCenter = botsCarsInfos [i].baseModelMeshFilter.sharedMesh.bounds.center;
				// Keeps the first botsCount bots on. For single ride, knock-out and career races,
				// the switch below then replaces this choice.
				if(i < botsCount){
					botsGOs[i].SetActive(true);
				}else{
					botsGOs[i].SetActive(false);
				}
			}
			// Adds one extra row for the player. The first bot's waypoint list sets the column
			// count for every racer, so at least one bot is needed.
			times = new int[aiControllers.Length + 1, aiControllers[0].waypointsContainer.waypoints.Count];
			getPoints = new int[aiControllers.Length + 1];
			laps = new int[aiControllers.Length + 1];
			lastCheckpoints = new int[aiControllers.Length + 1];
			GameController.instance.missionManager.taskController.SetCheckpoints(aiControllers.Length + 1);
			StartCoroutine (Calculate ());

			switch (PlayerData.instance.currentRaceType) {
			case PlayerData.RaceType.SINGLE_RIDE:
				DeactivateAllBots();
				break;
			case PlayerData.RaceType.KNOCK_OUT_RACE:
				ActivateBots(PlayerData.BOT_AMOUNT_IN_KNOCK_RACE);
				// Knock-out races run three loops.
				GameController.instance.missionManager.SetLoopsCount(3);
				break;
			case PlayerData.RaceType.CAREER:
				ActivateBots();
				break;
			}
		}
	}

	private void DeactivateAllBots()
	{
		for (int i = 0; i < botsGOs.Length; i++) {
			botsGOs [i].SetActive(false);
		}
	}

	private void ActivateBots(int amount)
	{
		DeactivateAllBots ();
		// Clamps to the number of bots: asking for 8 with 6 bots switches on all 6.
		if (amount > botsGOs.Length) {
			for (int i = 0; i < botsGOs.Length; i++) {
				botsGOs[i].SetActive(true);
			}
		}else{
			for (int i = 0; i < amount; i++) {
				botsGOs[i].SetActive(true);
			}
		}
	}

	private void ActivateBots()
	{
		for (int i = 0; i < botsGOs.Length; i++) {
			botsGOs[i].SetActive(true);
		}
	}

	public void AddEnemySpeed(int raceId)
	{
		for (int i = 0; i < aiControllers.Length; i++)
		{
            // Only races with an id above 2 boost the bots. For example, raceId 5 with 10 levels
            // adds 40 to max speed and 4000 to engine torque, sets steer helper to 0.15, and grows
            // down force by 0.35 of itself. Each call adds again on top of the last.
            if (raceId > 2)
            {
                var curCarController = aiControllers[i].GetComponent<RCCCarControllerV2>();
                curCarController.maxspeed += 30 + raceId * 2;
                curCarController.engineTorque += 1000 + raceId * 600;
                curCarController.steerHelper = (float)raceId / PlayerData.instance.countLevels * 0.3f;
                curCarController.downForce += curCarController.downForce / 10 + (float)raceId / PlayerData.instance.countLevels * curCarController.downForce * 0.5f;
            }
		}
	}

	public void SetWaypointsCount(int count)
	{
		countOfWaypoints = count;
	}

	public void SetLastCheckPoint(int id)
	{
		// For the player's checkpoint, it remembers the checkpoint and stamps the clock into row 0
		// of times.
		playerLastCheckPoint = id;
		SetTimeAtPoint (0, id);
	}

	IEnumerator Calculate()
	{
		while(enabled){
			yield return time;
			CalculatePlaces();
		}
	}

	private void CalculatePlaces()
	{
		// The place starts at 1 and rises once for each active bot that is ahead. A bot is ahead
		// if it has more laps, or the same lap and more checkpoints, or the same lap and
		// checkpoint count but is closer to the task controller's next checkpoint. For example, a
		// player on lap 1 with 3 checkpoints is behind a bot on lap 1 with 4.
		playerPlace = 1;
		// Loops over botsCount; bots switched off by the race type or knocked out don't count.
		for(int i = 1; i < GameController.instance.raceController.botsCount + 1; i++){
			if (!bots[i - 1].gameObject.activeSelf)
				continue;
			if((Vector3.Distance(player.position, GameController.instance.missionManager.taskController.GetNextCheckPointPosition()) > Vector3.Distance(bots[i - 1].position, GameController.instance.missionManager.taskController.GetNextCheckPointPosition())) &&
				(getPoints[i] == getPoints[0]) && (laps[i] == laps[0])
				||
				((getPoints[i] > getPoints[0]) && (laps[i] == laps[0])) || (laps[i] > laps[0])){
				playerPlace++;
			}
		}
		GameController.instance.gameMenu.SetPlaceText(playerPlace);
	}

	public int CalculatePlaceForBot(int botId)
	{
		int place = 1;
		Vector3 next = GameController.instance.missionManager.taskController.GetNextCheckPointPosition();
		// Applies the same rule as CalculatePlaces from the point of view of bot botId (row botId
		// + 1). The player counts at i = 0, and the bot itself and inactive racers are skipped.
		// The distance test uses the same next checkpoint for everyone.
		for (int i = 0; i < GameController.instance.raceController.botsCount + 1; i++) {
			Transform other = i == 0 ? player : bots[i - 1];
			if (!other.gameObject.activeSelf)
				continue;
			if (i != botId + 1 && ((Vector3.Distance(bots[botId].position, next) > Vector3.Distance(other.position, next) && (getPoints[i] == getPoints[botId + 1]) && (laps[i] == laps[botId + 1]))
				|| ((getPoints[i] > getPoints[botId + 1]) && (laps[i] == laps[botId + 1])) || (laps[i] > laps[botId + 1]))) {
				place++;
			}
		}

		return place;
	}

    public void StartTimer()
    {
		isTimerActive = true;
		timer = 0;
		// Single rides count down; other race types count up from 0.
		if (PlayerData.instance.currentRaceType == PlayerData.RaceType.SINGLE_RIDE) {
			isInvertTime = true;
		}
        StartCoroutine(Tick());

    }

    IEnumerator Tick()
    {
		int shownTime = timer;
        // If StopTimer clears the flag during a wait, the loop still adds and shows one more
        // second before it ends.
        while (isTimerActive)
        {
            yield return oneSecond;
            timer++;
			shownTime = timer;
			if(isInvertTime){
				// The shown value is the per-lap time times the lap count, minus the time elapsed.
				// With 60 s per lap and 3 laps, after 10 s it shows 170.
				shownTime = GameController.instance.missionManager.missions[GameController.instance.missionManager.currentMission].timeToLap * races[GameController.instance.missionManager.raceId].lapCount - shownTime;
			}
            GameController.instance.gameMenu.SetTimerText(shownTime);
        }
    }

    public void StopTimer()
    {
        isTimerActive = false;
    }

    public void SetTimeAtPoint(int racerId, int checkpointId)
    {
        // Ignored until Init has built times.
        if (times != null)
        {
            times[racerId, checkpointId] = timer;
        }
    }

    public int CheckFinalPlace()
    {
        // Recomputes the place now instead of using the value cached every half second.
        CalculatePlaces();
        return playerPlace;
    }

    public void ShowFinalTime()
    {
        GameController.instance.gameMenu.SetFinalTime(timer);
    }

    public void ShowFinalPlace(int place)
    {
        GameController.instance.gameMenu.SetFinalPlace(place);
    }

    public void SetGetPoint(int racerId, int checkpointId)
    {
        if (getPoints != null)
        {
            // Each hit adds one to the racer's counts. With 11 waypoints, the 10th hit adds a lap
            // and resets both counts to 0.
            lastCheckpoints[racerId]++;
            getPoints[racerId]++;
            if (getPoints[racerId] == aiControllers[0].waypointsContainer.waypoints.Count - 1)
            {
                GameController.instance.missionManager.taskController.ZeroVisitedCheckpoint(racerId);
                laps[racerId]++;
                getPoints[racerId] = 0;
				lastCheckpoints[racerId] = 0;
                // The check runs whenever any racer finishes a lap, so a bot's lap can also end
                // the mission.
                if (PlayerData.instance.currentRaceType == PlayerData.RaceType.KNOCK_OUT_RACE && isPlayerLast())
                {
                    Debug.Log("Player is lose couse he last in this race lap!!");
                    GameController.instance.missionManager.LoseMission();
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when every active bot has strictly more laps than the player; a bot on the
    /// same lap keeps the player in. With no active bots it returns true. Each RacerId.id is used
    /// directly as that bot's row in laps.
    /// </summary>
    private bool isPlayerLast()
    {
        List<Transform> tLst = MissionManager.GetActiveBotCars();
        Debug.Log("Player: " + laps[0]);
        foreach (Transform t in tLst)
        {
            Debug.Log("Bot (" + t.GetComponent<RacerId>().id + ") " + laps[t.GetComponent<RacerId>().id]);
            if (laps[t.GetComponent<RacerId>().id] <= laps[0])
            {
                return false;
            }
        }
        Debug.Log("============================");
        return true;
    }
}
