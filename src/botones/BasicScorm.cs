using Scorm;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BasicScorm : MonoBehaviour
{
    // SCORM service object
    private IScormService scormService;

    // Session start time
    private float startTime;

    // Singleton instance
    private static BasicScorm _instance;
    public static BasicScorm Instance { get { return _instance; } }

    private void Awake()
    {
        // A duplicate is destroyed before SCORM initialization, so only one session is opened.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            _instance = this;
        }
        // Persisting across scene loads keeps the session and start time alive.
        DontDestroyOnLoad(gameObject);
        scormService = new ScormService();
        Version version = Version.Scorm_12;
        if (scormService.Initialize(version))
        {
            print($"SCORM: Communication initialized (Scorm {(version == Version.Scorm_12 ? "1.2" : "2004")}).");
            // startTime is set only on success; otherwise it stays 0 and session time counts from
            // application start.
            startTime = Time.time;
        }
        else
        {
            print($"SCORM: There was an error during initialization (Scorm {(version == Version.Scorm_12 ? "1.2" : "2004")}).");

        }
    }

    /// <summary>
    /// Quitting raises OnApplicationQuit, where the SCORM session is finished.
    /// </summary>
    public void Quit()
    {
        Application.Quit();

    }

    /// <summary>
    /// Session time is (Time.time - startTime) × 1000, truncated by the int cast. For example,
    /// 12.3456 s gives 12345 ms. Suspend data is set after Commit, so storing it depends on Finish
    /// committing pending changes.
    /// </summary>
    private void OnApplicationQuit()
    {
        // The SCORM communication should finish before the application quits
        {
            // The total time of the session in milliseconds is calculated
            int sessionTime = (int)((Time.time - startTime) * 1000f);


            // The session time is assigned to the LMS
            // Be aware that the LMS may have already computed this value based on the time the player was connected with it
            scormService.SetSessionTime(sessionTime);

            // It is a good practice to explicitly commit the changes,
            // even when the Finish method also commits pending changes
            scormService.Commit();

            // Suspend data is stored depending on the SCORM version
            switch (scormService.Version)
            {
                case Version.Scorm_12:
                    scormService.SetValue("cmi.suspend_data", "generic test 1.2");
                    break;
                case Version.Scorm_2004:
                    scormService.SetValue("cmi.suspend_data", "generic test 2004");
                    break;
            }
        }
        if (scormService.Finish())
        {
            print("SCORM: Communication terminated");
        }
        else
        {
            print("SCORM: Error on trying to finish comunication");
        }
    }

    /// <summary>
    /// Sets the success status of the user.
    /// </summary>     
    public void SetSuccess(string text)
    {
        switch (scormService.Version)
        {
            case Version.Scorm_12: // Version value = 0
                // For SCORM 1.2 the status is written only when the read returns non-null; SCORM
                // 2004 writes it unconditionally.
                string status = scormService.GetStringValue("cmi.core.lesson_status");

                // Verify if the success status has been already set
                if (status != null)
                {
                    // The LMS defines the possible values of the success status
                    scormService.SetValue("cmi.core.lesson_status", text);
                }
                break;
            case Version.Scorm_2004: // Version value = 1
                // The LMS defines the possible values of the success status
                scormService.SetValue("cmi.success_status", text);
                break;
        }
        // This is logged even when the 1.2 branch wrote nothing.
        print($"SCORM: Success status: {text}");
    }

}
