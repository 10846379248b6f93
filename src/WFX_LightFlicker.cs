/*
 * Toggles the required Light, then waits time seconds. At least one frame passes even when time is
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {
	
	float timer;
	public float time = 0.05f;
	
	void Start () {
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker () {
		while (true) {
			GetComponent<Light>().enabled = ! GetComponent<Light>().enabled;
			do {
				timer -= Time.deltaTime;
				yield return null;
			} while (timer > 0);
			timer = time;
		}
	}
}
