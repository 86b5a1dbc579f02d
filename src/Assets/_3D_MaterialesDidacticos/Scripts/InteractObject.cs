/*
 * Fires EventoInteraccion when the player is pointing at this object's collider and presses use,
 * or, for 3D buttons, when it is clicked while the cursor is visible. Each unpaused Update,
 * HandPoint casts a ray from the FirstPersonController's camera. The ray starts from the mouse in
 * confined-cursor mode, from the screen center or mouse in first person, and from the third-person
 * camera otherwise. During the cast, the player or third-person collider is put on layer 2,
 * Unity's Ignore Raycast layer, so the ray passes through it; it is set to layer 6 afterwards.
 * Without an object named FPSController, pointing never succeeds.
 */
using StarterAssets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

///<summary>
///Clase para iniciar el evento asociado cuando el raycast golpea con este collider donde esté este script
///</summary>
[SelectionBase]
public class InteractObject : MonoBehaviour
{
    public UnityEvent EventoInteraccion;
    FirstPersonController FPS;
    bool hasPlayer;
    StarterAssetsInputs MobileInput;

    [Header("GUI INFO")]
    public string Info;

    [HideInInspector]
    public bool EsButton3D;
    Collider ThirdCol;
    /// <summary>
    /// Needs a collider on this object and fires only for 3D buttons while the cursor is visible,
    /// independently of the raycast in Update.
    /// </summary>
    private void OnMouseDown()
    {
        if (EsButton3D && Cursor.visible)
        {
            Interaccion();
        }
    }

    private void Awake()
    {
        if (GameObject.Find("FPSController"))
        {
            FPS = GameObject.Find("FPSController").GetComponent<FirstPersonController>();
        }
        MobileInput = FindObjectOfType<StarterAssetsInputs>();
    }

    void Update()
    {
        // No raycast or input check happens while the game is paused.
        if (MenuController.GamePaused)
        {
            return;
        }
        hasPlayer = HandPoint();
        if (hasPlayer)
        {
            // Either the static Player1 use flag or the mobile input's use flag triggers the
            // interaction.
            if (StarterAssetsInputs.Player1.use || (MobileInput && MobileInput.use)) //mobileInput
            {
                 Interaccion();
            }
        }
       
       
    }


    bool HandPoint()
    {
        if (FPS)
        {
            RaycastHit hit;
            Vector2 raycastPos;
            Ray ray;
            // With a confined cursor, the ray goes through the mouse's screen position. If it hits
            // nothing, the first- or third-person checks below run next.
            if (Cursor.lockState == CursorLockMode.Confined)
            {
                FPS.gameObject.layer = 2;
                raycastPos = Cursor.lockState == CursorLockMode.Locked ? new Vector2(0.5f, 0.5f) : FPS.RegularInput.mousePosition;
                ray = FPS.m_Camera.ScreenPointToRay(raycastPos);
                Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10, Color.blue);
                if (Physics.Raycast(FPS.m_Camera.ScreenPointToRay(raycastPos), out hit))
                {
                    FPS.gameObject.layer = 6;
                    if (hit.collider.gameObject == this.gameObject)
                    {
                        return true;
                    }
                    return false;
                }
            }
            if (!FPS.IsThirdPerson) //raycast en 1ra persona
            {
                FPS.gameObject.layer = 2;
                // A locked cursor aims through the viewport center (0.5, 0.5); otherwise the mouse
                // position is converted to viewport coordinates.
                raycastPos = Cursor.lockState == CursorLockMode.Locked ? new Vector2(0.5f, 0.5f) : FPS.m_Camera.ScreenToViewportPoint(FPS.RegularInput.mousePosition);
                ray = FPS.m_Camera.ViewportPointToRay(raycastPos);
                Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10, Color.blue);
                if (Physics.Raycast(FPS.m_Camera.ViewportPointToRay(raycastPos), out hit))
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
                }
            }
            else //raycastdesde 3ra per
            {
                // The third-person collider is looked up once, on the first third-person cast, and
                // cached.
                if(!ThirdCol)
                {
                    ThirdCol = FPS.ThirdPersonObj.GetComponentInParent<Collider>();
                }
                ThirdCol.gameObject.layer = 2;
                raycastPos = Cursor.lockState == CursorLockMode.Locked ? new Vector2(0.5f, 0.5f) : FPS.ThirdCamera.ScreenToViewportPoint(FPS.RegularInput.mousePosition);
                ray = FPS.ThirdCamera.ViewportPointToRay(raycastPos);
                Debug.DrawLine(ray.origin, ray.origin + FPS.m_Camera.ViewportPointToRay(raycastPos).direction * 10, Color.blue);
                if (Physics.Raycast(FPS.ThirdCamera.ViewportPointToRay(raycastPos), out hit))
                {
                    ThirdCol.gameObject.layer = 6;
                    if (hit.collider.gameObject == this.gameObject)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    ThirdCol.gameObject.layer = 6;
                }
            }
            return false;
        }


        return false;
        
    }

    /// <summary>
    /// Changes only objects on the Player or Ignore Raycast layers and walks every child
    /// recursively.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (obj.layer == LayerMask.NameToLayer("Player") || obj.layer == LayerMask.NameToLayer("Ignore Raycast"))
            obj.layer = newLayer;

        foreach (Transform child in obj.transform)
            SetLayerRecursively(child.gameObject, newLayer);
    }

    public void Interaccion()
    {
        EventoInteraccion.Invoke();
    }
}
