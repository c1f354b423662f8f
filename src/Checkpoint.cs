using UnityEngine;

/// <summary>
/// A trigger on the track: the player's car is racer 0, a bot's car is racer RacerId.id.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    public int checkpointIndex;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameController.instance.missionManager.taskController.PassCheckpoint(0, checkpointIndex);
        }
        else if (other.GetComponent<RacerId>())
        {
            GameController.instance.missionManager.taskController.PassCheckpoint(other.GetComponent<RacerId>().id, checkpointIndex);
        }
    }
}
