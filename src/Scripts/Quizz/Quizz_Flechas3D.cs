using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Quizz en donde hay varios botones con su texto, su imagen y dos flechas para cambiar el valor de la imagen, para cambiar dichas imagenes hay dos formas :
/// 
/// La primera y automatica, es cambiando el nombre de las imagenes poniendo en su nombre un "Numero_#", siendo # el nº de la imagen en orden como esta en la carpeta de Resources.
/// 
/// La segunda manera es a traves del código, y es mediante los scripts que acompañan a los botones ' Flechas_ButtonQuizz ', en donde hay que cambiar el valor de Imagenes con la cantidad de imagenes que se quiera ciclar, y a traves del carpertam de resources cambiar en las propiedades del script el nombre de cada una de las imagenes.
/// </summary>
public class Quizz_Flechas3D : Quizz_Base
{
    /// <summary>
    /// Lista de los botones de flechas
    /// </summary>
    private List<Flechas_ButtonQuizz3D> Flechas = new List<Flechas_ButtonQuizz3D>();
    /// <summary>
    /// La lista de la previsualizacion de lo que estan marcando las flechas
    /// </summary>
    private List<int> ImagenActual = new List<int>();

    /// <summary>
    /// El boton para confirmar si lo marcado en las flechas es correcto o no
    /// </summary>
    public InteractObject BotonCheck;

    /// <summary>
    /// Función de comprobación de que existe, si existe todo correcto.
    /// </summary>
    protected override void Awake()
    {
        // When Configurado is set, the list is not rebuilt from the children.
        if (!Configurado) Flechas = GetComponentsInChildren<Flechas_ButtonQuizz3D>().ToList();
        // is3D is set before base.Awake runs.
        is3D = true;
        base.Awake();
    }

    #region Func Basicas
    /// <summary>
    /// Función que reinicia todo lo renderizado con anterioridad si lo hubiera.
    /// </summary>
    protected override void OnEnable()
    {
        foreach (Flechas_ButtonQuizz3D fl in Flechas)
        {
            ImagenActual.Add(0);
            CambiarColor(fl.FlechaIzq, ColorOriginal);
            CambiarColor(fl.FlechaDrc, ColorOriginal);
            fl.FlechaIzq.EsButton3D=true;
            fl.FlechaDrc.EsButton3D=true;
        }
        // Removing before adding keeps a single check handler across repeated enables.
        BotonCheck.EventoInteraccion.RemoveListener(BotonCheckear);
        BotonCheck.EventoInteraccion.AddListener(BotonCheckear);
        CambiarColor(BotonCheck, ColorOriginal);
        BotonCheck.EsButton3D = true;
        // On a right answer every arrow and the check button switch to the success colour.
        EventoAcierto.AddListener(() => {
            foreach (Flechas_ButtonQuizz3D fl in Flechas)
            {
                CambiarColor(fl.FlechaIzq, ColorAcierto);
                CambiarColor(fl.FlechaDrc, ColorAcierto);
            }
            CambiarColor(BotonCheck, ColorAcierto);
        });
        EventoFallo.AddListener(() =>
        {
            // Outside ResetMode the controls stay disabled after a failure, because the question
            // ends.
            if (!ResetMode) return;
            foreach (Flechas_ButtonQuizz3D fl in Flechas)
            {
                fl.FlechaIzq.enabled = true;
                fl.FlechaDrc.enabled = true;
                CambiarColor(fl.FlechaIzq, ColorOriginal);
                CambiarColor(fl.FlechaDrc, ColorOriginal);
            }
            BotonCheck.enabled = true;
            CambiarColor(BotonCheck, ColorOriginal);
        });
        base.OnEnable();
    }
    #endregion

    #region FUNCIONES
    /// <summary>
    /// Función que afecta a las Flechas_ButtonQuizz cuando estas se pulsan, poniendo la nueva imagen a las cartas (La información se mantiene para la comprobación de si se ha acertado la cuestión).
    /// </summary>
    /// <param name="NuevaImagen">El nuevo valor de la imagen</param>
    /// <param name="flecha">Las Flechas_ButtonQuizz a afectar</param>
    public void CambioImagen(int NuevaImagen, Flechas_ButtonQuizz3D flecha)
    {
        // Indexed by the arrow group's position in Flechas. A group not in the list gives -1 and
        // throws.
        ImagenActual[Flechas.IndexOf(flecha)] = NuevaImagen;
    }
    
    /// <summary>
    /// Función que comprueba que la imagen seleccionada es la correcta, y produce el mensaje de acierto o de fallo.
    /// </summary>
    public void BotonCheckear()
    {
        // The controls are disabled before checking, so no second check can start while the result
        // coroutine runs.
        DisableAllButtons();
        foreach (Flechas_ButtonQuizz3D fl in Flechas)
        {
            // Stops at the first group whose value differs from ObjectCorrecto.
            if (ImagenActual[Flechas.IndexOf(fl)] != fl.ObjectCorrecto)
            {
                StartCoroutine(Fallo());
                return;
            }
        }
        StartCoroutine(Correcto(true));
    }

    /// <summary>
    /// Desactiva el uso de los botones principales de flechas y el check.
    /// </summary>
    private void DisableAllButtons()
    {
        foreach (Flechas_ButtonQuizz3D fl in Flechas)
        {
            fl.FlechaIzq.enabled = false;
            fl.FlechaDrc.enabled = false;
        }
        BotonCheck.enabled = false;
        // The selected colour is shown only when a check clip will be played.
        if (!IgnoreCheckResp && Controller.CheckResp) CambiarColor(BotonCheck, ColorSelected); 
    }

    /// <summary>
    /// Resetea el quizz en 3D, reseteo en el que el script Quizz_Base reiniciará la pregunta, pero no vuelve al principio.
    /// </summary>
    public void Reseteo()
    {
        foreach (Flechas_ButtonQuizz3D fl in Flechas)
        {
            CambiarColor(fl.FlechaIzq, ColorOriginal);
            fl.FlechaIzq.enabled = true;
            CambiarColor(fl.FlechaDrc, ColorOriginal);
            fl.FlechaDrc.enabled = true;
        }
        BotonCheck.enabled = true;
        CambiarColor(BotonCheck, ColorOriginal);
    }
    #endregion

    #region Func Internas
    /// <summary>
    /// Cambia el color del componente 'MeshRenderer' del componente con COL, solo si tiene dicho componente, hace esto en vez de con UI ya que los canvas de 3D hay que cambiar el material entero y no la fuente de la renderización
    /// </summary>
    /// <param name="but">El componente en cuestion</param>
    /// <param name="col">El nuevo color</param>
    private void CambiarColor(InteractObject but, Color col)
    {
        // Reading Renderer.material gives this renderer its own material instance, so only this
        // object changes colour.
        if (but.GetComponent<Renderer>())
            but.GetComponent<Renderer>().material.color = col; 
    }
    #endregion
}
