using UnityEngine;

public class Quizz_DragDrop2D_Texto : Quizz_DragDrop2D
{
    /// <summary>
    /// Extiende al base el activar el texto del holder
    /// </summary>
    /// <param name="item"></param>
    /// <param name="holder"></param>
    public override void Acierto(Quizz_DragItem item, Quizz_DragHolder holder)
    {
        // The holder's first child must exist. It is shown before base.Acierto, so it appears even
        // when that call ends the question.
        holder.transform.GetChild(0).gameObject.SetActive(true);   //Activa el texto del holder (el título)
        base.Acierto(item, holder);
        // The item is hidden after the base has moved it onto the holder.
        item.gameObject.SetActive(false);
    }
}
