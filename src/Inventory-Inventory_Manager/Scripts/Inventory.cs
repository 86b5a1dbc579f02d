using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class Inventory : MonoBehaviour {
    [HideInInspector]
    [SerializeField]
    public bool inventoryEnabled;
    /// <summary>
    /// Start fills this with the Slot components under the manager. AddItem indexes it from 0 to
    /// allSlots-1 and Update indexes it from 0 to 4, so it must hold at least that many entries.
    /// </summary>
    List<Slot> slot = new List<Slot>();

    [HideInInspector]
    public Inventory_Manager inventory;

    int allSlots;

    GameObject slotHolder;

    UnityStandardAssets.Characters.FirstPerson.FirstPersonController FPS;

    void Start () {
        if (GameObject.Find("FPSController"))
        { FPS = GameObject.Find("FPSController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>(); }

        inventory = FindObjectOfType<Inventory_Manager>();

        // Update reads inventory.EsToolbar on every frame, so without a manager the component
        // turns itself off and Update never runs.
        if (inventory==null)
        {
            this.enabled=false;
            return;
        }

        slotHolder = inventory.GetComponentInChildren<GridLayoutGroup>().gameObject;

        allSlots = slotHolder.transform.childCount;

        slot = inventory.GetComponentsInChildren<Slot>().ToList();

        foreach (Slot sl in slot)
        {
            sl.empty=true;
        }

        // The panel stays active through the first frame and is set at the end of that frame from
        // inventoryEnabled. That field is serialized and false by default, in which case
        // ChangeInventoryState closes the panel.
        if(!inventory.EsToolbar)
        {
            StartCoroutine(FirstInvClose());
        }
    }

    void Update () {
        if (inventory.EsToolbar)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                slot[0].BotonPulsado();
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                slot[1].BotonPulsado();
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                slot[2].BotonPulsado();
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                slot[3].BotonPulsado();
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                slot[4].BotonPulsado();
            }
            return;
        }

        if (inventory.gameObject.activeSelf && FPS) { FPS.PuedeGirar(false); }
        if (Input.GetKeyDown(KeyCode.I))
        {
            inventoryEnabled = !inventoryEnabled;
            ChangeInventoryState();
        }
		
	}

    IEnumerator FirstInvClose()
    {
        yield return new WaitForEndOfFrame();
        ChangeInventoryState();
    }

    void ChangeInventoryState()
    {
        if (inventoryEnabled)
        {
            if (FPS) { FPS.PuedeGirar(false); }
            inventory.gameObject.SetActive(true);
        }
        else
        {
            if (FPS) { FPS.PuedeGirar(true); }
            if (inventory!=null) { inventory.gameObject.SetActive(false); }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Item")
        {
            Item it = other.gameObject.GetComponent<Item>();

            if(it.RecogidoAutomaticamente == true)
            {
                it.CatchItem();
            }
        }
    }

    /// <summary>
    /// A stackable item first goes onto the first slot with the same ID whose icon holder has a
    /// child count different from MaxStack. With MaxStack 99, a slot whose holder already has 99
    /// children is skipped. Anything else takes the first empty slot. If no slot fits, the item
    /// object stays where it is and only a message is printed.
    /// </summary>
    public void AddItem(GameObject itemObject, Item item)
    {
        if (item.Stackeable == true)
        {
            for(int i = 0; i < allSlots; i++)
            {
                if (slot[i].ID == item.ID && slot[i].slotIconGameObject.childCount!=item.MaxStack)
                {
                    slot[i].item.Add(item);
                    // Add followed by Reverse leaves the newest item at index 0. For example,
                    // [A,B] plus C becomes [C,B,A], and adding D then gives [D,A,B,C].
                    // EliminarBotonObjeto removes index 0, so the last item picked up is the first
                    // one removed.
                    slot[i].item.Reverse();

                    Vector3 BackUpScale = itemObject.transform.lossyScale;
                    itemObject.transform.parent = slot[i].slotIconGameObject.transform;
                    itemObject.transform.localScale = BackUpScale;

                    // The item object is hidden but kept as a child of the slot;
                    // EliminarBotonObjeto later destroys it.
                    itemObject.SetActive(false);

                    slot[i].UpdateSlot();
                    return;
                }
            }
        }

        for (int i = 0; i < allSlots; i++)
        {
            if (slot[i].empty == true)
            {
                slot[i].item.Add(item);

                slot[i].ID = item.ID;
                slot[i].type = item.type;
                slot[i].description = item.descripcion;
                slot[i].icon = item.icon;

                Vector3 BackUpScale = itemObject.transform.lossyScale;
                itemObject.transform.parent = slot[i].slotIconGameObject.transform;
                itemObject.transform.localScale = BackUpScale;

                itemObject.SetActive(false);

                slot[i].UpdateSlot();

                slot[i].empty = false;

                // A picked-up weapon is activated at once only when the WeaponManager holds
                // neither ArmaActual nor ThrowObjActual. In toolbar mode its slot button is then
                // stored as Selected and tinted yellow.
                if (item.type == Item.ItemKind.Weapon)
                {
                    if (FindObjectOfType<WeaponManager>() is WeaponManager weaponManager && weaponManager.ArmaActual ==null && weaponManager.ThrowObjActual==null)
                    {
                        weaponManager.ActivarArma(item.ID);

                        if (inventory.EsToolbar)
                        {
                            inventory.Selected = slot[i].GetComponent<Button>();

                            ColorBlock newColor = inventory.Selected.colors;
                            newColor.normalColor = Color.yellow;
                            inventory.Selected.colors = newColor;
                        }
                    }
                }

                return;
            }
        }
        print("Objeto no se pudo recoger");
    }
}
