/*
 * Objects outside the Player layer that enter this trigger are reset through ThrowObject.Respawn
 * if they have one, otherwise destroyed.
 */
using UnityEngine;

public class TriggerHurt : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
        {
            if (other.gameObject.GetComponent<ThrowObject>())
            {
                other.gameObject.GetComponent<ThrowObject>().Respawn();
            }
            else
            {
                Destroy(other.gameObject);
            }
        }
    }
}
