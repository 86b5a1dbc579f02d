using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


/// <summary>
/// El Holder a llenar.
/// </summary>
public class Quizz_DragHolder : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// El tipo de Holder, que se relacionara con el escrito en Quizz_DragItem
    /// </summary>
    [Range(0, 12)] public int Tipo;

    [HideInInspector]
    public Quizz_DragDrop2D DD;

    public UnityEvent Llenado;

    private void Awake()
    {
        // The holder must sit under a Quizz_DragDrop2D, or DD stays null and OnDrop throws.
        DD = GetComponentInParent<Quizz_DragDrop2D>();
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Drops with no item being dragged are ignored.
        if (DD.currentItem)
        {
            // The Holders check stops a second item being accepted by a holder that is already
            // full.
            if (Tipo == DD.currentItem.Tipo && DD.Holders.Contains(this))    //El holder relacionado con el item, si no está ya lleno
            {
                // Acierto removes the item from Dragables first, so the OnEndDrag that follows the
                // drop leaves it where it is.
                DD.Acierto(DD.currentItem, this);

                DD.currentItem.transform.position = this.transform.position;
                DD.currentItem.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
                DD.currentItem = null;
            }
            else    //El holder no coincide con el del item
            {
                DD.Fallado();
            }
        }
    }
}
