/*
 * Wraps a material array so arrays of these serialize per entry.
 */
using UnityEngine;

[System.Serializable]
public class ListMaterials
{
    public Material[] materials;
}
