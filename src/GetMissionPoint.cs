/*
 * Gives a scene object a missionId, which defaults to 0.
 */
using UnityEngine;

public class GetMissionPoint : MonoBehaviour
{
    public int missionId;
}
