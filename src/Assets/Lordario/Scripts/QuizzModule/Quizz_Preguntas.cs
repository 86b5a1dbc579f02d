/*
 * Runs a single-answer multiple-choice question on UI buttons, where the button at index
 * RespCorrecta in the child order is the only right one. Awake writes the answer texts by index
 * and wires every button to a click sound and then to BotonCorrecto or BotonFallo. It then
 * shuffles the buttons on screen. Either handler records the clicked button, locks all buttons and
 * starts its coroutine. Correcto always ends the quiz, while Fallo ends it or, in ResetMode,
 * unlocks the buttons for another try.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Quizz_Preguntas : Quizz_Base
{
    [Header("QUIZZ")]
    public List<string> Respuestas = new();
    public int RespCorrecta;

    List<Button> Botones = new();
    List<TextMeshProUGUI> Textos = new();
    [HideInInspector] public List<UnityEngine.UI.Button> BotonIncorrecto = new();

    Button selected;

    protected override void OnEnable()
    {
        base.OnEnable();
        foreach(Button but in Botones)
        {
            CambiarColor(but, ColorOriginal);
            but.interactable = true;
        }
    }
    protected override void Awake()
    {
        is3D = false;
        Botones.Clear();
        Textos.Clear();
        foreach (UnityEngine.UI.Button but in gameObject.GetComponentsInChildren<UnityEngine.UI.Button>())
        {
            Botones.Add(but);
            Textos.Add(but.GetComponentInChildren<TextMeshProUGUI>());
        }
        foreach (TextMeshProUGUI t in Textos)
        {
            // Respuestas needs an entry for each child button, and text i goes to button i, in the
            // same order used for RespCorrecta.
            t.text = Respuestas[Textos.IndexOf(t)];
        }

        foreach (Button but in Botones)
        {
            but.onClick.RemoveAllListeners();
            but.onClick.AddListener(() => SonidoBoton(NormalClip));
            // Indices are taken before the on-screen shuffle below, so RespCorrecta refers to
            // hierarchy order at load time, not to the shuffled layout.
            if (Botones.IndexOf(but) == RespCorrecta)
            {
                but.onClick.AddListener(() => BotonCorrecto(but));
            }
            else
            {
                but.onClick.AddListener(() => BotonFallo(but));
                BotonIncorrecto.Add(but);
                ExtendedFunctions.Shuffle(BotonIncorrecto);
            }
        }
        foreach (Button but in Botones)
        {
            // Sibling order changes only the visual layout; Botones and the listeners keep their
            // Awake order, so the right button moves on screen while staying mapped to
            // RespCorrecta.
            but.gameObject.transform.SetSiblingIndex(UnityEngine.Random.Range(0, Botones.Count));
            but.interactable = true;

        }
        base.Awake();
    }
    void BotonCorrecto(Button bto)
    {
        selected = bto;
        CambiarColor(bto, ColorSelected);
        foreach (Button but in Botones)
        {
            but.interactable = false;
        }
        StartCoroutine(Correcto(true));
    }
    protected override IEnumerator Correcto(bool end)
    {
        PreguntaInteractiva = false;
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(selected, ColorAcierto);
        ConcursoController.AnimAcierto();
        EventoAcierto?.Invoke();
        if (end)
        {
            Controller?.Acierto();
        }
        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }
        // Final runs whatever the value of end, since this question has only one right answer.
        Final();
    }

    protected override IEnumerator Fallo()
    {
        PreguntaInteractiva = false;
        foreach (Button but in Botones)
        {
            if (but.interactable)
            {
                CambiarColor(but, ColorOriginal);
                but.interactable = false;
            }
        }
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        // Only the clicked button is coloured as failed; the others keep the original colour set
        // above.
        if (selected)
        {
            CambiarColor(selected, ColorFallo);
        }
        ConcursoController.AnimFallo();
        EventoFallo?.Invoke();
        Controller.Fallo();
        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }
        if (!ResetMode)
        {
            Final();
        }
        else
        {
            // ResetPuzzle unlocks and recolours all buttons; selected keeps the last clicked
            // button until the next click overwrites it.
            ResetPuzzle();
        }
    }

    protected override void ResetPuzzle()
    {
        foreach (var b in Botones)
        {
            b.interactable = true;
            CambiarColor(b, ColorOriginal);
        }
        base.ResetPuzzle();
    }

    void BotonFallo(Button bto)
    {
        selected = bto;
        CambiarColor(bto, ColorSelected);
        foreach (Button but in Botones)
        {
            but.interactable = false;
        }
        StartCoroutine(Fallo());
    }
    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
