/*
 * Handles presses on inventory slot buttons. BotonInventario dispatches on slot.ID: IDs 0 to 6
 * play a sound and use the item, IDs 7 to 14 also remove one item from the slot, and any other ID
 * does nothing. When a slot runs out of items, it is reset to ID 0 with the default icon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Inventory_Manager : MonoBehaviour {
    public List<AudioClip> Clips = new List<AudioClip>();

    public Sprite defaultSlotIcon;

    AudioSource AS;

    /// <summary>
    /// Inventory reads this to choose between number-key toolbar mode and the panel toggled with I.
    /// </summary>
    public bool EsToolbar;
    [HideInInspector]
    public EventSystem ES;
    [HideInInspector]
    public Button Selected;

	// Use this for initialization
	void Start () {
        // Sounds play through an AudioSource on the main camera, so that camera needs one.
        AS = Camera.main.gameObject.GetComponent<AudioSource>();
        ES = FindObjectOfType<EventSystem>();
	}
	
    public void BotonInventario(Slot slot)
    {
        switch (slot.ID)
        {
            default:
                return;
            case (0):
                UsarObjeto(slot);
                return;
            case (1):
                UsarObjeto(slot);
                return;
            case (2):
                UsarObjeto(slot);
                return;
            case (3):
                UsarObjeto(slot);
                return;
            case (4):
                UsarObjeto(slot);
                return;
            case (5):
                UsarObjeto(slot);
                return;
            case (6):
                UsarObjeto(slot);
                return;
            case (7):
                UsarObjeto(slot, true);
                return;
            case (8):
                UsarObjeto(slot, true);
                return;
            case (9):
                UsarObjeto(slot, true);
                return;
            case (10):
                UsarObjeto(slot, true);
                return;
            case (11):
                UsarObjeto(slot, true);
                return;
            case (12):
                UsarObjeto(slot, true);
                return;
            case (13):
                UsarObjeto(slot, true);
                return;
            case (14):
                UsarObjeto(slot, true);
                return;
        }
    }

    private void UsarObjeto(Slot slot, bool Eliminar=false)
    {
        ReproducirSonido(slot);
        slot.UseItem();
        if (Eliminar == true)
        {
            EliminarBotonObjeto(slot);
        }
    }

    private void ReproducirSonido(Slot slot)
    {
        AS.Stop();
        // Clips is indexed by slot.ID, so it needs an entry for every ID that is pressed. A null
        // entry plays nothing, but the earlier sound is still stopped.
        if (Clips[slot.ID])
        {
            AS.PlayOneShot(Clips[slot.ID]);
        }
    }

    public void EliminarBotonObjeto(Slot slot)
    {
        // Index 0 holds the newest item, because Inventory.AddItem reverses the list after each
        // add.
        Destroy(slot.item[0].gameObject);
        slot.item.RemoveAt(0);

        slot.RemoveAllNull();
        // An emptied slot gets ID 0, so BuscarSlot(0) can return an empty slot as well as one
        // holding items with ID 0.
        if (slot.item.Count <= 0)
        {
            slot.ID = 0;
            slot.icon = defaultSlotIcon;
            slot.empty = true;
        }

        slot.UpdateSlot();
    }

    public Slot BuscarSlot(int ID)
    {
        Slot[] slots= gameObject.GetComponentsInChildren<Slot>();
        foreach(Slot slot in slots)
        {
            if(slot.ID==ID)
            {
                return slot;
            }
        }
        return null;
    }
}
