// Plain stand-in of the Realistic Car Controller asset's chase camera; not the real asset.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
	public float distance = 6f;
	public float height = 2f;
}
