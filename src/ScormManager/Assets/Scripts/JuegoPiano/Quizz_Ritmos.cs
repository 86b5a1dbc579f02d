/*
 * Runs a rhythm quiz in which a parent of notes scrolls left while child Ritmos_Holder buttons are
 * pressed as the notes pass over them. Hits arrive through NormalHit and are counted in
 * NotasTocadas, and misses arrive through NoteMissed and are counted in FallosActuales. When hits
 * plus misses reach the note count the quiz ends as a success, and when misses reach MaxFallos it
 * ends or resets as a failure. OnEnable gathers the notes and holders before the base OnEnable
 * calls ResetPuzzle, which rewinds the scroll. Play then starts at once, or on the first key
 * press.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Quizz_Ritmos : Quizz_Base
{
    [Header("RITMOS")]
    [Tooltip("True hace que se reproduzca automaticamente, False hace que haya que pulsar un boton para iniciar")] public bool startPlaying;
    /// <summary>
    /// This flag gates both the scrolling in Update and the presses in Ritmos_Holder.Pressed.
    /// </summary>
    [HideInInspector] public bool isPlaying;
    [Space]
    public float BPM = 60;
    /// <summary>
    /// With the default of 1, the first miss ends or resets the question.
    /// </summary>
    public int MaxFallos = 1;
    public Transform notesParent;
    public List<Ritmos_Nota> Notas = new List<Ritmos_Nota>();
    List<Ritmos_Holder> Holders = new List<Ritmos_Holder>();
    int FallosActuales;
    int NotasTocadas;

    [Space]
    [Tooltip("Añade un Source para reproducir una música sincronizada")] public AudioSource musicSource;
    [Tooltip("Añade un animator para que comience una animación sincronizada con la música")] public Animator animSync;
    [Tooltip("Panel inicial que muestra información cuando el quizz comienza desactivado")] public GameObject startPanel;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        // Both lists are rebuilt on each enable. They must be filled before base.OnEnable, because
        // the ResetPuzzle it triggers walks them.
        Notas = GetComponentsInChildren<Ritmos_Nota>().ToList();
        Holders = GetComponentsInChildren<Ritmos_Holder>().ToList();

        base.OnEnable();
        if (startPlaying)
            Playing();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs only once per component, so re-enabling does not double the speed again.
        BPM *= 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameObject.activeSelf)
            return;

        if (!isPlaying)
        {
            // Any key starts play. Invoke defers Playing by a tiny delay, and CancelInvoke first
            // stops several presses from queuing more than one call.
            if (Input.anyKeyDown)
            {
                CancelInvoke("Playing");
                Invoke("Playing", .001f);
            }
        }
        else
        {
            BeatScroll();
        }
    }

    void Playing()
    {
        isPlaying = true;
        if (startPanel)
            startPanel.SetActive(false);

        if (animSync)
            animSync.SetTrigger("Start");

        if (musicSource)
            musicSource.Play();

        // Holder buttons are switched on here because ResetPuzzle switches them off when play is
        // not automatic.
        foreach (var item in Holders)
        {
            item.button.enabled = true;
        }
    }

    void BeatScroll()
    {
        // Movement is scaled by frame time. Example: a doubled BPM of 120 with a deltaTime of 0.02
        // s moves the notes 2.4 units that frame.
        notesParent.localPosition -= new Vector3(BPM * Time.deltaTime, 0, 0);
    }

    public void NoteMissed()
    {
        // A miss that arrives while the question is busy or already answered changes nothing.
        if (!PreguntaInteractiva)
            return;

        if (PreguntaContestada)
            return;

        if (!gameObject.activeSelf)
            return;

        FallosActuales++;
        StartCoroutine(Fallo());
    }

    /// <summary>
    /// Unlike the base, a miss below MaxFallos keeps the question open and only plays failure
    /// feedback. If that miss used up the last remaining note, the quiz finishes as a success.
    /// </summary>
    protected override IEnumerator Fallo()
    {
        if (!PreguntaContestada)
        {
            if (FallosActuales >= MaxFallos)
            {
                PreguntaContestada = true;
                PreguntaInteractiva = false;
                Controller.Fallo();
            }

            EventoFallo?.Invoke();
            Controller.PlaySound(FalloClip);


            if (FallosActuales >= MaxFallos)
            {
                // Waits for the fail clip to finish before ending or resetting. The length of
                // FalloClip is read here.
                yield return new WaitForSeconds(FalloClip.length);

                PreguntaInteractiva = true;
                if (!ResetMode)
                {
                    Final();
                }
                else
                    ResetPuzzle();
            }
            else if (NotasTocadas + FallosActuales >= Notas.Count)
                StartCoroutine(Correcto(true));
        }
    }

    public void NormalHit()
    {
        // PreguntaContestada is not checked here; Correcto checks it instead.
        if (!PreguntaInteractiva)
            return;

        if (!gameObject.activeSelf)
            return;

        NoteHit();
    }

    public void NoteHit()
    {
        // Example: with 10 notes and MaxFallos 3, reaching 8 hits and 2 misses sums to 10 and ends
        // the quiz as a success.
        NotasTocadas++;
        if (NotasTocadas + FallosActuales >= Notas.Count)
            StartCoroutine(Correcto(true));
        else
            StartCoroutine(Correcto(false));
    }

    /// <summary>
    /// An intermediate hit, with end false, gives feedback only. The final hit marks the question
    /// answered, reports the success and waits for AciertoClip before calling Final.
    /// </summary>
    protected override IEnumerator Correcto(bool end)
    {

        if (!PreguntaContestada)
        {
            if (end)
            {
                PreguntaContestada = true;
                PreguntaInteractiva = false;
                Controller.Acierto();
            }
            EventoAcierto?.Invoke();
            Controller.PlaySound(AciertoClip);
            if (end)
            {
                yield return new WaitForSeconds(AciertoClip.length);

                PreguntaInteractiva = true;
                Final();
            }
        }
    }

    protected override void ResetPuzzle()
    {
        // Stops any pending Fallo or Correcto first, so that a delayed Final or reset cannot fire
        // after the restart.
        StopAllCoroutines();
        FallosActuales = 0;
        NotasTocadas = 0;

        // Scrolling always restarts from local position zero.
        notesParent.localPosition = Vector3.zero;
        isPlaying = false;
        foreach (var item in Notas)
        {
            item.Activar();
        }
        foreach (var item in Holders)
        {
            if (!startPlaying && item.button)
                item.button.enabled = false;
            // Each holder's overlap list is replaced, so notes left inside a holder from the
            // previous run do not count as pressable.
            item.NotasActivas = new List<Ritmos_Nota>();
        }
        if (startPanel)
            startPanel.SetActive(true);
        if (musicSource)
            musicSource.Stop();
        base.ResetPuzzle();
    }

    protected override void OnDisable()
    {
        // Cancels a pending Playing so that play cannot begin after the quiz is disabled.
        CancelInvoke();
        base.OnDisable();
    }
}
