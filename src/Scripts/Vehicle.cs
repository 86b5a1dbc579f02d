/*
 * Moves the first-person player into and out of a fixed position, such as a seat or a conversation
 * spot. EntrarSalirVehiculo locks the controller and starts TransicionCamFPS. Each frame that
 * coroutine steps the player toward PointIn or PointOut while aiming at LookAtPoint. On arrival it
 * sets JugadorEnVehiculo, restores control as configured and fires EventoEntra or EventoSale.
 * While the player is inside, Update pins them to PointIn and, unless PuedeRotarCamara is set,
 * keeps body and camera aimed at LookAtPoint.
 */
using StarterAssets;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;


public class Vehicle : MonoBehaviour
{
    //Variables generales:
    [Header("PRE-CONFIG")]
    [Tooltip("Punto hacia el que va el jugador cuando usa el vehículo.")]
    public Transform PointIn;
    [Tooltip("Punto hacia el que va el jugador cuando deja de usar el vehículo.")]
    public Transform PointOut;
    [Tooltip("Punto hacia el que mira el jugador al usar el vehículo. Usar la cabeza del NPC si es una conversación.")]
    public Transform LookAtPoint;
    [Tooltip("¿Se puede rotar la camara mientras se esta dentro del vehículo? No usar en conversaciones ni si se debe interactuar con elementos de interfaz")]
    public bool PuedeRotarCamara;
    [HideInInspector]
    public bool EsConversacion;

    [Header("EVENTOS")]
    public UnityEvent EventoEntra;
    public UnityEvent EventoSale;

    [Header("CONFIG")]
    [Tooltip("Velocidad con la que se sale y entra al vehiculo y con la que se mira hacia el LookAtPoint")]
    public float VelocidadTransicion = 1;

    //Variables privadas:
    UnityStandardAssets.Characters.FirstPerson.FirstPersonController FPS;
    Camera Cam;
    [HideInInspector]
    public bool JugadorEnTransicion;
    [HideInInspector]
    public bool JugadorEnVehiculo;

    StarterAssetsInputs MobileInput;

