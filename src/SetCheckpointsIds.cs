/*
 * Editor context-menu helper that numbers the child checkpoints 0, 1, 2 and so on in hierarchy
 * order.
 */
using UnityEngine;

public class SetCheckpointsIds : MonoBehaviour 
{
	[ContextMenu("SetIds")]
	public void SetIds()
	{
		Checkpoint[] lst = GetComponentsInChildren<Checkpoint> ();
		for(int i = 0; i < lst.Length; i++){
			lst[i].checkpointIndex = i;
		}
	}
}
