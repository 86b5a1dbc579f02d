using System;
using System.Linq;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// Base de cada prueba: una escena nueva, y al final ningún script ha lanzado una excepción
public abstract class Prueba : IDisposable
{
    /// <summary>
    /// Static test state and saved preferences are cleared first, so nothing left by an earlier
    /// test carries into this one.
    /// </summary>
    protected Prueba() { Host.Reset(); PlayerPrefs.DeleteAll(); }
    /// <summary>
    /// xUnit calls Dispose after every test, so a test fails whenever a script reported an
    /// exception, even if all of its own asserts passed.
    /// </summary>
    public virtual void Dispose() => Assert.Empty(Host.Errores);
}

// Construye en código las piezas de escena que los scripts esperan
public static class Escena
{
    /// <summary>
    /// With worldPositionStays false, the child keeps its local transform under the parent. A null
    /// or destroyed parent leaves the object at the root.
    /// </summary>
    public static GameObject Objeto(string nombre, Transform padre = null, params Type[] componentes)
    {
        var go = new GameObject(nombre, componentes);
        if (padre) go.transform.SetParent(padre, false);
        return go;
    }

    public static TextMeshProUGUI Texto(string nombre, Transform padre, string texto = "")
    {
        // The RectTransform is created together with the object, before the TextMeshProUGUI is
        // added to it.
        var t = Objeto(nombre, padre, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        t.text = texto;
        return t;
    }

    public static Button Boton(string texto, Transform padre)
    {
        var go = Objeto("Boton " + texto, padre, typeof(RectTransform), typeof(Image));
        var b = go.AddComponent<Button>();
        // The label is a child of the button, so GetComponentInChildren<TextMeshProUGUI> on the
        // button finds it.
        Texto("Texto", go.transform, texto);
        return b;
    }

    /// <summary>Un botón 3D: un objeto con collider y renderer que se pulsa por InteractObject.</summary>
    public static InteractObject Boton3D(string nombre, Transform padre)
        => Objeto(nombre, padre, typeof(BoxCollider), typeof(MeshRenderer)).AddComponent<InteractObject>();
    /// <summary>
    /// The buttons are named B0 to B(n-1) under q. When n is 0 the array is empty.
    /// </summary>
    public static InteractObject[] Botones3D(Component q, int n) => Enumerable.Range(0, n).Select(i => Boton3D("B" + i, q.transform)).ToArray();

    /// <summary>
    /// The clip is one channel at 1000 Hz, so 2.5 s gives 2500 samples.
    /// </summary>
    public static AudioClip Clip(float segundos) => AudioClip.Create("clip", (int)(segundos * 1000), 1, 1000, false);

    /// <summary>
    /// Inventario creates one of these before any of its slot buttons.
    /// </summary>
    public static EventSystem SistemaEventos() => Objeto("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule)).GetComponent<EventSystem>();

    /// <summary>El plató: AudioSource, Quizz_Controller y Concurso, con los textos de puntos, rival y tiempo, y
    /// el EventoFinal del controlador llevado al del Concurso, como en la escena.</summary>
    public static Concurso Concurso(bool automatico = true)
    {
        var go = Objeto("Concurso", null, typeof(AudioSource));
        var qc = go.AddComponent<Quizz_Controller>();
        var c = go.AddComponent<Concurso>();
        c.Controller = qc;
        c.Automatico = automatico;
        // This is the same AudioSource created with the object above.
        c.AS = go.GetComponent<AudioSource>();
        // Both scores start with the text "0pts.".
        qc.TxtAciertos = Texto("Puntos", go.transform, "0pts.");
        qc.TxtFallos = Texto("Rival", go.transform, "0pts.");
        // Unlike the score texts, the timer text sits under its own PanelTiempo child.
        c.TxtTiempo = Texto("Tiempo", Objeto("PanelTiempo", go.transform).transform, "");
        // Without this link, the controller's final event never reaches Concurso.
        qc.EventoFinal.AddListener(c.EventoFinal);
        return c;
    }

    /// <summary>Añade una pregunta (hija inactiva) al plató, con su texto de pregunta como primer hijo.</summary>
    public static T Pregunta<T>(Component plato, string pregunta = "¿Pregunta?") where T : Quizz_Base
    {
        var go = Objeto(typeof(T).Name, plato.transform, typeof(RectTransform));
        // The object is deactivated before T is added, so T's Awake and OnEnable wait until the
        // question is switched on.
        go.SetActive(false);
        // The question text is created before the component, which keeps it as the first child.
        Texto("Pregunta", go.transform);
        var q = go.AddComponent<T>();
        q.Pregunta = pregunta;
        // Questions are registered in the order they are created.
        plato.GetComponent<Quizz_Controller>().Preguntas.Add(q);
        return q;
    }

    /// <summary>El jugador: "FPSController" con etiqueta Player, PlayerInput, StarterAssetsInputs,
    /// un Rigidbody cinemático, FirstPersonController y una cámara principal con AudioSource.</summary>
    public static FirstPersonController Jugador(Vector3 posicion = default)
    {
        var go = Objeto("FPSController", null, typeof(PlayerInput), typeof(StarterAssetsInputs), typeof(BoxCollider), typeof(Rigidbody));
        // Tag and layer are set as the scripts look the player up by them.
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        go.transform.position = posicion;
        go.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // Being kinematic, the body is moved only by scripts and never by physics.
        go.GetComponent<Rigidbody>().isKinematic = true;
        var cam = Objeto("MainCamera", go.transform, typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        // At local height 0.6, the camera lines up with the test objects placed at y = 0.6.
        cam.transform.localPosition = new Vector3(0, 0.6f, 0);
        // The controller is added last, because its Awake runs during AddComponent; the camera and
        // the other components must exist by then.
        return go.AddComponent<FirstPersonController>();
    }
}
