using UnityEngine;

/// <summary>
/// One stage of a MultiMission track. The children of checkpoints are its Checkpoints in driving order.
/// </summary>
[System.Serializable]
public class Mission
{
    public MissionManager.MissionType missionType;
    public string key;
    public int progressToFinish;
    public bool isNeedTimer;
    public int timerDuration;
    public Transform positionStart;
    public Transform checkpoints;
    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDeactivateStart;
    public GameObject[] objectsToDeactivate;
    public GameObject[] objectsToActivateFinish;
}
