/*
 * Runs an ordering puzzle on UI buttons: the player must click them in the sequence set by each
 * answer's Id list. IdActual holds the position expected next, starting at 0. A button fits when
 * its Id list contains that value, and each fit appends its text to FraseOrdenada, locks the
 * button and advances IdActual. The puzzle is won when IdActual reaches the button count. Any
 * misplaced click clears the phrase and runs Fallo, which ends the quiz or, in ResetMode, calls
 * ResetPuzzle to restart the sequence from 0.
 */
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Quizz_Ordena : Quizz_Base
{
    [Header("QUIZZ")]
    public List<RespuestaID<string>> Respuestas = new();
    List<Button> Botones = new();
    public TextMeshProUGUI FraseOrdenada;
    List<TextMeshProUGUI> Textos = new();

    /// <summary>
    /// Position expected next; it must return to 0 on every reset or disable, or a new attempt
    /// would start mid-sequence.
    /// </summary>
    int IdActual;
    Button ButActual;

    protected override void Awake()
    {
        is3D = false;
        Botones.Clear();
        Textos.Clear();
        var botonesHijos = gameObject.GetComponentsInChildren<UnityEngine.UI.Button>();
        for (int i = 0; i < botonesHijos.Length; i++)
        {
            Botones.Add(botonesHijos[i]);
            Textos.Add(botonesHijos[i].GetComponentInChildren<TextMeshProUGUI>());
            Textos[i].text = Respuestas[i].Respuesta;
            Botones[i].onClick.RemoveAllListeners();
            Botones[i].onClick.AddListener(() => SonidoBoton(NormalClip));
            int id = i;
            Botones[i].onClick.AddListener(() => BotonOrdena(Respuestas[id].Id, Botones[id]));
        }
        base.Awake();
    }
    protected override void OnEnable()
    {
        foreach (Button but in Botones)
        {
            but.gameObject.transform.SetSiblingIndex(UnityEngine.Random.Range(0, Botones.Count));
            but.interactable = true;
        }
        FraseOrdenada.text = "";
        base.OnEnable();
    }
    void BotonOrdena(List<int> Id, Button Boton)
    {
        bool esSiguiente = false;
        // An answer whose Id list holds several positions, such as {1, 2}, fits at either of them,
        // so repeated words can go in either slot.
        foreach (int idr in Id)
        {
            if (idr == IdActual)
            {
                esSiguiente = true;
                break;
            }
        }
        if (esSiguiente)
        {
            if (FraseOrdenada)
            {
                FraseOrdenada.text += Boton.GetComponentInChildren<TextMeshProUGUI>().text + " ";
            }
            Boton.interactable = false;
            ButActual = Boton;
            CambiarColor(ButActual, ColorSelected);
            IdActual++;
            // Example with four buttons at positions 0 to 3: the fourth right click raises
            // IdActual to 4, equal to Botones.Count, so end is true. The positions must therefore
            // cover 0 to Count-1 for the puzzle to finish.
            StartCoroutine(Correcto(IdActual == Botones.Count));
        }
        else
        {
            if (FraseOrdenada)
            {
                FraseOrdenada.text = "";
            }
            StartCoroutine(Fallo());
        }
    }

    protected override IEnumerator Correcto(bool end)
    {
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
            Controller.Acierto();
        }
        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }
        if (end)
        {
            // Measured in unscaled time, so this short pause is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(0.01f);
            Final();
        }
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
        foreach (Button but in Botones)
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
        // Without ResetMode, IdActual stays where it was; only ResetPuzzle or OnDisable sets it
        // back to 0.
        if (!ResetMode)
        {
            Final();
        }
        else
        {
            ResetPuzzle();
        }
    }

    protected override void ResetPuzzle()
    {
        IdActual = 0;
        foreach (Button but in Botones)
        {
            CambiarColor(but, ColorOriginal);
            but.interactable = true;
        }
        FraseOrdenada.text = "";
        base.ResetPuzzle();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        IdActual = 0;
        foreach (Button but in Botones)
        {
            CambiarColor(but, ColorOriginal);
            but.interactable = true;
        }
    }
}
