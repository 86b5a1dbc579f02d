/*
 * A drop slot that stays hidden and untouchable until its PrevDrop is filled, or from the start
 * when it has none, so linked slots fill in order. When filled, it hides, reports to
 * Quizz_DragDrop and fires EventoLleno.
 */
using UnityEngine;
using UnityEngine.Events;

public class DropHolder : MonoBehaviour
{
    [Range(0, 11)] public int Tipo;

    [Range(0, 2)]
    [Header("CONFIG")]
    [HideInInspector] public DropHolder PrevDrop;

    MeshRenderer rend;
    Collider col;

    [Header("EVENTOS")]
    public UnityEvent EventoLleno;

    [Header("DEBUG")]
    public bool Lleno;
    /// <summary>
    /// Set by Quizz_DragDrop.Awake for every holder under PadreHolders.
    /// </summary>
    [HideInInspector] public Quizz_DragDrop DD;

    private void Start()
    {
        rend = GetComponent<MeshRenderer>();
        col = GetComponent<Collider>();

        // Starts hidden; Update shows it on a later frame if it is eligible.
        rend.enabled = false;
        col.enabled = false;
    }

    private void Update()
    {
        if (!Lleno)
        {

            // The collider switches with the renderer, so a hidden slot cannot catch a Dragable.
            // After ResetTotal clears Lleno, the check runs again.
            if (PrevDrop == null || PrevDrop.Lleno)
            {
                if (!rend.enabled)
                {
                    rend.enabled = true;
                    col.enabled = true;
                }
            }
            else
            {
                if (rend.enabled)
                {
                    rend.enabled = false;
                    col.enabled = false;
                }
            }
        }
    }

    public void Llenado(Dragable Drag)
    {
        Lleno = true;
        rend.enabled = false;
        col.enabled = false;
        DD.LlenadoCorrecto(Drag, this);
        EventoLleno.Invoke();
    }
}
