using StarterAssets;
using UnityEngine;
using UnityEngine.InputSystem;

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// Controlador del jugador en primera persona. Su objeto en la escena se llama "FPSController" y tiene la etiqueta "Player"
    /// (así lo buscan los demás scripts). Cada frame gira al jugador (eje Y) y a su cámara (eje X) con la entrada "look"
    /// y lo mueve con la entrada "move". Si el componente se desactiva, el jugador se queda quieto.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        [Header("REFERENCIAS")]
        [Tooltip("Cámara del jugador. Si se deja vacío se busca en los hijos")]
        public Camera m_Camera;
        [Tooltip("PlayerInput del jugador. Si se deja vacío se busca en este objeto")]
        public PlayerInput characterInput;
        [Tooltip("Entrada normal (teclado, ratón, mando). Si se deja vacío se busca en este objeto")]
        public StarterAssetsInputs RegularInput;
        [Tooltip("Entrada de los controles táctiles (opcional). Si se deja vacío se busca otra StarterAssetsInputs en la escena")]
        public StarterAssetsInputs MobileInput;

        [Header("TERCERA PERSONA")]
        public bool IsThirdPerson;
        [Tooltip("Personaje visible en tercera persona")]
        public GameObject ThirdPersonObj;
        public Camera ThirdCamera;

        [Header("CONFIG")]
        [Tooltip("Velocidad al andar, en metros por segundo")]
        public float Velocidad = 4f;
        [Tooltip("Grados que se gira por cada unidad de la entrada look")]
        public float VelocidadGiro = 1f;
        [Tooltip("Ángulo máximo para mirar hacia arriba o hacia abajo")]
        public float LimiteCabeceo = 90f;

        //Lo activa la escalera (Ladder) mientras el jugador está en ella: se sube y baja en vez de avanzar
        [HideInInspector] public bool SubiendoEscalera;

        //Variables privadas:
        bool puedeGirar = true;
        bool puedeMoverse = true;
        float cabeceo; //Rotación actual de la cámara en X

        void Awake()
        {
            if (!m_Camera) m_Camera = GetComponentInChildren<Camera>();
            if (!characterInput) characterInput = GetComponent<PlayerInput>();
            if (!RegularInput) RegularInput = GetComponent<StarterAssetsInputs>();
            if (!MobileInput)
            {
                //La entrada táctil es cualquier otra StarterAssetsInputs de la escena
                foreach (StarterAssetsInputs entrada in FindObjectsOfType<StarterAssetsInputs>(true))
                {
                    if (entrada != RegularInput)
                    {
                        MobileInput = entrada;
                        break;
                    }
                }
            }
        }

        void OnEnable()
        {
            //Otros scripts (vehículos, transiciones...) pueden haber movido la cámara mientras estaba desactivado
            LeerCabeceo();
            BloquearCursor(puedeGirar);
        }

        void OnDisable()
        {
            BloquearCursor(false);
        }

        void Update()
        {
            if (!RegularInput) return;

            if (puedeGirar) Girar(RegularInput.look);
            if (puedeMoverse) Mover(RegularInput.move);
        }

        void Girar(Vector2 look)
        {
            //Giro horizontal: el jugador entero, sobre su eje Y
            transform.Rotate(Vector3.up * (look.x * VelocidadGiro));

            //Giro vertical: solo la cámara, sobre su eje X local (la Y del ratón ya viene invertida desde el asset de entrada)
            if (m_Camera)
            {
                cabeceo = Mathf.Clamp(cabeceo + look.y * VelocidadGiro, -LimiteCabeceo, LimiteCabeceo);
                m_Camera.transform.localRotation = Quaternion.Euler(cabeceo, 0, 0);
            }
        }

        void Mover(Vector2 move)
        {
            //Se anda sobre el suelo con el giro horizontal, aunque otro script (vehículo, diálogo...) haya inclinado al jugador
            Quaternion rumbo = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            //En la escalera, la entrada hacia delante sube y hacia atrás baja
            Vector3 vertical = SubiendoEscalera ? transform.up : rumbo * Vector3.forward;
            Vector3 direccion = rumbo * Vector3.right * move.x + vertical * move.y;
            transform.position += direccion * (Velocidad * Time.deltaTime);
        }

        void LeerCabeceo()
        {
            if (!m_Camera) return;

            float x = m_Camera.transform.localEulerAngles.x;
            if (x > 180) x -= 360;
            cabeceo = Mathf.Clamp(x, -LimiteCabeceo, LimiteCabeceo);
        }

        /// <summary>Permite o bloquea que el jugador gire con la entrada look</summary>
        public void PuedeGirar(bool puede)
        {
            if (puede && !puedeGirar) LeerCabeceo(); //Seguir desde donde otro script dejó la cámara
            puedeGirar = puede;
            if (isActiveAndEnabled) BloquearCursor(puede);
        }

        //Mientras el jugador mira con el ratón, el cursor queda bloqueado en el centro y oculto; si no, libre y visible
        void BloquearCursor(bool bloquear)
        {
            Cursor.lockState = bloquear ? CursorLockMode.Locked : CursorLockMode.Confined;
            Cursor.visible = !bloquear;
        }

        /// <summary>Permite o bloquea que el jugador se mueva con la entrada move</summary>
        public void PuedeMoverse(bool puede)
        {
            puedeMoverse = puede;
        }
    }
}
