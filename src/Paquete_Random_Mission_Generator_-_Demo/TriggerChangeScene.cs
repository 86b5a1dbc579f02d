/*
 * Moves the player behind a fade of a UI image. Entering this trigger, ChangeScene or Respawn runs
 * GoOut, which raises the image's alpha to 1. It then loads NextScene, teleports the player to
 * PlayerSpawn and fades back in with GoIn, shows EndPanel, or logs a message. The static Cambiando
 * flag is shared by every instance and blocks new transitions while one runs. Normal instances
 * open the scene with a fade-in. Enemy instances use the Respawn-tagged object and the shared
 * "Fade" image, and respawn on touch instead of changing scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.SceneManagement;

public class TriggerChangeScene : MonoBehaviour
{
    /// <summary>
    /// Static, so one transition at a time across all instances.
    /// </summary>
    public static bool Cambiando;

    Image FadePanel;

    [Header("SIGUIENTE")]
    [Tooltip("Definde la siguiente escena, dejar vacio para otra opción")]
    public string NextScene;
    [Tooltip("Definde un punto de reaparicion en la misma escena, dejar vacio para otra opción")]
    public Transform PlayerSpawn;
    [Tooltip("Activa el panel de final tras el Fade, en caso de no tener otra opción")]
    public GameObject EndPanel;

    [Header("TRANSICIÓN")]
    public float VelocidadTransicion = 1;
    FirstPersonController FPS;


    public bool AutoSetSpawn = true;

    [Space]
    public bool EsEnemigo; 

    void Start()
    {
        // FPS stays null when no object named FPSController exists. The later FPS checks guard
        // that case.
        if(GameObject.Find("FPSController"))
        {
            FPS = GameObject.Find("FPSController").GetComponent<FirstPersonController>();
        }
        
        
        if (EsEnemigo)
        {
            PlayerSpawn = GameObject.FindGameObjectWithTag("Respawn").transform;
            FadePanel = GameObject.Find("Fade").GetComponent<Image>();
        }
        else 
        {
            if (AutoSetSpawn && PlayerSpawn && FPS)
            {
                // Makes the spawn point the player's starting position, so a respawn returns them
                // there.
                PlayerSpawn.position = FPS.transform.position;
            }
            
            FadePanel = GetComponentInChildren<Image>();
            // Starts opaque black so GoIn can fade the scene in.
            FadePanel.color = Color.black;
            StartCoroutine(GoIn());
        }

       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (Cambiando)
        {
            return;
        }

        if (FPS && other.gameObject == FPS.gameObject)
        {
            Cambiando = true;
            if (EsEnemigo)
            {
                StartCoroutine(GoOut(true));
            }
            else
            {
                StartCoroutine(GoOut());
            }
        }
    }

    IEnumerator GoIn()
    {
        FadePanel.color = new Color(FadePanel.color.r, FadePanel.color.g, FadePanel.color.b, 1);

        if (FPS)
        {
            // The controller is disabled during the fade so the player cannot move.
            FPS.enabled = false;
        }

        do
        {
            // Alpha drops by deltaTime times the speed each frame. At speed 1 the fade takes about
            // one second, at speed 2 about half a second.
            FadePanel.color -= new Color(0,0,0, Time.deltaTime * VelocidadTransicion);

            // Clamping to exactly 0 lets the loop's != 0 test end.
            if(FadePanel.color.a < 0)
            {
                FadePanel.color = new Color(FadePanel.color.r, FadePanel.color.g, FadePanel.color.b, 0);
            }

            yield return new WaitForEndOfFrame();
        } while (FadePanel.color.a != 0);


        if (FPS)
        {
            FPS.enabled = true;
        }

        // Clearing the flag lets triggers and calls start a new transition.
        Cambiando = false;
    }

    public void ChangeScene()
    {
        if (Cambiando)
        {
            return;
        }
        Cambiando = true;
        StartCoroutine(GoOut());
    }

    public void Respawn()
    {
        if (Cambiando)
        {
            return;
        }
        Cambiando = true;
        StartCoroutine(GoOut(true));
    }

    IEnumerator GoOut(bool ForceRespawn = false)
    {
        FadePanel.color = new Color(FadePanel.color.r, FadePanel.color.g, FadePanel.color.b, 0);

        if (FPS)
        {
            FPS.enabled = false;
        }
        do
        {
            FadePanel.color += new Color(0, 0, 0, Time.deltaTime * VelocidadTransicion);

            // Clamping to exactly 1 ends the loop.
            if (FadePanel.color.a > 1)
            {
                FadePanel.color = new Color(FadePanel.color.r, FadePanel.color.g, FadePanel.color.b, 1);
            }

            yield return new WaitForEndOfFrame();
        } while (FadePanel.color.a != 1);


        // Order of choice: a non-empty NextScene without forced respawn, then PlayerSpawn, then
        // EndPanel, then a log message.
        if(NextScene != "" && !ForceRespawn)
        {
            SceneManager.LoadScene(NextScene);
        }else
        if (PlayerSpawn != null)
        {
            FPS.gameObject.transform.position = PlayerSpawn.position;
            StartCoroutine(GoIn());
        }else
        if (EndPanel)
        {
            EndPanel.SetActive(true);
        }else
        {
            print("Cambio de escana no asignado");
        }
        Cambiando = false;
    }
}
