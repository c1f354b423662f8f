/*
 * At start, numbers the child mission points 0, 1, 2 and so on in hierarchy order as their mission
 * ids.
 */
using UnityEngine;

public class SuccesMissionIds : MonoBehaviour {
    private GetMissionPoint[] missions;

    void Start()
    {
        missions = GetComponentsInChildren<GetMissionPoint>();
        SetSuccesIds();
    }

    public void SetSuccesIds()
    {
        for (int i = 0; i < missions.Length; i++)
        {
            missions[i].missionId = i;
        }
    }
}
