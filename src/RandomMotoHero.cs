/*
 * At start, each skinned renderer gets a material picked at random from the list.
 */
using UnityEngine;

public class RandomMotoHero : MonoBehaviour {
	public SkinnedMeshRenderer[] renderers;
	public Material[] materials;
	// Use this for initialization
	void Start () {
		for(int i = 0; i < renderers.Length; i++){
			renderers[i].sharedMaterial = materials[Random.Range(0, materials.Length)];
		}
	}
}
