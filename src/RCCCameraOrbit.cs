using UnityEngine;
using CnControls;


//-----------------------------------------------
//		    Realistic Car Controller
//
// This script is attached to the main camera. Orbits around the player car.
// Also holds touch inputs for rotation and pinch zoom.
//
//-----------------------------------------------

public class RCCCameraOrbit : MonoBehaviour
{

    /// <summary>
    /// Gets transform of the target.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Distance value. It's equal to Distance Offset which was assigned in RCC Camera in inspector at first. You can adjust the distance by your script.
    /// </summary>
	public float distance = 10.0f;                      // Distance value. It's equal to Distance Offset which was assigned in RCC Camera in inspector at first. You can adjust the distance by your script.

    /// <summary>
    /// X Speed of the camera.
    /// </summary>
	public float xSpeed = 250.0f;                       // X axis speed.
    
    /// <summary>
    /// Y Speed of the camera.
    /// </summary>
	public float ySpeed = 120.0f;                       // Y axis speed.

    /// <summary>
    /// The minimum Y limit.
    /// </summary>
	public float yMinLimit = -5.0f;                     // Minimum allwed Y value.
    
    /// <summary>
    /// The maximum Y limit.
    /// </summary>
	public float yMaxLimit = 80.0f;                     // Maximum allwed Y value.

    /// <summary>
    /// The height koef.
    /// </summary>
	public float heightKoef = 2.0f;                     // Height koef.

    /// <summary>
    /// The minimum distance.
    /// </summary>
	public float minDist = 10.0f;                     // Minimum allwed distance value.
    
    /// <summary>
    /// The maximum distance.
    /// </summary>
	public float maxDist = 50.0f;                     // Maximum allwed distance value.

    private float x;                                    // Current X axis value.
    private float y;                                    // Current Y axis value.
    private Transform transform;                        // Transform of the gameobject.

    /// <summary>
    /// The player transform.
    /// </summary>
	private Transform playerTransform;                  // Player car transform.

    /// <summary>
    /// The camera rotation.
    /// </summary>
	private Vector3 angles;                             // Angles of the player.
    private Transform startPosition;                    // Start position.
    private Rigidbody playerRigidbody;                  // Player rigid.

	/// <summary>
	/// isFirstTap skips each press's first frame; isCanSetPosition keeps one StartSetPosition call
	/// pending; isSetPositionNow lets SetPosition swing the camera.
	/// </summary>
	private bool isFirstTap = true;
	private bool isCanSetPosition = true;
	private bool isSetPositionNow = true;

    /// <summary>
    /// K koef of lerp
    /// </summary>
    public float k = 1f;

    private Quaternion rotation;						// Camera rotation.
	private Vector3 position;							// Camera position.

	private float xAxis;								// X axis input.
	private float yAxis;                                // Y axis input.
	
	private Touch touchZero;							// First finger.
	private Touch touchOne;								// Second finger.

	private Vector2 touchZeroPrevPos;					// Previous position of first finger.
	private Vector2 touchOnePrevPos;					// Previous position of second finger.

	private float prevTouchDeltaMag;					// Previous magnitude.
	private float touchDeltaMag;						// Current magnitude.
	private float deltaMagnitudeDiff;					// Difference between previous and current magnitudes for zoom action.

    private int xK;
    private int yK;

    /// <summary>
    /// Inits the orbit camera values.
    /// </summary>
    public void Init () {

		transform = GetComponent<Transform>();                                                                                                              			// Transform of the camera.

		playerTransform = GameController.instance.player.currentPlayerCarTransform;                                                                                     // Getting player car transform.
		// Its speed decides when the swing-back may begin.
		playerRigidbody = playerTransform.GetComponent<Rigidbody>();

		angles = playerTransform.rotation.eulerAngles;                                                                                                                      // All angles.
		x = angles.y;                                                                                                                                       			// Getting Y angle from all angles.
        // Starts heightKoef * 8 degrees above the car's pitch: 16 with the default of 2.
        y = angles.x + heightKoef * 8;     

        RCCCarCameraConfig[] configs = playerTransform.GetComponentsInChildren<RCCCarCameraConfig>();

        // With several configs under the car, the last one found sets the distance.
        if (configs.Length > 1)
            distance = configs[configs.Length - 1].distance;
        else
            distance = configs[0].distance;


        // Configuring Rigidbody.
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;

		CreateStartPositionObject ();

		Invoke ("SaveStartPosition", 1f);

	}

