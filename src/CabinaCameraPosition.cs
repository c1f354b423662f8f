using UnityEngine;

/// <summary>
/// Marks where the cabin camera sits in a player car.
/// </summary>
public class CabinaCameraPosition : MonoBehaviour
{
}
