using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Quizz en donde hay varios botones con su texto, su imagen y dos flechas para cambiar el valor de la imagen, para cambiar dichas imagenes hay dos formas :
/// 
/// La primera y automatica, es cambiando el nombre de las imagenes poniendo en su nombre un "Numero_#", siendo # el nº de la imagen en orden como esta en la carpeta de Resources.
/// 
/// La segunda manera es a traves del código, y es mediante los scripts que acompañan a los botones ' Flechas_ButtonQuizz ', en donde hay que cambiar el valor de Imagenes con la cantidad de imagenes que se quiera ciclar, y a traves del carpertam de resources cambiar en las propiedades del script el nombre de cada una de las imagenes.
/// </summary>
public class Quizz_Flechas : Quizz_Base
{
    /// <summary>
    /// Lista de los botones de flechas
    /// </summary>
    private List<Flechas_ButtonQuizz> Flechas = new List<Flechas_ButtonQuizz>();
    /// <summary>
    /// La lista de la previsualizacion de lo que estan marcando las flechas
    /// </summary>
    private List<int> ImagenActual = new List<int>();
    /// <summary>
    /// El boton para confirmar si lo marcado en las flechas es correcto o no
    /// </summary>
    public Button BotonCheck;

    /// <summary>
    /// Función de comprobación de que existe, si existe todo correcto.
    /// </summary>
    protected override void Awake()
    {
        // The arrows are collected before base.Awake runs.
        Flechas = GetComponentsInChildren<Flechas_ButtonQuizz>().ToList();
        base.Awake();
    }

    #region Func Basicas
    /// <summary>
    /// Función que reinicia todo lo renderizado con anterioridad si lo hubiera.
    /// </summary>
    protected override void OnEnable()
    {
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            ImagenActual.Add(0);
            // Each arrow group reports its changes back to this quiz through Controller.
            fl.Controller = this;
            CambiarColor(fl.FlechaIzq, ColorOriginal);
            CambiarColor(fl.FlechaDrc, ColorOriginal);
            fl.FlechaIzq.interactable = true;
            fl.FlechaDrc.interactable = true;
            fl.SpriteActual = 0;
            fl.UpdateImage(0);
        }
        // Removing the listener before adding it keeps one handler after repeated enables, so a
        // click starts only one check.
        BotonCheck.onClick.RemoveListener(BotonCheckear);
        BotonCheck.onClick.AddListener(BotonCheckear);
        CambiarColor(BotonCheck, ColorOriginal);
        BotonCheck.interactable=true;
        base.OnEnable();
    }
    #endregion

    #region FUNCIONES
    /// <summary>
    /// Función que afecta a las Flechas_ButtonQuizz cuando estas se pulsan, poniendo la nueva imagen a las cartas (La información se mantiene para la comprobación de si se ha acertado la cuestión).
    /// </summary>
    /// <param name="NuevaImagen">El nuevo valor de la imagen</param>
    /// <param name="flecha">Las Flechas_ButtonQuizz a afectar</param>
    public void CambioImagen(int NuevaImagen, Flechas_ButtonQuizz flecha)
    {
        // The value is stored at the arrow group's position in Flechas. A group not in the list
        // gives index -1 and throws.
        ImagenActual[Flechas.IndexOf(flecha)] = NuevaImagen;
    }
    
    /// <summary>
    /// Función que comprueba que la imagen seleccionada es la correcta, y produce el mensaje de acierto o de fallo.
    /// </summary>
    public void BotonCheckear()
    {
        // Every control is locked before the answers are evaluated, so a second click cannot start
        // a second coroutine.
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            fl.FlechaIzq.interactable=false;
            fl.FlechaDrc.interactable=false;
        }
        BotonCheck.interactable = false;
        CambiarColor(BotonCheck, ColorSelected);
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            // The first wrong group starts Fallo and returns, so Correcto never runs in the same
            // check.
            if (ImagenActual[Flechas.IndexOf(fl)] != fl.SpriteCorrecto)
            {
                StartCoroutine(Fallo());
                return;
            }
        }
        // Passing true makes Correcto count a right answer in the controller.
        StartCoroutine(Correcto(true));
    }
    #endregion

    #region Corrutinas
    /// <summary>
    /// Extiende del base para poder poner el color bien a los botones de las flechas.
    /// </summary>
    /// <param name="end">Si termina el script con este OK o no</param>
    /// <returns>Un enumerator de tiempo</returns>
    protected override IEnumerator Correcto(bool end)
    {
        // Interaction is blocked while the check and result sounds play and is restored just
        // before Final.
        PreguntaInteractiva = false;
        // The result colours appear only after the check clip has finished, when there is one.
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            CambiarColor(fl.FlechaIzq, ColorAcierto);
            CambiarColor(fl.FlechaDrc, ColorAcierto);
        }
        CambiarColor(BotonCheck, ColorAcierto);
        ConcursoController.AnimAcierto();
        EventoAcierto?.Invoke();
        // Only a call with end = true counts a right answer in the controller.
        if (end) Controller?.Acierto();
        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }
        PreguntaInteractiva = true;
        Final();
    }

    /// <summary>
    /// Extiende del base para poder poner el color a los botones de las flechas.
    /// </summary>
    /// <returns>Un enumerator de tiempo</returns>
    protected override IEnumerator Fallo()
    {
        PreguntaInteractiva = false;
        if (!IgnoreCheckResp && Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            CambiarColor(fl.FlechaIzq, ColorFallo);
            CambiarColor(fl.FlechaDrc, ColorFallo);
        }
        CambiarColor(BotonCheck, ColorFallo);
        ConcursoController.AnimFallo();
        EventoFallo?.Invoke();
        Controller.Fallo();
        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }
        // In ResetMode the same question is played again instead of being closed.
        if (!ResetMode) Final();
        else ResetPuzzle();
    }
    #endregion

    #region programas extra
    /// <summary>
    /// Fuerza a que se produzca un fallo en el quizz
    /// </summary>
    public override void ForzarFallo()
    {
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            // Only arrows still interactable get recoloured, so colours already set by a check are
            // kept.
            if (fl.FlechaIzq.interactable)
            {
                CambiarColor(fl.FlechaIzq, ColorOriginal);
                fl.FlechaIzq.interactable = false;
            }
            if (fl.FlechaDrc.interactable)
            {
                CambiarColor(fl.FlechaDrc, ColorOriginal);
                fl.FlechaDrc.interactable = false;
            }
        }
        BotonCheck.interactable = false;
        CambiarColor(BotonCheck, ColorOriginal);
        base.ForzarFallo();
    }
    /// <summary>
    /// Resetea el puzzle, pero cambiando el color de estos y recolocando a sus valores originales
    /// </summary>
    protected override void ResetPuzzle()
    {
        // Restores colours and interaction before the base reset runs.
        foreach (Flechas_ButtonQuizz fl in Flechas)
        {
            CambiarColor(fl.FlechaIzq, ColorOriginal);
            fl.FlechaIzq.interactable = true;
            CambiarColor(fl.FlechaDrc, ColorOriginal);
            fl.FlechaDrc.interactable = true;
        }
        BotonCheck.interactable = true;
        CambiarColor(BotonCheck, ColorOriginal);
        base.ResetPuzzle();
    }
    #endregion
}
