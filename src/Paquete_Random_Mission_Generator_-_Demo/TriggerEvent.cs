/*
 * Fires EventoEntra when a collider listed in Targets enters this trigger or hits it, and
 * EventoSale when it leaves. With OnEnableDisable set, enabling and disabling the component fire
 * the same events. Two public methods fire them directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    public bool OnEnableDisable;
    [Header("EVENTOS")]
    public UnityEvent EventoEntra;
    public UnityEvent EventoSale;

    public Collider[] Targets;

    private void OnEnable()
    {
        if(OnEnableDisable)
            EventoEntra.Invoke();
    }

    private void OnDisable()
    {
        if (OnEnableDisable)
            EventoSale.Invoke();
    }

    private void OnTriggerEnter(Collider other)
    {
        // An empty Targets never fires. A collider listed twice fires the event twice.
        foreach(Collider c in Targets)
        {
            if(other == c)
            {
                EventoEntra.Invoke();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        foreach (Collider c in Targets)
        {
            if (other == c)
            {
                EventoSale.Invoke();
            }
        }
    }

    /// <summary>
    /// The collision handlers compare other.collider and cover non-trigger contacts.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        foreach (Collider c in Targets)
        {
            if (other.collider == c)
            {
                EventoEntra.Invoke();
            }
        }

    }

    private void OnCollisionExit(Collision other)
    {
        foreach (Collider c in Targets)
        {
            if (other.collider == c)
            {
                EventoSale.Invoke();
            }
        }
    }


    public void ActivarEventoEntra()
    {
        EventoEntra.Invoke();
    }

    public void ActivarEventoSale()
    {
        EventoSale.Invoke();
    }
}
