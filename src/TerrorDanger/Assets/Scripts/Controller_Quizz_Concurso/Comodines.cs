/*
 * Manages three one-use jokers for the quiz: a hint, a lifeline and extra time. Each frame Update
 * enables or disables each button from its remaining count, the type of Controller.PreguntaActual
 * and whether it is interactive. Clicking a button plays its clip and spends one use. The joker
 * then acts on the current question, on the Concurso timer, or on the PreguntaExtra component,
 * which swaps in a reserve question.
 */
using UnityEngine;
using UnityEngine.UI;

public class Comodines : MonoBehaviour
{
    [Header("CONFIGURACION")]
    public Quizz_Controller Controller;
    public Concurso ConcursoController;

    public Button BotonPista;
    public Button BotonSalva;
    public Button BotonTiempo;

    [Header("VARIABLES")]
    public int PistasRest = 1;
    public int SalvaRest = 1;
    public int TiempoRest = 1;

    [Header("SONIDO")]
    public AudioSource AS;
    public AudioClip PistaClip;
    public AudioClip SalvaClip;
    public AudioClip TiempoClip;

    /// <summary>
    /// Clearing the listeners first stops a re-enable from stacking a second handler, which would
    /// spend two uses per click.
    /// </summary>
    private void OnEnable()
    {

        if (BotonPista)
        {
            BotonPista.onClick.RemoveAllListeners();
            BotonPista.onClick.AddListener(delegate { ComodinPista(); });
        }

        if (BotonSalva)
        {
            BotonSalva.onClick.RemoveAllListeners();
            BotonSalva.onClick.AddListener(delegate { ComodinSalvavidas(); });
        }

        if (BotonTiempo)
        {
            BotonTiempo.onClick.RemoveAllListeners();
            BotonTiempo.onClick.AddListener(delegate { ComodinTiempo(); });
        }
    }


    public void Update()
    {
        if (Controller.PreguntaActual && Controller.PreguntaActual.PreguntaInteractiva)
        {
            // The hint works only on these three question types, matched by exact type, so
            // subclasses are excluded.
            if(Controller.PreguntaActual.GetType() == typeof(Quizz_Preguntas) ||
               Controller.PreguntaActual.GetType() == typeof(Quizz_MultiPregunta) || 
               Controller.PreguntaActual.GetType() == typeof(Quizz_AtrapaUnivercoins))
            {                

                if (PistasRest > 0)
                    ActivarBoton(BotonPista, PistasRest, true);
                else
                    ActivarBoton(BotonPista, PistasRest, false);
            }
            else
                ActivarBoton(BotonPista, PistasRest, false);


            if (SalvaRest > 0)
                ActivarBoton(BotonSalva, SalvaRest, true);
            else
                ActivarBoton(BotonSalva, SalvaRest, false);


            // The time joker is offered only while the Concurso uses a timer.
            if (!ConcursoController.UsarTiempo)
                ActivarBoton(BotonTiempo, TiempoRest, false);
            else
            {
                if (TiempoRest > 0)
                {
                    // On an Atrapa question it is offered only until its coin joker has been
                    // turned on, since there it calls ComodinCoins instead of adding time.
                    if(Controller.PreguntaActual.GetType() != typeof(Quizz_AtrapaUnivercoins) ||
                        (Controller.PreguntaActual.GetType() == typeof(Quizz_AtrapaUnivercoins) && !Controller.PreguntaActual.GetComponent<Quizz_AtrapaUnivercoins>().ComodinCoinsActivado))
                        ActivarBoton(BotonTiempo, TiempoRest, true);
                    else
                        ActivarBoton(BotonTiempo, TiempoRest, false);
                }                   
                else
                    ActivarBoton(BotonTiempo, TiempoRest, false);
            }
        }
        else
        {
            // Without an interactive question, all three jokers are disabled whatever uses remain.
            ActivarBoton(BotonPista, PistasRest, false);
            ActivarBoton(BotonSalva, SalvaRest, false);
            ActivarBoton(BotonTiempo, TiempoRest, false);
        }
    }


    /// <summary>
    /// Spends a hint even without checking PistasRest; Update's button gating is what keeps it from
    /// going negative.
    /// </summary>
    public void ComodinPista()
    {
        SonidoBoton(PistaClip);

        PistasRest--;

        // At most two wrong answers are removed: the first two in list order.
        int i = 2;

        // Dispatches on the type's full name, so it must match the class name exactly, and unknown
        // types just lose the hint.
        switch (Controller.PreguntaActual.GetType().ToString())
        {
            case "Quizz_Preguntas":
                Quizz_Preguntas Actual = Controller.PreguntaActual.GetComponent<Quizz_Preguntas>();

                foreach (var item in Actual.BotonIncorrecto)
                {
                    if (i > 0)
                    {
                        item.interactable = false;
                        Actual.CambiarColor(item, Actual.ColorSelected);
                        i--;
                    }
                }
                break;
            case "Quizz_MultiPregunta":
                Quizz_MultiPregunta ActualMulti = Controller.PreguntaActual.GetComponent<Quizz_MultiPregunta>();

                foreach (var item in ActualMulti.BotonIncorrecto)
                {
                    if (i > 0)
                    {
                        item.interactable = false;
                        ActualMulti.CambiarColor(item, ActualMulti.ColorSelected);
                        i--;
                    }
                }
                break;
            case "Quizz_AtrapaUnivercoins":
                Quizz_AtrapaUnivercoins ActualAtrapa = Controller.PreguntaActual.GetComponent<Quizz_AtrapaUnivercoins>();

                foreach (var item in ActualAtrapa.RespuestasIncorrectas)
                {
                    if (i > 0)
                    {
                        item.BloquearPregunta(true);
                        i--;
                    }
                }
                break;
        }        
    }

    public void ComodinSalvavidas()
    {
        SonidoBoton(SalvaClip);
        SalvaRest--;

        // On an Atrapa question the lifeline replaces the question through PreguntaExtra.
        // Otherwise it counts the question as answered correctly and moves on. Acierto runs before
        // Next, so the hit is scored on the current question.
        if (Controller.PreguntaActual.GetType() == typeof(Quizz_AtrapaUnivercoins))
            Controller.GetComponent<PreguntaExtra>().CambiarPorPreguntaExtra();
        else
        {
            Controller.Acierto();
            Controller.Next();
        }            
    }

    public void ComodinTiempo()
    {
        SonidoBoton(TiempoClip);
        TiempoRest--;

        if (Controller.PreguntaActual.GetType() == typeof(Quizz_AtrapaUnivercoins))
            Controller.PreguntaActual.GetComponent<Quizz_AtrapaUnivercoins>().ComodinCoins(true);
        else
            ConcursoController.TiempoRestante += 30;
        
    }



    void SonidoBoton(AudioClip clip)
    {
        // Stopping first restarts the clip even if the same sound is already playing.
        AS.Stop();
        AS.clip = clip;
        AS.Play();
    }

    /// <summary>
    /// Enabling needs both activar and at least one use left. Writes happen only on an actual
    /// change, and a missing button is skipped.
    /// </summary>
    void ActivarBoton(Button boton, int rest, bool activar)
    {
        if (boton == null)
            return;

        if (activar && rest > 0)
        {
            if (!boton.interactable)
                boton.interactable = activar;
        }
        else
        {
            if (boton.interactable)
                boton.interactable = false;
        }
    }
}
