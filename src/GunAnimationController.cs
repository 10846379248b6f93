/*
 * Copies the player animator's GunHold float onto this object's animator every frame.
 */
using UnityEngine;

public class GunAnimationController : MonoBehaviour {

	public Animator playerAnim;
	Animator thisAnim;

	void Start () {
		thisAnim = GetComponent<Animator>();
	
	}
	
	void Update () {
		thisAnim.SetFloat("GunHold", playerAnim.GetFloat("GunHold"));
	}
}
