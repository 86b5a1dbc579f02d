/*
 * Mirrors Origen's text into Destino every frame, writing only when they differ.
 */
using UnityEngine;
using TMPro;

public class DupliText : MonoBehaviour
{
    public TextMeshProUGUI Origen;
    public TextMeshProUGUI Destino;

    void Update()
    {
        if (Destino.text != Origen.text) Destino.text = Origen.text;
    }
}
