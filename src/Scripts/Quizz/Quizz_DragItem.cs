using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class Quizz_DragItem : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    /// <summary>
    /// El tipo de item, que se relacionara con el escrito en Quizz_DragHolder
    /// </summary>
    [Range(0, 12)] public int Tipo;
    /// <summary>
    /// Generlamente es el tamaño de la imagen entre 2 (x,y)
    /// </summary>
    [Tooltip("Generlamente es el tamaño de la imagen entre 2 (x,y)")] public Vector2 offestIDragable;

    [HideInInspector]
    public Vector2 startPosition;
    [HideInInspector]
    public Quizz_DragDrop2D DD;

    /// <summary>
    /// startPosition is captured once in Awake and is used for every later reset.
    /// </summary>
    private RectTransform rect;
    private void Awake()
    {
        DD = GetComponentInParent<Quizz_DragDrop2D>();
        this.rect = GetComponent<RectTransform>();
        this.startPosition = this.transform.position;
    }
    /// <summary>
    /// Se sigue usando para cambiar la posicion de la imagen en función del ratón
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // The image is offset from the pointer by half its size plus offestIDragable. With
        // sizeDelta (200,100) and a zero offset, the item sits 100,50 units from the pointer.
        this.transform.position = eventData.position + rect.sizeDelta / 2 + offestIDragable;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Items still in Dragables were not accepted by a holder and snap back. Accepted items
        // were already removed and keep their holder position.
        if (DD.Dragables.Contains(this))
        {
            /* En el caso de que el contenido y la ubicación no sean complementarios, se retorna la tarjeta a su posición inicial (ver script drop) */
            DD.currentItem = null;
            transform.position = startPosition;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // OnDrop in the holders reads this field to know which item was dropped.
        DD.currentItem = this;  //Se activa cuando se agarra el obj
    }     
}
