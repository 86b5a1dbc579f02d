/*
 * Holds an item's pickup, stack and consumable settings and carries out its use. CatchItem hands
 * the item to the scene's Inventory. By kind, ItemUsage activates a weapon by ID, drops a physical
 * clone in front of the main camera, or passes Estamina and Estres to Health.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Item : MonoBehaviour {

    public bool RecogidoAutomaticamente;

    public int ID;

    public ItemKind type;

    public enum ItemKind //your custom enumeration
    {
        Weapon,
        Prop,
        Consumable,
    };

    public string descripcion;
    public Sprite icon;

    [Header("STACK")]
    public bool Stackeable = true;
    /// <summary>
    /// Inventory.AddItem compares this against the child count of a slot's icon holder, so it caps
    /// how many objects stack in one slot.
    /// </summary>
    public float MaxStack = 99;
    [HideInInspector]
    public WeaponManager weaponManager;

    [Header("CONSUMIBLE")]
    public float Estamina;
    public float Estres;

    public void ItemUsage()
    {
        switch (type)
        {
            default:
                return;
            case ItemKind.Weapon:

                if (weaponManager == null)
                {
                    weaponManager = FindObjectOfType<WeaponManager>();
                }


                weaponManager.ActivarArma(ID);

                return;

            case ItemKind.Prop:

                // Instantiate copies the active state, so a clone of a hidden inventory copy
                // starts inactive and has to be switched on. The clone also keeps this Item
                // component.
                GameObject prop = Instantiate(gameObject, Camera.main.transform.position + (Camera.main.transform.forward) * 1.5f, Camera.main.transform.rotation);
                prop.SetActive(true);

                Rigidbody RB;

                if (!prop.GetComponent<Rigidbody>())
                {
                    RB = prop.AddComponent<Rigidbody>();
                }
                else
                {
                    RB = prop.GetComponent<Rigidbody>();
                }


                if (!prop.GetComponent<Collider>())
                {
                    prop.AddComponent<BoxCollider>();
                }


                if (prop.GetComponent<AutoGiro>())
                {
                    Destroy(prop.GetComponent<AutoGiro>());
                }

                // The clone gets a solid collider and a non-kinematic Rigidbody with gravity, so
                // it falls and collides.
                prop.GetComponent<Collider>().isTrigger = false;

                RB.useGravity = true;
                RB.isKinematic = false;

                return;
            case ItemKind.Consumable:
                Health heal = FindObjectOfType<Health>();

                heal.CambioVida(Estamina);
                heal.CambioStres(Estres);

                return;

        }
    }

    public void CatchItem()
    {
        FindObjectOfType<Inventory>().AddItem(this.gameObject, this);
    }

}
