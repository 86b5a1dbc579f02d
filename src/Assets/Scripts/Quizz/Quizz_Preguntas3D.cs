using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class Quizz_Preguntas3D : Quizz_Base
{

    [Header("QUIZZ")]
    public List<InteractObject> Botones = new List<InteractObject>();
    public int RespCorrecta;
    InteractObject interact;


    /// <summary>
    /// Activa los botones, resetea los colores e inicia la pregunta en si
    /// </summary>
    protected override void OnEnable()
    {
        //Activamos los botones, les asignamos sus funciones y reseteamos los colores
        foreach (var b in Botones)
        {
            // Listeners are added on every enable and cleared in OnDisable. Without that pairing,
            // re-enabling would stack duplicate handlers and one press would run the result
            // several times.
            b.EventoInteraccion.AddListener(() => SonidoBoton(NormalClip));

            // RespCorrecta is a zero-based index into Botones. IndexOf returns the first match, so
            // a button listed twice takes the role of its first slot. An out-of-range value leaves
            // every button wrong.
            if (Botones.IndexOf(b) == RespCorrecta)
                b.EventoInteraccion.AddListener(() => BotonCorrecto(b));
            else
                b.EventoInteraccion.AddListener(() => BotonFallo(b));
            CambiarColor(b.GetComponent<Renderer>(), ColorOriginal);
            b.enabled = true;
        }

        base.OnEnable();
    }

    /// <summary>
    /// Marco los botones como botones 3D
    /// </summary>
    protected override void Awake()
    {
        // Skipped when Configurado is already set, so those buttons keep whatever EsButton3D they
        // have.
        if (!Configurado)
            foreach (var but in Botones)
                but.EsButton3D = true;

        base.Awake();
    }

    /// <summary>
    /// Recibe el boton que lo activa, cambia su color, desactiva el resto e inicia el acierto
    /// </summary>
    /// <param name="bto"></param>
    void BotonCorrecto(InteractObject bto)
    {
        CambiarColor(bto.GetComponent<Renderer>(), ColorSelected);

        // Disabling every button stops a second press from starting another result coroutine while
        // this one waits on sounds.
        foreach (var b in Botones)
        {
            b.enabled = false;
        }
        // Kept for the coroutine, which recolours this button after the check sound.
        interact = bto;
        StartCoroutine(Correcto(true));
    }

    //Reproduce el sonido de comprobación, cambia el color del botón pulsado y notifica el acierto
    protected override IEnumerator Correcto(bool end)
    {
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(interact.GetComponent<Renderer>(), ColorAcierto);
        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }

        Controller.Acierto();
        EventoAcierto.Invoke();
        if (end)
            Final();
    }


    //Recibe el boton que lo activa, cambia su color, desactiva el resto e inicia el fallo
    void BotonFallo(InteractObject bto)
    {
        CambiarColor(bto.GetComponent<Renderer>(), ColorSelected);
        foreach (var b in Botones)
        {
            b.enabled = false;
        }
        interact = bto;
        StartCoroutine(Fallo());
    }

    protected override IEnumerator Fallo()
    {
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        if (interact) CambiarColor(interact.GetComponent<Renderer>(), ColorFallo);
        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }

        Controller.Fallo();
        EventoFallo.Invoke();
        //Finalizar/resetear
        if (!ResetMode)
            Final();
        else ResetPuzzle();
    }

    /// <summary>
    /// Después de intentar responder, resetea los colores y reanuda las interacciones
    /// </summary>
    protected override void ResetPuzzle()
    {
        base.ResetPuzzle();
        foreach (var b in Botones)
        {
            CambiarColor(b.GetComponent<Renderer>(), ColorOriginal);
            b.enabled = true;
        }
    }


    /// <summary>
    /// Quita los eventos de los botones, resetea sus colores y los vuelve a activar
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();


        foreach (var b in Botones)
        {
            // RemoveAllListeners drops only listeners added at runtime, so handlers set in the
            // inspector stay.
            b.EventoInteraccion.RemoveAllListeners();
            CambiarColor(b.GetComponent<Renderer>(), ColorOriginal);
            b.enabled = true;
        }
    }
}
