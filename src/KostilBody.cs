using UnityEngine;

/// <summary>
/// Marker on each player car.
/// </summary>
public class KostilBody : MonoBehaviour
{
}
