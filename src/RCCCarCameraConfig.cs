/*
 * Each time this object is enabled, it copies its distance and height into the scene's
 * RCCCarCamera; the orbit camera also reads these values when it sets up.
 */
using UnityEngine;
using UnityEngine.UI;

public class RCCCarCameraConfig : MonoBehaviour {

    public float distance = 10f;
    public float height = 5f;

    private void OnEnable()
    {
        RCCCarCamera carCamera = FindObjectOfType<RCCCarCamera>();

        if (!carCamera)
            return;

        // Nothing changes if no car camera exists or its object has no Camera.
        Camera camera = carCamera.GetComponent<Camera>();

        if (!camera)
            return;

        if(camera.GetComponent<RCCCarCamera>())
        {
            camera.GetComponent<RCCCarCamera>().distance = distance;
            camera.GetComponent<RCCCarCamera>().height = height;
        }
    }
}
