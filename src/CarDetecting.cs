/*
 * Stores a detection radius, a detection interval, a timer field and a static event that passes a
 * GameObject.
 */
using UnityEngine;

public class CarDetecting : MonoBehaviour 
{
	public float DetectRadius = 2f;
	public float TimeBetweenDetect = 0.5f;
	private float curTimer;

	public static event System.Action<GameObject> DetectEnd;
}
