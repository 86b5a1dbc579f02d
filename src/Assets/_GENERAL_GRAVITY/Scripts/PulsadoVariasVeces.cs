/*
 * Counts use presses while the player is within 2.5 units and the main camera's screen center
 * points at this object. EventoFinal runs on the press that makes the count equal to
 * NumInteracciones. Pointing is checked only when an FPSController object exists, and the player's
 * object is put on layer 2, Ignore Raycast, during the cast so the ray does not stop on the
 * player.
 */
using StarterAssets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class PulsadoVariasVeces : MonoBehaviour
{
    Transform player;
    Camera playerCam;
    FirstPersonController FPS;
    bool hasPlayer;
    StarterAssetsInputs MobileInput;

    /// <summary>
    /// The event fires once, when the count reaches exactly this value; later presses keep counting
    /// without firing it again. Zero or a negative value never fires, because the count is
    /// incremented before it is compared.
    /// </summary>
    public int NumInteracciones;
    int InteraccionesActuales;

    public UnityEvent EventoFinal;
    // Start is called before the first frame update
    void Start()
    {
        if (player == null)
        {
            // Requires an object tagged Player; HandPoint reads its position every frame.
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        if (playerCam == null)
        {
            playerCam = Camera.main;
        }

        if (GameObject.Find("FPSController"))
        {
            FPS = GameObject.Find("FPSController").GetComponent<FirstPersonController>();
        }
        MobileInput = FindObjectOfType<StarterAssetsInputs>();
    }
    private void Update()
    {
        hasPlayer = HandPoint();
        if (hasPlayer)
        {
            if (Input.GetButtonDown("Use") || (MobileInput && MobileInput.use))
            {
                Interaccion();
            }
        }

    }
    void Interaccion()
    {
        InteraccionesActuales++;
        if(InteraccionesActuales == NumInteracciones)
        {
            EventoFinal.Invoke();
        }
    }

    bool HandPoint()
    {
        // The distance check comes first, so no raycast is made while the player is farther than
        // 2.5 units.
        if (Vector3.Distance(gameObject.transform.position, player.position) <= 2.5f)
        {
            if (FPS)
            {
                FPS.gameObject.layer = 2;

                RaycastHit hit;
                // The ray goes through the viewport center (0.5, 0.5), whatever the cursor's
                // position.
                if (Physics.Raycast(playerCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit))
                {
                    FPS.gameObject.layer = 6;

                    if (hit.collider.gameObject == this.gameObject)
                    {

                        return true;
                    }
                    return false;

                }
                else
                {
                    FPS.gameObject.layer = 6;
                    return false;
                }
            }
            return false;

        }
        return false;
    }

    /// <summary>
    /// Changes only objects on the Player or Ignore Raycast layers and recurses into every child.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (obj.layer == LayerMask.NameToLayer("Player") || obj.layer == LayerMask.NameToLayer("Ignore Raycast"))
            obj.layer = newLayer;

        foreach (Transform child in obj.transform)
            SetLayerRecursively(child.gameObject, newLayer);
    }
}
