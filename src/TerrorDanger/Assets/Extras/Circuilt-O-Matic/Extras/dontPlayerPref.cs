/*
 * Survives scene loads and erases all saved PlayerPrefs when it wakes.
 */
using UnityEngine;

public class dontPlayerPref : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        PlayerPrefs.DeleteAll();
    }
}
