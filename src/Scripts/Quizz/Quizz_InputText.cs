using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Script de la pregunta o quizz en donde existen unos botones númericos para introducir una respuesta, y un campo de texto visible en donde aparece la respuesta introducida
/// </summary>
public class Quizz_InputText : Quizz_Base
{
    /// <summary>
    /// La respuesta
    /// </summary>
    [Header("QUIZZ")]
    public string Respuesta = "112";
    /// <summary>
    /// El campo de texto asignado para mostrar la respuesta en tiempo real de dicha respuesta
    /// </summary>
    public TMP_InputField TextoRespuesta;
    /// <summary>
    /// Lista de todos los botones de la pregunta (automatico)
    /// </summary>
    List<Button> Botones = new List<Button>();
    [HideInInspector] public int palabrotasContador;
    private TMP_InputField inputField;
    /// <summary>
    /// El boton que llama a emergencias
    /// </summary>
    public Button BotonLlamada;
    /// <summary>
    /// El boton actual seleccionado
    /// </summary>
    private Button BtoActual;

    #region Inicio
    /// <summary>
    /// Función de comprobación de que existe, si existe todo correcto.
    /// </summary>
    protected override void Awake()
    {
        // When Configurado is set, none of the lookups or listeners below are added, and
        // inputField stays unassigned.
        if (!Configurado)
        {
            inputField = GetComponentInChildren<TMP_InputField>();
            TxtPregunta = GetComponentInChildren<TextMeshProUGUI>();
            Botones.Clear();
            foreach (var bt in gameObject.GetComponentsInChildren<Button>())
            {
                Botones.Add(bt);
            }
            foreach (Button bt in Botones)
            {
                // Every button except the call button plays NormalClip when pressed.
                if (bt != BotonLlamada)
                    bt.onClick.AddListener(() => { SonidoBoton(NormalClip); });
            }
            foreach (Button bt in Botones)
            {
                bt.interactable = true;
            }
            TextoRespuesta.onValueChanged.AddListener(delegate (string value)
            {
                // Every text change passes through the filter, and the number of replaced words
                // adds up in palabrotasContador.
                TextoRespuesta.text = SwearWordsFilter.ReplaceBadWords(value, SwearWordsFilter.BadWords, out int tapadas);
                palabrotasContador += tapadas;
            });
        }

        base.Awake();
    }

    /// <summary>
    /// Función que reinicia todo lo renderizado con anterioridad si lo hubiera.
    /// </summary>
    protected override void OnEnable()
    {
        // Each activation starts with an empty answer and a zero word count.
        TextoRespuesta.text = string.Empty;
        palabrotasContador = 0;
        base.OnEnable();
    }
    #endregion

    #region FUNCIONES
    /// <summary>
    /// Cuando uno de los botones dados se acierta, la pregunta se da por correcta y continua.
    /// </summary>
    /// <param name="bto">El boton que se considera correcto</param>
    private void BotonCorrecto(Button bto)
    {
        // All buttons are locked before the result coroutine starts, so the answer cannot be
        // checked twice.
        CambiarColor(bto, ColorSelected);
        foreach (Button bt in Botones) bt.interactable = false;
        BtoActual = bto;
        StartCoroutine(Correcto(true));
    }

    /// <summary>
    /// Extendido del base para el cambiar el color del botón seleccionado
    /// </summary>
    /// <param name="end">Si termina la pregunta aqui o no</param>
    /// <returns>Un enumerator de tiempo</returns>
    protected override IEnumerator Correcto(bool end)
    {
        // The result colour waits until the check clip has finished.
        if(!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(BtoActual, ColorAcierto);
        // Here the controller count is updated before EventoAcierto fires.
        if (end) Controller.Acierto();
        EventoAcierto.Invoke();

        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }
        Final();
    }

    /// <summary>
    /// Cuando se pulsa en un boton incorrecto, pero te deja seguir ya que es la unica opcion
    /// </summary>
    /// <param name="bto">El boton a desactivar para el fallo</param>
    private void BotonFallo(Button bto)
    {
        CambiarColor(bto, ColorSelected);
        foreach (Button bt in Botones) bt.interactable = false;
        BtoActual = bto;
        StartCoroutine(Fallo());
    }

    /// <summary>
    /// Extendido del base para el cambiar el color del botón pulsado
    /// </summary>
    /// <returns>Un enumerator de tiempo</returns>
    protected override IEnumerator Fallo()
    {
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        // BtoActual can be null when the failure did not come from a button press.
        if (BtoActual) CambiarColor(BtoActual, ColorFallo);
        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }
        // The failure is counted only after the failure clip has finished.
        Controller.Fallo();
        EventoFallo.Invoke();
        if (!ResetMode) Final();
        else ResetPuzzle();
    }

    /// <summary>
    /// Vacía el campo de respuesta y reactiva los botones con su color original
    /// </summary>
    protected override void ResetPuzzle()
    {
        // The base reset runs before the field is cleared and the buttons are re-enabled.
        base.ResetPuzzle();
        foreach (Button bt in Botones)
        {
            inputField.text = "";
            CambiarColor(bt, ColorOriginal);
            bt.interactable = true;
        }
    }

    /// <summary>
    /// Desactiva el respuesta durante el final del quizz
    /// </summary>
    protected override void OnDisable()
    {
        // Buttons get their original colour and interaction back, ready for the next activation.
        base.OnDisable();
        foreach (Button bt in Botones)
        {
            CambiarColor(bt, ColorOriginal);
            bt.interactable = true;
        }
    }
    #endregion

    #region Funciones para la pregunta
    /// <summary>
    /// Función que se asigna a cada uno de los botones para constuir el texto de la respuesta
    /// </summary>
    /// <param name="num">El número actual del botón (asignado en el editor)</param>
    public void Boton_Numero(string num)
    {
        // Appending also triggers the onValueChanged filter set up in Awake.
        TextoRespuesta.text += num;
    }
    /// <summary>
    /// Borra el texto actual de la respuesta
    /// </summary>
    public void Boton_Borrar()
    {
        TextoRespuesta.text = "";
    }
    /// <summary>
    /// Comprueba si el campo de respuesta coincide con el de la respuesta
    /// </summary>
    /// <param name="bto">El botón que se a pulsado</param>
    public void Boton_Check(Button bto)
    {
        // The comparison ignores case. With Respuesta "112" only that exact text counts, and
        // leading or trailing spaces make it fail.
        if (TextoRespuesta.text.ToUpper() == Respuesta.ToUpper())
            BotonCorrecto(bto);
        else
            BotonFallo(bto);
    }
    #endregion
}
