using UnityEngine;

/// <summary>
/// The game scene's hub: the other scripts reach the player, menu, race and missions through it.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;
    public PlayerController player;
    public GameMenu gameMenu;
    public RaceController raceController;
    public MissionManager missionManager;
    public RCCCameraOrbit orbitCamera;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The orbit camera follows the car chosen in PlayerController.Awake.
        orbitCamera.target = player.currentPlayerCarTransform;
        orbitCamera.Init();
    }
}
