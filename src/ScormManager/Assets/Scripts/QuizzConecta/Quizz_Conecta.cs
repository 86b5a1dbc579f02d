/*
 * Runs a matching quiz in which each child Button shows one Respuestas entry and the player picks
 * two buttons in turn. Two picks match when their Id lists share any value. Boton1 and IdActual
 * hold the first pick until the second arrives, and then Correcto or Fallo resolves the pair. A
 * match leaves both buttons disabled in the success color, and the quiz finishes once no
 * interactable button remains. A mismatch fails the whole question, which then resets or ends.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Quizz_Conecta : Quizz_Base
{
    [Header("QUIZZ")]
    public List<RespuestaID<string>> Respuestas= new List<RespuestaID<string>>();
    List<Button> Botones = new List<Button>();
    List<TextMeshProUGUI> Textos = new List<TextMeshProUGUI>();
    Button Boton1;
    List<int> IdActual = new List<int>();
    Button Boton2;

    protected override void OnEnable()
    {
        foreach (var item in Botones)
        {
            // Shuffles the display order by moving each button to a random sibling index. The
            // order of Botones, and so each button's answer, stays the same.
            item.gameObject.transform.SetSiblingIndex(Random.Range(0, Botones.Count));
            item.interactable = true;
        }
        base.OnEnable();
    }

    protected override void Awake()
    {
        is3D = false;
        Botones.Clear();
        Textos.Clear();
        // Buttons pair with Respuestas by child order, so Respuestas needs at least as many
        // entries as there are child buttons.
        Button[] lista = gameObject.GetComponentsInChildren<Button>();
        for (int i = 0; i < lista.Length; i++)
        {
            Botones.Add(lista[i]);
            Textos.Add(lista[i].GetComponentInChildren<TextMeshProUGUI>());
            Textos[i].text = Respuestas[i].Respuesta;
            Botones[i].onClick.RemoveAllListeners();
            Botones[i].onClick.AddListener(() => { SonidoBoton(NormalClip); });
            // Copies i so that each listener keeps its own index rather than the shared loop
            // variable.
            int j = i;
            Botones[i].onClick.AddListener(() => { BotonConecta(Respuestas[j].Id, Botones[j]); });
        }
        base.Awake();
    }

    void BotonConecta(List<int> Id, Button Boton)
    {
        // A picked button is disabled, and its disabledColor shows its state, which is why
        // selection is shown through CambiarColor.
        Boton.interactable = false;
        CambiarColor(Boton, ColorSelected);
        if (Boton1 == null)
        {
            Boton1 = Boton;
            IdActual = Id;
        }
        else
        {
            Boton2 = Boton;
            bool Acertado = false;

            // Any shared Id is enough for a match: {1, 2} against {2, 5} matches on 2.
            foreach (var id in Id)
            {
                if (Acertado)
                    break;

                foreach (var Act in IdActual)
                {
                    if (id == Act)
                    {
                        Acertado = true;
                        break;
                    }
                }
            }

            if (Acertado)
            {
                // Counts the buttons that are still interactable. Both picked buttons are already
                // disabled, so a count of 0 means every pair is done.
                int Restantes = CheckRestantes();
                StartCoroutine(Correcto(Restantes <= 0));
            }
            else
            {
                StartCoroutine(Fallo());
            }
        }
    }

    protected override IEnumerator Correcto(bool end)
    {
        // Copies the pair and clears it at once, so the next pick starts a new pair while this
        // coroutine waits.
        Button aux1 = Boton1;
        Button aux2 = Boton2;

        Boton1 = null;
        Boton2 = null;

        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }

        CambiarColor(aux1, ColorAcierto);
        CambiarColor(aux2, ColorAcierto);

        // This call needs a Concurso parent.
        ConcursoController.AnimAcierto();

        EventoAcierto?.Invoke();

        if (end)
            Controller?.Acierto();

        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }

        if (end)
        {
            //Delay para evitar conflictos en el siguiente frame
            yield return new WaitForSecondsRealtime(0.01f);

            Final();
        }
    }

    protected override IEnumerator Fallo()
    {
        // A mismatch ends the attempt: every remaining button is disabled so no new pick can
        // start.
        PreguntaInteractiva = false;
        foreach (var item in Botones)
        {
            if (item.interactable)
            {
                CambiarColor(item, ColorOriginal);
                item.interactable = false;
            }
        }


        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }

        // Every button, matched ones included, shows the fail color.
        foreach (var item in Botones)
        {
            CambiarColor(item, ColorFallo);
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
            ResetPuzzle();
    }

    protected override void ResetPuzzle()
    {
        foreach (var item in Botones)
        {
            // Clears the pending pair and re-enables every button in its original color.
            Boton1 = null;
            Boton2 = null;
            CambiarColor(item, ColorOriginal);
            item.interactable = true;
        }
        base.ResetPuzzle();
    }

    int CheckRestantes()
    {
        int i = 0;
        foreach (var item in Botones)
        {
            if (item.interactable)
                i++;
        }
        return i;
    }

    void CambiarColor(Button but, Color col)
    {
        // Called with a Button, this overload is chosen over the base one for Selectable. Both
        // change only disabledColor.
        ColorBlock colorButton = but.colors;
        colorButton.disabledColor = col;
        but.colors = colorButton;
    }

    protected override void OnDisable()
    {
        // Clears the pair and restores every button on disable, so the next enable starts clean.
        base.OnDisable();
        Boton1 = null;
        for (int i = 0; i > IdActual.Count; i++)
        {
            IdActual[i] = 0;
        }
        Boton2 = null;
        foreach (var item in Botones)
        {
            CambiarColor(item, ColorOriginal);
            item.interactable = true;
        }
    }
}
