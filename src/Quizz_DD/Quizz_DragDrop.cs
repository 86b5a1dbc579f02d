using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A drag-and-drop question on Quizz_Base. Each piece from Prefabs[i] spawns at SpawnPoint[i], and
/// holders are gathered from PadreHolders. A drop is correct when the holder is empty and Tipo
/// matches; then the piece stays and the base Correcto coroutine gets whether every holder is full.
/// A wrong holder runs the reset rules and the base Fallo; a drop outside any holder respawns the
/// piece. Prefabs needs at least as many entries as SpawnPoint.
/// </summary>
public class Quizz_DragDrop : Quizz_Base
{
    [Header("CONFIG")]
    public List<GameObject> Prefabs;
    public List<Transform> SpawnPoint;
    [Space]
    public Transform PadreHolders;
    [Space]
    [Tooltip("Los SpawnPoints se ordenan aleatoriamente")]
    public bool RandomOrder = true;
    [Tooltip("Los objetos siguen respawneando aunque ya se haya acertado este tipo")]
    public bool InfiniteRespawn;
    [Tooltip("El juego se resetea totalmente tras un fallo")]
    public bool TotalReset;
    [Header("SONIDO")]
    public AudioClip ReturnClip;
    AudioSource AS;

    [Header("DEBUG")]
    [SerializeField] List<DropHolder> Holders;
    [SerializeField] int HuecosRestantes;

    protected override void Awake()
    {
        AS = GetComponentInParent<AudioSource>();
        foreach (DropHolder Holder in PadreHolders.GetComponentsInChildren<DropHolder>())
        {
            Holder.DD = this;
            Holders.Add(Holder);
        }

        // Only the spawn points are shuffled, once, by sorting on random keys, so Prefabs[i] lands
        // at a random point while keeping SpawnNum i.
        if (RandomOrder)
        {
            System.Random rnd = new System.Random();
            var randomized = SpawnPoint.OrderBy(item => rnd.Next());
            SpawnPoint = randomized.ToList();
        }

        base.Awake();
    }

    protected override void OnEnable()
    {
        // Every enable spawns one piece per spawn point.
        for (int i = 0; i < SpawnPoint.Count; i++)
        {
            Respawn(i);
        }

        base.OnEnable();
    }

    public void OnDrop(Dragable Drag, DropHolder Drop)
    {
        bool Correcto = false;
        if (Drop != null)
        {
            if (!Drop.Lleno && Drag.Tipo == Drop.Tipo)
            {
                Correcto = true;
            }
        }

        if (Correcto)
        {
            // SONIDO
            if (AciertoClip) { AS.PlayOneShot(AciertoClip); }

            // Moves the piece's root (itself, or its parent for Elastico) under the holder; a
            // plain piece snaps to the holder's origin.
            Drag.parent.parent = Drop.transform;

            if (!Drag.Elastico)
            {
                Drag.transform.localPosition = Vector3.zero;
                Drag.transform.localRotation = Quaternion.identity;
            }

            // DISABLE RIGIDBODY
            else
            {
                // An elastic piece goes back under its root with physics and collider off. Its
                // root is hidden after Llenado and shown again by ActivarElastico.
                Drag.transform.parent = Drag.parent;
                Drag.transform.localRotation = Quaternion.identity;
                Rigidbody drRB = Drag.GetComponent<Rigidbody>();
                drRB.useGravity = false;
                drRB.isKinematic = true;
                Drag.GetComponent<Collider>().enabled = false;
                StartCoroutine(ActivarElastico(Drag));
            }
            Drop.Llenado(Drag);

            if (Drag.Elastico) Drag.parent.gameObject.SetActive(false);
        }
        else
        {
            if (Drop != null)
            {
                if (FalloClip) { AS.PlayOneShot(FalloClip); }
            }
            else
            {
                if (ReturnClip) { AS.PlayOneShot(ReturnClip); }
            }

            // A wrong holder goes through LlenadoIncorrecto and a miss respawns at the same point;
            // either way the dropped root is destroyed.
            if (Drop != null) LlenadoIncorrecto(Drag);
            else Respawn(Drag.SpawnNum);
            Destroy(Drag.parent.gameObject);
        }
    }

    IEnumerator ActivarElastico(Dragable Drag)
    {
        // Realtime waiting keeps the re-show working even when time is paused.
        yield return new WaitForSecondsRealtime(.01f);
        Drag.parent.gameObject.SetActive(true);
    }

    public void LlenadoCorrecto(Dragable Drag, DropHolder Drop)
    {
        if (InfiniteRespawn)
        {
            // Refills the point even though that type is already placed.
            Respawn(Drag.SpawnNum);
        }

        ComprobarRestantes();
    }

    public void LlenadoIncorrecto(Dragable Drag)
    {
        // With ResetMode, a miss either rebuilds everything or respawns this piece; the base Fallo
        // coroutine runs in every case.
        if (ResetMode)
        {
            if (TotalReset)
            {
                ResetTotal();
            }
            else
            {
                Respawn(Drag.SpawnNum);
            }

            Destroy(Drag.gameObject);
        }
        StartCoroutine(Fallo());
    }

    void ComprobarRestantes()
    {
        bool Restantes = false;
        foreach(DropHolder Drop in Holders)
        {
            if (!Drop.Lleno)
            {
                Restantes = true;
                break;
            }
        }

        // Correcto gets true only when no holder is left empty.
        StartCoroutine(Correcto(!Restantes));
    }

    /// <summary>
    /// Removes the first child of each holder, marks every holder empty, clears each spawn point
    /// and spawns a fresh piece; the Destroy calls take effect at the end of the frame.
    /// </summary>
    public void ResetTotal()
    {
        foreach (DropHolder Drop in Holders)
        {
            if (Drop.transform.childCount > 0)
            {
                Destroy(Drop.transform.GetChild(0).gameObject);
            }
            Drop.Lleno = false;
        }

        // RESPAWN
        for (int i = 0; i < SpawnPoint.Count; i++)
        {
            foreach (Transform Pieza in SpawnPoint[i]) { Destroy(Pieza.gameObject); }
            Respawn(i);
        }
    }

    void Respawn(int i)
    {
        GameObject Spawn = Instantiate(Prefabs[i], SpawnPoint[i]);
        // The Dragable can sit on a child of the prefab root.
        Spawn.GetComponentInChildren<Dragable>().SpawnNum = i;
    }

    public void SonidoBoton()
    {
        if (NormalClip) { AS.PlayOneShot(NormalClip); }
    }
}
