/*
 * Toggles a global pause. Pause sets timeScale to 0 and stops the music while remembering its
 * position, and the next call restores timeScale 1 and resumes the music from there. The static
 * GamePaused flag mirrors this state for other scripts.
 */
using UnityEngine;


public class MenuController : MonoBehaviour
{
    public AudioSource AS;

    float AudioTime;

    public static bool GamePaused;

    public void Pause()
    {
        if (Time.timeScale != 0)
        {
            ChangeStaticPause(true);
            if (AS && AS.isPlaying)
            {
                // The playback time is saved before Stop. An AudioTime of 0 then means there is
                // nothing to resume.
                AudioTime = AS.time;
                AS.Stop();
            }

            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            if (AS && AudioTime != 0)
            {
                AS.Play();
                // The time is set after Play, so the clip continues from where it stopped.
                AS.time = AudioTime;
                AudioTime = 0;
            }
            ChangeStaticPause(false);
        }
    }

    private void ChangeStaticPause(bool Paused)
    {
        GamePaused = Paused;
    }
    public void Replay()
    {
        // Restarts the clip from the beginning only when it is not already playing.
        if (!AS.isPlaying)
        {
            AS.time = 0;
            AS.Play();
        }
    }



}
