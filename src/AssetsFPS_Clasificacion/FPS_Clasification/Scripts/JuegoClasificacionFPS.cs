using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The round ends once every ObjetoClasificacion found under this object at Start has been removed,
/// either by a hit or by a skipped miss.
/// </summary>
public class JuegoClasificacionFPS : MonoBehaviour
{
    [Header("CONFIGURACION")]
    private List<ContainerClasificacion> Contenedores = new List<ContainerClasificacion>();//Lista de todos los contenedores que hay
    private List<ObjetoClasificacion> Objetos = new List<ObjetoClasificacion>();//Lista de todos los objetos que hay
    /// <summary>
    /// Indexed by Tipo, so there must be an entry for every Tipo in use (0..3), or Fallo throws.
    /// </summary>
    public List<GameObject> Interfaces = new List<GameObject>();//Lista de las interfaces para cuando se falle
    /// <summary>
    /// Indexed by Tipo; missing entries simply leave that outline's color as it was.
    /// </summary>
    public List<Color> Colors = new List<Color>();
    [Tooltip("Cambiar el color de los ThrowObj")]
    public bool OutlineObj;
    [Tooltip("El ThrowObj se destruye tras acertar")]
    public bool DestroyObjCheck = true;
    [Tooltip("El panel de error se decide segun el contenedor")]
    public bool PanelSegunContenedor;
    [Tooltip("El juego continua aunque se falle")]
    public bool SkipFallo;
    public Transform SpawnPoint;
    [HideInInspector]public int BotonPulsado = -1;

    //AUDIO
    [Header("SONIDO")]
    public AudioClip AciertoClip;
    public AudioClip FalloClip;
    private AudioSource AS;

    //EVENTOS
    [Header("EVENTOS")]
    public UnityEvent EventoInicio;
    public UnityEvent EventoAcierto;
    public UnityEvent EventoFallo;
    public UnityEvent EventoFinal;

    //DEBUG
    [Header("DEBUG")]
    [SerializeField] private int Aciertos;
    [SerializeField] private int Fallos;

    //INTERNO
    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController FPS;

    void Start()
    {
        FPS = FindObjectOfType<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        AS = GetComponent<AudioSource>();

        //Buscamos todos los contenedores
        foreach (ContainerClasificacion c in gameObject.GetComponentsInChildren<ContainerClasificacion>())
        {
            Contenedores.Add(c);
            if (c.GetComponent<EPOOutline.Outlinable>()) AsignarOutline(c.GetComponent<EPOOutline.Outlinable>(), c.Tipo);
        }
        //Buscamos todos los objetos
        foreach (ObjetoClasificacion buscado in gameObject.GetComponentsInChildren<ObjetoClasificacion>())
        {
            Objetos.Add(buscado);
            if (OutlineObj && buscado.GetComponent<EPOOutline.Outlinable>()) AsignarOutline(buscado.GetComponent<EPOOutline.Outlinable>(), buscado.Tipo);
        }

        EventoInicio.Invoke();
    }

    void AsignarOutline(EPOOutline.Outlinable line, int color)
    {
        // A Tipo past the end of Colors leaves the outline untouched instead of throwing.
        if(Colors.Count > color)
            line.OutlineParameters.Color = Colors[color];
    }

