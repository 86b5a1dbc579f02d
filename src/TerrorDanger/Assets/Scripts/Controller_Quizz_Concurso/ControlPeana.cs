/*
 * Fires the pedestal Animator's Sube and Baja triggers; PeanaSubida sets the flag that the
 * coroutine started by SubirPeana waits on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlPeana : MonoBehaviour
{
    Animator AnimPeana;
    /// <summary>
    /// Never reset, so once set, later waits finish immediately.
    /// </summary>
    bool subida;

    private void Start()
    {
        AnimPeana = GetComponent<Animator>();
    }

    IEnumerator EsperarPeana()
    {
        yield return new WaitUntil(() => subida);
    }

    public void PeanaSubida()
    {
        subida = true;
    }

    public void SubirPeana()
    {
        AnimPeana.SetTrigger("Sube");
        StartCoroutine(EsperarPeana());
    }

    public void BajarPeana()
    {
        AnimPeana.SetTrigger("Baja");
    }
}
