using UnityEngine;

/// <summary>
/// A bot's racer number: bots[i] is racer i + 1.
/// </summary>
public class RacerId : MonoBehaviour
{
    public int id;
}
