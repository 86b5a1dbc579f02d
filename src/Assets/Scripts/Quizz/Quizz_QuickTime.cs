using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Quizz_QuickTime : Quizz_Base
{
    [Header("QUICK TIME")]

    public Image Fill;
    public Slider slider;

    //Especiales
    [Header("AREA")]
    [Tooltip("Una bola rebota sobre el espacio del slider y solo se puede pulsar correctamente cuando esta coincide con el handler")]
    public bool UseArea;
    public GameObject Bola;
    QuickTime_Bola BolaController;
    public GameObject Area;
    [HideInInspector]
    public Collider2D AreaCol;
    [Header("EVENTOS")]
    public UnityEvent EventoPress;

    private Color colorActual;
    private float OriValue;
    private Button button;
    private float ValorAnterior;
    public float VelocidadBajada = 10f;
    public float ImpulsoSubida = 5f;
    private bool Activo = true;
    public float VelocidadBola = 5f;
    public float MaxSlidePosBola = 220f;
    private bool BolaLeft;


    //Asigno la funciones del botón a la de adecuada
    protected override void Awake()
    {
        IgnoreCheckResp = true;

        button = GetComponentInChildren<Button>();

        // Only runtime listeners are cleared, so any set in the inspector still run alongside
        // these two.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => SonidoBoton(NormalClip));
        button.onClick.AddListener(PressQuickTime);

        Fill.color = colorActual = ColorAcierto;
        // OriValue is the value restored on a reset after failure. ValorAnterior feeds ColorLerp.
        ValorAnterior = OriValue = slider.value;

        base.Awake();
    }

    /// <summary>
    /// Si esta activa el area activa la bola y sino la borra
    /// </summary>
    protected override void OnEnable()
    {
        if (UseArea)
        {
            Bola.SetActive(true);
            BolaController = Bola.GetComponent<QuickTime_Bola>();
            AreaCol = Area.GetComponent<Collider2D>();
        }
        else if (Bola)
            Bola.SetActive(false);
        base.OnEnable();
    }

    /// <summary>
    /// Viene desde el botón y agrega impulso
    /// </summary>
    public void PressQuickTime()
    {
        EventoPress.Invoke();
        // Without an area every press counts. With one, a press only counts while the ball is
        // inside it.
        if ((!UseArea) || ((UseArea) && CheckArea()))
        {
            slider.value += ImpulsoSubida;
            if (slider.value > slider.maxValue)
                slider.value = slider.maxValue;
        }
        else
        {
            // A mistimed press costs the same ImpulsoSubida it would have added, and fails the
            // quiz at once if it reaches the minimum.
            slider.value -= ImpulsoSubida;
            if (slider.value < slider.minValue)
                slider.value = slider.minValue;
            if (slider.value == slider.minValue)
                BotonFallo(button);
        }

        if (slider.value == slider.maxValue)
            BotonCorrecto(button);
    }

    /// <summary>
    /// Devuelve si la bola esta dentro del area
    /// </summary>
    bool CheckArea()
    {
        return BolaController.DentroArea;
    }

    //Cuanto el cuestionario se resulve correctamente cambia el color del botón, lo desactiva e inicia el acierto
    void BotonCorrecto(Button bto)
    {
        CambiarColor(bto, ColorAcierto);
        bto.interactable = false;
        // Activo = false stops FixedUpdate draining the slider and calling BotonFallo again every
        // step while the coroutine runs.
        Activo = false;
        StartCoroutine(Correcto(true));
    }

    /// <summary>
    /// Cuando un cuestionario se resuelve incorrectamente, se cambia el color del botón correspondiente y se ejecuta el sonido 'Error' (Evento Fallo)
    /// </summary>
    void BotonFallo(Button bto)
    {
        CambiarColor(bto, ColorFallo);
        bto.interactable = false;
        Activo = false;
        StartCoroutine(Fallo());
    }

    protected override IEnumerator Fallo()
    {
        // Here the failure is reported before the fail sound, and no check sound is played.
        Controller.Fallo();
        EventoFallo.Invoke();
        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }

        //Finalizar/resetear
        if (ResetMode)
        {

            button.interactable = true;
            // Reset restores the start value and resumes the drain; the button keeps its fail
            // colour.
            slider.value = OriValue;
            Activo = true;
        }
        else
            Final();
    }


    private void FixedUpdate()
    {
        //Controla la bola a bote
        if (UseArea)
            BolaRebota();

        // The ball keeps bouncing even after the quiz is decided.
        if (!Activo) return;
        //Si hay velocidad de dececenso, realizar lerp

        //Hacer que el handle descienda y compruebe la posicion del handle
        if (VelocidadBajada > 0)
            Fill.color = colorActual = ColorLerp();

        // The drain is VelocidadBajada units per second. At 10 with a 0.02 s step the value drops
        // 0.2 per step, so from 50 it reaches 0 in 5 s without presses.
        slider.value -= Time.fixedDeltaTime * VelocidadBajada;
        if (slider.value < slider.minValue)
            slider.value = slider.minValue;

        if (slider.value == slider.minValue)
            BotonFallo(button);
    }

    public Color ColorLerp()
    {
        Color NewColor;
        // Called before this step's drain, so a rise means a press since the last step. Rising: t
        // = 0.02 * 100 = 2, which Lerp clamps to 1, so the fill snaps to ColorAcierto. Falling: it
        // moves 2% of the remaining gap per step.
        if (ValorAnterior < slider.value)
            NewColor = Color.Lerp(colorActual, ColorAcierto, Time.fixedDeltaTime * 100);
        else
            NewColor = Color.Lerp(colorActual, ColorFallo, Time.fixedDeltaTime);

        ValorAnterior = slider.value;
        return NewColor;
    }

    /// <summary>
    /// The ball moves VelocidadBola per fixed step, not per second, between -MaxSlidePosBola and
    /// MaxSlidePosBola. It can pass a bound by up to one step before turning.
    /// </summary>
    void BolaRebota()
    {
        if (BolaLeft)
        {
            Bola.transform.localPosition = Bola.transform.localPosition.AddY(-VelocidadBola);

            if (Bola.transform.localPosition.y <= -MaxSlidePosBola)
                BolaLeft = false;
        }
        else
        {
            Bola.transform.localPosition = Bola.transform.localPosition.AddY(VelocidadBola);
            if (Bola.transform.localPosition.y >= MaxSlidePosBola)
                BolaLeft = true;


        }
    }
    /// <summary>
    /// Devuelve el botton a su estado original
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        button.interactable = true;
    }
}
