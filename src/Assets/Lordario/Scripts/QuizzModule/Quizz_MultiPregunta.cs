/*
 * Runs a multiple-choice question on UI buttons where more than one answer may be right. Awake
 * pairs each child button, in hierarchy order, with the answer entry at the same index, writes its
 * text and wires its click to a sound plus BotonOrdena. A click is right when the entry's Id list
 * contains RespuestaCorrecta. Each right click locks its button, and the round ends only once no
 * unlocked right button is left. A wrong click runs Fallo, which either finishes the quiz or, in
 * ResetMode, unlocks every button again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Quizz_MultiPregunta : Quizz_Base
{
    [Header("QUIZZ")]
    public List<RespuestaID<string>> Respuestas = new();
    public int RespuestaCorrecta;

    [Tooltip("La prueba se resetea y reinicia si se falla")]
    List<UnityEngine.UI.Button> Botones = new();
    List<TextMeshProUGUI> Textos = new();
    /// <summary>
    /// Buttons whose answer does not contain RespuestaCorrecta; Awake reshuffles the list after
    /// every addition, so its final order is random.
    /// </summary>
    [HideInInspector] public List<UnityEngine.UI.Button> BotonIncorrecto = new();
    UnityEngine.UI.Button ButActual;

    protected override void OnEnable()
    {
        foreach (UnityEngine.UI.Button but in Botones)
        {
            // Random.Range with int bounds excludes the maximum, so each button moves to a sibling
            // slot from 0 to Count-1, reordering the layout each time the quiz is shown.
            but.gameObject.transform.SetSiblingIndex(UnityEngine.Random.Range(0, Botones.Count));
            but.interactable = true;
        }
        base.OnEnable();
    }

    protected override void Awake()
    {
        Botones.Clear();
        Textos.Clear();
        is3D = false;
        var botonesHijos = gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < botonesHijos.Length; i++)
        {
            Botones.Add(botonesHijos[i]);
            Textos.Add(botonesHijos[i].GetComponentInChildren<TextMeshProUGUI>());
            // Respuestas needs at least as many entries as there are child buttons, or this index
            // throws.
            Textos[i].text = Respuestas[i].Respuesta;
            Botones[i].onClick.RemoveAllListeners();
            Botones[i].onClick.AddListener(() => SonidoBoton(NormalClip));
            // Copying i gives each listener its own index; a lambda capturing i itself would see
            // its value after the loop ends.
            int id = i;
            Botones[i].onClick.AddListener(() => BotonOrdena(Respuestas[id].Id, Botones[id]));
            bool esCorrecta = false;
            foreach (var idr in Respuestas[id].Id) //TREMENDAMENTE IMPORTANTEEEEEEEE
            {
                if (idr == RespuestaCorrecta)
                {
                    esCorrecta = true;
                    break;
                }
            }
            if (!esCorrecta)
            {
                BotonIncorrecto.Add(Botones[i]);
                ExtendedFunctions.Shuffle(BotonIncorrecto);
            }
        }
        base.Awake();
    }
    void BotonOrdena(List<int> Id, UnityEngine.UI.Button Boton)
    {
        // The button is locked before RespuestasRestantes runs, so the one just clicked no longer
        // counts as remaining.
        Boton.interactable = false;
        ButActual = Boton;
        CambiarColor(ButActual, ColorSelected);
        bool esCorrecta = false;
        foreach (var idr in Id) //TREMENDAMENTE IMPORTANTEEEEEEEE
        {
            if (idr == RespuestaCorrecta)
            {
                esCorrecta = true;
                break;
            }
        }
        if (esCorrecta)
        {
            // Example: three buttons, two of them right. After the first right click the other
            // right one is still interactable, so Correcto(false) only colours this button; the
            // second right click makes end true.
            StartCoroutine(Correcto(!RespuestasRestantes()));
        }
        else
        {
            StartCoroutine(Fallo());
        }
    }

    protected override IEnumerator Correcto(bool end)
    {
        yield return null;

        if (end)
        {
            PreguntaInteractiva = false;
            foreach (UnityEngine.UI.Button but in Botones)
            {
                if (but.interactable)
                {
                    CambiarColor(but, ColorOriginal);
                    but.interactable = false;
                }
            }
        }

        // The check sound plays and is waited out before the result colour shows.
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(ButActual, ColorAcierto);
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
        if (end)
            Final();
    }
    protected override IEnumerator Fallo()
    {
        PreguntaInteractiva = false;
        foreach (UnityEngine.UI.Button but in Botones)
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
        foreach (UnityEngine.UI.Button but in Botones)
        {
            CambiarColor(but, ColorFallo);
        }
        ConcursoController.AnimFallo();
        EventoFallo?.Invoke();
        Controller.Fallo();

        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }

        // In ResetMode every button, including right ones already picked, is unlocked and
        // restored, so the whole question starts over.
        if (!ResetMode)
        {
            Final();
        }
        else
        {
            foreach (UnityEngine.UI.Button but in Botones)
            {
                CambiarColor(but, ColorOriginal);
                but.interactable = true;
            }
            PreguntaInteractiva = true;
        }
    }

    bool RespuestasRestantes()
    {
        foreach (UnityEngine.UI.Button but in Botones)
        {
            bool esCorrecta = false;
            // A button's position in Botones maps back to its answer entry, the same index pairing
            // that Awake set up.
            foreach (int id in Respuestas[Botones.IndexOf(but)].Id)
            {
                if (id == RespuestaCorrecta) { esCorrecta = true; break; }
            }
            if (but.interactable && esCorrecta)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (UnityEngine.UI.Button but in Botones)
        {
            CambiarColor(but, ColorOriginal);
            but.interactable = true;
        }
    }
}
