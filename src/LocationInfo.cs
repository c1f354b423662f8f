/*
 * Serializable bundle of one location's scene-look settings; light intensity defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class LocationInfo {
    public Material skybox;
    public GameObject terrainGO;
    public Color ambientSkyColor;
    public Material dirtMaterial;
    public bool isWaterIce;
    public Material waterMaterial;
	public float directionalLightIntensity = 1;
}
