using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A stack is a list of items; item[0] stands for the whole stack when used or compared.
/// </summary>
public class Slot : MonoBehaviour
{
    public List<Item> item = new List<Item>();//Lista de tipos de items en este slot

    [HideInInspector] public int ID;
    [HideInInspector] public Item.ItemKind type;
    [HideInInspector] public string description;
    [HideInInspector] public bool empty;
    [HideInInspector] public Sprite icon;
    [HideInInspector] public Transform slotIconGameObject;

    [HideInInspector] public Inventory_Manager Inv;


    private Text StackText;


    //Se ejecuta cuando el juego inicia
    void Start()
    {
        // Runs before anything reads Count, so null entries never inflate the stack label.
        RemoveAllNull();//Limpiamos para evitar nulls    
        // The slot icon is expected to be the first child.
        slotIconGameObject = transform.GetChild(0);//Capturamos el Icono del Slot
        StackText = GetComponentInChildren<Text>();//Capturamos el Texto de la Stack
        Inv = FindObjectOfType<Inventory_Manager>();//Encontramos el Inventario Manager
        icon = Inv.defaultSlotIcon;//Asignamos la imagen por defecto
        UpdateSlot();
    }

    public void UpdateSlot()
    {
        slotIconGameObject.GetComponent<Image>().sprite = icon;//Asignamos el Icono al Slot
        // A single item shows no count; two or more show, for example, "x2".
        if (item.Count == 0 || item.Count == 1) StackText.text = "";//Si no hay nada en el stack, no muestro el texto
        else StackText.text = "x" + item.Count.ToString();//Si es mayor a 1 lo muestro
    }

    public void UseItem()
    {
        // Expects at least one item in the stack.
        item[0].ItemUsage();//Activamos la funcion del Item

        if (Inv.EsToolbar && item[0].type == Item.ItemKind.Weapon)
        {
            // Highlights only when the currently equipped weapon has this item's ID. The previous
            // selection is reset to white first, so at most one slot stays yellow.
            if (item[0].weaponManager.ArmaActual && item[0].weaponManager.ArmaActual.ID == item[0].ID)
            {
                if (Inv.Selected)
                {
                    var colors = Inv.Selected.colors;
                    colors.normalColor = Color.white;
                    Inv.Selected.colors = colors;
                }

                Inv.Selected = GetComponent<Button>();

                var colors2 = Inv.Selected.colors;
                colors2.normalColor = Color.yellow;
                Inv.Selected.colors = colors2;
            }
            else
            {
                if (Inv.Selected)
                {
                    var colors = Inv.Selected.colors;
                    colors.normalColor = Color.white;
                    Inv.Selected.colors = colors;
                }

                // Clearing both the tracked button and the EventSystem selection leaves no toolbar
                // slot marked.
                Inv.Selected = null;
                Inv.ES.SetSelectedGameObject(null);
            }
        }
    }
    
    
    public void BotonPulsado()
    {
        if (item.Count > 0)
        {
            Inv.BotonInventario(this);//Activamos la Interfaz del Inventario
        }
    }

    public void RemoveAllNull()
    {
        // Walks backwards so RemoveAt never shifts an index that has not been checked yet.
        for(int i = item.Count-1; i > -1; i--)
        {
            if (item[i] == null)
            {
                item.RemoveAt(i);
            }
        }
    }
}
