/*
 * Shows one object from PickList at a time and lets UI calls step through the objects or pick one,
 * and optionally recolor the shown object. CheckPickCorrect compares ActualPick with SuccessPick,
 * plays the matching clip on the main camera's AudioSource, and runs SuccessEvent or FailEvent.
 * The Interactable flag locks every pick and color call from a check until RestartPick. A failure
 * restarts automatically when AutoRestart is set. While a result clip plays, the first Dialog
 * found in the scene is blocked from talking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PickOneFromList : MonoBehaviour
{
    [Header("OBJECT PICKER")]
    public List<GameObject> PickList = new List<GameObject>();
    /// <summary>
    /// Must be a valid index into PickList at Start, because ActivatePickable indexes it directly.
    /// </summary>
    [Tooltip("Selección actual, el valor por defecto será el objeto que se muestra al inicio")]
    public int ActualPick;
    [Tooltip("Tras elegir una opción incorrecta, el picker se reinicia solo")]
    public bool AutoRestart = true;
    [Tooltip("Seleccion correcta, un numero negativo siempre es incorrecto")]
    public int SuccessPick = 2;
    [Space]
    [Tooltip("Una vez se confirme la elección, el objeto desaparecerá")]
    public bool DisableOnCheck;
    [Space]
    [Tooltip("Sonido que hacen los botones de la interfaz por defecto")]
    public AudioClip InterfaceClip;
    /// <summary>
    /// Set to false by CheckPickCorrect and back to true only by RestartPick.
    /// </summary>
    bool Interactable = true;

    public AudioClip FailClip;
    public UnityEvent FailEvent;
    public AudioClip SuccessClip;
    public UnityEvent SuccessEvent;

    AudioSource AS;

    [Header("COLOR PICKER")]
    public bool EnabledColorPicker;
    public int ActualColor;
    public List<Color> ColorList = new List<Color>();

    private void Start()
    {
        // Materials are copied before the first object is shown, so the color applied by
        // ActivatePickable lands on each object's own copy.
        InitialiceMaterialColorable();
        DisableAllPickables();
        ActivatePickable(ActualPick);

        AS = Camera.main.GetComponent<AudioSource>();
    }

    public void CheckPickCorrect()
    {
        if (!Interactable)
        {
            return;
        }
        // The lock is taken before the result is known, so repeated checks during the clip are
        // ignored.
        Interactable = false;
        if (DisableOnCheck)
        {
            DisableAllPickables();
        }

        // Every value of ActualPick reaches CheckSuccess.
        switch (ActualPick)
        {

            default:
                CheckSuccess();
                break;
            case 0:
                CheckSuccess();
                break;
            case 1:
                CheckSuccess();
                break;
            case 2:
                CheckSuccess();
                break;
        }
    }

    public void PickNext(bool Next)
    {
        if(!Interactable)
        {
            return;
        }
        if (InterfaceClip && AS)
        {
            AS.PlayOneShot(InterfaceClip);
        }
        DisableAllPickables();
        if (Next)
        {
            ActualPick++;
        }
        else
        {
            ActualPick--;
        }
        // Wraps around at both ends. With three objects, Next from 2 gives 3, which becomes 0;
        // previous from 0 gives -1, which becomes 2.
        if (ActualPick >= PickList.Count)
        {
            ActualPick = 0;
        }
        else if (ActualPick < 0)
        {
            ActualPick = PickList.Count - 1;
        }
        ActivatePickable(ActualPick);
    }

    public void PickOne(int i)
    {
        if (!Interactable)
        {
            return;
        }
        if (InterfaceClip && AS)
        {   
            AS.PlayOneShot(InterfaceClip);
        }
        DisableAllPickables();

        // An index at or past Count is ignored, and the current object is shown again.
        if (i < PickList.Count)
        {
            ActualPick = i;
        }

        ActivatePickable(ActualPick);
    }

    void DisableAllPickables()
    {
        foreach(GameObject GO in PickList)
        {
            GO.SetActive(false);
        }
    }

    void ActivatePickable(int i)
    {
        PickList[i].SetActive(true);
        // Applies the current color to the newly shown object, so the chosen color carries over
        // when switching objects.
        if (ColorList.Count > 0)
        {
            UpdateColor(ColorList[ActualColor]);
        }
    }

    /// <summary>
    /// With a clip, talking is blocked for the clip's length before the event fires. Without one,
    /// the coroutine waits 1 s after the event. It never unlocks the picker, so after a success it
    /// stays locked until RestartPick is called from outside.
    /// </summary>
    IEnumerator Success()
    {
        if(SuccessClip && AS)
        {
            FindObjectOfType<Dialog>().PuedeHablar(false);
            yield return new WaitForSeconds(SuccessClip.length);
            FindObjectOfType<Dialog>().PuedeHablar(true);

        }
        SuccessEvent.Invoke();
        if (!SuccessClip || !AS) { yield return new WaitForSeconds(1); }
        
        yield return null;
    }

    void CheckSuccess()
    {
        if (ActualPick == SuccessPick)
        {
            if (SuccessClip && AS)
            {
                // The clip is stored in a field because PlaySonido is started by Invoke without
                // arguments and reads sonido 0.01 s later.
                sonido = SuccessClip;
                Invoke("PlaySonido", 0.01f);
            }
            StartCoroutine(Success());
        }
        else
        {
            if (FailClip && AS)
            {
                sonido = FailClip;
                Invoke("PlaySonido", 0.01f);
            }
            StartCoroutine(Fail());
        }

        
    }
    AudioClip sonido;
    void PlaySonido()
    {
        AS.Stop();
        AS.PlayOneShot(sonido);
    }
    IEnumerator Fail()
    {
        if (FailClip && AS)
        {
            FindObjectOfType<Dialog>().PuedeHablar(false);
            yield return new WaitForSeconds(FailClip.length);
            FindObjectOfType<Dialog>().PuedeHablar(true);
            
        }
        
        FailEvent.Invoke();
        if (!FailClip || !AS) { yield return new WaitForSeconds(1); }

        // Without AutoRestart, the picker stays locked after a failure until RestartPick is
        // called.
        if (AutoRestart)
        {
            RestartPick();
        }

        yield return null;
    }

    /// <summary>
    /// Shows the current object again if the check hid all of them, then unlocks the picker.
    /// </summary>
    public void RestartPick()
    {
        if(DisableOnCheck)
        {
            ActivatePickable(ActualPick);
        }
        Interactable = true;
    }



    //Color Picker

    void InitialiceMaterialColorable()
    {
        if(!EnabledColorPicker)
        {
            return;
        }
        foreach(GameObject go in PickList)
        {
            // Gives each object its own material copy, so recoloring one object does not change
            // others that share the material.
            go.GetComponent<Renderer>().material = new Material (go.GetComponent<Renderer>().material);
        }
    }

    public void ColorNext(bool Next)
    {
        if(!EnabledColorPicker)
        {
            return;
        }
        if (!Interactable)
        {
            return;
        }
        if (InterfaceClip && AS)
        {
            AS.PlayOneShot(InterfaceClip);
        }
        
        if (Next)
        {
            ActualColor++;
        }
        else
        {
            ActualColor--;
        }
        // Wraps the same way as PickNext. With four colors, previous from 0 gives index 3.
        if (ActualColor >= ColorList.Count)
        {
            ActualColor = 0;
        }
        else if (ActualColor < 0)
        {
            ActualColor = ColorList.Count - 1;
        }
        UpdateColor(ColorList[ActualColor]);
    }

    public void ColorOne(int i)
    {
        if (!EnabledColorPicker)
        {
            return;
        }

        if (!Interactable)
        {
            return;
        }
        if (InterfaceClip && AS)
        {
            AS.PlayOneShot(InterfaceClip);
        }

       
        if (i < ColorList.Count)
        {
            ActualColor = i;
        }

        UpdateColor(ColorList[ActualColor]);
    }

    void UpdateColor(Color color)
    {
        if(!EnabledColorPicker)
        {
            return;
        }
        // Colors only the object currently shown, which must have a Renderer.
        PickList[ActualPick].GetComponent<Renderer>().material.color = color;
    }
}
