/*
 * Spins the object by a fixed Euler step and bobs it around its starting local position on every
 * physics step. Awake records the rest position first, and FixedUpdate flips the Arriba flag
 * whenever a height bound is reached.
 */
using UnityEngine;

public class AutoGiro : MonoBehaviour
{
    public Vector3 Giro = new Vector3(0,1,0);

    [Space]
    public Vector2 Levita = new Vector2(0.05f,-0.05f);
    /// <summary>
    /// Distance moved per physics step: with bounds 0.05 and -0.05, a full sweep of 0.1 takes 100
    /// steps.
    /// </summary>
    public float VelocidadLevita = 0.001f;
    private bool Arriba = true;
    private Vector3 OriPos;

    void Awake()
    {
        OriPos = transform.localPosition;
    }


    void FixedUpdate()//funcion que actualiza cada paso fisico
    {
        if (Giro != Vector3.zero) gameObject.transform.Rotate(Giro);


        if (VelocidadLevita != 0)
        {
            if (Arriba)
            {
                // The target lies 0.1 past the bound so the check below is met, and the snap then
                // clamps the overshoot.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, OriPos + new Vector3(0, Levita.x + 0.1f, 0), VelocidadLevita);
                if (gameObject.transform.localPosition.y >= OriPos.y + Levita.x)
                {
                    Arriba = false;
                    gameObject.transform.localPosition = new Vector3( OriPos.x, OriPos.y + Levita.x, OriPos.z);
                }
            }
            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, OriPos + new Vector3(0, Levita.y - 0.1f, 0), VelocidadLevita);
                if (gameObject.transform.localPosition.y <= OriPos.y + Levita.y)
                {
                    Arriba = true;
                    gameObject.transform.localPosition = new Vector3(OriPos.x, OriPos.y + Levita.y, OriPos.z);
                }
            }
        }
    }
}
