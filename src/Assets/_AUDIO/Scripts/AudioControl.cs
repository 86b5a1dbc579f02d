/*
 * Plays clips from a list through one AudioSource. The source is its own, else a parent's, else
 * the main camera's. Each play stops the source, sets the clip and starts it a moment later. Clips
 * can be random, chosen by index or passed in, with optional play on enable and stop on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
public class AudioControl : MonoBehaviour
{
    [Header("CONFIG")]
    public List<AudioClip> clip = new List<AudioClip>();
    public AudioMixerGroup Mixer;
    public bool PlayOnAwake;
    public bool StopOnDisable;
    [Header("MANUAL ADV. CONFIG.")]
    public AudioSource AS;
    private void Awake()
    {
        if (!AS) { BuscarAudioSourceIdeal(); }
        // Mixer applies only when the source has no output group, so a group already set on the
        // source takes priority.
        if (AS && !AS.outputAudioMixerGroup) { AS.outputAudioMixerGroup = Mixer; }
    }

    private void OnEnable()
    {
        if (PlayOnAwake && AS)
        {
            PlayAudio(AS, RandomClip());
        }
    }

    private void BuscarAudioSourceIdeal()
    {
        if (GetComponent<AudioSource>()) { AS = GetComponent<AudioSource>(); return; }
        if (GetComponentInParent<AudioSource>()) { AS = GetComponentInParent<AudioSource>(); return; }
        AS = Camera.main.GetComponent<AudioSource>();
    }

    public void ReproducirClip()
    {
        if (AS)
        {
            PlayAudio(AS, RandomClip());
        }
    }

    AudioClip RandomClip()
    {
        // The integer Random.Range excludes its maximum, so three clips give index 0, 1 or 2; an
        // empty list has no valid index.
        return clip[Random.Range(0, clip.Count)];
    }

    public void ReproducirSelectedClip(int i)
    {
        if (AS)
        {
            PlayAudio(AS, clip[i]);
        }
    }
    public void ReproducirClip(AudioClip C)
    {
        if (AS)
        {
            PlayAudio(AS, C);
        }
    }

    private void PlayAudio(AudioSource AS, AudioClip clip)
    {
        AS.Stop();
        AS.clip = clip;
        // Invoke finds PA by its name string, so renaming PA silently stops all playback.
        Invoke("PA", 0.01f);
    }
    void PA()
    {
        AS.Play();
    }

    private void OnDisable()
    {
        if (StopOnDisable && AS)
        {
            AS.Stop();
        }
    }
}
