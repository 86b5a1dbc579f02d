using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Script que no lleva preguntas acertadas ni falladas, usable para mostrar informacion que no necesita interactuar el usuario
/// </summary>
public class Quizz_Empty : Quizz_Base
{
    /// <summary>
    /// Termina la pregunta automáticamente tras un breve instante
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Awake runs once per object, so the question closes itself 0.1 s after it is first
        // activated. Later re-activations do not call Final again.
        Invoke(nameof(Final), 0.1f);
    }
}