    // Start is called before the first frame update
    void Start()
    {
        if (GameObject.Find("FPSController"))
        { FPS = GameObject.Find("FPSController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(); }
        // Start needs an object named FPSController, because its camera is read right away.
        Cam = FPS.m_Camera;

        MobileInput=FindObjectOfType<StarterAssetsInputs>();
    }


    void Update()
    {
        //Si se esta en el vehiculo:
        if (JugadorEnVehiculo && FPS)
        {
            // A conversation leaves the player where they stand instead of pinning them to
            // PointIn.
            if(!EsConversacion)
            { FPS.transform.position=PointIn.position; }

            //Simular mirar al coche:
            if (!PuedeRotarCamara)
            {
                FPS.PuedeGirar(false);

                // No aiming happens here during a transition; the coroutine aims the player
                // itself.
                if (!JugadorEnTransicion)
                {
                    if (EsConversacion)
                    {

                        // Each frame closes a fraction deltaTime × VelocidadTransicion of the
                        // remaining turn. That is about 1.7% at 60 fps with speed 1, so the turn
                        // eases out.
                        FPS.transform.rotation = Quaternion.Slerp(FPS.transform.rotation, Quaternion.LookRotation(LookAtPoint.position - FPS.transform.position), Time.deltaTime * VelocidadTransicion);

                        // Only yaw is kept on the body and only pitch on the camera, which splits
                        // the look direction between the two.
                        Vector3 Rot = FPS.transform.eulerAngles;
                        Rot.x = 0;
                        Rot.z = 0;
                        FPS.transform.eulerAngles = Rot;

                        Cam.transform.localRotation = Quaternion.Slerp(Cam.transform.rotation, Quaternion.LookRotation(LookAtPoint.position - Cam.transform.position), Time.deltaTime * VelocidadTransicion);

                        Rot = Cam.transform.localEulerAngles;
                        Rot.y = 0;
                        Rot.z = 0;
                        Cam.transform.localEulerAngles = Rot;
                    }
                    else
                    {
                        FPS.transform.rotation = Quaternion.LookRotation(LookAtPoint.position - FPS.transform.position);

                        Vector3 Rot = FPS.transform.eulerAngles;
                        Rot.x = 0;
                        Rot.z = 0;
                        FPS.transform.eulerAngles = Rot;

                        Cam.transform.localRotation = Quaternion.LookRotation(LookAtPoint.position- Cam.transform.position);

                        Rot = Cam.transform.localEulerAngles;
                        Rot.y = 0;
                        Rot.z = 0;
                        Cam.transform.localEulerAngles = Rot;
                    }
                }

            }
        }
    }

    public void EntrarSalirVehiculo()
    {
        // A call during a transition is ignored, so repeated input cannot start a second one.
        if(JugadorEnTransicion) { return; }

        JugadorEnTransicion = true;
        if (FPS)
        {
            FPS.PuedeMoverse(false);
            FPS.PuedeGirar(false);
            // Any running transition chain of this component is ended before the new one starts.
            StopAllCoroutines();
            if (!JugadorEnVehiculo)
            {
                if (EsConversacion)
                {
                    // A conversation passes the current position as both ends, so the player is
                    // not moved.
                    StartCoroutine(TransicionCamFPS(FPS.transform.position, FPS.transform.position, FPS.transform.eulerAngles, FPS.transform.eulerAngles, true));
                }
                else
                {
                    StartCoroutine(TransicionCamFPS(FPS.transform.position, PointIn.position, FPS.transform.eulerAngles, PointIn.eulerAngles, true));
                }
            }
            else
            {
                if (EsConversacion)
                {
                    StartCoroutine(TransicionCamFPS(FPS.transform.position, FPS.transform.position, FPS.transform.eulerAngles, FPS.transform.eulerAngles, false));
                }
                else
                {
                    StartCoroutine(TransicionCamFPS(FPS.transform.position, PointOut.position, FPS.transform.eulerAngles, PointOut.eulerAngles, false));
                }

            }
        }
    }

    /// <summary>
    /// Runs one step per frame and restarts itself until done. MoveTowards moves at most
    /// VelocidadTransicion × deltaTime units and lands exactly on end, so with speed 1 at 60 fps a
    /// 2-unit path takes about 120 frames. Entering or leaving a conversation finishes on the first
    /// step.
    /// </summary>
    IEnumerator TransicionCamFPS(Vector3 origin, Vector3 end, Vector3 oriEuler, Vector3 endEuler,bool Entrando)
    {
        yield return null;

        if (!EsConversacion || (EsConversacion && !Entrando))
        {
            FPS.transform.position = Vector3.MoveTowards(origin, end, VelocidadTransicion * Time.deltaTime);
            FPS.transform.rotation = Quaternion.LookRotation(LookAtPoint.position - FPS.transform.position);

            Vector3 Rot = FPS.transform.eulerAngles;
            Rot.x = 0;
            Rot.z = 0;
            FPS.transform.eulerAngles = Rot;

            Cam.transform.localRotation = Quaternion.LookRotation(LookAtPoint.position- Cam.transform.position);

            Rot = Cam.transform.localEulerAngles;
            Rot.y = 0;
            Rot.z = 0;
            Cam.transform.localEulerAngles = Rot;

            // The camera is placed 0.8 units above the player's origin.
            Cam.transform.localPosition = new Vector3(0, 0.8f, 0);
        }

        if ((EsConversacion && Entrando==true)|| FPS.transform.position == end)
        {
            FPS.transform.LookAt(LookAtPoint.position);
            Cam.transform.LookAt(LookAtPoint.position);
            Cam.transform.localPosition = new Vector3(0, 0.8f, 0);

            JugadorEnTransicion = false;
            if (Entrando)
            {
                JugadorEnVehiculo = true;
                FPS.PuedeMoverse(false);
                // On entry, movement stays locked and turning follows PuedeRotarCamara.
                if (PuedeRotarCamara == true)
                {
                    FPS.PuedeGirar(true);
                }
                else { FPS.PuedeGirar(false); }

                EventoEntra.Invoke();
            }
            else
            {
                JugadorEnVehiculo = false;
                FPS.PuedeMoverse(true);

                FPS.PuedeGirar(true);
                FPS.enabled = false;
                FPS.transform.position = end;
                // After JugadorEnVehiculo is cleared, the controller is disabled and placed at
                // end. Reactivar turns it back on after 0.1 s, and Invoke finds that method by
                // name, so renaming it stops the re-enabling.
                Invoke("Reactivar", 0.1f);

                EventoSale.Invoke();
            }
        }
        else
        {
            StartCoroutine(TransicionCamFPS(FPS.transform.position, end, FPS.transform.eulerAngles, endEuler, Entrando));
        }
    }

    void Reactivar()
    {
        FPS.enabled = true;
    }
}
