/*
 * Collects all colliders under a car, inactive ones included; GetColliders must run before
 * SetLayer moves them all to one layer.
 */
using UnityEngine;

public class CarInfos : MonoBehaviour
{
    public MeshFilter baseModelMeshFilter;
    [HideInInspector]
    public Vector3 baseMeshSize;
    [HideInInspector]
    public Vector3 baseMeshCenter;
    private Collider[] colliders;

    public void GetColliders(Transform car)
    {
        colliders = car.GetComponentsInChildren<Collider>(true);
    }

    public void SetLayer(int layer)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].gameObject.layer = layer;
        }
    }
}
