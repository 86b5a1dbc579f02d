// Stand-in for Unity's Input System package (UnityEngine.InputSystem): PlayerInput with its actions, which the
// host feeds (Host.Action); PlayerInput also sends On<Action>(InputValue) to its GameObject. Own code after the docs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        internal object valor;
        public T Get<T>() => valor is T t ? t : default;
        public bool isPressed => Accionado(valor);
        internal static bool Accionado(object v) => v is bool b ? b : v is Vector2 v2 ? v2 != Vector2.zero : v is float f && f != 0;
    }

    public class InputAction
    {
        internal object valor;
        internal int framePulsado = -1, frameSoltado = -1;
        public string name { get; internal set; }
        public T ReadValue<T>() => valor is T t ? t : default;
        public bool WasPerformedThisFrame() => framePulsado == Time.frameCount;
        public bool WasReleasedThisFrame() => frameSoltado == Time.frameCount;
    }

    public class InputActionAsset
    {
        readonly Dictionary<string, InputAction> acciones = new Dictionary<string, InputAction>();
        public InputAction FindAction(string actionNameOrId) => this[actionNameOrId];
        public InputAction this[string actionNameOrId]
            => acciones.TryGetValue(actionNameOrId, out var a) ? a : acciones[actionNameOrId] = new InputAction { name = actionNameOrId };
    }

    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions = new InputActionAsset();

        // El host da un valor a una acción al empezar el frame
        internal void Dar(string accion, object valor)
        {
            var a = actions[accion];
            bool antes = InputValue.Accionado(a.valor), ahora = InputValue.Accionado(valor);
            a.valor = valor;
            if (ahora) a.framePulsado = Time.frameCount;
            else if (antes) a.frameSoltado = Time.frameCount;
            var v = new InputValue { valor = valor };
            foreach (var mb in GetComponents<MonoBehaviour>().ToList()) Host.Llamar(mb, "On" + accion, new object[] { v });
        }
    }
}
