/*
 * A single step panel: enabling it shows its tooltip and disabling it hides the tooltip again.
 * Pressing its button disables that button, optionally shows ActiveOnBut and plays NormalClip.
 * When the clip ends, it opens SiguientePanel and hides itself, or only hides itself when there is
 * no next panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DDToolCam : MonoBehaviour
{
    [Header("CONFIG")]
    public GameObject ToolTip;
    public GameObject SiguientePanel;
    [Space]
    public GameObject ActiveOnBut;
    [Header("SONIDO")]
    public AudioClip NormalClip;
    AudioSource AS;
    AudioClip ActualClip;

    private void OnEnable()
    {
        if (!AS)
        {
            AS = GetComponent<AudioSource>();
        }

        if(ToolTip)
        {
            ToolTip.SetActive(true);
        }
    }

    private void OnDisable()
    {
        if (ToolTip)
        {
            ToolTip.SetActive(false);
        }
    }

    public void BotonTool(Button but)
    {
        // The button is disabled first, so a second press cannot queue another Next or Final.
        but.interactable = false;

        if (ActiveOnBut)
        {
            ActiveOnBut.SetActive(true);
        }

        if (SiguientePanel)
        {
            if (NormalClip)
            {
                PlaySound(NormalClip);
                // The delay equals the clip's length, so the panel switches after the sound ends.
                Invoke("Next", NormalClip.length);
            }
            else
            {
                Next();
            }
        }
        else
        {
            if (NormalClip)
            {
                PlaySound(NormalClip);
                Invoke("Final", NormalClip.length);
            }
            else
            {
                Final();
            }
        }
    }

    void Next()
    {
        SiguientePanel.SetActive(true);
        gameObject.SetActive(false);
    }

    void Final()
    {
        print("Se acabó");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Cancels any pending play and plays after 0.01 s, so only the latest clip requested plays.
    /// </summary>
    void PlaySound(AudioClip clip)
    {
        CancelInvoke("Play");
        ActualClip = clip;
        Invoke("Play", .01f);
    }

    void Play()
    {
        AS.PlayOneShot(ActualClip);
    }
}
