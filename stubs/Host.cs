// Stand-in for Unity's player loop (the host's part): it keeps the one scene, wakes it, steps frames (Start,
// FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, destruction, end of frame), advances game time
// and lets the example and the tests feed input as a player would. Own code after Unity's public docs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Time here is simulated: realtimeSinceStartup grows only by the dt each host step passes,
        /// not with the wall clock as in Unity, and deltaTime and time keep the frame's values
        /// inside FixedUpdate, where Unity returns fixedDeltaTime and the fixed-step time.
        /// </summary>
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Host
    {
        /// <summary>Duración de un frame por defecto, en segundos.</summary>
        public const float Frame = 0.02f;
        /// <summary>Excepciones que los scripts lanzaron (Unity las registra y sigue).</summary>
        public static readonly List<Exception> Errores = new List<Exception>();

        internal static readonly List<GameObject> raices = new List<GameObject>();
        internal static readonly List<Coroutine> corrutinas = new List<Coroutine>();
        internal static readonly List<Invocacion> invocaciones = new List<Invocacion>();
        static readonly List<(Object obj, float t)> destrucciones = new List<(Object, float)>();
        static bool cargando = true;
        static float acumFijo;

        internal sealed class Invocacion
        {
            public MonoBehaviour mb; public string metodo; public float t; public int frame;
            public Invocacion(MonoBehaviour m, string n, float tiempo) { mb = m; metodo = n; t = Time.time + tiempo; frame = Time.frameCount; }
        }

        /// <summary>Empieza una escena vacía: lo que se cree hasta Play() o el primer Step() es la escena cargada.</summary>
        public static void Reset()
        {
            foreach (var g in raices.ToList()) Marcar(g);
            raices.Clear(); corrutinas.Clear(); invocaciones.Clear(); destrucciones.Clear(); Errores.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0; acumFijo = 0;
            Input.Reiniciar(); Physics.Reiniciar(); EventSystem.current = null; Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
            SceneManager.Reiniciar(); Application.Reiniciar();
            cargando = true;
        }

        /// <summary>Saca un objeto de la escena, como un prefab que el proyecto guarda: no se encuentra ni recibe llamadas.</summary>
        public static GameObject Prefab(GameObject go) { go.esPrefab = true; go.transform.parent = null; raices.Remove(go); return go; }

        /// <summary>Despierta la escena construida (Awake y OnEnable de cada objeto activo).</summary>
        public static void Play()
        {
            if (!cargando) return;
            cargando = false;
            foreach (var g in raices.ToList()) if (g.activeInHierarchy) Activar(g);
        }

        /// <summary>Avanza n frames de dt segundos (tiempo real; el de juego va escalado por timeScale).</summary>
        public static void Step(int frames = 1, float dt = Frame) { for (int i = 0; i < frames; i++) UnFrame(dt); }
        /// <summary>Avanza frames hasta que pasen los segundos dados de tiempo real.</summary>
        public static void Advance(float seconds) { Step(Math.Max(1, (int)Math.Ceiling(seconds / Frame - 1e-4))); }

        static void UnFrame(float dt)
        {
            Play();
            Time.frameCount++;
            Time.unscaledDeltaTime = dt; Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale; Time.time += Time.deltaTime;
            Input.EmpezarFrame();
            foreach (var b in Comportamientos()) if (!b.iniciado && b.activado) { b.iniciado = true; Llamar(b, "Start"); }
            acumFijo += Time.deltaTime;
            // The catch-up loop has no upper bound, so a long dt runs as many fixed steps as fit,
            // while Unity caps a frame's deltaTime, and with it the fixed steps run, at
            // Time.maximumDeltaTime.
            while (acumFijo >= Time.fixedDeltaTime - 1e-5f && Time.fixedDeltaTime > 0)
            {
                acumFijo -= Time.fixedDeltaTime;
                Mensaje("FixedUpdate");
                Physics.Paso(Time.fixedDeltaTime);
            }
            Mensaje("Update");
            foreach (var c in Todos(false).SelectMany(g => g.comps).ToList())
                if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy) c.MotorUpdate();
            foreach (var inv in invocaciones.ToList())
            {
                if (inv.frame >= Time.frameCount || Time.time < inv.t) continue;
                invocaciones.Remove(inv);
                if (!inv.mb) continue;
                Llamar(inv.mb, inv.metodo);
            }
            foreach (var c in corrutinas.ToList())
            {
                if (c.terminada || c.frame >= Time.frameCount) continue;
                if (c.espera is WaitForEndOfFrame || c.espera is Coroutine) continue;
                if (c.espera is WaitForSeconds && Time.time < c.hasta) continue;
                Avanzar(c);
            }
            Mensaje("LateUpdate");
            // OnGUI runs once per frame here, while Unity calls it at least twice each frame, for
            // the layout and repaint events, and again for each input event.
            Mensaje("OnGUI");
            foreach (var d in destrucciones.ToList()) if (Time.time >= d.t) { destrucciones.Remove(d); Destruir(d.obj); }
            foreach (var c in corrutinas.ToList()) if (!c.terminada && c.espera is WaitForEndOfFrame && c.frame <= Time.frameCount) Avanzar(c);
            SceneManager.CargaPendiente();
        }

        static void Mensaje(string metodo)
        {
            foreach (var b in Comportamientos()) if (b.iniciado && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Llamar(b, metodo);
        }

        // ---------- Entrada del jugador (vale para el frame siguiente) ----------
        /// <summary>Pulsa una tecla en el frame siguiente y la suelta en el otro.</summary>
        public static void PressKey(KeyCode key) { Input.Bajar(key); Input.Pendiente(() => Input.Subir(key)); }
        public static void HoldKey(KeyCode key) => Input.Bajar(key);
        public static void ReleaseKey(KeyCode key) => Input.Subir(key);
        /// <summary>Pulsa un botón con nombre (Fire1, Use…): GetButtonDown en el frame siguiente, GetButtonUp en el otro.</summary>
        public static void PressButton(string name) { Input.Boton(name, true); Input.Pendiente(() => Input.Boton(name, false)); }
        public static void MousePosition(Vector2 position) => Input.mousePosition = position;
        /// <summary>Da un valor a una acción del Input System (bool, float o Vector2) en cada PlayerInput.</summary>
        public static void Action(string name, object value)
            => Input.Pendiente(() => { foreach (var pi in Componentes<PlayerInput>(false).Where(p => p.enabled).ToList()) pi.Dar(name, value); });
        /// <summary>Pulsa una acción de botón en el frame siguiente y la suelta en el otro.</summary>
        public static void PressAction(string name) { Action(name, true); Input.Pendiente(() => Action(name, false)); }

        /// <summary>Clic del puntero sobre un objeto: UI (down, selección, up, click) y OnMouseDown si tiene collider.</summary>
        public static void Click(GameObject go)
        {
            PointerDown(go);
            if (go.activeInHierarchy && EventSystem.current && go.GetComponent<Selectable>()) EventSystem.current.SetSelectedGameObject(go);
            PointerUp(go);
            var d = Datos(go);
            Enviar<IPointerClickHandler>(go, h => h.OnPointerClick(d));
            // Only OnMouseDown is sent, while a real click in Unity also sends OnMouseUp and
            // OnMouseUpAsButton to the scripts on the collider's object.
            if (go.activeInHierarchy && go.GetComponent<Collider>()) foreach (var mb in go.GetComponents<MonoBehaviour>()) if (mb.enabled) Llamar(mb, "OnMouseDown");
        }
        public static void PointerDown(GameObject go) { var d = Datos(go); Enviar<IPointerDownHandler>(go, h => h.OnPointerDown(d)); }
        public static void PointerUp(GameObject go) { var d = Datos(go); Enviar<IPointerUpHandler>(go, h => h.OnPointerUp(d)); }
        /// <summary>Arrastra un objeto de UI hasta otro y lo suelta allí (begin, drag, drop, end).</summary>
        public static void Drag(GameObject item, GameObject target)
        {
            var d = Datos(item); d.pointerDrag = item;
            Enviar<IBeginDragHandler>(item, h => h.OnBeginDrag(d));
            if (target) d.position = target.transform.position;
            Enviar<IDragHandler>(item, h => h.OnDrag(d));
            if (target) Enviar<IDropHandler>(target, h => h.OnDrop(d));
            Enviar<IEndDragHandler>(item, h => h.OnEndDrag(d));
        }
        static PointerEventData Datos(GameObject go) => new PointerEventData { position = go.transform.position, pointerPress = go };
        static void Enviar<T>(GameObject go, Action<T> a)
        {
            // Handlers are called only on the given object, while Unity's input module looks up
            // the hierarchy from the object under the pointer for the nearest one that handles the
            // event.
            if (!go.activeInHierarchy) return;
            foreach (var h in go.GetComponents<T>()) if (!(h is Behaviour b) || b.isActiveAndEnabled) a(h);
        }

        internal static T Rellenado<T>(T obj) { Serializador.Rellenar(obj, 0); return obj; }

        // ---------- Jerarquía ----------
        internal static IEnumerable<GameObject> Arbol(GameObject g, bool inactivos)
        {
            if (g.destroyed || (!inactivos && !g.activeInHierarchy)) yield break;
            yield return g;
            foreach (var h in g.transform.hijos.ToList()) foreach (var x in Arbol(h.gameObject, inactivos)) yield return x;
        }
        internal static IEnumerable<GameObject> Todos(bool inactivos) => raices.ToList().SelectMany(r => Arbol(r, inactivos));
        internal static IEnumerable<T> Componentes<T>(bool inactivos) => Todos(inactivos).SelectMany(g => g.GetComponents<T>());
        static List<MonoBehaviour> Comportamientos() => Componentes<MonoBehaviour>(false).ToList();

        // ---------- Ciclo de vida ----------
        internal static void ComponenteNuevo(Component c)
        {
            if (c is MonoBehaviour) Serializador.Rellenar(c, 0);
            if (!cargando && c.gameObject.activeInHierarchy) ActivarComponente(c);
        }

        static void ActivarComponente(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (c is Behaviour b)
            {
                if (!b.despierto) { b.despierto = true; if (b is MonoBehaviour) Llamar(b, "Awake"); }
                if (b.enabled && !b.activado && !b.destroyed && b.gameObject.activeInHierarchy) { b.activado = true; b.AlActivar(); Llamar(b, "OnEnable"); }
            }
            else c.AlActivar();
        }

        static void Activar(GameObject g)
        {
            foreach (var c in g.comps.ToList()) ActivarComponente(c);
            foreach (var h in g.transform.hijos.ToList()) if (h.gameObject.activeInHierarchy) Activar(h.gameObject);
        }

        static void Desactivar(GameObject g)
        {
            foreach (var c in g.comps.ToList()) DesactivarComponente(c);
            foreach (var h in g.transform.hijos.ToList()) if (h.gameObject.activoPropio) Desactivar(h.gameObject);
        }

        static void DesactivarComponente(Component c)
        {
            if (c is MonoBehaviour mb) PararCorrutinas(mb, x => true);
            if (c is Behaviour b) { if (b.activado) { b.activado = false; b.AlDesactivar(); Llamar(b, "OnDisable"); } }
            else c.AlDesactivar();
        }

        internal static void CambioActivo(GameObject g, bool antes)
        {
            if (cargando || g.esPrefab) return;
            bool ahora = g.activeInHierarchy;
            if (antes == ahora) return;
            if (ahora) Activar(g); else Desactivar(g);
        }

        internal static void CambioHabilitado(Behaviour b)
        {
            if (cargando || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) ActivarComponente(b);
            else if (b.activado) { b.activado = false; b.AlDesactivar(); Llamar(b, "OnDisable"); }
        }

        internal static void CambiarARect(GameObject g)
        {
            var viejo = g.transform;
            var nuevo = new RectTransform { gameObject = g };
            nuevo.localPosition = viejo.localPosition; nuevo.localRotation = viejo.localRotation; nuevo.localScale = viejo.localScale;
            nuevo.padre = viejo.padre;
            if (viejo.padre != null) viejo.padre.hijos[viejo.padre.hijos.IndexOf(viejo)] = nuevo;
            foreach (var h in viejo.hijos) { h.padre = nuevo; nuevo.hijos.Add(h); }
            g.comps[0] = nuevo; g.transform = nuevo; viejo.destroyed = true;
        }

        // ---------- Destrucción ----------
        internal static void ProgramarDestruccion(Object o, float t) => destrucciones.Add((o, Time.time + t));

        internal static void Destruir(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && !cargando) Desactivar(g);
                foreach (var x in Arbol(g, true).Reverse().ToList()) foreach (var c in x.comps.ToList()) Finalizar(c);
                foreach (var x in Arbol(g, true).ToList()) x.destroyed = true;
                if (g.transform.padre is null) raices.Remove(g); else g.transform.padre.hijos.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component"); return; }
                if (c.gameObject.activeInHierarchy && !cargando) DesactivarComponente(c);
                Finalizar(c);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Finalizar(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                PararCorrutinas(mb, x => true);
                invocaciones.RemoveAll(i => i.mb == mb);
                if (mb.despierto) Llamar(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Marca todo como destruido sin llamadas (al vaciar la escena)
        static void Marcar(GameObject g)
        {
            foreach (var x in Arbol(g, true).ToList()) { foreach (var c in x.comps) c.destroyed = true; x.destroyed = true; }
        }

        // ---------- Mensajes por reflexión ----------
        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Buscar(Type t, string nombre)
        {
            if (metodos.TryGetValue((t, nombre), out var m)) return m;
            for (var x = t; x != null && x != typeof(MonoBehaviour) && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(i => i.Name == nombre).OrderBy(i => i.GetParameters().Length).FirstOrDefault();
            return metodos[(t, nombre)] = m;
        }

        /// <summary>Llama a un método del script por su nombre, como hace Unity con Awake, Update, OnTriggerEnter…</summary>
        internal static object Llamar(Component c, string nombre, object[] args = null, bool devolver = false)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return null;
            var m = Buscar(mb.GetType(), nombre);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] a = ps.Length == 0 ? null : Enumerable.Range(0, ps.Length).Select(i => args != null && i < args.Length ? args[i] : ps[i].DefaultValue).ToArray();
            try
            {
                var r = m.Invoke(mb, a);
                // Any message that returns an IEnumerator is run as a coroutine, Update and Awake
                // included, while Unity accepts that only for some messages, Start and the
                // collision and trigger ones among them, and reports an error for Update and the
                // like.
                if (!devolver && r is IEnumerator e && mb.gameObject.activeInHierarchy) IniciarCorrutina(mb, e);
                return r;
            }
            catch (TargetInvocationException ex) { Registrar(ex.InnerException); return null; }
        }

        internal static void Registrar(Exception ex)
        {
            Errores.Add(ex);
            Console.Error.WriteLine(ex);
        }

        // ---------- Corrutinas ----------
        internal static Coroutine IniciarCorrutina(MonoBehaviour mb, IEnumerator rutina, string metodo = null)
        {
            if (rutina == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { mb = mb, metodo = metodo };
            c.pila.Push(rutina);
            corrutinas.Add(c);
            Avanzar(c);
            return c;
        }

        static void Avanzar(Coroutine c)
        {
            while (!c.terminada)
            {
                var top = c.pila.Peek();
                bool sigue;
                try { sigue = top.MoveNext(); }
                catch (Exception ex) { Registrar(ex); Terminar(c); return; }
                if (c.terminada) return;
                if (!sigue)
                {
                    c.pila.Pop();
                    if (c.pila.Count == 0) { Terminar(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e) { c.pila.Push(e); continue; }
                if (y is Coroutine hija)
                {
                    if (hija.terminada) continue;
                    hija.padre = c; c.espera = hija; c.frame = Time.frameCount; return;
                }
                // A yielded value of any other kind, null included, resumes one frame later in the
                // coroutine pass after Update, and so does a WaitForFixedUpdate, which Unity
                // resumes right after the next fixed step instead.
                c.espera = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.hasta = Time.time + w.s;
                return;
            }
        }

        static void Terminar(Coroutine c)
        {
            c.terminada = true;
            corrutinas.Remove(c);
            var p = c.padre;
            if (p != null && !p.terminada && p.espera == c) { p.espera = null; Avanzar(p); }
        }

        internal static void PararCorrutinas(MonoBehaviour mb, Func<Coroutine, bool> cual)
        {
            foreach (var c in corrutinas.Where(c => c.mb == mb && cual(c)).ToList()) { c.terminada = true; corrutinas.Remove(c); }
        }

        // ---------- Instanciar ----------
        internal static T Instanciar<T>(T original, Transform padre, bool enMundo, Vector3? pos, Quaternion? rot) where T : Object
        {
            GameObject fuente = original as GameObject ?? (original as Component)?.gameObject;
            if (fuente == null)
            {
                var copia = (Object)Activator.CreateInstance(original.GetType(), true);
                // An Object that is neither a GameObject nor a component is copied field by field,
                // private and non-serialized fields included, and shares every referenced object,
                // array and list with the original, while Unity copies only its serialized data.
                foreach (var f in Campos(original.GetType(), typeof(Object))) f.SetValue(copia, f.GetValue(original));
                copia.name = original.name + "(Clone)";
                return (T)copia;
            }
            var mapa = new Dictionary<object, object>();
            var go = Clonar(fuente, mapa);
            go.name = fuente.name + "(Clone)";
            foreach (var par in mapa.ToList())
                if (par.Key is Component c && !(c is Transform))
                    foreach (var f in Campos(c.GetType(), c is Behaviour ? typeof(Behaviour) : typeof(Component)))
                        if (!(c is MonoBehaviour) || Serializador.Serializable(f)) f.SetValue(par.Value, Copiar(f.GetValue(c), mapa));
            raices.Remove(go);
            if (padre != null) go.transform.SetParent(padre, enMundo);
            else raices.Add(go);
            if (pos.HasValue) go.transform.position = pos.Value;
            if (rot.HasValue) go.transform.rotation = rot.Value;
            if (!cargando && go.activeInHierarchy) Activar(go);
            return original is GameObject ? go as T : (T)mapa[original];
        }

        static GameObject Clonar(GameObject f, Dictionary<object, object> mapa)
        {
            var g = new GameObject(f.name, f.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            raices.Remove(g);
            g.tag = f.tag; g.layer = f.layer; g.activoPropio = f.activoPropio;
            mapa[f] = g; mapa[f.transform] = g.transform;
            g.transform.localPosition = f.transform.localPosition; g.transform.localRotation = f.transform.localRotation; g.transform.localScale = f.transform.localScale;
            if (f.transform is RectTransform rf) ((RectTransform)g.transform).sizeDelta = rf.sizeDelta;
            foreach (var c in f.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g; g.comps.Add(n); mapa[c] = n;
                if (c is Behaviour b) typeof(Behaviour).GetField("habilitado", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(n, b.enabled);
            }
            foreach (var h in f.transform.hijos)
            {
                var hg = Clonar(h.gameObject, mapa);
                hg.transform.padre = g.transform; g.transform.hijos.Add(hg.transform);
            }
            return g;
        }

        // Campos declarados por debajo del tipo base dado
        static IEnumerable<FieldInfo> Campos(Type t, Type hasta)
        {
            for (var x = t; x != null && x != hasta && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        static object Copiar(object v, Dictionary<object, object> mapa)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return mapa.TryGetValue(o, out var n) ? n : o;
            if (v is Array arr)
            {
                var copia = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copia.SetValue(Copiar(arr.GetValue(i), mapa), i);
                return copia;
            }
            var t = v.GetType();
            if (v is IList lista && t.IsGenericType)
            {
                var copia = (IList)Activator.CreateInstance(t);
                foreach (var x in lista) copia.Add(Copiar(x, mapa));
                return copia;
            }
            if (v is UnityEventBase ev) return ev.Copia(o => Copiar(o, mapa));
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType || (t.IsValueType && !t.IsPrimitive && t.Namespace != "UnityEngine"))
            {
                var copia = t.IsValueType ? v : Activator.CreateInstance(t, true);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(copia, Copiar(f.GetValue(v), mapa));
                return copia;
            }
            return v;
        }
    }

    // Deja los campos serializados como los deja el serializador de Unity
    static class Serializador
    {
        /// <summary>
        /// Only the field's modifiers and attributes are checked, not its type, while Unity
        /// serializes a public or SerializeField field only when its type is one it can serialize,
        /// leaving out, for example, Dictionary and interface fields.
        /// </summary>
        internal static bool Serializable(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static void Rellenar(object obj, int nivel)
        {
            if (nivel > 7) return;
            for (var t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serializable(f)) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(obj);
                    if (v == null)
                    {
                        if (ft == typeof(string)) f.SetValue(obj, "");
                        else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                        else if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(obj, Activator.CreateInstance(ft));
                        else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft)
                                 && ft.GetConstructor(Type.EmptyTypes) != null)
                        {
                            var n = Activator.CreateInstance(ft);
                            Rellenar(n, nivel + 1);
                            f.SetValue(obj, n);
                        }
                    }
                    else if (ft.IsValueType && !ft.IsPrimitive && !ft.IsEnum && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Namespace != "UnityEngine")
                    {
                        Rellenar(v, nivel + 1);
                        f.SetValue(obj, v);
                    }
                }
        }
    }
}
