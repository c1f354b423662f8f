/*
 * Each renderer draws one random set index, then takes a random mesh and a random material from
 * that set's lists, so meshs and materials must line up by index.
 */
using UnityEngine;

public class RandomATV : MonoBehaviour {
	public MeshRenderer[] renderers;
	public ListMeshs[] meshs;
	public ListMaterials[] materials;
	// Use this for initialization
	void Start () {
		int randomId = 0;
		for(int i = 0; i < renderers.Length; i++){
			randomId = Random.Range(0, meshs.Length);
			renderers[i].GetComponent<MeshFilter>().sharedMesh = meshs[randomId].meshs[Random.Range(0, meshs[randomId].meshs.Length)];
			renderers[i].sharedMaterial = materials[randomId].materials[Random.Range(0, materials[randomId].materials.Length)];
		}
	}
}
