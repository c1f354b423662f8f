// Plain stand-in of the Realistic Car Controller asset's AI driver; not the real asset.
using UnityEngine;

public class RCCAICarController : MonoBehaviour
{
	public RCCAIWaypointsContainer waypointsContainer;
}
