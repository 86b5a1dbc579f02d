using UnityEngine;

/// <summary>
/// Estamina y estrés del jugador. Los consumibles (Item) y las animaciones (Anim_CambioHealth) los cambian.
/// </summary>
public class Health : MonoBehaviour
{
    [Header("ESTAMINA")]
    public float Estamina = 100;
    public float EstaminaMaxima = 100;

    [Header("ESTRES")]
    public float Estres = 0;
    public float EstresMaximo = 100;

    /// <summary>Suma (o resta, si es negativo) estamina, sin pasar de 0 ni del máximo</summary>
    public void CambioVida(float cantidad)
    {
        Estamina = Mathf.Clamp(Estamina + cantidad, 0, EstaminaMaxima);
    }

    /// <summary>Suma (o resta, si es negativo) estrés, sin pasar de 0 ni del máximo</summary>
    public void CambioStres(float cantidad)
    {
        Estres = Mathf.Clamp(Estres + cantidad, 0, EstresMaximo);
    }
}
