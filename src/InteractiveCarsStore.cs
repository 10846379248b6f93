/*
 * Spawns cars at configured zones on request. Awake computes each zone's rotation and, if a
 * trigger prefab is set, drops each zone onto the terrain and places a trigger there.
 * CreateCarInZone finds a zone by ID, clears it with a box overlap, then instantiates the car
 * prefab at the zone's pose.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractiveCarsStore : MonoBehaviour
{
	public InteractiveCreateZone[] InteractiveZones = null;
	public GameObject TriggerPrefab = null;

	Collider[] hitColliders = null;


	private void Awake()
	{
		// Sized 5, so CheckZone sees at most five colliders per call.
		hitColliders = new Collider[5];

		// The zones' rotations are filled in only after their constructors built Qua.
		for(int i = 0; i < InteractiveZones.Length; i++)
			InteractiveZones[ i ].Qua = Quaternion.Euler( InteractiveZones[ i ].Rotation );

		CreateTriggerZones();
	}

	void CreateTriggerZones()
	{
		if(TriggerPrefab == null)
			return;
		for(int i = 0; i < InteractiveZones.Length; i++)
		{
			InteractiveZones[ i ].Position.y = ControllerTerrain.GetHeight( ref InteractiveZones[ i ].Position ) + 0.1f;
			Instantiate( TriggerPrefab, InteractiveZones[ i ].PositionTriggerZone, TransEx.RotZero );
		}
		// Clearing the prefab makes any later call return early.
		TriggerPrefab = null;
	}

	public GameObject CreateCarInZone(int zoneID, CarsKinds typeCar)
	{
		for(int i = 0; i < InteractiveZones.Length; i++)
		{
			if(InteractiveZones[ i ].ID == zoneID)
			{
				CheckZone( InteractiveZones[ i ] );
				return CreateCar( InteractiveZones[ i ], typeCar );
			}
		}
		// An unknown ID yields a new empty GameObject rather than null.
		return new GameObject( "EmptyCar" );
	}

	GameObject CreateCar(InteractiveCreateZone icz, CarsKinds typeCar)
	{
		var ob = Instantiate( StaticDataObjects.Cars.GetPrefab( (int)typeCar, 2 ) );
		var trOb = ob.transform;
		trOb.position = icz.Position;
		trOb.rotation = icz.Qua;
		return ob;
	}


	void CheckZone(InteractiveCreateZone icz)
	{
		// Layer mask -1 hits all layers, and trigger colliders are ignored.
		var colLength = Physics.OverlapBoxNonAlloc( icz.Center, icz.HalfSize, hitColliders, icz.Qua,
									    -1, QueryTriggerInteraction.Ignore );
		if(colLength == 0)
			return;
		AboutCar ac;
		GameObject hitObject;
		CharAbout cha;
		List<GameObject> listCheck = new List<GameObject>();
		for(int i = 0; i < colLength; i++)
		{
			hitObject = hitColliders[ i ].gameObject;
			if(listCheck.Contains( hitObject ))
				continue;
			ac = hitObject.GetComponent<AboutCar>();
			if(ac != null)
			{
				// Cars with their AI disabled are destroyed and AI-driven ones stay, while
				// characters are lifted 3 units up.
				if(!ac.AI.enabled)
					Destroy( ac.GO );
				listCheck.Add( ac.GO );
			}
			else
			{
				cha = hitObject.GetComponent<CharAbout>();
				if(cha != null)
				{
					cha.TF.position += TransEx.V3Up * 3;
					listCheck.Add( cha.GO );
				}
			}
		}
	}
}
