using UnityEngine;

public class Anim_CambioHealth : StateMachineBehaviour
{
    Health hlt;
    public float Stamina = 100f;
    public float Stres = -100f;


	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		// Health is looked up once on the first entry and cached; OnStateExit relies on a Health
		// existing in the animator's parents.
		if(!hlt)hlt = animator.gameObject.GetComponentInParent<Health>();
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        hlt.CambioVida(Stamina);
        hlt.CambioStres(Stres);
    }
}
