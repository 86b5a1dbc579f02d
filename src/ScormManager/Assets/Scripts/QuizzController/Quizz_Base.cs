/*
 * Serves as the base for quiz questions. It finds its Quizz_Controller and Concurso parents, shows
 * the question text and runs the shared answer flow. Each enable registers the question as the
 * controller's current one, calls ResetPuzzle and fires EventoInicio. Correcto and Fallo are
 * coroutines that play a check sound, animate, raise events, report to the controller and wait for
 * clips before calling Final or ResetPuzzle. PreguntaInteractiva blocks input during those waits,
 * and PreguntaContestada keeps a question from being resolved twice; subclasses override these
 * steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using TMPro;
using UnityStandardAssets.Characters.FirstPerson;

public class Quizz_Base : MonoBehaviour
{
    [Header("QUIZZ")]
    [TextArea(1, 3)] public string Pregunta;
    [Tooltip("Ignora la demora para comprobar si la respuesta es correcta (boton en amarillo)")] public bool IgnoreCheckResp;
    [Tooltip("La prueba se resetea y reinicia si se falla")] public bool ResetMode = true;

    [Header("COLORS")]
    //Colores para cambiar los estados de los botones
    public Color ColorOriginal = new Color32(200, 200, 200, 128); //Gris claro
    public Color ColorSelected = new Color32(255, 156, 0, 255); //Amarillo oscuro
    public Color ColorAcierto = new Color32(134, 210, 149, 255);
    public Color ColorFallo = new Color32(186, 71, 83, 255);

    [Header("SONIDO")]
    //Sonidos para locución de la pregunta actual
    public AudioClip Locucion;
    public AudioClip AciertoClip;
    public AudioClip FalloClip;
    public AudioClip NormalClip;

    [HideInInspector] protected FirstPersonController FPS;

    [Header("EVENTOS")]
    [Tooltip("Desactiva el jugador en el Evento Inicio y lo activa en el Evento Final")] public bool DescativarActivarJugador = true;
    public UnityEvent EventoInicio;
    public UnityEvent EventoAcierto;
    public UnityEvent EventoFallo;
    public UnityEvent EventoFinal;


    [HideInInspector] public Quizz_Controller Controller;
    [HideInInspector] public Concurso ConcursoController;
    [HideInInspector] public Quizz_DragItem currentItem;
    protected TextMeshProUGUI TxtPregunta;

    /// <summary>
    /// Makes the setup in Awake run once, even if Awake is called again.
    /// </summary>
    protected bool Configurado;
    protected bool is3D;

    [HideInInspector] public bool PreguntaInteractiva;
    /// <summary>
    /// Set when the outcome is final, and cleared by ResetPuzzle.
    /// </summary>
    protected bool PreguntaContestada;

    protected virtual void Awake()
    {
        if (!Configurado)
        {
            Configurado = true;
            Controller = GetComponentInParent<Quizz_Controller>();
            ConcursoController = GetComponentInParent<Concurso>();
            // Searches the whole scene for the player controller, not only the objects below this
            // one.
            FPS = FindObjectOfType<FirstPersonController>();

            // Wires the player controller to be turned off at EventoInicio and back on at
            // EventoFinal. Nothing is wired when no player is found.
            if (DescativarActivarJugador)
                AutoConfigPlayerDisabler();

            // The first TextMeshProUGUI found in this object or its children becomes the question
            // label.
            TxtPregunta = GetComponentInChildren<TextMeshProUGUI>();
            TxtPregunta.text = Pregunta;
        }
    }

    /// <summary>
    /// Pairs an answer value with the Ids it matches. Quizz_Conecta treats two answers as a pair
    /// when their lists share an Id.
    /// </summary>
    [System.Serializable]
    public struct RespuestaID<T>
    {
        public T Respuesta;
        public List<int> Id;
    }

    protected virtual void OnEnable()
    {
        // Registers this question before ResetPuzzle and the opening sound run.
        Controller.PreguntaActual = this;
        ResetPuzzle();
        if (Locucion)
            Controller.PlaySound(Locucion);

        EventoInicio.Invoke();
    }

    protected virtual void OnDisable()
    {
        // Stopping coroutines here means a Final or ResetPuzzle still waiting on a clip never
        // runs.
        PreguntaInteractiva = false;
        StopAllCoroutines();
    }

    protected virtual IEnumerator Correcto(bool end)
    {
        if (!PreguntaContestada)
        {
            //end Final habilitado en las pruebas que lo permiten, para seguir con los intentos
            if (end)
                PreguntaContestada = true;

            // Input stays blocked while the check and success clips play, and it is restored
            // before Final.
            PreguntaInteractiva = false;

            // The controller's CheckResp clip plays before the result unless IgnoreCheckResp is
            // set, and its length sets the delay.
            if (!IgnoreCheckResp && Controller.CheckResp)
            {
                Controller.PlaySound(Controller.CheckResp);
                yield return new WaitForSeconds(Controller.CheckResp.length);
            }

            //animAcierto * animFallo: animaciones del Concurso cambio de precio
            ConcursoController.AnimAcierto();

            EventoAcierto?.Invoke();

            //end Final habilitado en las pruebas que lo permiten, para seguir con los intentos
            if (end)
                Controller?.Acierto();

            if (AciertoClip)
            {
                Controller.PlaySound(AciertoClip);
                yield return new WaitForSeconds(AciertoClip.length);
            }
            PreguntaInteractiva = true;
            if (end)
                Final();
        }
    }

    protected virtual IEnumerator Fallo()
    {
        if (!PreguntaContestada)
        {
            // Marks the question answered at once, so ForzarFallo or a second failure during the
            // waits does nothing.
            PreguntaContestada = true;
            PreguntaInteractiva = false;

            if (!IgnoreCheckResp && Controller.CheckResp)
            {
                Controller.PlaySound(Controller.CheckResp);
                yield return new WaitForSeconds(Controller.CheckResp.length);
            }
            //animAcierto * animFallo: animaciones del Concurso cambio de precio
            ConcursoController.AnimFallo();

            EventoFallo?.Invoke();

            Controller.Fallo();

            if (FalloClip)
            {
                Controller.PlaySound(FalloClip);
                yield return new WaitForSeconds(FalloClip.length);
            }

            PreguntaInteractiva = true;
            // With ResetMode true the same question restarts; otherwise the flow moves on through
            // Final.
            if (!ResetMode)
            {
                Final();
            }
            else
            {
                ResetPuzzle();
            }
        }
    }

    public virtual void ForzarFallo()
    {
        if (!PreguntaContestada)
            StartCoroutine(Fallo());
    }


    protected virtual void ResetPuzzle()
    {
        // Reopens the question and re-enables input. Subclasses reset their own state first and
        // then call this.
        PreguntaInteractiva = true;
        PreguntaContestada = false;
    }

    protected void AutoConfigPlayerDisabler()
    {
        if (!FPS)
            return;

        EventoInicio.AddListener(delegate { FPS.enabled = false; });
        EventoFinal.AddListener(delegate { FPS.enabled = true; });
    }

    protected virtual void Final()
    {
        // The controller advances first, and the EventoFinal listeners run afterwards.
        Controller.Next();

        EventoFinal.Invoke();
    }

    public virtual void CambiarColor(Selectable sel, Color col)
    {
        ColorBlock colorButton = sel.colors;
        // Only the disabled color changes, because answered buttons are made non-interactable and
        // so show that color.
        colorButton.disabledColor = col;
        sel.colors = colorButton;
    }

    protected virtual void CambiarColor(Renderer rend, Color col)
    {
        // Renderer.material gives this renderer its own material instance, so shared materials are
        // not recolored.
        if (rend.GetComponent<Renderer>())
            rend.GetComponent<Renderer>().material.color = col;
    }
    public virtual void SonidoBoton(AudioClip clip)
    {
        // A null clip is skipped, so buttons without a sound stay silent.
        if (clip)
        {
            Controller.PlaySound(clip);
        }
    }



}
