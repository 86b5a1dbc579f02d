/*
 * Runs a quiz by keeping a list of Quizz_Base questions, showing one at a time and counting hits
 * and misses through Acierto and Fallo. Next hides and removes the current question. It then
 * either picks another automatically after the NewPreg sound, or sets PreguntaLista so an external
 * call to EligePregunta can choose one. Once the list is empty it calls Final, which plays
 * FinalClip and raises EventoFinal. PreguntaLista is the shared gate: EligePregunta and
 * PreguntaFinal do nothing while it is false. All sounds pass through PlaySound's short delayed
 * Play on one AudioSource, and a question only appears once that source is silent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class Quizz_Controller : MonoBehaviour
{
    [Header("CONFIG")]
    [Tooltip("El Quizz se reproduce y continua automaticamente de principio a fin, útil para hacer testeos")]
    public bool Automatico;
    [Tooltip("Las preguntas del Quizz se ordenan aleatoriamente al principio de la escena")]
    public bool RandomOrder;

    [Header("Preguntas Categorias")]
    public List<Quizz_Base> Preguntas;

    [Header("UI")]
    public TextMeshProUGUI TxtAciertos;
    public TextMeshProUGUI TxtFallos;

    [Header("SONIDO")]
    public AudioClip NewPreg;
    public AudioClip CheckResp;
    public AudioClip FinalClip;

    [Header("EVENTOS")]
    public UnityEvent EventoAcierto;
    public UnityEvent EventoFallo;
    public UnityEvent EventoFinal;

    [Header("DEBUG")]
    [SerializeField] private int Aciertos;
    [SerializeField] private int Fallos;

    [Tooltip("Oculta el inventario durante los puzzles")]
    public bool OcultarInventario = true;
    [HideInInspector] public bool PreguntaLista = true;

    public Quizz_Base PreguntaActual;

    [HideInInspector] public AudioSource AS;

    // func
    private bool PreguntaFinalActiva;
    private bool Check;
    private bool ErrorFinal;

    // sonido
    private AudioClip sonido;

    #region Inicio
    void Start()
    {
        // AS must be set before any PlaySound or ActivarPreguntaActual call, because both read it.
        AS = GetComponent<AudioSource>();

        // EligePreguntaAuto indexes Preguntas without checking the count, so automatic mode needs
        // at least one question here.
        if (Automatico) EligePreguntaAuto();
    }
    #endregion

    #region funciones
    /// <returns>El número de preguntas acertadas.</returns>
    public int GetAciertos()
    {
        return Aciertos;
    }

    /// <returns>El número de preguntas falladas.</returns>
    public int GetFallos()
    {
        return Fallos;
    }

    public void Acierto()
    {
        Aciertos++;
        EventoAcierto.Invoke();

        if (TxtAciertos) TxtAciertos.text = "Aciertos: " + Aciertos.ToString();
    }

    public void Fallo()
    {
        Fallos++;
        EventoFallo.Invoke();
        
        // Flags a miss made during the final question so CorrutinaFinal repeats instead of
        // reopening PreguntaLista.
        if (PreguntaFinalActiva) ErrorFinal = true;

        if (TxtFallos) TxtFallos.text = "Fallos: " + Fallos.ToString();
    }

    public void Next()
    {
        if (PreguntaActual)
        {
            PreguntaActual.gameObject.SetActive(false);
            // Removing the answered question means each one is asked at most once, and the
            // shrinking count decides when Final is reached.
            if (Preguntas.Contains(PreguntaActual))
                Preguntas.Remove(PreguntaActual);
        }
        PreguntaActual = null;

        if (Preguntas.Count > 0)
        {
            if (Automatico)
            {
                if (NewPreg)
                {
                    PlaySound(NewPreg);
                    // Choosing only after NewPreg.length lets the announcement finish before the
                    // next question starts.
                    Invoke(nameof(EligePreguntaAuto), NewPreg.length);
                }
                else EligePreguntaAuto();
            }
            else
            {
                // In manual mode, Next only re-enables selection; the next question waits for
                // another EligePregunta call.
                if (!PreguntaFinalActiva)
                    PreguntaLista = true;
                else
                    Check = true;
            }
        }
        else
        {
            Final();
        }
    }

    private void EligePreguntaAuto()
    {
        int j;
        //pregunta random:
        if (RandomOrder)
        {
            // The upper bound of the int Range is exclusive, so with 3 questions left j is 0, 1 or
            // 2.
            j = UnityEngine.Random.Range(0, Preguntas.Count);
            PreguntaActual = Preguntas[j];
            StartCoroutine(ActivarPreguntaActual());
        }
        else //Pregunta en orden:
        {
            // Because Next removes answered questions, index 0 always steps through the remaining
            // list in its stored order.
            j = 0;
            PreguntaActual = Preguntas[j];
            StartCoroutine(ActivarPreguntaActual());
        }
    }

    public void EligePregunta(int j = 0)
    {
        if (!PreguntaLista) return;
        else
        {
            PreguntaLista = false;
            if (RandomOrder) //pregunta random:
            {
                j = UnityEngine.Random.Range(0, Preguntas.Count);
                PreguntaActual = Preguntas[j];
                StartCoroutine(ActivarPreguntaActual());
            }
            else
            {
                // An index past the end falls back to the first question. For example, j = 5 with
                // 3 questions left picks Preguntas[0].
                if (Preguntas.Count > j)
                    PreguntaActual = Preguntas[j];
                else
                    PreguntaActual = Preguntas[0];
                StartCoroutine(ActivarPreguntaActual());
            }
        }
    }

    IEnumerator ActivarPreguntaActual()
    {
        yield return new WaitForEndOfFrame();
        // The question becomes active only after the end of the frame and once the AudioSource
        // stops. A long clip therefore delays its appearance.
        yield return new WaitWhile(() => AS.isPlaying);
        PreguntaActual.gameObject.SetActive(true);
    }

    public void Final()
    {
        if (FinalClip) PlaySound(FinalClip);
        FinalDeJuego();
    }

    private void FinalDeJuego()
    {
        EventoFinal.Invoke();
    }

    public void PreguntaFinal()
    {
        // Shares the PreguntaLista gate with EligePregunta, so a regular question and the final
        // one cannot start together.
        if (!PreguntaLista) return;
        PreguntaLista = false;
        PreguntaFinalActiva = true;
        StartCoroutine("CorrutinaFinal");
    }

    IEnumerator CorrutinaFinal()
    {
        List<GameObject> ListaBotones = new List<GameObject>();

        foreach (GameObject pregunta in ListaBotones)
        {
            pregunta.SetActive(true);
            yield return new WaitUntil(() => Check);
            Check = false;
            pregunta.SetActive(false);
            if (ErrorFinal)
            {
                break;
            }
        }

        if (ErrorFinal)
        {
            ErrorFinal = false;
            StartCoroutine(CorrutinaFinal());
        }
        else
        {
            PreguntaLista = true;
        }
    }
    #endregion

    #region Desactivado

    /// <summary>
    /// Permite ejecutar un sonido en el AudioSource de este script
    /// </summary>
    /// <param name="clip">El audio que se va a reproducir</param>
    public void PlaySound(AudioClip clip)
    {
        // Cancelling the pending Play means that when several clips are requested within 0.01 s,
        // only the last one is played.
        CancelInvoke("Play");
        sonido = clip;
        Invoke(nameof(Play), 0.01f);
    }

    /// <summary>
    /// Reproduce soldo el clip guardado en la variable.
    /// </summary>
    private void Play()
    {
        if (AS.isActiveAndEnabled)
        {
            // Stop cuts any clip already sounding before the new one starts. If the AudioSource is
            // inactive or disabled, nothing plays.
            AS.Stop();
            if (sonido != null)
            {
                AS.PlayOneShot(sonido);
            }
        }
    }
    #endregion
}
