/*
 * On enable, reads a score from text ending in pts. and shows only one image: index 0 for exactly
 * 1000000, 1 for 500000 or more, and 2 otherwise.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PickImage : MonoBehaviour
{
    public TextMeshProUGUI TxtPuntos;

    public List<GameObject> Imagenes;

    private void OnEnable()
    {
        if (Imagenes.Count == 0)
            return;

        // For example, 750000pts. parses to 750000 and picks image 1; text that isn't an integer
        // once pts. is removed makes int.Parse throw.
        int puntos = int.Parse(TxtPuntos.text.Replace("pts.", ""));

        if (puntos == 1000000)
        {
            Pick(0);
        }
        else if (puntos >= 500000)
        {
            Pick(1);
        }
        else
        {
            Pick(2);
        }
    }

    void Pick(int j)
    {
        // Every other entry is hidden, so with fewer images than the chosen index all of them end
        // up hidden.
        for (int i = 0; i < Imagenes.Count; i++)
        {
            if (i == j)
                Imagenes[i].SetActive(true);
            else
                Imagenes[i].SetActive(false);
        }
    }
}
