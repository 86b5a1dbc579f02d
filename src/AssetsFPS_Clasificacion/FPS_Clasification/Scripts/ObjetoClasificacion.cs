/*
 * Stores its world pose at Start so Respawn can restore it; Tipo holds its category, 0 to 3.
 */
using UnityEngine;

public class ObjetoClasificacion : MonoBehaviour
{
    [Range(0,3)]
    public int Tipo;
    Vector3 startPoint;
    Quaternion startrotation;
    private void Start()
    {
        startPoint = transform.position;
        startrotation = transform.rotation;
    }

    public void Respawn()
    {
        transform.position = startPoint;
        transform.rotation = startrotation;
    }
    
}
