/*
 * On each enable, scatters every Rigidbody in this object and its children.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    [Range(0.0f, 1.0f)]public float Fuerza = 0.5f;
    private void OnEnable()
    {
        foreach(var i in GetComponentsInChildren<Rigidbody>())
        {
            // Zeroing velocity and moving each body to a random offset within 0.1 per axis lets
            // the burst replay the same way on every enable.
            i.velocity = Vector3.zero;

            i.transform.localPosition = new Vector3(Random.Range(-0.1f, 0.1f),
                                                    Random.Range(-0.1f, 0.1f),
                                                    Random.Range(-0.1f, 0.1f));

            // Impulse of strength Fuerza from this object's centre, radius 10, no upward lift.
            // VelocityChange ignores mass, so light and heavy pieces fly alike.
            i.AddExplosionForce(Fuerza,
                                transform.position, 10f,
                                0f, ForceMode.VelocityChange);

            i.AddTorque(new Vector3(Random.Range(-0.3f, 0.3f),
                                    Random.Range(-0.3f, 0.3f),
                                    Random.Range(-0.3f, 0.3f)));
        }
    }
}
