// Stand-in for Unity's camera, rendering, audio and animation components. Nothing is drawn or heard: a camera
// only projects points and rays, an AudioSource plays for its clip's length in game time, and an Animator only
// moves between the states the host gives it, calling their StateMachineBehaviours. Own code after Unity's docs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => Host.Componentes<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        float Aspecto => (float)Screen.width / Screen.height;
        float TanMedio => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ViewportPointToRay(Vector3 p)
        {
            var d = new Vector3((2 * p.x - 1) * TanMedio * Aspecto, (2 * p.y - 1) * TanMedio, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanMedio * Aspecto) + 1) * 0.5f * Screen.width, (l.y / (l.z * TanMedio) + 1) * 0.5f * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float x = (p.x / Screen.width * 2 - 1) * TanMedio * Aspecto * p.z, y = (p.y / Screen.height * 2 - 1) * TanMedio * p.z;
            return transform.position + transform.rotation * new Vector3(x, y, p.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer duenno; // El renderer del que es copia propia
        public Material() { }
        /// <summary>
        /// Only color and name are copied, while Unity's copy constructor copies all of the source
        /// material's properties.
        /// </summary>
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = { new Material() };
        // Como Unity: al pedirlos por primera vez, el renderer se queda con su propia copia de cada material
        Material[] Propios()
        {
            for (int i = 0; i < mats.Length; i++) if (mats[i] && mats[i].duenno != this) mats[i] = new Material(mats[i]) { duenno = this };
            return mats;
        }
        public Material material { get => Propios()[0]; set => mats[0] = value; }
        public Material[] materials { get => Propios().ToArray(); set => mats = value.ToArray(); }
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Sprite : Object { }
    public class ScriptableObject : Object
    {
        /// <summary>
        /// Serialized fields are filled with defaults, but neither Awake nor OnEnable is called,
        /// while Unity's CreateInstance calls both on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Host.Rellenado((T)Activator.CreateInstance(typeof(T), true));
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, frequency = frequency, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool playOnAwake = true;
        float inicio = -1, finUnaVez = -1;

        public bool isPlaying => isActiveAndEnabled && (Time.time < finUnaVez || (inicio >= 0 && clip && Time.time < inicio + clip.length));
        public float time
        {
            get => inicio >= 0 && clip ? Mathf.Min(Time.time - inicio, clip.length) : 0;
            set { if (inicio >= 0) inicio = Time.time - value; }
        }
        public void Play() { if (isActiveAndEnabled) inicio = Time.time; }
        public void Stop() { inicio = -1; finUnaVez = -1; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c && isActiveAndEnabled) finUnaVez = Mathf.Max(finUnaVez, Time.time + c.length); }
        internal override void AlActivar() { if (playOnAwake && clip) Play(); }
        internal override void AlDesactivar() => Stop();
    }

    public struct AnimatorStateInfo
    {
        internal string nombre;
        public bool IsName(string name) => nombre == name;
        public float length { get; internal set; }
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }
    public class AnimationClip : Object { public float length { get; internal set; } }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        sealed class Estado { public string nombre; public AnimationClip clip; public List<StateMachineBehaviour> smb; }
        readonly List<Estado> estados = new List<Estado>();
        readonly Dictionary<string, object> parametros = new Dictionary<string, object>();
        Estado actual;
        float inicio;

        /// <summary>Host: da al Animator un estado, con la duración de su clip y sus StateMachineBehaviours (el primero es el de entrada).</summary>
        public void AddState(string name, float length = 1f, params StateMachineBehaviour[] behaviours)
            => estados.Add(new Estado { nombre = name, clip = new AnimationClip { name = name, length = length }, smb = behaviours.ToList() });

        AnimatorStateInfo Info => actual == null ? default
            : new AnimatorStateInfo { nombre = actual.nombre, length = actual.clip.length };

        public void Play(string stateName, int layer = -1)
        {
            var nuevo = estados.FirstOrDefault(e => e.nombre == stateName);
            // An unknown state name is ignored silently, while Unity logs a warning that the state
            // could not be found.
            if (nuevo == null) return;
            // The exit and enter callbacks run at once inside Play, the layer argument is ignored
            // and each callback gets layer index 0, while Unity makes the switch and calls the
            // StateMachineBehaviours during its next animator update.
            if (actual != null) foreach (var b in actual.smb) b.OnStateExit(this, Info, 0);
            actual = nuevo; inicio = Time.time;
            foreach (var b in actual.smb) b.OnStateEnter(this, Info, 0);
        }
        // Un disparador sin transición definida lleva al estado del mismo nombre, si lo hay
        public void SetTrigger(string name) => Play(name);
        /// <summary>
        /// The value is only stored and no state change here reads parameters, while in Unity they
        /// drive the controller's transitions.
        /// </summary>
        public void SetInteger(string name, int value) => parametros[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
            => actual == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = actual.clip } };

        internal override void AlActivar() { if (actual == null && estados.Count > 0) Play(estados[0].nombre); }
        internal override void MotorUpdate() { if (actual != null) foreach (var b in actual.smb.ToList()) b.OnStateUpdate(this, Info, 0); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
