/*
 * At start, scales every child particle system's size and speed by multiplier and moves its
 * lifetime halfway toward that factor (3 gives 2). It then restarts each system.
 */
using UnityEngine;

/// <summary>
/// Multiply particle according to size
/// </summary>
public class ParSysScrnMult : MonoBehaviour {

	public float multiplier = 1.0f;
	

	void Start () {

        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ps)
        {
            p.startSize *= multiplier;
            p.startSpeed *= multiplier;
            p.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
            p.Clear();
            p.Play();
        }
    }
}
