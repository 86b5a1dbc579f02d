/*
 * Shows the feedback panel that pairs with the last selected child button. OnGUI keeps remembering
 * the EventSystem's selected button, and FeedBack activates the FeedPanels entry at that button's
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FeedbackEspecifico : MonoBehaviour
{
    public List<GameObject> FeedPanels;

    List<Button> Botones = new List<Button>();

    Button bto;

    private void Awake()
    {
        // Button order follows GetComponentsInChildren, and that order decides which panel each
        // button opens.
        foreach (var i in gameObject.GetComponentsInChildren<Button>())
            Botones.Add(i);
    }

    private void OnGUI()
    {
        if (EventSystem.current.currentSelectedGameObject?.GetComponent<Button>())
            bto = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
    }

    public void FeedBack()
    {
        if (Botones.Contains(bto))
        {
            print("Panel " + Botones.IndexOf(bto));

            // A button with no panel at its index is only logged.
            if(FeedPanels.Count > Botones.IndexOf(bto))
                FeedPanels[Botones.IndexOf(bto)].SetActive(true);
        }
    }

    /// <summary>
    /// Gives -1 if no child button has been selected yet.
    /// </summary>
    public int getIndex()
    {
        return Botones.IndexOf(bto);
    }
}
