/*
 * Lets the player carry, throw or drag a physics object. Carrying parents the object to the player
 * camera with its Rigidbody frozen. The shoot input throws it along the camera's forward with
 * throwForce, and touching the Floor-Wall layer drops it when FallOnTouch is set. When a Dragable
 * is assigned, picking up also starts a drag, in which the object follows the mouse or stays
 * Offset units ahead of the camera until Use is released.
 */
using StarterAssets;
using UnityEngine;
using UnityEngine.Events;

[SelectionBase]
public class ThrowObject : MonoBehaviour
{
    //Buscan al jugador, y los objetos que se pueden agarrar:
    UnityStandardAssets.Characters.FirstPerson.FirstPersonController FPS;
    private bool hasPlayer;
    [HideInInspector] public bool beingCarried;

    //¿Esta el objeto tocando alguna pared o el suelo?:
    private bool touched;

    [Header("SONIDO")]
    [Tooltip("Sonidos que pueden sonar al agarrar este objeto")]
    public AudioClip[] CatchClips;
    public UnityEvent CatchEvent;
    [Tooltip("Sonidos que pueden sonar al lanzar este objeto")]
    public AudioClip[] ThrowClips;
    public UnityEvent ThrowEvent;
    AudioSource AS;
    /// <summary>
    /// RB and Rb both come from GetComponent&lt;Rigidbody&gt;, in Awake and in Start. Respawn uses
    /// Rb and everything else uses RB.
    /// </summary>
    Rigidbody RB;

    [Header("GUI INFO")]
    public string Info;


    //Variables necesarias para poder tirar el objeto y rotar el objeto:
    [Tooltip("Distancia desde la que se puede interactuar con este objeto")]
    public float InteractDistance = 2.5f;
    [Tooltip("Fuerza con la que se lanza un objeto, 0 para dejarlo caer")]
    public float throwForce = 10;
    [Tooltip("Velocidad con la que se puede rotar el objeto al usar el Fire2")]
    public float RotationSpeed = 500;
    [Tooltip("¿El objeto se cae si toca una pared o el suelo?")]
    public bool FallOnTouch = true;

    [HideInInspector] public Dragable dragable;
    bool Dragging;
    float ZPosition;

    Vector3 startPoint;
    Quaternion startRotation;
    Transform parent;
    Rigidbody Rb;

    void Start()
    {
        Rb = GetComponent<Rigidbody>();
        startPoint = transform.position;
        startRotation = transform.rotation;
    }

    /// <summary>
    /// Respawn leaves the body kinematic, so it stays put until CogerObj clears isKinematic.
    /// </summary>
    public void Respawn()
    {
        Rb.velocity = Vector3.zero;
        Rb.isKinematic = true;
        transform.position = startPoint;
        transform.rotation = startRotation;
    }

    /// <summary>
    /// This is the distance from the player when a drag begins. When the cursor is not free, the
    /// drag keeps the object this far along the camera's forward.
    /// </summary>
    float Offset;
    Collider ThirdCol;

    /// <summary>
    /// A drag starts only when there is a Dragable and no drag is already running; it then fires
    /// CatchEvent and records Offset.
    /// </summary>
    void PickDrag()
    {
        if (dragable && !Dragging)
        {
            CatchEvent.Invoke();
            Dragging = true;
            Offset = Vector3.Distance(transform.position, FPS.transform.position);
        }
    }

    void ThrowDrag()
    {
        if (dragable)
        {
            Dragging = false;
            SoltarObj();
            dragable.Drop();
        }
    }

