using UnityEngine;

/// <summary>
/// The driver's hands in the cabin, following the player's car controller.
/// </summary>
public class hands : MonoBehaviour
{
    public RCCCarControllerV2 rccCarControl;
}
