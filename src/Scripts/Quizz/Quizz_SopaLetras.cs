using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sopa de letras: el jugador mantiene pulsado sobre el tablero y arrastra por las letras (Quizz_Letras hijas).
/// Al soltar, la palabra seleccionada (al derecho o al reves) se busca en Palabras.
/// Las palabras encontradas quedan marcadas; al encontrarlas todas se acierta la pregunta.
/// </summary>
public class Quizz_SopaLetras : Quizz_Base
{
    [Header("QUIZZ")]
    public List<string> Palabras = new List<string>();

    //Estado que leen las Quizz_Letras
    [HideInInspector] public bool ready;
    [HideInInspector] public GameObject current;
    [HideInInspector] public List<GameObject> selected = new List<GameObject>();
    [HideInInspector] public string selectedString = "";
    [HideInInspector] public bool fallado;

    List<Quizz_Letras> Letras = new List<Quizz_Letras>();
    List<string> PalabrasRestantes = new List<string>();

    protected override void Awake()
    {
        is3D = true;
        if (!Configurado)
        {
            Letras = GetComponentsInChildren<Quizz_Letras>().ToList();
            foreach (Quizz_Letras letra in Letras)
            {
                if (!letra.SL) letra.SL = this;
                if (!letra.rend) letra.rend = letra.GetComponent<Renderer>();
                if (!letra.letter) letra.letter = letra.GetComponentInChildren<TextMesh>();
            }
        }
        base.Awake();
    }

    void Update()
    {
        if (!PreguntaInteractiva)
            return;

        //Se empieza a seleccionar al pulsar sobre una letra del tablero (Fire1 es el boton izquierdo del raton)
        if ((Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1")) && LetraBajoPuntero())
            ready = true;

        if (ready)
        {
            Quizz_Letras letra = LetraBajoPuntero();
            current = letra ? letra.gameObject : null;

            if (Input.GetMouseButtonUp(0) || Input.GetButtonUp("Fire1"))
            {
                ready = false;
                current = null;
                ComprobarSeleccion();
            }
        }
    }

    /// <summary>
    /// Devuelve la letra de esta sopa que hay bajo el puntero, o null.
    /// </summary>
    Quizz_Letras LetraBajoPuntero()
    {
        if (!Camera.main)
            return null;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            Quizz_Letras letra = hit.collider.GetComponentInParent<Quizz_Letras>();
            if (letra && letra.SL == this)
                return letra;
        }
        return null;
    }

    void ComprobarSeleccion()
    {
        if (string.IsNullOrEmpty(selectedString))
        {
            LimpiarSeleccion();
            return;
        }

        string palabra = Normalizar(selectedString);
        string inversa = new string(palabra.Reverse().ToArray());
        string encontrada = PalabrasRestantes.Find(p => Normalizar(p) == palabra || Normalizar(p) == inversa);

        if (encontrada != null)
        {
            PalabrasRestantes.Remove(encontrada);
            foreach (GameObject go in selected)
                go.GetComponent<Quizz_Letras>().identificada = true;
            LimpiarSeleccion();

            if (PalabrasRestantes.Count == 0)
                StartCoroutine(Correcto(true));
            else if (AciertoClip)
                Controller.PlaySound(AciertoClip);
        }
        else if (Palabras.Exists(p => Normalizar(p) == palabra || Normalizar(p) == inversa))
        {
            //Palabra ya encontrada: no cuenta como fallo
            LimpiarSeleccion();
        }
        else
        {
            StartCoroutine(Fallo());
        }
    }

    protected override IEnumerator Fallo()
    {
        PreguntaInteractiva = false;
        ready = false;
        current = null;
        fallado = true;

        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }

        if (ConcursoController)
            ConcursoController.AnimFallo();
        EventoFallo?.Invoke();
        Controller.Fallo();

        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }
        else
        {
            //Para que se vea el fallo en rojo
            yield return new WaitForSeconds(0.5f);
        }

        fallado = false;
        LimpiarSeleccion();

        if (!ResetMode)
        {
            PreguntaContestada = true;
            Final();
        }
        else
        {
            PreguntaInteractiva = true;
        }
    }

    protected override void ResetPuzzle()
    {
        base.ResetPuzzle();
        ready = false;
        current = null;
        fallado = false;
        LimpiarSeleccion();
        foreach (Quizz_Letras letra in Letras)
        {
            letra.identificada = false;
            letra.utilizada = false;
        }
        PalabrasRestantes = new List<string>(Palabras);
    }

    /// <summary>
    /// Vacia la seleccion; sus letras se pueden volver a usar (tambien las ya identificadas, para palabras que se cruzan).
    /// </summary>
    void LimpiarSeleccion()
    {
        foreach (GameObject go in selected)
        {
            if (go)
                go.GetComponent<Quizz_Letras>().utilizada = false;
        }
        selected.Clear();
        selectedString = "";
    }

    static string Normalizar(string s)
    {
        return s.Replace(" ", "").Trim().ToUpperInvariant();
    }
}
