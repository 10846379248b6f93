/*
 * Shows a pooled arrow above each tracked target while it is near basePos. targets, arrows and
 * displacement share indices; arrows are never removed one by one, and LateUpdate hides arrows
 * beyond the target count. Adding or removing targets reruns UpdateDisplacement so each index's
 * height follows its target.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultitargetPointer : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest instance.
	/// </summary>
	public static MultitargetPointer I;
	[SerializeField] private GameObject prefabArrow;
	[SerializeField] private float dist = 25;
	[SerializeField] private Transform FLCam;
	[SerializeField] private List<Transform> targets = new List<Transform>(10);
	private List<Transform> arrows = new List<Transform>(10);
	private List<Vector3> displacement = new List<Vector3>(10);
	public Transform basePos;
	Camera FLC;
	Renderer[] tempRens;
	float[] tempY;

	void Awake()
	{
		I = this;
	}

	void Start()
	{
		FLC = FLCam.GetComponent<Camera>();
		CheckArrowCount();
		UpdateDisplacement();
	}

	public void AddTarget(Transform targ)
	{
		targets.Add(targ);
		CheckArrowCount();
		UpdateDisplacement();
	}

	public void AddTargets(Transform[] targ)
	{
		targets.AddRange(targ);
		CheckArrowCount();
		UpdateDisplacement();
	}

	public void ClearTargets()
	{
		targets.Clear();
		foreach(var a in arrows)
		{
			a.Recycle();
		}
		arrows.Clear();
	}

	public void RemoveTarget(Transform targ)
	{
		targets.Remove(targ);
		UpdateDisplacement();
	}

	public void RemoveTargets(Transform[] targ)
	{
		for(int i = 0; i < targ.Length; i++)
		{
			int index = targets.IndexOf(targ[i]);
			if(index != -1)
			{
				targets.RemoveAt( index );
			}
		}
		UpdateDisplacement();
	}

	void CheckArrowCount()
	{
		while(targets.Count > arrows.Count)
		{
			// Spawned arrows are parented here and tilted -90° about X.
			arrows.Add( prefabArrow.Spawn( TransEx.V3Zero, Quaternion.Euler( -90, 0, 0 ), transform ).transform );
		}
	}

	void UpdateDisplacement()
	{
		while(displacement.Count < targets.Count)
		{
			displacement.Add( new Vector3() );
		}
		for(int i = 0; i < targets.Count; i++)
		{
			// A target destroyed but not yet dropped by LateUpdate is skipped; it is dropped there.
			if(targets[ i ] == null)
			{
				continue;
			}
			tempRens = targets[ i ].GetComponentsInChildren<Renderer>();
			tempY = new float[ tempRens.Length ];
			for(int j = 0; j < tempRens.Length; j++)
			{
				// Height above the pivot is a renderer's top plus a 20% extent margin and 0.5;
				// particle renderers get negative infinity so they never win the Max. Example:
				// center 1 above pivot, extents.y 1 gives 1 + 1.2 + 0.5 = 2.7.
				tempY[ j ] = tempRens[ j ].GetComponent<ParticleSystem>() == null ?
								( tempRens[ j ].bounds.center - targets[ i ].position ).y + tempRens[ j ].bounds.extents.y * 1.2f + 0.5f :
								Mathf.NegativeInfinity;
			}
			displacement[ i ] = new Vector3( 0, Mathf.Max( tempY ), 0 );
		}
	}


	void LateUpdate()
	{
		// Iterating backward keeps the indices of entries not yet visited valid when one is
		// removed.
		for(int i = targets.Count - 1; i >= 0; i--)
		{
			if(targets[ i ] == null)
			{
				RemoveTarget( targets[ i ] );
			}
		}
		for(int i = 0; i < targets.Count; i++)
		{
			// dist is compared with a squared length, so 25 shows arrows within 5 units.
			if((targets[ i ].position - basePos.position).sqrMagnitude < dist)
			{
				arrows[ i ].position = targets[ i ].position + displacement[ i ];
				if(!arrows[ i ].gameObject.activeSelf)
				{
					arrows[ i ].gameObject.SetActive( true );
				}
			}
			else
			{
				if(arrows[ i ].gameObject.activeSelf)
				{
					arrows[ i ].gameObject.SetActive( false );
				}
			}
		}
		for(int i = targets.Count; i < arrows.Count; i++)
		{
			if(arrows[ i ].gameObject.activeSelf)
			{
				arrows[ i ].gameObject.SetActive( false );
			}
		}
	}
}
