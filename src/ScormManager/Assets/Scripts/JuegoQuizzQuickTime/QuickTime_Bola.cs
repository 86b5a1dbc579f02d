/*
 * Tracks whether this object overlaps the area collider of its parent Quizz_QuickTime. DentroArea
 * is set on 2D trigger enter and cleared on exit, and other colliders are ignored.
 */
using UnityEngine;

public class QuickTime_Bola : MonoBehaviour
{
    Quizz_QuickTime MiQuizz;
    public bool DentroArea;

    void Start()
    {
        MiQuizz = GetComponentInParent<Quizz_QuickTime>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision == MiQuizz.AreaCol)
        {
            DentroArea = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision == MiQuizz.AreaCol)
        {
            DentroArea = false;
        }
    }



}
