/*
 * A draggable piece that remembers which DropHolder trigger it overlaps. On Drop it hands itself
 * and that holder, or null, to the Quizz_DragDrop above it. Awake links it with the ThrowObject on
 * the same object, which must exist.
 */
using UnityEngine;

public class Dragable : MonoBehaviour
{
    /// <summary>
    /// Matched against DropHolder.Tipo to decide a correct drop.
    /// </summary>
    [Range(0, 11)] public int Tipo;
    /// <summary>
    /// Set by Quizz_DragDrop.Respawn, so a returned piece respawns at its own point.
    /// </summary>
    [HideInInspector] public int SpawnNum;

    bool Dragging;
    Quizz_DragDrop DD;
    ThrowObject MiThrow;

    public bool Elastico;
    /// <summary>
    /// The root that Quizz_DragDrop moves or destroys: the parent object for Elastico pieces, the
    /// piece itself otherwise.
    /// </summary>
    [HideInInspector] public Transform parent;

    DropHolder ActualHolder;

    void Awake()
    {
        DD = GetComponentInParent<Quizz_DragDrop>();
        MiThrow = GetComponent<ThrowObject>();
        MiThrow.dragable = this;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<DropHolder>())
        {
            // With overlapping holders, the last one entered wins.
            ActualHolder = other.GetComponent<DropHolder>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only forgets the holder when leaving the one it last entered.
        if(ActualHolder != null)
        {
            if(other.gameObject == ActualHolder.gameObject)
            {
                ActualHolder = null;
            }
        }
    }

    private void OnEnable()
    {
        if (Elastico)
        {
            parent = transform.parent;
        }
        else
        {
            parent = transform;
        }
    }

    public void Drop()
    {
        DD.OnDrop(this, ActualHolder);
        // Cleared after each drop, so the next drop starts with no holder.
        ActualHolder = null;
    }
}
