/*
 * Serves as one hit zone of the rhythm quiz. Its Button click, or an optional key, passes a press
 * to the notes overlapping it, or reports a miss to the parent Quizz_Ritmos when none overlap.
 * Ritmos_Nota adds itself to NotasActivas and removes itself through trigger events, while
 * Quizz_Ritmos clears the list and toggles the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Ritmos_Holder : MonoBehaviour
{
    [Tooltip("Se puede asignar una tecla para que se pulse (en lugar de pulsar sobre el holder)")] public KeyCode KeyToPress;
    public bool InhabilitarButton;

    Quizz_Ritmos MiQuizz;
    [HideInInspector] public Button button;
    [HideInInspector] public List<Ritmos_Nota> NotasActivas = new List<Ritmos_Nota>();
    private void Awake()
    {
        MiQuizz = GetComponentInParent<Quizz_Ritmos>();
        button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        // Listeners are cleared first so they do not pile up across repeated enables. With
        // InhabilitarButton set, neither a click nor the key does anything.
        button.onClick.RemoveAllListeners();
        if (!InhabilitarButton)
            button.onClick.AddListener(() => { Pressed(); });
    }

    void Update()
    {
        if (KeyToPress != KeyCode.None)
        {
            if(Input.GetKeyDown(KeyToPress))
                button.onClick.Invoke();
        }
    }

    public void Pressed()
    {
        if (!enabled)
            return;

        if (!MiQuizz.isPlaying)
            return;

        if (NotasActivas.Count > 0)
        {
            // Each overlapping note receives the press, and each one that is still pressable
            // counts as a hit.
            foreach (var item in NotasActivas)
            {
                item.Pressed();
            }
        }
        else
            MiQuizz.NoteMissed();
    }

}
