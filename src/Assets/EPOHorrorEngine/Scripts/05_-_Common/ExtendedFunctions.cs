using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;





public static class ExtendedFunctions
{
    public enum MovementType
    {
        MoveTowards,
        Lerp,
        Slerp
    }
    public static string Truncate(this string value, int maxLength)
    {
        // Null or empty comes back unchanged; maxLength must not be negative or Substring throws.
        if (string.IsNullOrEmpty(value)) return value;
        return value.Length <= maxLength ? value : value.Substring(0, maxLength);
    }

    public static T GetRandomItem<T>(this IList<T> list)
    {
        // Unity's integer Range excludes the maximum, so every index from 0 to Count-1 can be
        // picked; an empty list makes the indexing throw.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Fisher-Yates shuffle in place. For 3 items, n=2 swaps index 2 with one of 0..2, then n=1
    /// swaps index 1 with one of 0..1.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // The +1 is needed because the integer Range excludes its maximum, and k must be
            // allowed to equal n.
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Must be run with StartCoroutine. t gains each frame's share of delay, so with delay 2 at 60
    /// fps the event fires after about 120 frames, and never before the first frame has passed.
    /// </summary>
    public static IEnumerator Invoke(this UnityEngine.Events.UnityEvent evento, float delay)
    {
        float t = 0f; while (t < 1f) { t += Time.deltaTime / delay; yield return new WaitForEndOfFrame(); }
        evento.Invoke();
    }


    /// <summary>
    /// Limited to MonoBehaviour, so built-in components such as a Collider cannot be checked with
    /// it.
    /// </summary>
    public static bool HasComponent<T>(this GameObject gameObject) where T : MonoBehaviour
    {
        return gameObject.GetComponent<T>() != null;
    }
    /// <summary>
    /// Returns null only when the component is missing and AddIfNull is false.
    /// </summary>
    public static T GetComponentRequired<T>(this GameObject gameObject, bool AddIfNull = true) where T : MonoBehaviour
    {
        T component = gameObject.GetComponent<T>();
        if (component == null && AddIfNull)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// Change layer of all children
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="layer"></param>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        // Enumerating a Transform yields only its direct children; the recursion reaches the
        // deeper levels.
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Pass a transform to reset its position, rotation and set scale to (1,1,1)
    /// </summary>
    /// <param name="transform"></param>
    public static void Reset(this Transform transform)
    {
        // Local values, so the object lands on its parent's origin, not the world origin.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = new Vector3(1f,1f,1f);
    }

    /// <summary>
    /// Pass a transform to move to a position
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="position"></param>
    /// <param name="duration"></param>
    /// <param name="Mode"></param>
    /// <returns></returns>
    public static IEnumerator MoveToPosition(this Transform transform, Vector3 position, float duration, ExtendedFunctions.MovementType Mode = ExtendedFunctions.MovementType.MoveTowards)
    {
        // The start is captured once so every frame interpolates from the same origin. With 0.02 s
        // frames and duration 0.5, t reaches 1 after 25 frames; MoveTowards, Lerp and Slerp all
        // cap t at the target, so the last step lands exactly there.
        Vector3 currentPos = transform.position;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / duration;
            switch (Mode)
            {
                case ExtendedFunctions.MovementType.MoveTowards:
                    // t times the full distance gives the same linear path as Lerp.
                    transform.position = Vector3.MoveTowards(currentPos, position, t * Vector3.Distance(currentPos, position));
                    break;
                case ExtendedFunctions.MovementType.Lerp:
                    transform.position = Vector3.Lerp(currentPos, position, t);
                    break;
                case ExtendedFunctions.MovementType.Slerp:
                    transform.position = Vector3.Slerp(currentPos, position, t);
                    break;
                default:
                    break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Pass a transform to rotate to an euler angle rotation
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="eulerAngles"></param>
    /// <param name="duration"></param>
    /// <param name="Mode"></param>
    /// <returns></returns>
    public static IEnumerator MoveToRotation(this Transform transform, Vector3 eulerAngles, float duration, ExtendedFunctions.MovementType Mode = ExtendedFunctions.MovementType.MoveTowards)
    {
        // Euler angles are interpolated per component, so going from 350 to 10 on an axis sweeps
        // through 340 degrees, not 20.
        Vector3 currentEul = transform.localEulerAngles;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / duration;
            switch (Mode)
            {
                case ExtendedFunctions.MovementType.MoveTowards:
                    transform.localEulerAngles = Vector3.MoveTowards(currentEul, eulerAngles, t * Vector3.Distance(currentEul, eulerAngles));
                    break;
                case ExtendedFunctions.MovementType.Lerp:
                    transform.localEulerAngles = Vector3.Lerp(currentEul, eulerAngles, t);
                    break;
                case ExtendedFunctions.MovementType.Slerp:
                    transform.localEulerAngles = Vector3.Slerp(currentEul, eulerAngles, t);
                    break;
                default:
                    break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    #region Look At
    /// <summary>
    /// Roll is always zeroed, and a disallowed axis is set to 0 rather than kept. With AllowX false
    /// the result has no pitch at all.
    /// </summary>
    public static void LookAt(this Transform self, Vector3 target, bool AllowX, bool AllowY)
    {
        Quaternion rot = self.GetLookAtRotation(target);
        Vector3 multiplier = Vector3.one;
        multiplier.z = 0;
        if (!AllowX) multiplier.x = 0;
        if (!AllowY) multiplier.y = 0;

        multiplier = new Vector3(rot.eulerAngles.x * multiplier.x, rot.eulerAngles.y * multiplier.y,
            rot.eulerAngles.z * multiplier.z);

        self.eulerAngles = multiplier;
    }
    public static void LookAt(this Transform self, Transform target, bool AllowX, bool AllowY)
    {
        Quaternion rot = self.GetLookAtRotation(target);
        Vector3 multiplier = Vector3.one;
        multiplier.z = 0;
        if (!AllowX) multiplier.x = 0;
        if (!AllowY) multiplier.y = 0;

        multiplier = new Vector3(rot.eulerAngles.x * multiplier.x, rot.eulerAngles.y * multiplier.y,
            rot.eulerAngles.z * multiplier.z);

        self.eulerAngles = multiplier;
    }
    /// <summary>
    /// Get the rotation for it to look at the passed target
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static Quaternion GetLookAtRotation(this Transform self, Vector3 target)
    {
        // target must differ from self.position, otherwise the look direction is a zero vector.
        return Quaternion.LookRotation(target - self.position);
    }

    /// <summary>
    /// Get the rotation for it to look at the passed target
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static Quaternion GetLookAtRotation(this Transform self, Transform target)
    {
        return self.GetLookAtRotation(target.position);
    }

    public static Quaternion GetLookAwayFromRotation(this Transform self, Vector3 target)
    {
        // The subtraction is reversed from GetLookAtRotation, so the forward axis points from the
        // target through self.
        return Quaternion.LookRotation(self.position - target);
    }
    public static void LookAwayFrom(this Transform self, Vector3 target)
    {
        self.rotation = self.GetLookAwayFromRotation(target);
    }

    public static Quaternion GetLookAwayFromRotation(this Transform self, Transform target)
    {
        return self.GetLookAwayFromRotation(target.position);
    }
    public static void LookAwayFrom(this Transform self, Transform target)
    {
        self.rotation = self.GetLookAwayFromRotation(target);
    }
    #endregion




    #region Transform2Transform
    /// <summary>
    /// Get the direction between two points
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static Vector3 Direction(this Vector3 origin, Vector3 target)
    {
        // Equal points give a zero vector, since normalizing a zero vector in Unity returns zero.
        return (target - origin).normalized;
    }

    /// <summary>
    /// Averages the points list. With IgnoreRepeated, every value that appears more than once is
    /// dropped entirely, not kept once. For (0,0,0), (0,0,0) and (3,0,0) the result is (3,0,0).
    /// </summary>
    public static Vector3 GetCenterPoint(this Vector3 point, List<Vector3> points, bool IgnoreRepeated = true)
    {
        Vector3 centerpoint = new Vector3();
        float totalX = 0;
        float totalY = 0;
        float totalZ = 0;
        int pcs = 0;
        foreach (var item in points)
        {
            int repeated = 0;

            if (IgnoreRepeated)
            {
                foreach (var item2 in points)
                {
                    // The item matches itself, so a unique point counts 1. Vector3 == is
                    // approximate, so near-equal points also count as repeats.
                    if (item2 == item) repeated += 1;
                }
            }

            if (repeated <= 1)//si más de un elemento es igual no lo usamos
            {
                pcs += 1;//elements added

                totalX += item.x;
                totalY += item.y;
                totalZ += item.z;
            }
        }

        // An empty list, or one where every point repeats, returns the zero vector instead of
        // dividing by zero.
        if (pcs == 0) return centerpoint;
        centerpoint.x = totalX / pcs;
        centerpoint.y = totalY / pcs;
        centerpoint.z = totalZ / pcs;

        return centerpoint;
    }
    #endregion

    #region Vector3
    /// <summary>
    /// Returns a modified version of the specified Vector3, with the x parameter replaced by the specified value
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    public static Vector3 SetX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    /// <summary>
    /// Returns a modified version of the specified Vector3, with the x parameter More of the specified value
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    public static Vector3 AddX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x + x, vector.y, vector.z);
    }

    /// <summary>
    /// Returns a modified version of the specified Vector3, with the y parameter replaced by the specified value
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Vector3 SetY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    /// <summary>
    /// Returns a modified version of the specified Vector3, with the y parameter More of the specified value
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static Vector3 AddY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y + y, vector.z);
    }

    /// <summary>
    /// Returns a modified version of the specified Vector3, with the z parameter replaced by the specified value
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    /// <summary>
    /// Returns a modified version of the specified Vector3, with the z parameter More of the specified value
    /// </summary>
    /// <param name="vector"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static Vector3 AddZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, vector.z + z);
    }
    #endregion

    #region LayerMask
    public static bool MaskContains(this LayerMask mask, int layerNumber)
    {
        // True when the layer bit is already set, because OR-ing it in then leaves the mask
        // unchanged. Layer 8 tests the bit with value 256.
        return mask == (mask | (1 << layerNumber));
    }
    #endregion

    #region RigidBody
    /// <summary>
    /// Modifies velocity to match with a certain direction
    /// </summary>
    /// <param name="rb"></param>
    /// <param name="direction"></param>
    public static void ChangeDirection(this Rigidbody rb, Vector3 direction)
    {
        // Keeps the current speed. A zero direction, or a body at rest, leaves the velocity at
        // zero.
        rb.velocity = direction.normalized * rb.velocity.magnitude;
    }

    /// <summary>
    /// Normalizes rigidbody's velocity. Default's 1f
    /// </summary>
    /// <param name="rb"></param>
    /// <param name="magnitude"></param>
    public static void NormalizeVelocity(this Rigidbody rb, float magnitude = 1f)
    {
        // A body at rest stays at rest, because the zero vector normalizes to zero.
        rb.velocity = rb.velocity.normalized * magnitude;
    }
    #endregion

    #region Audio
    /// <summary>
    /// Stopping first makes the new clip start from the beginning even if the source was already
    /// playing.
    /// </summary>
    public static void ForcePlaySingle(this AudioSource AS, AudioClip clip) { AS.Stop(); AS.clip = clip; AS.Play(); }
    #endregion

    #region Colors
    /// <summary>
    /// The receiving color only lets these be called as extensions; the result always comes from
    /// the hex string, which is parsed anew on every call.
    /// </summary>
    public static Color U_MainBlue(this Color color) {          ColorUtility.TryParseHtmlString("#134C8F", out Color newColor); return newColor; }
    //Graficas
    public static Color U_Blue(this Color color) {              ColorUtility.TryParseHtmlString("#0473BA", out Color newColor); return newColor; }
    public static Color U_DarkBlue(this Color color) {          ColorUtility.TryParseHtmlString("#1A3359", out Color newColor); return newColor; }
    public static Color U_Cian(this Color color) {              ColorUtility.TryParseHtmlString("#B6E1F9", out Color newColor); return newColor; }
    public static Color U_Aquamarine(this Color color) {        ColorUtility.TryParseHtmlString("#45B8AC", out Color newColor); return newColor; }
    public static Color U_Green(this Color color) {             ColorUtility.TryParseHtmlString("#86D295", out Color newColor); return newColor; }
    public static Color U_Purple(this Color color) {            ColorUtility.TryParseHtmlString("#582C83", out Color newColor); return newColor; }
    public static Color U_Orange(this Color color) {            ColorUtility.TryParseHtmlString("#FF9C00", out Color newColor); return newColor; }
    public static Color U_Red(this Color color) {               ColorUtility.TryParseHtmlString("#BA4753", out Color newColor); return newColor; }
    //Neutros
    public static Color U_White(this Color color) {             ColorUtility.TryParseHtmlString("#F7F7F7", out Color newColor); return newColor; }
    public static Color U_Grey(this Color color) {              ColorUtility.TryParseHtmlString("#C1C5C8", out Color newColor); return newColor; }
    public static Color U_DarkGrey(this Color color) {          ColorUtility.TryParseHtmlString("#6F7271", out Color newColor); return newColor; }
    public static Color U_Black(this Color color) {             ColorUtility.TryParseHtmlString("#101820", out Color newColor); return newColor; }
    #endregion

    #region PlayerPrefs

    public static bool GetBool(this PlayerPrefs playerPrefs, string key)
    {
        // Only a stored 1 reads as true; a missing key returns 0 and so reads as false.
        return PlayerPrefs.GetInt(key) == 1;
    }
    public static void SetBool(this PlayerPrefs playerPrefs, string key, bool state)
    {
        // Stored as 1 or 0 because PlayerPrefs has no bool type.
        PlayerPrefs.SetInt(key, state ? 1 : 0);
    }
    #endregion
}
