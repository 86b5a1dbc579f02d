/*
 * Keeps the first-person controller's local yaw inside LimitY, in signed degrees, every LateUpdate
 * while this component is enabled. ActivarDesactivarLimiteRotacion flips that enabled state. When
 * a Vehicle sits on the same object, the flip waits until the vehicle reports the player
 * transition has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class LimitarRotacion : MonoBehaviour
{
    public Vector2 LimitY = new Vector2(-45, 45);
    FirstPersonController Fps;
    Vehicle MiVehicle;

    void Start()
    {
        Fps = FindObjectOfType<FirstPersonController>();
        MiVehicle = GetComponent<Vehicle>();
    }

    public void ActivarDesactivarLimiteRotacion()
    {
        if (MiVehicle)
        {
            StartCoroutine(Limitando());
            return;
        }

        ActiveDesactive();       
    }

    IEnumerator Limitando()
    {
        // The coroutine polls the flag every frame and toggles only once the transition has ended.
        yield return new WaitUntil(() => !MiVehicle.JugadorEnTransicion);
        ActiveDesactive();
    }

    void ActiveDesactive()
    {
        if (enabled)
        {
            enabled = false;
            return;
        }

        enabled = true;
    }

    public void LateUpdate()
    {
        float tmpY = Fps.transform.localEulerAngles.y;

        // Unity reports yaw as 0 to 360, so 350 becomes -10 here. A limit of (-45, 45) can then be
        // compared directly.
        if (tmpY > 180)
        {
            tmpY -= 360;
        }
        else if (tmpY < -180)
        {
            tmpY += 360;
        }

        // Past the limit, only Y is overwritten with the bound, so pitch and roll are kept.
        if (tmpY > LimitY.y)
        {
            Fps.transform.localEulerAngles = new Vector3(Fps.transform.localEulerAngles.x, LimitY.y, Fps.transform.localEulerAngles.z);
        }

        if(tmpY < LimitY.x)
        {
            Fps.transform.localEulerAngles = new Vector3(Fps.transform.localEulerAngles.x, LimitY.x, Fps.transform.localEulerAngles.z);
        }
    }
}
