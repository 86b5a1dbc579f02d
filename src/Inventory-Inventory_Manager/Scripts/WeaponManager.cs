using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saca y guarda las armas del jugador. Las armas (componente Arma) son hijos de este objeto y empiezan guardadas (desactivadas).
/// </summary>
public class WeaponManager : MonoBehaviour
{
    [Tooltip("Armas que se pueden sacar. Si se deja vacío se buscan en los hijos")]
    public List<Arma> Armas = new List<Arma>();

    [HideInInspector] public Arma ArmaActual; //Arma en la mano, o null
    [HideInInspector] public ThrowObject ThrowObjActual; //Objeto lanzable en la mano, o null

    /// <summary>
    /// Saca el arma con ese ID, guardando la que estuviera en la mano. Si ya es el arma actual, la guarda.
    /// </summary>
    public void ActivarArma(int ID)
    {
        if (Armas.Count == 0)
        {
            Armas.AddRange(GetComponentsInChildren<Arma>(true)); //Incluye las guardadas (desactivadas)
        }

        bool guardar = ArmaActual && ArmaActual.ID == ID;

        if (ArmaActual)
        {
            ArmaActual.gameObject.SetActive(false);
        }
        ArmaActual = null;

        if (guardar) return;

        foreach (Arma arma in Armas)
        {
            if (arma && arma.ID == ID)
            {
                arma.gameObject.SetActive(true);
                ArmaActual = arma;
                return;
            }
        }
    }
}
