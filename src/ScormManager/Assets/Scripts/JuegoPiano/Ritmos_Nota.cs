/*
 * Represents one scrolling note. Entering a collider whose name contains "NotaHolder" makes it
 * pressable and registers it with that holder, and leaving while still pressable counts as a miss.
 * A successful press reports a hit and hides the note shortly after. Activar restores the note for
 * a new run.
 */
using UnityEngine;
using System.Collections.Generic;


public class Ritmos_Nota : MonoBehaviour
{
    Quizz_Ritmos MiQuizz;
    [HideInInspector] public bool canBePressed;
    private void Start()
    {
        MiQuizz = GetComponentInParent<Quizz_Ritmos>();
    }

    public void Pressed()
    {
        if (canBePressed)
        {
            // Hides the note on a short delay. canBePressed stays true until the note is hidden.
            Invoke("Desactivar", .01f);
            MiQuizz.NormalHit();
        }

    }

    void Desactivar()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Holders are recognised by GameObject name, so they need "NotaHolder" in their name as
        // well as a Ritmos_Holder component.
        if (other.name.Contains("NotaHolder"))
        {
            canBePressed = true;
            other.gameObject.GetComponent<Ritmos_Holder>().NotasActivas.Add(this);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (canBePressed && other.name.Contains("NotaHolder"))
        {
            canBePressed = false;

            // Only a note that is still active counts the miss, but the holder's list is updated
            // either way.
            if (gameObject.activeSelf)
                MiQuizz.NoteMissed();

            other.gameObject.GetComponent<Ritmos_Holder>().NotasActivas.Remove(this);
            
            // The note is hidden five seconds after it leaves the holder.
            Invoke("Desactivar", 5);
        }
    }

    public void Activar()
    {
        // Cancels any pending Desactivar, so that a hide scheduled in the previous run cannot hide
        // the restored note.
        CancelInvoke();
        canBePressed = false;
        gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
