using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One letter cell of a Quizz_SopaLetras grid. It reads the shared state in SL every frame.
/// </summary>
public class Quizz_Letras : MonoBehaviour
{
    [HideInInspector]
    public Quizz_SopaLetras SL;
    [HideInInspector]
    public Renderer rend;

    public List<Quizz_Letras> colindantes;

    [Header("DEBUG")]
    public TextMesh letter;
    public int gridX;
    public int gridY;
    public bool utilizada = false;
    public bool identificada = false;

    void Start()
    {
        // SL and rend must be assigned before Start runs, or this line throws.
        rend.materials[0].color = SL.ColorOriginal;
    }

    void Update()
    {
        if (SL.ready == true)
        {
            // utilizada makes sure a letter is appended only once per selection, even though
            // Update runs every frame.
            if ((utilizada == false) && (SL.current == this.gameObject))
            {
                SL.selected.Add(this.gameObject);
                setColor(SL.ColorSelected);
                SL.selectedString += letter.text;
                utilizada = true;
            }
        }
        else
        {
            // Outside a selection, identified letters keep the success colour and take priority
            // over the failure colour.
            if (identificada == true)
            {
                if (GetComponent<Renderer>().materials[0].color != SL.ColorAcierto)
                    setColor(SL.ColorAcierto);
            }
            else if (SL.fallado == true)
            {
                if (GetComponent<Renderer>().materials[0].color != SL.ColorFallo)
                    setColor(SL.ColorFallo);
            }
            else
            {
                // Other letters go back to the original colour and become selectable again.
                setColor(SL.ColorOriginal);
                utilizada = false;
            }
        }
    }

    /// <summary>
    /// Devuelve la coordenada del Quizz_Letras en la fila y columna que indica dentro de la matriz.
    /// </summary>
    /// <returns>Un Vector2 con la posición X,Y siendo la X la fila de la matriz y la Y la columna de la misma</returns>
    public Vector2 getPosition()
    {
        // X holds gridX and Y holds gridY.
        return new Vector2(gridX, gridY);
    }

    /// <summary>
    /// Cambia el color del componente Renderer de la parte padre del objeto.
    /// </summary>
    /// <param name="c">El color nuevo a asignar</param>
    public void setColor(Color c)
    {
        rend.materials[0].color = c;
    }
}
