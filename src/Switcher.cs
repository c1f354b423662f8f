/*
 * Switches the scene between location looks. ActivateTerrain hides all terrains, then shows one
 * and applies its skybox, ambient color, dirt and water materials and light intensity. Start can
 * take the location from PlayerData, and if isNeedSetDefaultAtStart is set it then switches to
 * index 0, which replaces the loaded one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Switcher : MonoBehaviour {

    public bool isNeedSetDefaultAtStart;
    public LocationInfo[] terrains;
    public MeshRenderer[] dirtsMeshRenderers;
    public MeshRenderer[] waterMeshRenderers;
    private Collider[] waterColliders;
    public Light directionalLight;
    public bool isNeedLoadFromData;

	// Use this for initialization
	void Start () {
        if(isNeedLoadFromData)
        {
            ActivateTerrain(PlayerData.instance.selectedLocation);
        }
        // Each water renderer's collider is cached; empty renderer slots leave a null entry.
        waterColliders = new Collider[waterMeshRenderers.Length];
        for (int i = 0; i < waterColliders.Length; i++)
        {
            if(waterMeshRenderers[i])
                waterColliders[i] = waterMeshRenderers[i].GetComponent<Collider>();
        }
        if (isNeedSetDefaultAtStart)
            OnClickSummerButton();
	}

    [ContextMenu("Summer")]
    public void OnClickSummerButton()
    {
        ActivateTerrain(0);
    }

    [ContextMenu("Winter")]
    public void OnClickWinterButton()
    {
        ActivateTerrain(1);
    }

    [ContextMenu("Desert")]
    public void OnClickDesertButton()
    {
        ActivateTerrain(2);
    }
    /// <summary>
    /// id must be a valid index into terrains. sharedMaterial assigns each material directly,
    /// without making a copy per renderer.
    /// </summary>
    public void ActivateTerrain(int id)
    {
        for (int i = 0; i < terrains.Length; i++)
        {
            terrains[i].terrainGO.SetActive(false);
        }
        RenderSettings.skybox = terrains[id].skybox;
        RenderSettings.ambientSkyColor = terrains[id].ambientSkyColor;
        terrains[id].terrainGO.SetActive(true);
        for (int i = 0; i < dirtsMeshRenderers.Length; i++)
        {
            dirtsMeshRenderers[i].sharedMaterial = terrains[id].dirtMaterial;
        }
        for (int i = 0; i < waterMeshRenderers.Length; i++)
        {
            if(waterMeshRenderers[i])
                waterMeshRenderers[i].sharedMaterial = terrains[id].waterMaterial;
        }
        directionalLight.intensity = terrains[id].directionalLightIntensity;
    }
}
