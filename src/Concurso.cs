/*
 * Runs a quiz contest on top of a Quizz_Controller, turning its hit and miss counts into points,
 * lives, a countdown, Animator triggers and a good or bad ending. OnEnable takes over the
 * controller's two score texts, sets up the lives and timer UI, and starts the countdown. Start
 * reads the starting score from the points text and plays the intro. Each frame Update compares
 * cached counters with the controller and reacts to a new hit or miss. That reaction's coroutine
 * ends in CorrutinaTransicion, which asks the controller for the next question or runs the final
 * branch. EventoFinal picks FinalBueno or FinalMalo and deactivates the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;

public class Concurso : MonoBehaviour
{
    [Header("CONCURSO")]
    public Quizz_Controller Controller;

    [Tooltip("Hace que los concursos funcionen automaticamente, reemplazando el automatico del QuizzController")]
    public bool Automatico = true;
    [Tooltip("Se comprueban los aciertos y fallos del Controller y realiza acciones automaticas cuando los valores cambian")]
    public bool UsarUpdate = true;

    [Tooltip("Cada vez que se completa una pregunta, salta un trigger en todos los animators con el feedback del resultado (Intro, Acierto, Fallo, Transicion, Final)")]
    public Animator[] Anims;

    /// <summary>
    /// Loaded in Start from TxtPuntos, so "250pts." gives 250, and always written back in the same
    /// "&lt;number&gt;pts." form.
    /// </summary>
    [HideInInspector] public int Puntos;
    /// <summary>
    /// With the default PuntosFallo of -50, a miss takes 50 from the player, or adds 50 to the
    /// rival text when this is true.
    /// </summary>
    [Tooltip("False: Los puntos se restan al total. True: Los puntos se suman al rival")]
    public bool PuntosRival;
    [Header("PUNTOS")]
    public int PuntosAcierto = 100;
    public int PuntosFallo = -50;
    public TextMeshProUGUI TxtPuntos;
    public TextMeshProUGUI TxtRival;
    /// <summary>
    /// Aciertos and Fallos are the last controller counts this component handled; a mismatch with
    /// the controller means an answer still to process.
    /// </summary>
    int Aciertos;
    int Fallos;
    /// <summary>
    /// Last seen size of Controller.Preguntas; CorrutinaTransicion waits for the size to differ
    /// from it.
    /// </summary>
    int PreguntasRestantes;

    [Header("VIDAS")]
    public bool UsarVidas;
    /// <summary>
    /// Icons with index below Vidas are shown, so 2 lives with 3 icons shows the first two.
    /// </summary>
    [Range(0, 5)] public int Vidas = 3;
    public List<GameObject> IconosVida = new List<GameObject>();

    [Header("TIEMPO")]
    public bool UsarTiempo;
    /// <summary>
    /// Seconds per question, or for the whole contest when TiempoGeneral is on.
    /// </summary>
    public int Tiempo = 10;
    [HideInInspector] public int TiempoRestante;
    [Tooltip("Minimo de aciertos que hay que tener en el tiempo establecido")]
    public int MinAciertos = 4;
    public TextMeshProUGUI TxtTiempo;
    [Space]
    [Tooltip("Si se activa, este será el tiempo para contestar todas las preguntas")]
    public bool TiempoGeneral;

    [Header("SKIP")]
    [Tooltip("Asigna el boton de skip para usarlo")]
    public Button SkipButton;
    public AudioSource AS;
    public AudioClip SkipClip;

    // EVENTOS
    [Header("EVENTOS UPDATE")]
    public UnityEvent EventoAcierto;
    public UnityEvent EventoFallo;
    [Header("EVENTO FINAL")]
    public UnityEvent FinalBueno;
    public UnityEvent FinalMalo;

    /// <summary>
    /// Handle of the running countdown, kept so StopTiempo can halt it before a new one starts.
    /// </summary>
    Coroutine CicloTiempoActual;
    /// <summary>
    /// Hits counted only while TiempoGeneral is on.
    /// </summary>
    int AciertosTiempo;
    /// <summary>
    /// Index in Controller.Preguntas of the question to ask next; reset to 0 whenever it falls
    /// outside the list, including the -1 from IndexOf.
    /// </summary>
    int IndiceUltimaPregunta;

    void OnEnable()
    {
        // The controller's hit and miss texts become the points and rival texts, and the
        // controller's references to them are cleared.
        TxtPuntos = Controller.TxtAciertos;
        TxtRival = Controller.TxtFallos;
        Controller.TxtAciertos = null;
        Controller.TxtFallos = null;

        if (!UsarVidas)
        {
            foreach (GameObject Vida in IconosVida)
            {
                Vida.SetActive(false);
            }
        }
        else
        {
            // A change of 0 only redraws the icons for the current Vidas; if that is already 0 the
            // contest ends at once with FinalMalo.
            CambioVida(0);
        }

        if (!UsarTiempo)
        {
            // TxtTiempo is read here without a check, so it must be assigned even when the timer
            // is off; its parent holds the timer UI.
            TxtTiempo.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            TxtTiempo.transform.parent.gameObject.SetActive(true);
        }
        AciertosTiempo = 0;
        TiempoRestante = Tiempo;
        TxtTiempo.text = TiempoRestante.ToString();

        if (!UsarTiempo)
        {
            // Forced off without a timer, so the TiempoGeneral checks elsewhere never treat an
            // untimed contest as globally timed.
            TiempoGeneral = false;
        }
        else
        {
            CicloTiempoActual = StartCoroutine(CorrutinaTiempo());
        }

        if (SkipButton)
        {
            // Clearing first keeps repeated enables from stacking several BotonSkip handlers.
            SkipButton.onClick.RemoveAllListeners();
            SkipButton.onClick.AddListener(delegate () { BotonSkip(); });
        }

        if (Automatico)
        {
            // Only one of the two should advance questions, so the controller's own automatic mode
            // is switched off.
            Controller.Automatico = false;
        }
    }

    void Start()
    {
        // The text must be an integer, optionally followed by "pts."; anything else makes
        // int.Parse throw.
        Puntos = int.Parse(TxtPuntos.text.Replace("pts.", ""));
        // EN EL START PARA DAR MARGEN A LAS RESPUESTAS A GENERARSE
        if (Controller.PreguntaLista)
        {
            Controller.PlaySound(Controller.NewPreg);
            StartCoroutine(CorrutinaInicio());
        }
    }

    /// <summary>
    /// The else-if handles at most one change per frame, hits first; a miss that arrives in the
    /// same frame is picked up next frame, because the cached Fallos still differs.
    /// </summary>
    void Update()
    {
        if (Aciertos != Controller.GetAciertos())
        {
            Aciertos = Controller.GetAciertos();
            Puntos += PuntosAcierto;
            TxtPuntos.text = Puntos.ToString() + "pts.";

            // The current question's position is stored so the transition resumes from it when a
            // skip button exists.
            IndiceUltimaPregunta = Controller.Preguntas.IndexOf(Controller.PreguntaActual);
            if (IndiceUltimaPregunta >= Controller.Preguntas.Count || IndiceUltimaPregunta < 0) { IndiceUltimaPregunta = 0; }

            if (UsarUpdate)
            {
                // Without UsarUpdate only points and EventoAcierto happen, and animation and
                // transition are left to outside calls.
                StartCoroutine(CorrutinaAcierto(true));
            }

            EventoAcierto.Invoke();
        }
        else if (Fallos != Controller.GetFallos())
        {
            Fallos = Controller.GetFallos();

            if (!PuntosRival)
            {
                Puntos += PuntosFallo;
                TxtPuntos.text = Puntos.ToString() + "pts.";
            }
            else
            {
                // The rival text is parsed and raised by the size of PuntosFallo.
                TxtRival.text = (int.Parse(TxtRival.text.Replace("pts.", "")) + -PuntosFallo).ToString() + "pts.";
            }

            IndiceUltimaPregunta = Controller.Preguntas.IndexOf(Controller.PreguntaActual);
            if (IndiceUltimaPregunta >= Controller.Preguntas.Count || IndiceUltimaPregunta < 0) { IndiceUltimaPregunta = 0; }

            if (UsarUpdate)
            {
                StartCoroutine(CorrutinaFallo(true));
            }

            EventoFallo.Invoke();
        }
    }

    /// <summary>
    /// A non-negative amount always goes to the player; a negative one, such as -30, either takes
    /// 30 from the player or gives 30 to the rival.
    /// </summary>
    public void CambiarPuntos(int addPuntos)
    {
        if (addPuntos >= 0)
        {
            Puntos += addPuntos;
            TxtPuntos.text = Puntos.ToString() + "pts.";
        }
        else //PERDER PUNTOS
        {
            if (PuntosRival)
            {
                TxtRival.text = (int.Parse(TxtRival.text.Replace("pts.", "")) + -addPuntos).ToString() + "pts.";
            }
            else
            {
                Puntos += addPuntos;
                TxtPuntos.text = Puntos.ToString() + "pts.";
            }
        }
    }

    /// <summary>
    /// Adds the change, redraws the icons, and with lives on ends the contest at 0 or below;
    /// deactivating the object also stops its coroutines.
    /// </summary>
    public void CambioVida(int cambio)
    {
        Vidas += cambio;

        for (int a = 0; a < IconosVida.Count; a++)
        {
            if (a < Vidas)
            {
                IconosVida[a].SetActive(true);
            }
            else
            {
                IconosVida[a].SetActive(false);
            }
        }

        print("Cambio vida: " + Vidas);

        if (UsarVidas && Vidas <= 0)
        {
            FinalMalo.Invoke();
            gameObject.SetActive(false);
        }
    }

    public void LanzarVida(Concurso NextConcurso)
    {
        // Copies this contest's lives into the next contest, replacing rather than adding.
        NextConcurso.CambioVida(Vidas, false);
    }

    /// <summary>
    /// Adds cambio when add is true and sets Vidas to it otherwise, then refreshes the icons and
    /// checks for the end.
    /// </summary>
    public void CambioVida(int cambio, bool add)
    {
        if (add) { Vidas += cambio; }
        else { Vidas = cambio; }

        CambioVida(0);
    }

    public void AnimInicio()
    {
        StartCoroutine(CorrutinaInicio());
    }

    IEnumerator CorrutinaInicio()
    {
        if (Anims.Length > 0)
        {
            foreach (Animator anim in Anims)
            {
                // Range with int bounds excludes the maximum, so "Random" gets 0, 1 or 2.
                anim.SetInteger("Random", UnityEngine.Random.Range(0, 3));
                anim.SetTrigger("Intro");
            }
        }

        if (Anims.Length > 0)
        {
            // Waits for the length of whatever state the first Animator reports on layer 0 at that
            // moment.
            yield return new WaitForSeconds(Anims[0].GetCurrentAnimatorStateInfo(0).length);
        }

        if (Automatico || Controller.Automatico)
        {
            StartCoroutine(CorrutinaTransicion());
        }
    }

    public void AnimAcierto()
    {
        StartCoroutine(CorrutinaAcierto(false));
    }

    /// <summary>
    /// Called with false from AnimAcierto, it only plays the animation; with true from Update, it
    /// also handles the timer and moves to the next question.
    /// </summary>
    IEnumerator CorrutinaAcierto(bool Transicion = false)
    {
        if (Anims.Length > 0)
        {
            foreach (Animator anim in Anims)
            {
                anim.SetInteger("Random", UnityEngine.Random.Range(0, 3));
                anim.SetTrigger("Acierto");
            }
        }

        if (Transicion)
        {
            if (UsarTiempo)
            {
                if (!TiempoGeneral)
                {
                    StopTiempo();
                }
            }
            // The global countdown keeps running through hits; it only counts them toward
            // MinAciertos.
            if (TiempoGeneral)
            {
                AciertosTiempo++;
            }

            if (Anims.Length > 0)
            {
                yield return new WaitForSeconds(Anims[0].GetCurrentAnimatorStateInfo(0).length);
            }

            StartCoroutine(CorrutinaTransicion());
        }
    }

    public void AnimFallo()
    {
        StartCoroutine(CorrutinaFallo(false));
    }

    /// <summary>
    /// quitaVida is true from Update and false from AnimFallo.
    /// </summary>
    IEnumerator CorrutinaFallo(bool quitaVida)
    {
        if (UsarTiempo)
        {
            // A per-question countdown always stops. A global one stops only before anything has
            // counted, with no hits and the time still full.
            if (!TiempoGeneral || (TiempoGeneral && AciertosTiempo == 0 && TiempoRestante == Tiempo))
            {
                StopTiempo();
            }
        }

        if (Anims.Length > 0)
        {
            foreach (Animator anim in Anims)
            {
                anim.SetInteger("Random", UnityEngine.Random.Range(0, 3));
                anim.SetTrigger("Fallo");
            }
        }

        if (Anims.Length > 0)
        {
            yield return new WaitForSeconds(Anims[0].GetCurrentAnimatorStateInfo(0).length);
        }

        // The life is taken after the animation, and not while a Ruleta instance exists.
        if (UsarVidas && !Ruleta.instance && quitaVida)
        {
            CambioVida(-1);
        }

        // When the last life was lost, CambioVida has already ended the contest, so no transition
        // follows.
        if (!UsarVidas || Vidas > 0)
        {
            StartCoroutine(CorrutinaTransicion());
        }
    }

    public void AnimTransicion()
    {
        // Starting a coroutine on an inactive GameObject fails, hence the check.
        if (gameObject.activeSelf)
        {
            StartCoroutine(CorrutinaTransicion());
        }
    }

    IEnumerator CorrutinaTransicion()
    {
        // Proceeds once the question count has changed and Update has handled the latest answer.
        // For example, the first call sees 5 questions against the initial 0 and passes at once;
        // after an answer the list drops to 4, which again differs from the stored 5.
        yield return new WaitUntil(() => Controller.Preguntas.Count != PreguntasRestantes && Aciertos == Controller.GetAciertos() && Fallos == Controller.GetFallos());
        PreguntasRestantes = Controller.Preguntas.Count;

        // PREGUNTAS RESTANTES
        if (Controller.Preguntas.Count > 0 && (!TiempoGeneral || TiempoRestante > 0))
        {
            if (Anims.Length > 0)
            {
                foreach (Animator anim in Anims)
                {
                    anim.SetInteger("Random", UnityEngine.Random.Range(0, 3));
                    anim.SetTrigger("Transicion");
                }
            }

            if (Automatico)
            {
                // The next question is only requested once the controller is ready and its audio
                // has finished.
                yield return new WaitUntil(() => Controller.PreguntaLista);
                yield return new WaitUntil(() => !Controller.AS.isPlaying);

                if (!SkipButton)
                {
                    // Without a skip button the first question in the list is always asked; with
                    // one, asking resumes from the stored index.
                    Controller.EligePregunta(0);
                }
                else
                {
                    if (IndiceUltimaPregunta >= Controller.Preguntas.Count || IndiceUltimaPregunta < 0) { IndiceUltimaPregunta = 0; }
                    Controller.EligePregunta(IndiceUltimaPregunta);
                }
            }

            // A per-question countdown restarts for each question. A global one restarts only
            // while it has not yet counted anything.
            if (UsarTiempo && (!TiempoGeneral || (TiempoGeneral && AciertosTiempo == 0 && TiempoRestante == Tiempo)))
            {
                StopTiempo();
                CicloTiempoActual = StartCoroutine(CorrutinaTiempo());
            }
        }
        else // FINAL
        {
            if (UsarTiempo)
            {
                StopTiempo();
                // With a global countdown, EventoFinal decides the ending here.
                if (TiempoGeneral) { EventoFinal(); }
            }

            if (Anims.Length > 0)
            {
                foreach (Animator anim in Anims)
                {
                    anim.SetInteger("Random", UnityEngine.Random.Range(0, 3));
                    anim.SetTrigger("Final");
                }
            }

            // When the controller is not automatic, the same question request as above still runs
            // after the final trigger.
            if (!Controller.Automatico)
            {
                yield return new WaitUntil(() => Controller.PreguntaLista);
                yield return new WaitUntil(() => !Controller.AS.isPlaying);

                if (!SkipButton)
                {
                    Controller.EligePregunta(0);
                }
                else
                {
                    if (IndiceUltimaPregunta >= Controller.Preguntas.Count || IndiceUltimaPregunta < 0) { IndiceUltimaPregunta = 0; }
                    Controller.EligePregunta(IndiceUltimaPregunta);
                }
            }
        }
    }

    /// <summary>
    /// Shows the timer, restarts it at Tiempo and remembers the question it belongs to. With Tiempo
    /// 10 it ticks ten times down to 0.
    /// </summary>
    IEnumerator CorrutinaTiempo()
    {
        if (!TxtTiempo.transform.parent.gameObject.activeSelf)
        {
            TxtTiempo.transform.parent.gameObject.SetActive(true);
        }

        TiempoRestante = Tiempo;
        TxtTiempo.text = TiempoRestante.ToString();
        Quizz_Base Pregunta = Controller.PreguntaActual;

        while ((Pregunta == Controller.PreguntaActual || TiempoGeneral) && TiempoRestante > 0)
        {
            // Seconds only count while the current question is interactive.
            yield return new WaitUntil(() => Controller.PreguntaActual != null && Controller.PreguntaActual.PreguntaInteractiva);
            yield return new WaitForSeconds(1);
            TiempoRestante--;
            TxtTiempo.text = TiempoRestante.ToString();
        }

        // Waiting for the end of the frame lets a hit registered in this frame change
        // PreguntaActual before a miss is forced.
        yield return new WaitForEndOfFrame();

        // SI NO SE HA ACERTADO LA PREGUNTA Y AUN SEGUIMOS EN ELLA
        if (Pregunta == Controller.PreguntaActual || TiempoGeneral)
        {
            // If the time ran out on the same question and it is still active and interactive, a
            // miss is forced on it.
            if (Controller.PreguntaActual && Controller.PreguntaActual.gameObject.activeSelf && Controller.PreguntaActual.PreguntaInteractiva)
            {
                Controller.PreguntaActual.ForzarFallo();
            }
        }

        if (TiempoGeneral)
        {
            // With a global countdown, running out of time also ends the contest once the
            // controller is ready.
            yield return new WaitUntil(() => Controller.PreguntaLista);
            EventoFinal();
        }
        
        yield return null;
    }

    /// <summary>
    /// Safe to call with no countdown running; the handle is always cleared.
    /// </summary>
    public void StopTiempo()
    {
        if (CicloTiempoActual != null)
        {
            StopCoroutine(CicloTiempoActual);
        }
        CicloTiempoActual = null;
    }

    // EL TIEMPO DE LA PREGUNTA EMPIEZA DE NUEVO CUANDO SE CAMBIA SIN TRANSICION (SKIP, PREGUNTA EXTRA)
    public void ReiniciarTiempo()
    {
        // Only the per-question countdown restarts; a global one keeps its remaining time.
        if (UsarTiempo && !TiempoGeneral)
        {
            StopTiempo();
            CicloTiempoActual = StartCoroutine(CorrutinaTiempo());
        }
    }

    /// <summary>
    /// Settles a hit or miss that Update has not yet handled, using the same hit-first priority,
    /// then chooses the ending and deactivates the object.
    /// </summary>
    public void EventoFinal()
    {
        if (TiempoGeneral) { StopTiempo(); }

        if (Aciertos != Controller.GetAciertos())
        {
            Aciertos = Controller.GetAciertos();
            Puntos += PuntosAcierto;
            TxtPuntos.text = Puntos.ToString() + "pts.";
            if (TiempoGeneral) { AciertosTiempo++; }
        }
        else if (Fallos != Controller.GetFallos())
        {
            Fallos = Controller.GetFallos();
            // A miss here lowers Vidas directly rather than through CambioVida.
            if (UsarVidas && !Ruleta.instance) { Vidas--; }

            if (!PuntosRival)
            {
                Puntos += PuntosFallo;
                TxtPuntos.text = Puntos.ToString() + "pts.";
            }
            else
            {
                TxtRival.text = (int.Parse(TxtRival.text.Replace("pts.", "")) + -PuntosFallo).ToString() + "pts.";
            }
        }

        if (TiempoGeneral)
        {
            // For example, 4 hits against the default MinAciertos of 4 gives FinalBueno.
            if (AciertosTiempo >= MinAciertos) { FinalBueno.Invoke(); }
            else { FinalMalo.Invoke(); }
        }
        else
        {
            if (PuntosRival)
            {
                // The parsed texts are compared, so the player wins ties; with lives on, this path
                // always gives FinalBueno.
                if (int.Parse(TxtPuntos.text.Replace("pts.", "")) >= int.Parse(TxtRival.text.Replace("pts.", "")) || UsarVidas)
                {
                    FinalBueno.Invoke();
                }
                else
                {
                    FinalMalo.Invoke();
                }
            }
            else
            {
                // Without lives, a score of 0 or more wins; with lives, any life left wins.
                if ((!UsarVidas && Puntos >= 0) || (UsarVidas && Vidas > 0))
                {
                    FinalBueno.Invoke();
                }
                else
                {
                    FinalMalo.Invoke();
                }
            }
        }

        foreach (Animator anim in Anims) { anim.SetTrigger("Final"); }
        gameObject.SetActive(false);
    }

    public void BotonSkip()
    {
        // A skip needs at least two questions and a current question that is interactive.
        if (Controller.Preguntas.Count <= 1 || Controller.PreguntaActual == null || !Controller.PreguntaActual.PreguntaInteractiva) { return; }
        Controller.AS.Stop();

        if (SkipClip) { SonidoBoton(SkipClip); }
        // Moves to the next index and wraps to the start: with 3 questions, skipping at index 2
        // gives 3, which becomes 0.
        IndiceUltimaPregunta = Controller.Preguntas.IndexOf(Controller.PreguntaActual) + 1;
        if (IndiceUltimaPregunta >= Controller.Preguntas.Count || IndiceUltimaPregunta < 0) { IndiceUltimaPregunta = 0; }

        Controller.PreguntaActual.gameObject.SetActive(false);
        Controller.PreguntaActual = null;
        // The current question is hidden and cleared, and the controller is marked ready before
        // the question at the new index is requested.
        Controller.PreguntaLista = true;
        Controller.EligePregunta(IndiceUltimaPregunta);
        // The new question gets its full time.
        ReiniciarTiempo();
    }

    /// <summary>
    /// Stops whatever AS is playing first; AS must be assigned whenever SkipClip is.
    /// </summary>
    void SonidoBoton(AudioClip clip)
    {
        AS.Stop();
        AS.clip = clip;
        AS.Play();
    }
}
