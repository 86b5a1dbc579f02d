// Stand-in for Unity's engine core: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform and coroutines. Own code after Unity's public docs; Host.cs plays the part of Unity's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Object
    {
        static int siguienteId;
        internal int id = ++siguienteId;
        internal bool destroyed;
        string nombre = "";

        public virtual string name { get => nombre; set => nombre = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool EsNulo(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = EsNulo(a), bn = EsNulo(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !EsNulo(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => id;

        public static void Destroy(Object obj, float t = 0f) { if (obj) Host.ProgramarDestruccion(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Host.Destruir(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.noDestruir = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Host.Instanciar(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Instanciar(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => Host.Instanciar(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Host.Instanciar(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Host.Instanciar(original, parent, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => Host.Componentes<T>(false).FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => Host.Componentes<T>(includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Componentes<T>(false).ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Host.Componentes<T>(includeInactive).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activoPropio = true, noDestruir, esPrefab;
        /// <summary>
        /// Any string can be set as the tag in this stub, unlike Unity, where setting a tag that is
        /// not in the project's tag list throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            comps.Add(transform);
            Host.raices.Add(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf => activoPropio;
        public bool activeInHierarchy => !destroyed && activoPropio
            && (transform.padre is null ? Host.raices.Contains(this) : transform.padre.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// This stub always returns the active scene, unlike Unity, where this is the scene the
        /// object itself belongs to.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (activoPropio == value || destroyed) return;
            bool antes = activeInHierarchy;
            activoPropio = value;
            Host.CambioActivo(this, antes);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) Host.CambiarARect(this);
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            Host.ComponenteNuevo(c);
            return c;
        }

        public T GetComponent<T>() => comps.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Host.Arbol(this, includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var lista = new List<T>();
            for (var t = transform; t != null; t = t.padre)
                if (includeInactive || t.gameObject.activeInHierarchy) lista.AddRange(t.gameObject.GetComponents<T>());
            return lista.ToArray();
        }

        /// <summary>
        /// This stub compares only the whole name, so a name containing '/' is not followed as a
        /// path, unlike Unity, where Find walks the hierarchy like a path name.
        /// </summary>
        public static GameObject Find(string name) => Host.Todos(false).FirstOrDefault(g => g.name == name);
        /// <summary>
        /// In this stub a tag that is not defined just finds no object and gives null, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Todos(false).FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);

        // Lo que el motor hace cada frame con sus propios componentes (Animator…)
        internal virtual void MotorUpdate() { }
        internal virtual void AlActivar() { }
        internal virtual void AlDesactivar() { }
    }

    public class Behaviour : Component
    {
        bool habilitado = true;
        internal bool despierto, activado, iniciado;
        public bool enabled
        {
            get => habilitado;
            set { if (habilitado == value) return; habilitado = value; Host.CambioHabilitado(this); }
        }
        public bool isActiveAndEnabled => habilitado && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Host.IniciarCorrutina(this, routine);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var r = Host.Llamar(this, methodName, value == null ? null : new[] { value }, true) as IEnumerator;
            return r == null ? null : Host.IniciarCorrutina(this, r, methodName);
        }
        public void StopCoroutine(Coroutine routine) => Host.PararCorrutinas(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Host.PararCorrutinas(this, c => c.pila.Contains(routine));
        public void StopCoroutine(string methodName) => Host.PararCorrutinas(this, c => c.metodo == methodName);
        public void StopAllCoroutines() => Host.PararCorrutinas(this, c => true);

        public void Invoke(string methodName, float time) => Host.invocaciones.Add(new Host.Invocacion(this, methodName, time));
        public void CancelInvoke() => Host.invocaciones.RemoveAll(i => i.mb == this);
        public void CancelInvoke(string methodName) => Host.invocaciones.RemoveAll(i => i.mb == this && i.metodo == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform padre;
        internal readonly List<Transform> hijos = new List<Transform>();
        Vector3 posLocal;
        Quaternion rotLocal = Quaternion.identity;
        Vector3 escalaLocal = Vector3.one;

        public Transform parent { get => padre; set => SetParent(value, true); }
        /// <summary>
        /// This is internal here and can't be reached from game code, unlike Unity, where root is a
        /// public property.
        /// </summary>
        internal Transform root => padre is null ? this : padre.root;
        public int childCount => hijos.Count;
        public Transform GetChild(int index) => hijos[index];
        public IEnumerator GetEnumerator() => hijos.ToList().GetEnumerator();
        public void SetSiblingIndex(int index)
        {
            if (padre is null) { Host.raices.Remove(gameObject); Host.raices.Insert(Math.Min(index, Host.raices.Count), gameObject); return; }
            padre.hijos.Remove(this);
            padre.hijos.Insert(Math.Max(0, Math.Min(index, padre.hijos.Count)), this);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == padre) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 esc = lossyScale;
            bool antes = gameObject.activeInHierarchy;
            if (padre is null) Host.raices.Remove(gameObject); else padre.hijos.Remove(this);
            padre = p;
            if (p is null) { if (!gameObject.esPrefab) Host.raices.Add(gameObject); }
            else p.hijos.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 pe = p is null ? Vector3.one : p.lossyScale;
                escalaLocal = new Vector3(esc.x / pe.x, esc.y / pe.y, esc.z / pe.z);
            }
            Host.CambioActivo(gameObject, antes);
        }

        public Vector3 localPosition { get => posLocal; set => posLocal = value; }
        public Quaternion localRotation { get => rotLocal; set => rotLocal = value; }
        public Vector3 localScale { get => escalaLocal; set => escalaLocal = value; }
        public Vector3 localEulerAngles { get => rotLocal.eulerAngles; set => rotLocal = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => padre is null ? posLocal : padre.TransformPoint(posLocal);
            set => posLocal = padre is null ? value : padre.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => padre is null ? rotLocal : padre.rotation * rotLocal;
            set => rotLocal = padre is null ? value : Quaternion.Inverse(padre.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => padre is null ? escalaLocal : Vector3.Scale(padre.lossyScale, escalaLocal);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = posLocal + rotLocal * Vector3.Scale(escalaLocal, p);
            return padre is null ? local : padre.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = padre is null ? p : padre.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(rotLocal) * (local - posLocal);
            return new Vector3(v.x / escalaLocal.x, v.y / escalaLocal.y, v.z / escalaLocal.z);
        }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void LookAt(Transform target) => LookAt(target, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) { if (target) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// This stub reads and writes the x and y of localPosition directly, ignoring anchors and
        /// pivot, unlike Unity, where anchoredPosition is the pivot's position relative to the
        /// anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    // Corrutinas
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mb;
        internal readonly Stack<IEnumerator> pila = new Stack<IEnumerator>();
        internal object espera;
        internal int frame;
        internal float hasta;
        internal bool terminada;
        internal string metodo;
        internal Coroutine padre;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float hasta;
        public WaitForSecondsRealtime(float time) { hasta = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < hasta;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitUntil(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => !p();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitWhile(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => p();
    }
}
