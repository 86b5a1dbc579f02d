/*
 * Fires the Animator's Acierto trigger when Play gets true, and Fallo otherwise.
 */
using UnityEngine;

public class InvokeAnim : MonoBehaviour
{
    Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Play(bool Acierto)
    {
        if(Acierto)
            anim.SetTrigger("Acierto");
        else
            anim.SetTrigger("Fallo");


    }
}
