using UnityEngine;

/// <summary>
/// Ruleta del concurso. Mientras hay una en la escena, fallar una pregunta no quita vida (lo comprueba Concurso).
/// </summary>
public class Ruleta : MonoBehaviour
{
    public static Ruleta instance;

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        if (instance == this) instance = null;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
