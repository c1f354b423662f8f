/*
 * Groups a track's sub-missions in play order with a per-lap time.
 */
using UnityEngine;

public class MultiMission : MonoBehaviour
{
    public string description;
    public Mission[] multiMission;
    public int timeToLap = 145;
}
