using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pregunta de "atrapa el dinero": el jugador reparte sus puntos (coins) entre las respuestas (Atrapa_ButtonQuizz hijas).
/// Al comprobar, las coins de las respuestas incorrectas se pierden; si quedan coins en la correcta se acierta.
/// </summary>
public class Quizz_AtrapaUnivercoins : Quizz_Base
{
    [Header("QUIZZ")]
    public List<string> Respuestas = new List<string>();
    [Tooltip("Indice de la respuesta correcta dentro de Respuestas")]
    public int RespuestaCorrecta;

    [Header("UI")]
    public TextMeshProUGUI TxtCoinsAcumulados;
    [Tooltip("Boton para comprobar, solo se puede pulsar cuando no quedan coins por colocar")]
    public Button BotonCheck;

    //Coins que quedan por colocar en las respuestas
    [HideInInspector] public int CoinsAcumulados;
    //Comodin: las coins de las respuestas incorrectas se recuperan al comprobar
    [HideInInspector] public bool ComodinCoinsActivado;
    [HideInInspector] public List<Atrapa_ButtonQuizz> RespuestasIncorrectas = new List<Atrapa_ButtonQuizz>();

    List<Atrapa_ButtonQuizz> Botones = new List<Atrapa_ButtonQuizz>();

    protected override void Awake()
    {
        is3D = false;
        if (!Configurado)
        {
            Botones = GetComponentsInChildren<Atrapa_ButtonQuizz>().ToList();
            RespuestasIncorrectas.Clear();
            for (int i = 0; i < Botones.Count; i++)
            {
                Botones[i].Id = i;
                if (i < Respuestas.Count && Botones[i].TmpRespuesta)
                    Botones[i].TmpRespuesta.text = Respuestas[i];

                if (i != RespuestaCorrecta)
                    RespuestasIncorrectas.Add(Botones[i]);
            }
            ExtendedFunctions.Shuffle(RespuestasIncorrectas);

            if (BotonCheck)
            {
                BotonCheck.onClick.RemoveAllListeners();
                BotonCheck.onClick.AddListener(() => SonidoBoton(NormalClip));
                BotonCheck.onClick.AddListener(() => Comprobar());
            }
        }
        base.Awake();
    }

    /// <summary>
    /// Muestra las coins que quedan por colocar y habilita el check solo cuando no queda ninguna.
    /// </summary>
    public void MostrarMonedasRestantes()
    {
        if (TxtCoinsAcumulados)
            TxtCoinsAcumulados.text = CoinsAcumulados.ToString();

        if (BotonCheck)
            BotonCheck.interactable = PreguntaInteractiva && !PreguntaContestada && CoinsAcumulados <= 0;
    }

    /// <summary>
    /// Comodin (en lugar del tiempo extra): mientras esta activo las coins de las respuestas incorrectas se recuperan.
    /// </summary>
    public void ComodinCoins(bool activar)
    {
        ComodinCoinsActivado = activar;
        foreach (Atrapa_ButtonQuizz resp in Botones)
        {
            if (resp.IconSalva)
                resp.IconSalva.SetActive(activar);
        }
    }

    /// <summary>
    /// Boton de check: solo cuando ya no quedan coins por colocar.
    /// </summary>
    void Comprobar()
    {
        if (CoinsAcumulados > 0)
            return;

        Check();
    }

    /// <summary>
    /// Se acaba el tiempo: se comprueba con las coins tal como estan.
    /// </summary>
    public override void ForzarFallo()
    {
        Check();
    }

    void Check()
    {
        if (PreguntaContestada || !PreguntaInteractiva)
            return;

        PreguntaInteractiva = false;
        foreach (Atrapa_ButtonQuizz resp in Botones)
            ActivarRespuesta(resp, false, ColorOriginal);

        if (BotonCheck)
        {
            BotonCheck.interactable = false;
            CambiarColor(BotonCheck, ColorSelected);
        }

        //Las coins de las respuestas incorrectas se pierden (o vuelven con el comodin)
        int perdidas = 0;
        int coinsCorrecta = 0;
        foreach (Atrapa_ButtonQuizz resp in Botones)
        {
            if (resp.Id == RespuestaCorrecta)
                coinsCorrecta = resp.GetCoins();
            else
                perdidas += resp.GetCoins();
        }

        if (perdidas > 0 && !ComodinCoinsActivado && ConcursoController)
            ConcursoController.CambiarPuntos(-perdidas);

        if (coinsCorrecta > 0)
            StartCoroutine(Correcto(true));
        else
            StartCoroutine(Fallo());
    }

    protected override IEnumerator Correcto(bool end)
    {
        ColorearResultado();
        if (BotonCheck)
            CambiarColor(BotonCheck, ColorAcierto);
        yield return base.Correcto(end);
    }

    protected override IEnumerator Fallo()
    {
        ColorearResultado();
        if (BotonCheck)
            CambiarColor(BotonCheck, ColorFallo);
        yield return base.Fallo();
        if (ResetMode && CoinsAcumulados <= 0)
            Final();
    }

    protected override void ResetPuzzle()
    {
        base.ResetPuzzle();
        ComodinCoins(false);

        //Las coins colocadas vuelven al bote y las respuestas se desbloquean
        foreach (Atrapa_ButtonQuizz resp in Botones)
        {
            if (resp.GetCoins() > 0)
                resp.CambiarCoins(-resp.GetCoins());
            resp.BloquearPregunta(false);
            ActivarRespuesta(resp, true, ColorOriginal);
        }

        CoinsAcumulados = ConcursoController ? ConcursoController.Puntos : 0;
        if (BotonCheck)
            CambiarColor(BotonCheck, ColorOriginal);
        MostrarMonedasRestantes();
    }

    void ColorearResultado()
    {
        foreach (Atrapa_ButtonQuizz resp in Botones)
            ActivarRespuesta(resp, false, resp.Id == RespuestaCorrecta ? ColorAcierto : ColorFallo);
    }

    void ActivarRespuesta(Atrapa_ButtonQuizz resp, bool activar, Color col)
    {
        resp.BotonSumar.interactable = activar;
        resp.BotonRestar.interactable = activar;
        CambiarColor(resp.BotonSumar, col);
        CambiarColor(resp.BotonRestar, col);
    }
}