    private void Awake()
    {
        if (GameObject.Find("FPSController"))
        { FPS = GameObject.Find("FPSController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(); }
        AS = GetComponent<AudioSource>();
        // Without its own AudioSource, the object plays through the player camera's source, which
        // needs FPS to have been found.
        if (!AS) { AS = FPS.m_Camera.gameObject.GetComponent<AudioSource>(); }
        RB = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (MenuController.GamePaused)
            return;


        if (dragable && FPS.characterInput.actions["Use"].WasPerformedThisFrame())
        {
            // The ray starts from the screen position read from MoveMouse, so only a press over
            // this object's own collider starts a drag.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(FPS.characterInput.actions["MoveMouse"].ReadValue<Vector2>()), out RaycastHit Hit))
            {
                if (Hit.collider.gameObject == gameObject)
                {
                    PickDrag();
                }
            }
        }

        if (Dragging)
        {
            // With a visible, confined cursor, the object moves to the world point under the
            // cursor at its current screen depth. Its distance from the camera plane therefore
            // stays the same while it slides with the mouse.
            if (Cursor.visible && Cursor.lockState == CursorLockMode.Confined)
            {
                ZPosition = FPS.m_Camera.WorldToScreenPoint(transform.position).z;

                Vector3 MPoint = new Vector3(FPS.characterInput.actions["MoveMouse"].ReadValue<Vector2>().x, FPS.characterInput.actions["MoveMouse"].ReadValue<Vector2>().y, ZPosition);

                transform.position = FPS.m_Camera.ScreenToWorldPoint(MPoint);
            }
            else
            {
                transform.position = FPS.m_Camera.transform.TransformPoint(Vector3.forward * Offset);
            }

            if (FPS.characterInput.actions.FindAction("Use").WasReleasedThisFrame())
            {
                ThrowDrag();
            }
        }
        else
        {
            
            //Si el player esta MIRANDO al objeto con el que puede interactuar:
            hasPlayer = HandPoint();

            //Si el objeto no se esta llevando ya y ademas el object tiene a delante al jugador.
            if (!beingCarried && hasPlayer == true)
            {
                // Because && binds tighter than ||, either the regular input's use flag or an
                // active mobile input's use flag picks the object up. The return keeps the throw
                // check below from running in the same frame.
                if (FPS.RegularInput && FPS.RegularInput.use || FPS.MobileInput && FPS.MobileInput.gameObject.activeSelf && FPS.MobileInput.use)
                {
                    //Coger el objeto:
                    CogerObj();
                    return;
                }
            }

            //Si el objeto ya esta siendo llevado por el personaje:
            if (beingCarried == true)
            {
                //Caso de que el objeto este tocando una pared o el suelo:
                if (touched == true)
                {
                    // touched is cleared whether or not the object is dropped, so a wall hit with
                    // FallOnTouch off is simply forgotten.
                    if (FallOnTouch)
                    {
                        //Soltar el objeto:
                        SoltarObj();
                    }

                    //Dejar que el objeto se libre de estar tocando algo:
                    touched = false;
                }
                //De lo contrario que el objeto este libre y pueda ser lanzado al hacer click:
                else
                {
                    if (FPS.RegularInput && FPS.RegularInput.shoot || FPS.MobileInput && FPS.MobileInput.gameObject.activeSelf && FPS.MobileInput.shoot) 
                    {
                        if (FPS)
                        {
                            //Arrojar el objeto y liberar al jugador de la exclusividad que tenía al poder girar esos objetos:
                            FPS.PuedeGirar(true);
                            RB.constraints = RigidbodyConstraints.None;
                            RB.useGravity = true;
                            transform.parent = null;
                            beingCarried = false;
                            // CogerObj made the body non-kinematic, so the impulse applies. With
                            // throwForce set to 0, the object just falls under gravity.
                            GetComponent<Rigidbody>().AddForce(FPS.m_Camera.transform.forward * throwForce, ForceMode.Impulse);
                            RandomAudio(ThrowClips);
                            ThrowEvent.Invoke();
                        }
                    }
                }
            }
        }
    }

    //Función para coger accediendo a este script desde otro 
    public void CogerObj()
    {
        //Actualiza la posición, rotación y parent del objeto con respecto al jugador:
        RB.constraints = RigidbodyConstraints.FreezeAll;
        // Frozen constraints and no gravity keep the body from drifting while it rides on the
        // camera as a child.
        RB.useGravity = false;
        RB.isKinematic = false;
        if(FPS) { transform.parent = FPS.m_Camera.transform; }

        beingCarried = true;
        RandomAudio(CatchClips);
        // CatchEvent fires once per pickup in every case. Without a Dragable, or while already
        // dragging, it fires here and PickDrag does nothing. With a Dragable that is not yet
        // dragging, it is skipped here and PickDrag fires it and starts the drag.
        if (!dragable || Dragging) CatchEvent.Invoke();
        PickDrag();
    }

    //Función para soltar accediendo a este script desde otro 
    public void SoltarObj()
    {
        if (FPS) { FPS.PuedeGirar(true); }
        RB.constraints = RigidbodyConstraints.None;
        RB.useGravity = true;

        // If the Dragable is Elastico, the object goes back under dragable.parent instead of the
        // scene root. Dragging is not cleared here; ThrowDrag does that.
        if (!dragable || (dragable && !dragable.Elastico))
        {
            transform.SetParent(null);
        }
        else
        {
            transform.SetParent(dragable.parent);
        }
        beingCarried = false;
    }

    public void RandomAudio(AudioClip[] Clips)
    {
        if (AS)
        {
            AS.Stop();
            // Random.Range with ints excludes the maximum, so any clip from index 0 to Length-1
            // can play. An empty array keeps the current clip, and Play replays it.
            if(Clips.Length>0)
                AS.clip = Clips[Random.Range(0, Clips.Length)];
            AS.Play();
        }
    }

    //Función que devuelve un bool que comprueba si el objeto esta cerca del jugador y a la vista:
    bool HandPoint()
    {
        if (Vector3.Distance(this.gameObject.transform.position, FPS.transform.position) <= InteractDistance)
        {
            if (FPS)
            {
                // Layer 2 is Unity's built-in Ignore Raycast layer, so the ray from the centre of
                // the screen skips the player. In first person, the player is set to layer 6 after
                // the cast, whether it hit or not.
                FPS.gameObject.layer = 2;
                if (!FPS.IsThirdPerson)
                {
                    if (Physics.Raycast(FPS.m_Camera.ViewportPointToRay(new Vector3(.5f, .5f, 0)), out RaycastHit hit))
                    {
                        FPS.gameObject.layer = 6;
                        if (hit.collider.gameObject == this.gameObject)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        FPS.gameObject.layer = 6;
                        return false;
                    }
                }
                else
                {
                    // Third person casts from ThirdCamera instead. It moves the cached collider
                    // found above ThirdPersonObj to layer 2 for the cast and then to layer 6.
                    if(!ThirdCol)
                    {
                        ThirdCol=FPS.ThirdPersonObj.GetComponentInParent<Collider>();
                    }

                    ThirdCol.gameObject.layer = 2;
                    if (Physics.Raycast(FPS.ThirdCamera.ViewportPointToRay(new Vector3(.5f, .5f, 0)), out RaycastHit hit))
                    {
                        ThirdCol.gameObject.layer = 6;
                        if (hit.collider.gameObject == this.gameObject)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        ThirdCol.gameObject.layer = 6;
                        return false;
                    }
                }
            }
            else { return false; }
        }
        else { return false; }

    }


    
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if(obj.layer == LayerMask.NameToLayer("Player") || obj.layer == LayerMask.NameToLayer("Ignore Raycast"))
        { 
            obj.layer = newLayer;
        }

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a carried object records contact, and only with the Floor-Wall layer; Update acts
        // on it the next time it runs.
        if(beingCarried && other.gameObject.layer == LayerMask.NameToLayer("Floor-Wall") )
        {
            touched = true;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (beingCarried && other.gameObject.layer == LayerMask.NameToLayer("Floor-Wall"))
        {
            touched = true;
        }
    }
}
