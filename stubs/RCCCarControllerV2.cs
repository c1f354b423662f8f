// Plain stand-in of the Realistic Car Controller asset (car physics, AI driver, chase camera); not the real asset.
// It holds the values the game's scripts set; the car physics itself is not rebuilt.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public float maxspeed = 180f;
	public float engineTorque = 1500f;
	public float brake = 2500f;
	public float steerHelper = .1f;
	public float downForce = 25f;
	public WheelCollider FrontLeftWheelCollider;
	public WheelCollider FrontRightWheelCollider;
	public WheelCollider RearLeftWheelCollider;
	public WheelCollider RearRightWheelCollider;
	public bool engineRunning;

	public void KillOrStartEngine()
	{
		engineRunning = !engineRunning;
	}
}
