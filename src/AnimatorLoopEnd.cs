/*
 * On exit from the attached animator state, calls End on the object's CheatKostilForAnimatorLoop
 * when that component exists.
 */
using UnityEngine;

public class AnimatorLoopEnd : StateMachineBehaviour {

	public AnimatorLoopEnd () { }

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		CheatKostilForAnimatorLoop loop = animator.GetComponent<CheatKostilForAnimatorLoop> ();
		if (loop != null) {
			loop.End ();
		}
	}
}
