// Stand-in for Unity's physics, kept plain: every collider is an axis-aligned box (a BoxCollider's center and
// size, other colliders a unit box), rigidbodies move by their velocity and gravity, and trigger and collision
// messages are sent when two enabled colliders, one of them with a Rigidbody, begin, keep or stop overlapping.
// Own code after Unity's docs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        internal virtual Vector3 Centro => Vector3.zero;
        internal virtual Vector3 Tamano => Vector3.one;
        // Caja en el mundo (alineada con los ejes)
        internal Vector3 Min => transform.TransformPoint(Centro) - Mitad;
        internal Vector3 Max => transform.TransformPoint(Centro) + Mitad;
        /// <summary>
        /// Rotation is ignored, so the box stays axis-aligned in world space. In Unity a
        /// BoxCollider turns with its transform.
        /// </summary>
        Vector3 Mitad { get { var s = Vector3.Scale(Tamano, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f; } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Centro => center;
        internal override Vector3 Tamano => size;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Acceleration mode is divided by mass here, like Force. Unity ignores mass for
            // Acceleration, and it scales torque by the inertia tensor rather than by mass.
            angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? torque / (mode == ForceMode.Impulse ? mass : 1) : torque * Time.fixedDeltaTime / mass;
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float f = explosionRadius > 0 ? explosionForce * (1 - dist / explosionRadius) : explosionForce;
            // Unity applies upwardsModifier by lowering the apparent explosion point. Here it is
            // added to the direction as an upward vector. Distance is measured from the transform
            // position, and no torque results.
            Vector3 dir = (dist > 0 ? d / dist : Vector3.up) + Vector3.up * upwardsModifier;
            AddForce(dir.normalized * f, mode);
        }
    }

    /// <summary>
    /// Only the collider is carried. Unity's RaycastHit also reports point, normal and distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> contactos = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider2D, Collider2D)> contactos2D = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reiniciar() { contactos.Clear(); contactos2D.Clear(); }

        static IEnumerable<Collider> Activos() => Host.Componentes<Collider>(false).Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float mejor = maxDistance;
            bool hay = false;
            foreach (var c in Activos())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Solapan(ray.origin, ray.origin, c.Min, c.Max)) continue; // como Unity: no detecta el collider donde empieza el rayo
                if (Cortar(ray, c.Min, c.Max, out float d) && d <= mejor)
                {
                    mejor = d; hay = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hay;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        // Rayo contra caja (método de las franjas)
        static bool Cortar(Ray r, Vector3 min, Vector3 max, out float d)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, v = { r.direction.x, r.direction.y, r.direction.z };
            float[] a = { min.x, min.y, min.z }, b = { max.x, max.y, max.z };
            d = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(v[i]) < 1e-8f) { if (o[i] < a[i] || o[i] > b[i]) return false; continue; }
                float t1 = (a[i] - o[i]) / v[i], t2 = (b[i] - o[i]) / v[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            d = tmin;
            return true;
        }

        static bool Solapan(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
            => amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;

        // Un paso de la simulación: mueve los cuerpos y envía los mensajes de contacto
        internal static void Paso(float dt)
        {
            foreach (var rb in Host.Componentes<Rigidbody>(false).ToList())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 v = rb.velocity;
                var k = rb.constraints;
                if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.transform.position += v * dt;
                // Freezing rotation on any single axis stops all rotation here. Unity freezes only
                // the chosen axes.
                if (rb.angularVelocity != Vector3.zero && (k & RigidbodyConstraints.FreezeRotation) == 0)
                    rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * Mathf.Rad2Deg)) * rb.transform.rotation;
            }
            // Overlaps only send messages. Unlike Unity, no contact is resolved, so bodies pass
            // through each other.
            var cols = Activos().ToList();
            var ahora = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (cols[i].gameObject != cols[j].gameObject && Solapan(cols[i].Min, cols[i].Max, cols[j].Min, cols[j].Max)) ahora.Add((cols[i], cols[j]));
            foreach (var p in ahora) Enviar(p, contactos.Contains(p) ? "Stay" : "Enter");
            foreach (var p in contactos.Where(p => !ahora.Contains(p)).ToList()) if (p.Item1 && p.Item2) Enviar(p, "Exit");
            contactos = ahora;

            var cols2 = Host.Componentes<Collider2D>(false).Where(c => c.enabled).ToList();
            var ahora2 = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols2.Count; i++)
                for (int j = i + 1; j < cols2.Count; j++)
                    if (cols2[i].gameObject != cols2[j].gameObject && cols2[i].Solapa(cols2[j])) ahora2.Add((cols2[i], cols2[j]));
            // Only OnTriggerEnter2D and OnTriggerExit2D are sent, whatever isTrigger says and
            // without any Rigidbody2D check. Unity needs a Rigidbody2D and also sends Stay and
            // OnCollision*2D messages.
            foreach (var p in ahora2) if (!contactos2D.Contains(p)) Enviar2D(p, "OnTriggerEnter2D");
            foreach (var p in contactos2D.Where(p => !ahora2.Contains(p)).ToList()) if (p.Item1 && p.Item2) Enviar2D(p, "OnTriggerExit2D");
            contactos2D = ahora2;
        }

        static void Enviar((Collider a, Collider b) p, string fase)
        {
            if (!p.a.attachedRigidbody && !p.b.attachedRigidbody) return; // como Unity: sin Rigidbody en ninguno no hay mensajes
            if (p.a.isTrigger || p.b.isTrigger)
            {
                foreach (var mb in p.a.GetComponents<MonoBehaviour>()) Host.Llamar(mb, "OnTrigger" + fase, new object[] { p.b });
                foreach (var mb in p.b.GetComponents<MonoBehaviour>()) Host.Llamar(mb, "OnTrigger" + fase, new object[] { p.a });
            }
            else
            {
                var rv = (p.a.attachedRigidbody ? p.a.attachedRigidbody.velocity : Vector3.zero) - (p.b.attachedRigidbody ? p.b.attachedRigidbody.velocity : Vector3.zero);
                foreach (var mb in p.a.GetComponents<MonoBehaviour>()) Host.Llamar(mb, "OnCollision" + fase, new object[] { new Collision { collider = p.b, relativeVelocity = rv } });
                foreach (var mb in p.b.GetComponents<MonoBehaviour>()) Host.Llamar(mb, "OnCollision" + fase, new object[] { new Collision { collider = p.a, relativeVelocity = -rv } });
            }
        }

        static void Enviar2D((Collider2D a, Collider2D b) p, string metodo)
        {
            foreach (var mb in p.a.GetComponents<MonoBehaviour>()) Host.Llamar(mb, metodo, new object[] { p.b });
            foreach (var mb in p.b.GetComponents<MonoBehaviour>()) Host.Llamar(mb, metodo, new object[] { p.a });
        }
    }

    // 2D: cajas en el plano XY (BoxCollider2D: offset y size; otros, una caja unidad)
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Desplazamiento => Vector2.zero;
        internal virtual Vector2 Tamano => Vector2.one;
        internal bool Solapa(Collider2D o)
        {
            Vector3 a = transform.TransformPoint(Desplazamiento), b = o.transform.TransformPoint(o.Desplazamiento);
            Vector3 sa = Vector3.Scale(Tamano, transform.lossyScale), sb = Vector3.Scale(o.Tamano, o.transform.lossyScale);
            // Rotation is ignored here too. Unity's BoxCollider2D rotates with its transform.
            return Math.Abs(a.x - b.x) * 2 <= Math.Abs(sa.x) + Math.Abs(sb.x) && Math.Abs(a.y - b.y) * 2 <= Math.Abs(sa.y) + Math.Abs(sb.y);
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
        internal override Vector2 Desplazamiento => offset;
        internal override Vector2 Tamano => size;
    }
}
