/*
 * At start, each child mission point gets a random mission id from 0 up to, but not including, the
 * mission manager's mission count.
 */
using UnityEngine;

public class RandomizeMissionIds : MonoBehaviour {
    private GetMissionPoint[] missions;
	void Start () {
        missions = GetComponentsInChildren<GetMissionPoint>();
        SetRandomIds();
	}
	
    public void SetRandomIds()
    {
        int count = GameController.instance.missionManager.missions.Length;
        if (missions != null)
        {
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i].missionId = Random.Range(0, count);
            }
        }
    }
}
