using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Drag-and-drop question. Each Quizz_DragItem must be dropped on a Quizz_DragHolder with the same
/// Tipo.
/// </summary>
public class Quizz_DragDrop2D : Quizz_Base
{
    /// <summary>
    /// La lista de Dragables en la escena
    /// </summary>
    [Header("QUIZZ")]
    public List<Quizz_DragItem> Dragables = new List<Quizz_DragItem>();
    /// <summary>
    /// La lista de holders en la escena
    /// </summary>
    public List<Quizz_DragHolder> Holders = new List<Quizz_DragHolder>();

    #region Func Basicas

    // Se rellena la lista de holders y dragables automaticamente si está vacia
    protected override void OnEnable()
    {
        // Lists set in the Inspector are kept; they are only filled from the children when left
        // empty.
        if (Holders.Count < 1) Holders = GetComponentsInChildren<Quizz_DragHolder>().ToList();
        if (Dragables.Count < 1) Dragables = GetComponentsInChildren<Quizz_DragItem>().ToList();

        foreach (Quizz_DragItem dr in Dragables)
        {
            // Re-enables raycasts that OnDisable switched off, so the items can be dragged again.
            dr.gameObject.GetComponent<Image>().raycastTarget = true;
            if (GetComponentInChildren<LayoutGroup>() != null)  //desordena de posiciones las imagenes que se daran aleatoriamente seleccionables, pero aun así en nuestro caso no usaremos bucle porque generaremos las imagenes desde editor
            {
                // Only with a LayoutGroup does the sibling order decide screen position, so random
                // sibling indices shuffle the visible order.
                dr.gameObject.transform.SetSiblingIndex(Random.Range(0, Dragables.Count));
            }
        }

        // The base runs last, so it sees the lists already filled.
        base.OnEnable();
    }

    /// <summary>
    /// Cambia el color del componente 'MeshRenderer' del componente con COL, solo si tiene dicho componente.
    /// </summary>
    /// <param name="but">El componente en cuestion</param>
    /// <param name="col">El nuevo color</param>
    private void CambiarColor(Quizz_DragItem but, Color col)
    {
        if (but.GetComponent<Image>())
            but.GetComponent<Renderer>().material.color = col;
    }

    #endregion

    #region FUNCIONES
    /// <summary>
    /// Realiza todo lo necesario si se ha llenado un Holder
    /// </summary>
    /// <param name="item">El Dragable (item) usado</param>
    /// <param name="holder">El holder a llenar</param>
    public virtual void Acierto(Quizz_DragItem item, Quizz_DragHolder holder)
    {
        // Removing both entries marks the holder as full and the item as placed; OnEndDrag and
        // OnDrop check these lists.
        Dragables.Remove(item);
        Holders.Remove(holder);
        item.gameObject.transform.position = holder.transform.position;

        // Llenado fires only when the last holder of that Tipo is filled. With two holders of Tipo
        // 3, the first drop does not fire it and the second does.
        if (Holders.Where(x => x.Tipo == item.Tipo).ToList().Count < 1)
            holder.Llenado.Invoke();

        // The question ends once either list runs out. Earlier correct drops are reported with end
        // = false.
        StartCoroutine(Correcto(Dragables.Count < 1 || Holders.Count < 1));
    }

    /// <summary>
    /// Realiza todo lo necesario si la pregunta ha fallado
    /// </summary>
    public void Fallado()
    {
        currentItem = null;
        // Only items still in Dragables go back to their start; items already placed stay in their
        // holders.
        foreach (Quizz_DragItem dr in Dragables)
        {
            dr.transform.position = dr.startPosition;
        }

        StartCoroutine(Fallo());
    }
    /// <summary>
    /// Fuerza a que se produzca un fallo en el quizz
    /// </summary>
    public override void ForzarFallo()
    {
        Fallado();
    }
    #endregion

    #region Desactivado
    protected override void OnDisable()
    {
        // Items go back to their start positions and stop taking raycasts while the question is
        // hidden.
        foreach (Quizz_DragItem dr in Dragables)
        {
            dr.gameObject.GetComponent<Image>().raycastTarget = false;
            dr.transform.position = dr.startPosition;
        }
        
        base.OnDisable();
    }
    #endregion
}
