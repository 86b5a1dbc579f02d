using UnityEngine;

public class Ladder : MonoBehaviour
{
    UnityStandardAssets.Characters.FirstPerson.FirstPersonController FPS;

    private void Awake()
    {
        // The controller is found once, by object name. If no object is named FPSController, FPS
        // stays null and both triggers do nothing.
        if (GameObject.Find("FPSController")) FPS = GameObject.Find("FPSController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && FPS)
        {
            // Set on entry and cleared on exit, so it holds only while the Player-tagged collider
            // is inside the trigger.
            FPS.SubiendoEscalera = true;//le indicamos al jugador que está en una zona de escalera para usar otro controlador
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && FPS)
        {
            FPS.SubiendoEscalera = false;//le indicamos que ya está fuera de la zona
        }
    }
}
