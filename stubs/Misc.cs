// Stand-in for Unity's small services: Input (legacy), Cursor, Screen, Application, PlayerPrefs, Debug, LayerMask,
// SceneManager and the inspector attributes. Own code after Unity's public docs; input is fed through Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pulsadas = new HashSet<KeyCode>(), bajadas = new HashSet<KeyCode>(), subidas = new HashSet<KeyCode>();
        static readonly HashSet<string> botonesBajados = new HashSet<string>(), botonesSubidos = new HashSet<string>();
        static readonly List<Action> pendientes = new List<Action>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode k) => bajadas.Contains(k);
        public static bool GetButtonDown(string name) => botonesBajados.Contains(name);
        public static bool GetButtonUp(string name) => botonesSubidos.Contains(name);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => subidas.Contains(KeyCode.Mouse0 + b);
        public static bool anyKeyDown => bajadas.Count > 0 || botonesBajados.Count > 0;

        // Lo que el host da para el frame siguiente
        internal static void Pendiente(Action a) => pendientes.Add(a);
        internal static void Bajar(KeyCode k) => Pendiente(() => { if (pulsadas.Add(k)) bajadas.Add(k); });
        internal static void Subir(KeyCode k) => Pendiente(() => { if (pulsadas.Remove(k)) subidas.Add(k); });
        internal static void Boton(string nombre, bool abajo) => Pendiente(() => (abajo ? botonesBajados : botonesSubidos).Add(nombre));

        internal static void EmpezarFrame()
        {
            bajadas.Clear(); subidas.Clear(); botonesBajados.Clear(); botonesSubidos.Clear();
            var a = pendientes.ToList(); pendientes.Clear();
            foreach (var x in a) x();
        }
        internal static void Reiniciar() { pulsadas.Clear(); pendientes.Clear(); mousePosition = Vector3.zero; EmpezarFrame(); }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 × 1080 in this stub, unlike Unity, where these report the size of the
        /// current window or screen.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Application
    {
        /// <summary>Host: true once Application.Quit has been called.</summary>
        public static bool HaSalido { get; private set; }
        public static bool isPlaying => true;
        public static void Quit()
        {
            if (HaSalido) return;
            HaSalido = true;
            foreach (var mb in Host.Componentes<MonoBehaviour>(true).ToList()) Host.Llamar(mb, "OnApplicationQuit");
        }
        internal static void Reiniciar() { HaSalido = false; }
    }

    public class PlayerPrefs
    {
        /// <summary>
        /// Kept only in a static dictionary for the life of the process, unlike Unity, which saves
        /// PlayerPrefs to disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> datos = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => datos[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => datos.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => datos.ContainsKey(key);
        public static void DeleteAll() => datos.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
    }

    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// A fixed table of layer names, unlike Unity, which reads them from the project's Tags and
        /// Layers settings.
        /// </summary>
        static readonly string[] nombres = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Player", "Floor-Wall", "Interactable", "Item" };
        int mascara;
        public int value { get => mascara; set => mascara = value; }
        public static implicit operator int(LayerMask m) => m.mascara;
        public static implicit operator LayerMask(int i) => new LayerMask { mascara = i };
        public static int NameToLayer(string layerName) => Array.IndexOf(nombres, layerName);
    }

    // Atributos del inspector: no hacen nada fuera del editor
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class SelectionBase : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene activa;
        static Scene? pendiente;
        static bool descargando;
        public static Scene GetActiveScene() { var e = activa; e.isLoaded = !descargando; return e; }
        /// <summary>
        /// A scene loaded by name gets build index −1 here, and one loaded by index gets an empty
        /// name, unlike Unity, which reports the scene's real name and build index.
        /// </summary>
        public static void LoadScene(string sceneName) => pendiente = new Scene { name = sceneName, buildIndex = -1 };
        public static void LoadScene(int sceneBuildIndex) => pendiente = new Scene { name = "", buildIndex = sceneBuildIndex };

        // La carga se hace al final del frame: se destruye lo que no se guardó con DontDestroyOnLoad
        internal static void CargaPendiente()
        {
            if (pendiente == null) return;
            activa = pendiente.Value; pendiente = null;
            descargando = true;
            foreach (var g in Host.raices.ToList()) if (!g.noDestruir) Host.Destruir(g);
            descargando = false;
        }
        internal static void Reiniciar() { activa = new Scene { name = "Escena", buildIndex = 0 }; pendiente = null; }
    }
}
