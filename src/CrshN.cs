/*
 * Holds one target GameObject, which SetTarget assigns and DisableTarget sets to null.
 */
using UnityEngine;

public class CrshN : MonoBehaviour
{
	public GameObject Target;

	private void Start() { }

	public void SetTarget(GameObject trg)
	{
		Target = trg;
	}

	public void DisableTarget()
	{
		Target = null;
	}
}
