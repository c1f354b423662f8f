/*
 * Sets up the player's car and moves it around the track. Awake activates only the car at
 * PlayerData's selected index and caches its controller, rigidbody, camera point and dirt
 * particles; it also passes the controller to the cabin hands. SetPlayerPosition puts the car on
 * the terrain and schedules a freeze, and SetActivePlayerRCC freezes or releases it. SimpleRescue
 * puts the car back at the previous checkpoint.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject[] Cars;
    private GameObject currentPlayerCarGO;
    [HideInInspector]
    public Transform currentPlayerCarTransform;
    [HideInInspector]
    public RCCCarControllerV2 playerRCC;
    [HideInInspector]
    public KostilBody playerKostilBody;
    [HideInInspector]
    public Rigidbody playerRigidbody;
    private float tempMaxSpeed;

    public GameObject GetCurrentCar()
    {
        return currentPlayerCarGO;
    }

    #region DIRT
    public ParticleSystem[] dirtParticles;
    #endregion

    #region CARINFOS
    [HideInInspector]
    public CarInfos carInfos;
    #endregion

    #region CABINA_PARAMS
    public hands cabinaHands;
    #endregion

    #region CAMERA_PARAMS
    [HideInInspector]
    public Transform cabinaCameraInCarTransform;
    #endregion

    private RaycastHit hit;
    private Quaternion tempRot;
    private float distance;

    void Awake()
    {
        SetCurrentCar();
    }

    /// <summary>
    /// selectedCarId must be a valid index into Cars; every other car is deactivated.
    /// </summary>
    private void SetCurrentCar()
    {
        int playerCurCar = PlayerData.instance.selectedCarId;
        for (int i = 0; i < Cars.Length; i++)
        {
            if (i == playerCurCar)
            {
                Cars[i].SetActive(true);
                playerRCC = Cars[i].GetComponent<RCCCarControllerV2>();
                playerKostilBody = Cars[i].GetComponent<KostilBody>();
                Cars[i].GetComponent<RCCCarCameraConfig>().enabled = true;
                cabinaCameraInCarTransform = Cars[i].GetComponentInChildren<CabinaCameraPosition>().transform;
            }
            else
            {
                Cars[i].SetActive(false);
            }
        }
        currentPlayerCarGO = Cars[playerCurCar];
        currentPlayerCarTransform = currentPlayerCarGO.transform;
        playerRigidbody = currentPlayerCarGO.GetComponent<Rigidbody>();
        tempMaxSpeed = playerRCC.maxspeed;

        GetDirt();
        carInfos = currentPlayerCarTransform.GetComponent<CarInfos>();
        carInfos.GetColliders(currentPlayerCarTransform);
        carInfos.baseMeshSize = carInfos.baseModelMeshFilter.sharedMesh.bounds.size;
        carInfos.baseMeshCenter = carInfos.baseModelMeshFilter.sharedMesh.bounds.center;
        cabinaHands.rccCarControl = playerRCC;
    }

    #region DIRT_INIT
    /// <summary>
    /// Works in two passes: it counts the particles whose names contain Drill, then fills an array
    /// of exactly that size.
    /// </summary>
    private void GetDirt()
    {
        ParticleSystem[] particles = currentPlayerCarTransform.GetComponentsInChildren<ParticleSystem>();
        int dirtCounter = 0;
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i].name.Contains("Drill"))
            {
                dirtCounter++;
            }
        }

        dirtParticles = new ParticleSystem[dirtCounter];
        dirtCounter = 0;

        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i].name.Contains("Drill"))
            {
                dirtParticles[dirtCounter] = particles[i];
                dirtCounter++;
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns floor(log2(i)) for i above 1 and 0 otherwise: 8 gives 3, and 10 also gives 3.
    /// </summary>
    private int GetDegreeOfTwo(int i)
    {
        int sum = 0;

        while (i > 1)
        {
            i /= 2;
            sum++;
        }
        return sum;
    }

    /// <summary>
    /// Casts down from 100 units above the target over 150 units, against the Terrain layer only,
    /// so ground up to 50 units below the target is found. On a hit the car goes 2 units above it
    /// and is frozen one second later; otherwise it is placed at the exact position without a
    /// freeze.
    /// </summary>
    public void SetPlayerPosition(Vector3 position, Quaternion rotation, bool isNeedStopPlayer = false)
    {
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = Vector3.zero;
        currentPlayerCarTransform.rotation = rotation;
        if (Physics.Raycast(position + Vector3.up * 100, Vector3.down, out hit, 150f, 1 << LayerMask.NameToLayer("Terrain")))
        {
            currentPlayerCarTransform.position = hit.point + Vector3.up * 2;
            playerRigidbody.velocity = Vector3.zero;
            playerRigidbody.angularVelocity = Vector3.zero;
            Invoke("InvokedSetDeactivePlayer", 1);
        }
        else
        {
            currentPlayerCarTransform.position = position;
        }

        if (isNeedStopPlayer)
        {
            playerRigidbody.velocity = Vector3.zero;
        }
    }

    private void InvokedSetDeactivePlayer()
    {
        GameController.instance.player.SetActivePlayerRCC(false);
    }

    /// <summary>
    /// False makes the rigidbody kinematic and true lets physics move it; either way
    /// KillOrStartEngine is called when the engine is not running.
    /// </summary>
    public void SetActivePlayerRCC(bool isActive)
    {
        playerRigidbody.isKinematic = !isActive;
        if (!playerRCC.engineRunning)
        {
            playerRCC.KillOrStartEngine();
        }
    }
    /// <summary>
    /// Puts the car 2 units above the previous checkpoint, turned toward the next one with pitch
    /// and roll cleared, on the RescuedCar layer, and holds it kinematic for half a second.
    /// </summary>
    public void SimpleRescue()
    {
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = Vector3.zero;
        Debug.Log("simplerescue");
        carInfos.SetLayer(LayerMask.NameToLayer("RescuedCar"));
        currentPlayerCarTransform.position = GameController.instance.missionManager.taskController.GetPrevCheckPointPosition() + Vector3.up * 2;
        currentPlayerCarTransform.LookAt(GameController.instance.missionManager.taskController.GetNextCheckPointPosition());
        Vector3 rot = currentPlayerCarTransform.eulerAngles;
        rot.z = 0;
        rot.x = 0;
        currentPlayerCarTransform.eulerAngles = rot;
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = Vector3.zero;
        playerRigidbody.isKinematic = true;
        Invoke("DeactiveKinematic", 0.5f);
    }
    private void DeactiveKinematic()
    {
        playerRigidbody.isKinematic = false;
    }
    public void RescueAfterWater()
    {
        SimpleRescue();
    }

    private void SetZeroRotation()
    {
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = Vector3.zero;
        tempRot = currentPlayerCarTransform.rotation;
        tempRot.x = 0;
        tempRot.z = 0;
        tempRot.w = 1;
        currentPlayerCarTransform.rotation = tempRot;
    }
}
