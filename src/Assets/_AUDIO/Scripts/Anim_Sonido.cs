/*
 * Links a sound to an animator state by fetching the AudioControl on the animated object when the
 * state is entered; the update and exit callbacks reuse that reference.
 */
using UnityEngine;

public class Anim_Sonido : StateMachineBehaviour
{
    private AudioControl Audio;

    public bool Loop = true;
    public bool EndOnExit = true;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Audio = animator.gameObject.GetComponent<AudioControl>();
        if (Loop == false) { Audio.ReproducirClip(); }
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // In loop mode, a new random clip starts whenever the source goes silent while the state
        // stays active.
        if (Loop == true && Audio.AS.isPlaying == false)
        {
            Audio.ReproducirClip();
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (EndOnExit == true){Audio.AS.Stop();}
    }
}
