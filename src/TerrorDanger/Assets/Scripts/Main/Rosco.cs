/*
 * Colours a ring of balls, one per question, to follow Quizz_Controller. Start pairs ball i with
 * question i; Update then polls the controller's hit and miss counts and its current question
 * every frame. Blue marks a pending question, yellow the current one, green a correct answer and
 * red a wrong one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Rosco : MonoBehaviour
{
    public Quizz_Controller Controller;
    public GameObject RoscoContainer;

    [Space]
    public Sprite BolaAzul;
    public Sprite BolaAmarilla;
    public Sprite BolaVerde;
    public Sprite BolaRoja;

    List<Image> LetrasRosco = new List<Image>();
    Dictionary<Quizz_Base, Image> DicRosco = new Dictionary<Quizz_Base, Image>();

    int Aciertos;
    int Fallos;
    Quizz_Base PreguntaActual;

    private void OnEnable()
    {
        StartCoroutine(EnableRosco());
    }

    IEnumerator EnableRosco()
    {
        // Waits for the end of frame so Start has already filled DicRosco before the first
        // question becomes current.
        yield return new WaitForEndOfFrame();
        Controller.EligePregunta(0);
    }

    private void Start()
    {
        // Ball order is hierarchy order and includes the container's own Image if it has one.
        LetrasRosco = RoscoContainer.GetComponentsInChildren<Image>().ToList();

        foreach(var i in LetrasRosco)
        {
            if (Controller.Preguntas.Count > LetrasRosco.IndexOf(i))
            {
                Quizz_Base Preg = Controller.Preguntas[LetrasRosco.IndexOf(i)];
                i.sprite = BolaAzul;

                DicRosco.Add(Preg, i);
            }
            else
                Debug.LogError("Faltan preguntas para rellenar todo el Rosco --> Preguntas: "
                    + Controller.Preguntas.Count + " Bolas: " + LetrasRosco.Count);
        }
    }

    private void Update()
    {
        // A new hit or miss paints the previously current question's ball before the current
        // question is updated below. The result therefore lands on the question just answered, and
        // a hit is handled before a miss.
        if(Aciertos != Controller.GetAciertos() || Fallos != Controller.GetFallos())
        {
            if (Aciertos != Controller.GetAciertos())
            {
                Aciertos = Controller.GetAciertos();

                CambioBola(PreguntaActual, true);
            }
            else
            {
                Fallos = Controller.GetFallos();

                CambioBola(PreguntaActual, false);
            }
        }

        if(PreguntaActual != Controller.PreguntaActual)
        {
            // Only a yellow ball reverts to blue, so green and red results stay when moving on.
            if(PreguntaActual != null && DicRosco[PreguntaActual].sprite == BolaAmarilla)
            {
                DicRosco[PreguntaActual].sprite = BolaAzul;
            }

            PreguntaActual = Controller.PreguntaActual;

            if(PreguntaActual != null)
            {
                // Any question without a ball throws here, because DicRosco has no entry for it.
                DicRosco[PreguntaActual].sprite = BolaAmarilla;
            }
        }
    }

    public void CambioBola(Quizz_Base pregunta, bool acierto)
    {
        DicRosco[pregunta].sprite = acierto ? BolaVerde : BolaRoja;
    }

    /// <summary>
    /// Paints every question still in Controller.Preguntas red, whatever its current colour.
    /// </summary>
    public void FallarPreguntasRestantes()
    {
        foreach (var i in Controller.Preguntas)
            DicRosco[i].sprite = BolaRoja;
    }
}
