/*
 * Jumps the presenter's or student's Animator straight to a named state on layer 0, and can show
 * the student object.
 */
using UnityEngine;

public class Presentador : MonoBehaviour
{
    public Animator AnimPresentador;
    public Animator Alumno;
    public GameObject alumno;

    public void CambiarAnimPresentador(string Anim)
    {
        AnimPresentador.Play(Anim, 0);
    }

    public void CambiarAnimAlumno(string Anim)
    {
        Alumno.Play(Anim, 0);
    }

    public void ActivarAlumno()
    {
        alumno.SetActive(true);
    }
}
