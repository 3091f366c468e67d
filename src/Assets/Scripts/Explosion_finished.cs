using UnityEngine;

public class Explosion_finished : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Destroys the whole animated object when this state exits, so each explosion removes
        // itself.
        Destroy(animator.gameObject);
    }
}
