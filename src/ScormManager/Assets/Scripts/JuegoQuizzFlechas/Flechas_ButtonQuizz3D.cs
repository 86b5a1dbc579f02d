/*
 * Works like the 2D arrow selector, but it cycles which object in a list is active, driven by two
 * InteractObject arrows. Awake shows only the first object. Start finds the Quizz_Flechas3D parent
 * and wires the arrows to it, and each step reports the new index there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Flechas_ButtonQuizz3D : MonoBehaviour
{
    [Header("CONFIG")]
    public InteractObject FlechaIzq;
    public InteractObject FlechaDrc;
    Quizz_Flechas3D Controller;
    public int ObjectCorrecto;
    [HideInInspector] public int ObjectActual;

    [Header("MATERIALS")]
    public List<GameObject> Objects = new List<GameObject>();

    void Awake()
    {
        ObjectActual = 0;
        // Hiding every object first leaves exactly one visible. Objects needs at least one entry.
        foreach (var item in Objects)
        {
            item.SetActive(false);
        }
        Objects[ObjectActual].SetActive(true);
    }

    private void Start()
    {
        Controller = GetComponentInParent<Quizz_Flechas3D>();

        // Drops every listener already on the arrows' events, so only the two added below remain
        // on each arrow.
        FlechaIzq.EventoInteraccion.RemoveAllListeners();
        FlechaDrc.EventoInteraccion.RemoveAllListeners();

        // The listeners are added in Start, after the controller is found, because they call into
        // it.
        FlechaIzq.EventoInteraccion.AddListener(() => { Flecha(false); });
        FlechaIzq.EventoInteraccion.AddListener(() => { Controller.SonidoBoton(Controller.NormalClip); });
        FlechaDrc.EventoInteraccion.AddListener(() => { Flecha(true); });
        FlechaDrc.EventoInteraccion.AddListener(() => { Controller.SonidoBoton(Controller.NormalClip); });
    }

    public void Flecha(bool Derecha)
    {
        Debug.Log("Flecha");
        if (Derecha)
        {
            // Wraps like the 2D version: true goes back, so with 3 objects, stepping back from 0
            // lands on 2.
            ObjectActual--;
            if (ObjectActual < 0)
                ObjectActual = Objects.Count - 1;
        }
        else
        {
            ObjectActual++;
            if (ObjectActual >= Objects.Count)
                ObjectActual = 0;
        }

        foreach (var item in Objects)
        {
            item.SetActive(false);
        }
        Objects[ObjectActual].SetActive(true);
        // Passes this selector along, so the controller can tell which selector changed.
        Controller.CambioImagen(ObjectActual, this);
    }
}
