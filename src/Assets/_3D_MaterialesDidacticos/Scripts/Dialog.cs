/*
 * Runs a branching NPC conversation on two shared UI panels that it finds by name. NpcTalk shows
 * one NPC line and waits for Fire1. PlayerTalk shows up to four answer buttons. Entries in ListPTO
 * point to each other through their Next indices, and a negative index ends the talk. FraseActual
 * is the shared cursor: the options, events, clips and animations of the current entry are all
 * read through it, so it must still point at an entry when they run. Update turns the
 * InteractObject on only while puedeHablar is set and the Animator is in StateInteractable. Each
 * conversation toggles the Vehicle once at the start and once at the end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// Para hacer que un NPC pueda utilizar este sistema primero hay que añadir el componente interactObject y el Component de este script a el NPC
/// </summary>
public class Dialog : MonoBehaviour
{
    
    /// <summary>
    /// Awake fills this list and PlayerTexts in the same order, so index i of one matches index i
    /// of the other. ActivarPlayerTalk addresses indices 0 to 3, so PlayerTalk needs at least four
    /// buttons.
    /// </summary>
    private List<Button> PlayerButtons = new List<Button>();
    private List<TextMeshProUGUI> PlayerTexts = new List<TextMeshProUGUI>();
    [Tooltip("Lista de frases que tiene este NPC")]
    public List<PlayerTalkOptions> ListPTO = new List<PlayerTalkOptions>();
    /// <summary>
    /// Interaction is enabled only while the Animator is in this state. Start and DesactivarDialog
    /// play it again.
    /// </summary>
    [SerializeField]
    [Tooltip("Estado en el que se puede iniciar una conversación con el NPC")] 
    private string StateInteractable = "Idle";

    GameObject PlayerTalk;
    GameObject NpcTalk;
    TextMeshProUGUI NpcText;

    /// <summary>
    /// Index in ListPTO of the entry being shown. At Awake its inspector value is copied into
    /// FraseDefault, and each DesactivarDialog(true) resets it to 0.
    /// </summary>
    [SerializeField]
    private int FraseActual;
    private int FraseDefault;
    /// <summary>
    /// Uses the NPC's own AudioSource if it has one, otherwise the main camera's.
    /// </summary>
    AudioSource NpcAS;
    Animator Anim;
    Vehicle miVehicle;

    [Header("DEBUG")]
    [SerializeField]
    [Tooltip("Indica si el personaje puede hablar, desmarcar esta casilla durante los quizz u otros eventos para evitar que se inicie/continue un diálogo")]
    private bool puedeHablar = true;
    /// <summary>
    /// When set, ending or hiding the dialog starts ReturnToOriPos back to OriRotation, which is
    /// captured in Awake.
    /// </summary>
    public bool ReturnToRotation;
    InteractObject Interact;
    Quaternion OriRotation;

    private void Awake()
    {
        
        Interact = GetComponent<InteractObject>();
        Anim = GetComponentInChildren<Animator>();
        OriRotation = transform.localRotation;
        FraseDefault = FraseActual;
        miVehicle = GetComponent<Vehicle>();
        // A Vehicle component is required; without one this line throws and the rest of Awake does
        // not run.
        miVehicle.EsConversacion = true;
        NpcAS = GetComponent<AudioSource>();
        if (!NpcAS)
        {
            NpcAS = Camera.main.GetComponent<AudioSource>();
        }

        // GameObject.Find only returns active objects, so both panels must be active when Awake
        // runs. Start hides them afterwards.
        NpcTalk = GameObject.Find("NpcTalk");
        NpcText = NpcTalk.GetComponentInChildren<TextMeshProUGUI>();

        PlayerTalk = GameObject.Find("PlayerTalk");
        // GetComponentsInChildren skips inactive children by default, so only buttons that are
        // active at this point are registered.
        foreach (Button but in PlayerTalk.GetComponentsInChildren<Button>())
        {
            
            PlayerButtons.Add(but);
            PlayerTexts.Add(but.GetComponentInChildren<TextMeshProUGUI>());
        }
        
    }

    void Start()
    {
        Anim.Play(StateInteractable);

        // Hides both panels without toggling the vehicle, because no conversation has started yet.
        DesactivarDialog(false);        
    }

    private void Update()
    {
        if (puedeHablar)
            if (Anim.GetCurrentAnimatorStateInfo(0).IsName(StateInteractable))
                Interact.enabled = true;
            else
                Interact.enabled = false;
        else
            Interact.enabled = false;
    }

    /// <summary>
    /// Cambias el valor por defecto de la frase
    /// </summary>
    /// <param name="i">elemento de la lista de frases a cambiar</param>
    public void CambiarFraseDafault(int i)
    {
        // Takes effect on the next parameterless ActivarDialog call, because ending a dialog
        // resets FraseActual to 0, not to FraseDefault.
        FraseDefault = i;
    }

    /// <summary>
    /// Activar Dialogo con la Frase por defecto
    /// </summary>
    public void ActivarDialog()
    {
        // Stops any return rotation still running, so it does not turn the NPC away while the next
        // two lines face the player.
        StopCoroutine("ReturnToOriPos");
        gameObject.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
        // LookAt can tilt the NPC toward the player's height, so only the yaw is kept, taken from
        // the Animator's object.
        gameObject.transform.eulerAngles = new Vector3(0, Anim.gameObject.transform.eulerAngles.y, 0);

        // Pairs with the EntrarSalirVehiculo call in DesactivarDialog(true). A negative default
        // still ends through that path, so the toggle is undone.
        miVehicle.EntrarSalirVehiculo();

        FraseActual = FraseDefault;

        if (FraseActual < 0)
        {
            DesactivarDialog(true);
            return;
        }

        // FraseActual must be a valid index in ListPTO here; a value at or past Count throws.
        PlayerTalkOptions PTO = ListPTO[FraseActual];

        if (PTO.isNpcTalk)
        {
            ActivarNpcTalk(PTO);
        }
        else
        {
            ActivarPlayerTalk(PTO);
        }
    }

    /// <summary>
    /// Activar Dialogo en respecto de un elemento de la lista de frases
    /// </summary>
    /// <param name="i">elemento de la lista de frases</param>
    public void ActivarDialog(int i)
    {
        // Same as the overload above, but starts at entry i. For example, ActivarDialog(3) opens
        // ListPTO[3].
        StopCoroutine("ReturnToOriPos");
        gameObject.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
        gameObject.transform.eulerAngles = new Vector3(0, Anim.gameObject.transform.eulerAngles.y, 0);

        miVehicle.EntrarSalirVehiculo();

        FraseActual = i;

        if (FraseActual < 0)
        {
            DesactivarDialog(true);
            return;
        }

        PlayerTalkOptions PTO = ListPTO[FraseActual];
        if (PTO.isNpcTalk)
        {
            ActivarNpcTalk(PTO);
        }
        else
        {
            ActivarPlayerTalk(PTO);
        }
    }

    /// <summary>
    /// Activar Dialogo en respecto de un elemento de la lista de frases con la posibilidad de saber si es el inicio de la conversación(true) o no(false), 
    /// para controlar los pasos posteriores de forma automática, si es el primer Dialog llamado
    /// el NPC se girará hacia el jugador y se llamará al Vehiculo en el que está sentado
    /// NO LLAMAR DESDE ElEMENTOS EXTERIORES A Dialog.cs
    /// </summary>
    /// <param name="i">elemento de la lista de frases</param>
    void ActivarDialog(int i, bool Begin)
    {
        // NpcTalking calls this with Begin false to chain lines, so the NPC is not turned again
        // and the vehicle is not toggled in the middle of a conversation.
        if (Begin)
        {
            gameObject.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
            gameObject.transform.eulerAngles = new Vector3(0, Anim.gameObject.transform.eulerAngles.y, 0);
            miVehicle.EntrarSalirVehiculo();
        }

        FraseActual = i;

        if (FraseActual < 0)
        {
            DesactivarDialog(true);
            return;
        }

        PlayerTalkOptions PTO = ListPTO[FraseActual];

        if(PTO.isNpcTalk)
        {

            ActivarNpcTalk(PTO);
        }
        else
        {
            ActivarPlayerTalk(PTO);
        }
    }

    /// <summary>
    /// Llama a esta función por el botón del panel de interacción cuando el target es el de PlayerTalk
    /// NO USAR
    /// </summary>
    /// <param name="i">numero de Frase y Botón</param>
    public void PlayerButtonDialog(int i)
    {
        // The event fires before FraseActual moves, so it belongs to the entry where the choice
        // was made. For example, if entry 2 has Next1 = 5, clicking button 1 runs Event1 of entry
        // 2 and then shows entry 5.
        ActivarEvento(i);
        FraseActual = ListPTO[FraseActual].GetNextPTO(i);

        if (FraseActual < 0)
        {
            DesactivarDialog(true);
            return;
        }

        // Uses the overload that neither turns the NPC nor toggles the vehicle.
        ActivarDialog(ListPTO[FraseActual]);
    }

    void ActivarDialog(PlayerTalkOptions PTO)
    {


        if (PTO.isNpcTalk)
        {
            ActivarNpcTalk(PTO);
        }
        else
        {
            ActivarPlayerTalk(PTO);
        }
    }

    void ActivarNpcTalk(PlayerTalkOptions PTO)
    {
        ActivarHablando();
        StartCoroutine(NpcTalking(PTO));
    }

    /// <summary>
    /// Shows one NPC line, then moves on through Next0 after the player presses Fire1. An empty
    /// Frase0 ends the conversation at once.
    /// </summary>
    IEnumerator NpcTalking(PlayerTalkOptions PTO)
    {
        if (PlayerTalk.activeSelf)
        {
            DesactivarPlayerTalk();
        }
        NpcTalk.SetActive(true);
        if (PTO.GetFrase(0) != "")
        {
            
            NpcText.text = PTO.GetFrase(0);
            // A Fire1 press during the first 0.1 seconds is not counted.
            yield return new WaitForSeconds(0.1f);
            yield return new WaitUntil(() => Input.GetButtonDown("Fire1") && !MenuController.GamePaused);


            // Event0 runs and the clip is cut off before the next entry is shown. ActivarDialog
            // with Begin false handles a negative Next0 by ending the dialog.
            ActivarEvento(0);
            NpcAS.Stop();
            yield return new WaitForEndOfFrame();
            ActivarDialog(ListPTO[FraseActual].Next0, false);
        }
        else
        {
            DesactivarDialog(true);
        }
    }

    /// <summary>
    /// Fills the answer buttons from the entry. Answers with empty text are hidden, so an entry
    /// with only Frase0 and Frase1 shows two buttons.
    /// </summary>
    void ActivarPlayerTalk(PlayerTalkOptions PTO)
    {
        if (NpcTalk.activeSelf)
        {
            DesactivarNpcTalk();
        }
        PlayerTalk.SetActive(true);
        if (ListPTO[FraseActual].NpcAnim != "")
        {
            Anim.Play(ListPTO[FraseActual].NpcAnim);
        }
       
        for (int i = 0; i < PlayerButtons.Count; i++)
        {
            PlayerButtons[i].gameObject.SetActive(true);
            // Clears the listeners left by the previous entry; otherwise one click would also run
            // the earlier PlayerButtonDialog calls.
            PlayerButtons[i].onClick.RemoveAllListeners();
            PlayerTexts[i].text = PTO.GetFrase(i);
            if (PlayerTexts[i].text == "")
            {
                PlayerButtons[i].gameObject.SetActive(false);
            }
        }
        // Each of the first four buttons gets a listener that passes its own index to
        // PlayerButtonDialog, where GetNextPTO and GetEvent select the branch.
        if (PlayerButtons[0].enabled)
            PlayerButtons[0].onClick.AddListener(() => PlayerButtonDialog(0));
            
        if (PlayerButtons[1].enabled)
            PlayerButtons[1].onClick.AddListener(() => PlayerButtonDialog(1));
            
        if (PlayerButtons[2].enabled)
            PlayerButtons[2].onClick.AddListener(() => PlayerButtonDialog(2));
            
        if (PlayerButtons[3].enabled)
            PlayerButtons[3].onClick.AddListener(() => PlayerButtonDialog(3));
            
    }

    /// <summary>
    /// Hides both panels and plays the interactable state, which lets Update enable interaction
    /// again. ExitVehicle is true only when a conversation actually ends.
    /// </summary>
    void DesactivarDialog(bool ExitVehicle = false)
    {
        DesactivarNpcTalk();
        DesactivarPlayerTalk();
        if(ReturnToRotation)
        {
            ReturnOriRotation();
        }
        Anim.Play(StateInteractable);
        if (ExitVehicle)
        {            
            miVehicle.EntrarSalirVehiculo();
            FraseActual = 0;  //no darle otro valor
        }
    }

    public void ReturnOriRotation()
    {
        StartCoroutine("ReturnToOriPos");
    }

    /// <summary>
    /// Turns at most Time.deltaTime × 1000 degrees per step (about 16.7 at 60 fps) and restarts
    /// itself by name until the rotation matches OriRotation. Because it is started by name,
    /// StopCoroutine("ReturnToOriPos") can stop it.
    /// </summary>
    IEnumerator ReturnToOriPos()
    {
        transform.rotation = Quaternion.RotateTowards(transform.localRotation, OriRotation, Time.deltaTime * 1000);
        yield return new WaitForEndOfFrame();
        if (transform.rotation != OriRotation)
        {
            StartCoroutine("ReturnToOriPos");
        }
            
    }

    void DesactivarNpcTalk()
    {
        NpcText.text = "";
        NpcTalk.SetActive(false);
    }

    void DesactivarPlayerTalk()
    {
        foreach (TextMeshProUGUI text in PlayerTexts)
        {
            text.text = "";
        }
        foreach (Button but in PlayerButtons)
        {
            but.gameObject.SetActive(false);
        }

        PlayerTalk.SetActive(false);
    }

    void ActivarHablando()
    {
        // PlayClip runs 0.01 s later and reads ListPTO[FraseActual] at that moment, not when it is
        // scheduled.
        Invoke("PlayClip", 0.01f);            
        if (ListPTO[FraseActual].NpcAnim != "")
        {
            Anim.Play(ListPTO[FraseActual].NpcAnim);
        }
    }
    void PlayClip()
    {
        AudioClip nextClip = ListPTO[FraseActual].NpcClip;

        // An entry without a clip leaves any sound that is already playing untouched.
        if (nextClip != null)
        {
            NpcAS.Stop();
            NpcAS.PlayOneShot(nextClip);
        }
    }

    void ActivarEvento(int i)
    {
        // GetEvent returns null for indices outside 0 to 3, so i must be within that range here.
        ListPTO[FraseActual].GetEvent(i).Invoke();
    }
    
    /// <summary>
    /// Takes effect at once on the InteractObject. While Puede is false, Update keeps it disabled;
    /// after true, Update enables it only in the interactable animator state.
    /// </summary>
    public void PuedeHablar(bool Puede)
    {
        puedeHablar = Puede;
        Interact.enabled = Puede;
    }
}

/// <summary>
/// One conversation entry. When isNpcTalk is set, only Frase0, Next0 and Event0 are used (for an
/// NPC line). Otherwise slots 0 to 3 are the player's answers, each with its own next index and
/// event.
/// </summary>
[System.Serializable]
public struct PlayerTalkOptions
{
    [Tooltip("¿Es una frase del NPC?")]
    public bool isNpcTalk;

    [Tooltip("Audio que emite el NPC")]
    public AudioClip NpcClip;
    [Tooltip("Animacion que hace el NPC")]
    public string NpcAnim;

    [TextArea]
    [Tooltip("Frase de NPC o Opcion de dialogo 0 del jugador")]
    [Space]
    public string Frase0;
    [TextArea]
    [Tooltip("Opcion de dialogo 1 del jugador")]
    public string Frase1;
    [TextArea]
    [Tooltip("Opcion de dialogo 2 del jugador")]
    public string Frase2;
    [TextArea]
    [Tooltip("Opcion de dialogo 3 del jugador")]
    public string Frase3;

    [Tooltip("Número del siguiente elemento de la lista de frases para una frase de NPC o la respuesta 0 del jugador; -1 para terminar")]
    [Space]
    public int Next0;
    [Tooltip("Número del siguiente elemento de la lista de frases para la respuesta 1 del jugador; -1 para terminar")]
    public int Next1;
    [Tooltip("Número del siguiente elemento de la lista de frases para la respuesta 2 del jugador; -1 para terminar")]
    public int Next2;
    [Tooltip("Número del siguiente elemento de la lista de frases para la respuesta 3 del jugador; -1 para terminar")]
    public int Next3;



    [Tooltip("Evento que salta tras pasar la frase del NPC o la respuesta 0 del jugador")]
    [Space]
    public UnityEvent Event0;
    [Tooltip("Evento que salta tras la respuesta 1 del jugador")]
    public UnityEvent Event1;
    [Tooltip("Evento que salta tras la respuesta 2 del jugador")]
    public UnityEvent Event2;
    [Tooltip("Evento que salta tras la respuesta 3 del jugador")]
    public UnityEvent Event3;

    /// <summary>
    /// A null text is returned as "", and indices outside 0 to 3 also return "", so callers can
    /// treat "" as no text.
    /// </summary>
    public string GetFrase(int i)
    {
        switch (i)
        {
            case 0:
                return (Frase0 != null) ? Frase0 : "";
                
            case 1:
                return (Frase1 != null) ? Frase1: "";
                
            case 2:
                return (Frase2 != null) ? Frase2 : "";
                
            case 3:
                return (Frase3 != null) ? Frase3 : "";
                
            default:
                return "";
        }
    }

    /// <summary>
    /// Indices outside 0 to 3 return -1, which Dialog treats as the end of the conversation.
    /// </summary>
    public int GetNextPTO(int i)
    {
        switch (i)
        {
            case 0:
                return Next0;
                
            case 1:
                return Next1;
                
            case 2:
                return Next2;
                
            case 3:
                return Next3;
                
            default:
                return -1;
        }
    }

    public UnityEvent GetEvent(int i)
    {
        switch (i)
        {
            case 0:
                return Event0;
                
            case 1:
                return Event1;
                
            case 2:
                return Event2;
                
            case 3:
                return Event3;
                
            default:
                return null;
        }
    }
}
