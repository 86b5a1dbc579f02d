/*
 * On wake, picks one random question from the Quizz_Controller list as a reserve and removes it
 * from that list. Later, CambiarPorPreguntaExtra puts the reserve into the current question's slot
 * once and restarts the Concurso timer.
 */
using System.Collections.Generic;
using UnityEngine;
using StarterAssets;

public class PreguntaExtra : MonoBehaviour
{
    Quizz_Controller Controller;
    Concurso ConcursoController;

    Quizz_Base QuizExtra;

    private void Awake()
    {
        Controller = GetComponent<Quizz_Controller>();
        ConcursoController = GetComponent<Concurso>();

        // With fewer than two questions no reserve is taken, and the swap then does nothing.
        if (Controller.Preguntas.Count < 2)
            return;

        QuizExtra = Controller.Preguntas[Random.Range(0, Controller.Preguntas.Count)];
        Controller.Preguntas.Remove(QuizExtra);
    }

    public void CambiarPorPreguntaExtra()
    {
        if (QuizExtra == null)
            return;

        Controller.PreguntaActual.gameObject.SetActive(false);
        // Replaces the current question at its own index, so question order and count stay the
        // same.
        Controller.Preguntas[Controller.Preguntas.IndexOf(Controller.PreguntaActual)] = QuizExtra;
        QuizExtra.gameObject.SetActive(true);
        // Cleared so the reserve can be used only once.
        QuizExtra = null;
        ConcursoController.ReiniciarTiempo();
    }
}
