/*
 * Wraps a mesh array so arrays of these serialize per entry.
 */
using UnityEngine;

[System.Serializable]
public class ListMeshs
{
    public Mesh[] meshs;
}
