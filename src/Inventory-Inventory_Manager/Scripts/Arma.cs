using UnityEngine;

/// <summary>
/// Arma que el jugador puede sacar desde el inventario. Su ID es el mismo que el del Item que la representa.
/// Se coloca como hijo del WeaponManager y se saca o se guarda activando o desactivando su objeto.
/// </summary>
public class Arma : MonoBehaviour
{
    [Tooltip("Mismo ID que el Item del inventario de esta arma")]
    public int ID;
}