    public void Acierto(GameObject obj)
    {
        if(AciertoClip) PlaySound(AciertoClip);//Sonido de acierto

        Aciertos++;//Sumamos acierto
        EventoAcierto.Invoke();//Evento de acierto

        //Acomodamos el objeto dentro del contenedor
        obj.GetComponent<UnityEngine.Rigidbody>().velocity = Vector3.zero;//Lo paramos
        // Velocity is zeroed before the body turns kinematic, so the object stays where it landed.
        obj.GetComponent<UnityEngine.Rigidbody>().isKinematic = true;//No reacciona al mundo fisico
        if (obj.GetComponent<ThrowObject>()) obj.GetComponent<ThrowObject>().enabled = false;//Le eliminamos el control
        if (obj.GetComponent<EPOOutline.Outlinable>()) obj.GetComponent<EPOOutline.Outlinable>().enabled = false;
        // Removed before Check, so the last hit brings the count to zero and triggers Final.
        RemoveObj(obj);

        Check();
    }
    public void Fallo(ObjetoClasificacion ThrowObj, ContainerClasificacion container)
    {
        if (FalloClip) PlaySound(FalloClip);//Sonido de fallo

        Fallos++;//Sumamos fallo
        EventoFallo.Invoke();//Evento de fallo

        //QUE INTERFAZ SE ABRIRÁ
        if(PanelSegunContenedor)
        {
            Interfaces[container.Tipo].SetActive(true);//Según el contenedor con el que se choca
            // Player movement stops while the error panel is shown.
            FPS.enabled = false;
        }
        else
        {
            Interfaces[ThrowObj.Tipo].SetActive(true);//Según el tipo de objeto que chocó
            FPS.enabled = false;
        }

        // A skipped miss is treated like a hit for progress: the object leaves Objetos, so the
        // round can still end.
        if(SkipFallo)//Si puedes saltarte el fallo
        {
            ThrowObj.GetComponent<UnityEngine.Rigidbody>().velocity = Vector3.zero;//Lo paramos
            ThrowObj.GetComponent<UnityEngine.Rigidbody>().isKinematic = true;//No reacciona al mundo fisico
            if (ThrowObj.GetComponent<ThrowObject>()) ThrowObj.GetComponent<ThrowObject>().enabled = false;//Le eliminamos el control
            if (ThrowObj.GetComponent<EPOOutline.Outlinable>()) ThrowObj.GetComponent<EPOOutline.Outlinable>().enabled = false;
            RemoveObj(ThrowObj.gameObject);

            Check();
        }
        else //Si toca repetirlo
        {
            // The object stays in Objetos and has to be thrown again.
            Respawn(ThrowObj.gameObject);
        }
    }

    public void Respawn(GameObject obj)
    {
        // With a SpawnPoint, every retried object returns to that one place; without it, each
        // returns to the start pose it saved itself.
        if(SpawnPoint)//Principalmente para cuando no tienes un componente ThrowObject
        {
            obj.GetComponent<Rigidbody>().velocity = Vector3.zero;//Quitamos la velocidad
            obj.GetComponent<Rigidbody>().isKinematic = false;//Volvemos a activar el control del mundo fisico
            obj.transform.position = SpawnPoint.position;//Colocamos el objeto en tu posicion correspondiente
            obj.transform.rotation = SpawnPoint.rotation;//Colocamos el objeto en tu rotación correspondiente
        }
        else//Si tiene un componente ThrowObject es más facil
        {
            if (obj.GetComponent<ObjetoClasificacion>()){//Si es de este tipo
                obj.GetComponent<Rigidbody>().velocity = Vector3.zero;//Quitamos la velocidad
                obj.GetComponent<Rigidbody>().isKinematic = false;//Volvemos a activar el control del mundo fisico
                obj.GetComponent<ObjetoClasificacion>().Respawn();//Le indicamos su posicion y rotacion de inicio tiene guardada
            }
        }
    }

    void Check()
    {
        if (Objetos.Count == 0) Final();//Si ya no quedan objetos, el juego termina
    }
    void Final()
    {
        print("Se acabó");
        EventoFinal.Invoke();//Evento final
    }
    
    void RemoveObj(GameObject obj)
    {
        Objetos.Remove(obj.GetComponent<ObjetoClasificacion>());//Quitamos el objeto de la lista de objetos
        // Destroy takes effect at the end of the frame, so the calling code can still use obj
        // after this returns.
        if(DestroyObjCheck) Destroy(obj.gameObject);//Destruimos el objeto
    }

    public void PlaySound(AudioClip clip)
    {
        // Cancelling and re-queuing means several calls within 0.01 s play only the last clip,
        // once.
        CancelInvoke("Play");
        AS.clip = clip;
        Invoke("Play", 0.01f);
    }
    void Play()
    {
        // Stopping and rewinding makes the clip restart even if it was already playing.
        AS.Stop();
        AS.time = 0;
        AS.Play();
    }
}
