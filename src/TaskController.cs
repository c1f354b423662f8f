using UnityEngine;

/// <summary>
/// The current mission's checkpoints, which racer has passed which on this lap, and the player's
/// guidance to the next one. Racer 0 is the player, bot i is racer i + 1.
/// </summary>
public class TaskController : MonoBehaviour
{
    private Mission mission;
    private Checkpoint[] checkpoints;
    private bool[,] visited;
    private int nextCheckpoint;
    private int lastCheckpoint;

    public void Navigator(Mission mission)
    {
        this.mission = mission;
        checkpoints = new Checkpoint[mission.checkpoints.childCount];
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoints[i] = mission.checkpoints.GetChild(i).GetComponent<Checkpoint>();
        }
        nextCheckpoint = 0;
        lastCheckpoint = -1;
        Activate(true);
    }

    public void Activate(bool isActive)
    {
        if (checkpoints == null)
            return;
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoints[i].gameObject.SetActive(isActive);
        }
    }

    public void ActiveAllCheckpoints()
    {
        Activate(true);
    }

    public void SetCheckpoints(int racers)
    {
        visited = new bool[racers, checkpoints.Length];
    }

    public void ZeroVisitedCheckpoint(int racer)
    {
        for (int i = 0; i < checkpoints.Length; i++)
        {
            visited[racer, i] = false;
        }
    }

    /// <summary>
    /// Only a racer's first pass of a checkpoint on a lap counts. The player's pass that ends a lap
    /// advances the mission.
    /// </summary>
    public void PassCheckpoint(int racer, int index)
    {
        if (visited[racer, index])
            return;
        visited[racer, index] = true;
        RaceController race = GameController.instance.raceController;
        if (racer == 0)
        {
            int laps = race.laps[0];
            race.SetLastCheckPoint(index);
            lastCheckpoint = index;
            nextCheckpoint = (index + 1) % checkpoints.Length;
            race.SetGetPoint(0, index);
            if (race.laps[0] > laps)
            {
                GameController.instance.missionManager.ChangeMissionProgress(1);
            }
        }
        else
        {
            race.SetTimeAtPoint(racer, index);
            race.SetGetPoint(racer, index);
        }
    }

    public void StartNewLap()
    {
        nextCheckpoint = 0;
    }

    public Vector3 GetNextCheckPointPosition()
    {
        return checkpoints[nextCheckpoint].transform.position;
    }

    public Vector3 GetPrevCheckPointPosition()
    {
        return lastCheckpoint < 0 ? mission.positionStart.position : checkpoints[lastCheckpoint].transform.position;
    }
}
