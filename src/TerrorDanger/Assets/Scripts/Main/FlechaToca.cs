/*
 * Records whether it is touching a trigger tagged Comodin or Pregunta as two exclusive flags.
 * Other tags change nothing, and nothing clears the flags on exit.
 */
using UnityEngine;

public class FlechaToca : MonoBehaviour
{
    public bool comodin;
    public bool pregunta;
    private void OnTriggerStay(Collider other)
    {
      if(other.gameObject.tag=="Comodin")
      {
            comodin = true;
            pregunta = false;
      }
      else if(other.gameObject.tag=="Pregunta")
        {
            pregunta = true;
            comodin = false;
        }
    }
}
