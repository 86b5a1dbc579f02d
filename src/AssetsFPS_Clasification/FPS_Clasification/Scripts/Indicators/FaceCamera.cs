/*
 * Turns the object each frame to face CameraTarget, or the main camera when none is set,
 * optionally zeroing its pitch.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    public Camera CameraTarget;
    public bool RotateX = true;
    public bool Invertir;

    void Update()
    {
        if (CameraTarget)//Si hay una determinada
        {
            transform.LookAt(CameraTarget.transform.position);
        }
        else//Miramos a la camara
        {
            transform.LookAt(Camera.main.transform.position);
        }
        if (!RotateX) transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);

        // Adds 180 degrees of yaw and negates the pitch, which points the object straight away
        // from the camera.
        if(Invertir) transform.eulerAngles = new Vector3(-transform.eulerAngles.x, transform.eulerAngles.y+180, transform.eulerAngles.z);

    }
}
