/*
 * Drives an animator bool: it is set to state on entering this animator state and to its opposite
 * on leaving it.
 */
using UnityEngine;

public class SetParam : StateMachineBehaviour {
	public string parameter;
	public bool state;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool(parameter, state);
	}

	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool(parameter, !state);
	}
}
