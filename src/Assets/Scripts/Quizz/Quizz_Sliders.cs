/*
 * Runs a slider quiz. Awake labels each child slider with the Respuesta text at the same index,
 * and the check button locks the sliders and compares each slider's value with every Id listed for
 * it. Any mismatch starts Fallo at once, otherwise Correcto runs. Both paths colour the sliders
 * and the button, then end with Final, or with ResetPuzzle after a failure in reset mode. OnEnable
 * returns all sliders to 0 and re-enables input.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Quizz_Sliders : Quizz_Base
{
    public List<RespuestaID<string>> Respuestas = new List<RespuestaID<string>>();
    List<Slider> Sliders = new List<Slider>();
    List<TextMeshProUGUI> Textos = new List<TextMeshProUGUI>();
    [Header("Quizz")]
    public Button BotonCheck;

    protected override void OnEnable()
    {
        foreach (var s in Sliders)
        {
            s.interactable = true;
            s.value = 0;
        }
        BotonCheck.interactable = true;
        base.OnEnable();
    }

    protected override void Awake()
    {
        is3D = false;

        // The order of sliders found here fixes how they match Respuestas, so that list needs at
        // least as many entries as there are sliders.
        Sliders = GetComponentsInChildren<Slider>().ToList();
        for (int i = 0; i < Sliders.Count; i++)
        {
            var texto = Sliders[i].GetComponentInChildren<TextMeshProUGUI>();
            texto.text = Respuestas[i].Respuesta;
            Textos.Add(texto);
            // Any value change plays the click sound, including the reset to 0 in OnEnable when a
            // slider was elsewhere.
            Sliders[i].onValueChanged.AddListener((float ctx) => SonidoBoton(NormalClip));
        }
        BotonCheck.onClick.AddListener(BotonCheckear);

        base.Awake();
    }

    public void BotonCheckear()
    {
        foreach (var s in Sliders)
        {
            s.interactable = false;
            CambiarColor(s, ColorSelected);
        }
        BotonCheck.interactable = false;
        CambiarColor(BotonCheck, ColorSelected);
        foreach (var s in Sliders)
        {
            // The slider's value must equal every Id listed for it, so an empty Id list accepts
            // any value.
            foreach (var item in Respuestas[Sliders.IndexOf(s)].Id)
            {
                if (item != s.value)
                {
                    StartCoroutine(Fallo());
                    return;
                }
            }
        }
        StartCoroutine(Correcto(true));
    }

    protected override IEnumerator Correcto(bool end)
    {
        PreguntaInteractiva = false;
        // On success the check sound is skipped when IgnoreCheckResp is set, while Fallo plays it
        // regardless.
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(BotonCheck, ColorAcierto);
        foreach (var s in Sliders)
        {
            CambiarColor(s, ColorAcierto);
        }
        ConcursoController.AnimAcierto();
        EventoAcierto?.Invoke();
        if (end) Controller.Acierto();
        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }
        // Final runs even when end is false; end only decides whether the controller scores the
        // hit.
        Final();
    }
    protected override IEnumerator Fallo()
    {
        PreguntaInteractiva = false;
        if (Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(BotonCheck, ColorFallo);
        foreach (var s in Sliders)
        {
            CambiarColor(s, ColorFallo);
        }
        ConcursoController.AnimFallo();
        EventoFallo?.Invoke();
        Controller.Fallo();

        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }

        //Finalizar/resetear
        if (!ResetMode)
            Final();
        else ResetPuzzle();
    }

    /// <summary>
    /// Returns the controls to their original colour rather than the failure colour before the base
    /// failure handling runs.
    /// </summary>
    public override void ForzarFallo()
    {
        foreach (var s in Sliders)
        {
            s.interactable = false;
            CambiarColor(s, ColorOriginal);
        }
        BotonCheck.interactable = false;
        CambiarColor(BotonCheck, ColorOriginal);
        base.ForzarFallo();
    }

    /// <summary>
    /// Restores input and colours but leaves the slider values where they were; OnEnable is what
    /// sets them back to 0.
    /// </summary>
    protected override void ResetPuzzle()
    {
        BotonCheck.interactable = true;
        CambiarColor(BotonCheck, ColorOriginal);
        foreach (var s in Sliders)
        {
            s.interactable = true;
            CambiarColor(s, ColorOriginal);
        }
        base.ResetPuzzle();
    }
}
