/*
 * Records the starting position and rotation of every transform on the Street layer, this object's
 * own included, once in Awake. Each time the object is enabled it puts them all back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResetObstacles : MonoBehaviour 
{
	List<Transform> moveObjectsTransforms;
	Vector3[] positions;
	Quaternion[] rotations;
	
	void Awake() 
	{
		moveObjectsTransforms = new List<Transform>();
		
		Transform[] trans = GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < trans.Length; i++) 
		{
			if (trans[i].gameObject.layer == LayerMask.NameToLayer("Street")) 
			{
				moveObjectsTransforms.Add(trans[i]);
			}
		}
		
		positions = new Vector3[moveObjectsTransforms.Count];
		rotations = new Quaternion[moveObjectsTransforms.Count];
		
		for (int i = 0; i < moveObjectsTransforms.Count; i++) 
		{
			positions[i] = moveObjectsTransforms[i].position;
			rotations[i] = moveObjectsTransforms[i].rotation;
		}
	}
	
	void OnEnable() 
	{
		// Awake runs before the first OnEnable, so the stored poses already exist when this first
		// runs.
		Reset();
	}
	
	void Reset() 
	{
		for (int i = 0; i < moveObjectsTransforms.Count; i++) 
		{
			moveObjectsTransforms[i].position = positions[i];
			moveObjectsTransforms[i].rotation = rotations[i];
		}
	}
}
