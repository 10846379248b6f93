/*
 * On exit from the attached animator state, calls Begin on the object's CheatKostilForAnimatorLoop
 * when that component exists.
 */
using UnityEngine;

public class AnimatorLoopBegin : StateMachineBehaviour {

	public AnimatorLoopBegin () { }

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		CheatKostilForAnimatorLoop loop = animator.GetComponent<CheatKostilForAnimatorLoop> ();
		if (loop != null) {
			loop.Begin ();
		}
	}
}