	/// <summary>
	/// Invisible, non-colliding marker parented to the car, so its rotation follows the car and
	/// serves as the swing-back target.
	/// </summary>
	private void CreateStartPositionObject(){
		startPosition = GameObject.CreatePrimitive (PrimitiveType.Cube).transform;
		startPosition.GetComponent<MeshRenderer> ().enabled = false;
		startPosition.GetComponent<Collider> ().enabled = false;
		startPosition.SetParent (playerTransform);
		// Placed distance behind and half the config height up: distance 10 and height 5 give 10
		// back, 2.5 up.
		startPosition.position = playerTransform.position - playerTransform.forward * distance + Vector3.up * playerTransform.GetComponentInParent<RCCCarCameraConfig>().height / 2f;
        startPosition.LookAt(playerTransform);
		startPosition.name = "CamStartPosition";
    }
	private void SaveStartPosition(){
	}

    /// <summary>
    /// Orbit camera tick.
    /// </summary>
    private void LateUpdate () {

		// Nothing runs until target is set; Init does not assign it.
		if (target) {

			// Getting rotation and position of the camera.
			rotation = transform.rotation;
			position = transform.position;

			// If using mouse.
			if (Input.GetMouseButton (0)) {
				
				// Ignoring first tap.
				if (isFirstTap) {
					// The first frame of a press only clears the flag, and orbiting starts on the
					// next frame.
					isFirstTap = false;

				// Using only 1 finger.
				} else if (Input.touchCount < 2) {

					// Getting inputs.
					xAxis = Mathf.Clamp (CnInputManager.GetAxis ("HorizontalTouch"), -1f, 1f);
					yAxis = Mathf.Clamp (CnInputManager.GetAxis ("VerticalTouch"), -1f, 1f);

					// Assining inputs.
					x += xAxis * xSpeed * 0.02f;
					// Full deflection gives 250 * 0.02 = 5 degrees of yaw and 2.4 of pitch per
					// frame.
					y -= yAxis * ySpeed * 0.02f;
					// Keeps pitch within yMinLimit to yMaxLimit, -5 to 80 by default.
					y = ClampAngle (y, yMinLimit, yMaxLimit);

					// Using two finger and zooming.
				} else if (Input.touchCount == 2) {

					// Store both touches.
					touchZero = Input.GetTouch (0);
					touchOne = Input.GetTouch (1);

					// Find the position in the previous frame of each touch.
					touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

					// Find the magnitude of the vector (the distance) between the touches in each frame.
					prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

					// Find the difference in the distances between each frame.
					deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

					// Fingers closing give a positive difference and move the camera out.
					// Spreading them 20 pixels brings it 10 units closer.
					distance += deltaMagnitudeDiff * .5f;

				}

			}

			//Clamping value of the distance between minDist and maxDist.
			distance = Mathf.Clamp (distance, minDist, maxDist);

		
			// With both touch axes idle, the swing-back runs, the first-tap skip is re-armed, and
			// StartSetPosition is scheduled once per idle spell. Any drag stops the swing-back.
			if (Mathf.Abs( CnInputManager.GetAxis ("HorizontalTouch")) <= .1f && Mathf.Abs( CnInputManager.GetAxis ("VerticalTouch")) <= .1f) {
				SetPosition ();
				isFirstTap = true;
				if (isCanSetPosition) {
					isCanSetPosition = false;
					Invoke ("StartSetPosition", 5f);
				}
			}else{
				isSetPositionNow = false;
				isCanSetPosition = true;
				// A drag drops the pending check, so the swing-back waits 5 s from the release.
				CancelInvoke ("StartSetPosition");
			}

			// Calculating new rotation.
			rotation = Quaternion.Euler (y, x, 0.0f);

			// Calculating new position with offset.
			position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position + (Vector3.up * heightKoef);


			// Both values are rebuilt from x, y and distance every frame. The camera sits distance
			// back along its view, plus heightKoef up.
			transform.rotation = rotation;
			transform.position = position;

		}
	}

	/// <summary>
	/// Re-checks every 5 seconds until the car moves at 1 unit per second or faster, then enables
	/// the swing-back until the next drag.
	/// </summary>
	private void StartSetPosition(){
		if(playerRigidbody.velocity.magnitude < 1){
			Invoke ("StartSetPosition", 5f);
			return;
		}
		isSetPositionNow = true;
	}

	private void SetPosition(){
		if(isSetPositionNow){
			// Only the rotation eases toward the marker, with k scaling the rate.
			transform.rotation = Quaternion.Lerp (transform.rotation, startPosition.rotation, Time.deltaTime * k);
			// Copied back so the rebuild from x and y keeps the eased rotation.
			x = transform.rotation.eulerAngles.y;
			y = transform.rotation.eulerAngles.x;
		}
		
	}

    /// <summary>
    /// Clamps the angle between min and max value.
    /// </summary>
    /// <returns>The angle.</returns>
    /// <param name="angle">Angle.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    static float ClampAngle(float angle, float min, float max)
	{

		// Wraps by one turn at most, then clamps: 370 becomes 10, which stays within -5 to 80.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;

		return Mathf.Clamp (angle, min, max);

	}

}
