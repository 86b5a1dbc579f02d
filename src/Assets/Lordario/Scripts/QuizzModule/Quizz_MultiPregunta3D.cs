/*
 * Runs a multiple-choice question on 3D InteractObjects, each paired in the inspector with one
 * answer Id. Touching an object whose Id equals RespuestaCorrecta locks and colours it; when no
 * enabled right object remains, the rest are locked and Correcto(true) runs. Any wrong touch marks
 * all objects as failed and starts Fallo. Listeners are removed in OnDisable and added again in
 * OnEnable, so the objects respond only while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quizz_MultiPregunta3D : Quizz_Base
{
    [Header("QUIZZ")]
    public List<RespuestaConecta> Respuestas = new();
    public int RespuestaCorrecta;

    protected override void OnEnable()
    {
        foreach (var r in Respuestas)
        {
            r.but3D.EventoInteraccion.RemoveAllListeners();
            // RemoveAllListeners first keeps repeated enables from stacking duplicate handlers;
            // Awake wires the same handler, and this wiring restores it after OnDisable has
            // cleared it.
            r.but3D.EventoInteraccion.AddListener(() => BotonMulti(r.Id, r.but3D));
            CambiarColor(r.but3D, ColorOriginal);
            r.but3D.enabled = true;
        }
        base.OnEnable();
    }

    protected override void Awake()
    {
        foreach (var r in Respuestas)
        {
            r.but3D.EventoInteraccion.RemoveAllListeners();
            r.but3D.EventoInteraccion.AddListener(() => BotonMulti(r.Id, r.but3D));
            r.but3D.EsButton3D = true;
            r.but3D.enabled = true;
        }
        base.Awake();
    }

    void BotonMulti(int Id, InteractObject Boton)
    {
        if (Id == RespuestaCorrecta)
        {
            Boton.enabled = false;
            CambiarColor(Boton, ColorAcierto);
            if (AciertoClip)
            {
                Controller.PlaySound(AciertoClip);
            }
            if (!RespuestasRestantes())
            {
                foreach (var r in Respuestas)
                {
                    if (r.but3D.enabled)
                    {
                        CambiarColor(r.but3D, ColorOriginal);
                        r.but3D.enabled = false;
                    }
                }
                StartCoroutine(Correcto(true));
            }
        }
        else
        {
            foreach (var r in Respuestas)
            {
                CambiarColor(r.but3D, ColorFallo);
                r.but3D.enabled = false;
            }
            if (ResetMode)
                Invoke("Reseteo", 1);
            StartCoroutine(Fallo());
        }
    }

    bool RespuestasRestantes()
    {
        foreach (var r in Respuestas)
        {
            if (r.but3D.enabled && r.Id == RespuestaCorrecta)
            {
                return true;
            }
        }
        return false;
    }

    public void Reseteo()
    {
        foreach (var r in Respuestas)
        {
            CambiarColor(r.but3D, ColorOriginal);
            r.but3D.enabled = true;
        }
    }

    void CambiarColor(InteractObject but, Color col)
    {
        if (but.GetComponent<Renderer>())
        {
            // Renderer.material gives this renderer its own material instance, so only this object
            // changes colour; objects without a Renderer keep their look.
            but.GetComponent<Renderer>().material.color = col;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (var r in Respuestas)
        {
            r.but3D.EventoInteraccion.RemoveAllListeners();
            CambiarColor(r.but3D, ColorOriginal);
            r.but3D.enabled = true;
        }
    }

    [System.Serializable]
    public struct RespuestaConecta
    {
        public InteractObject but3D;
        public int Id;
    }
}
