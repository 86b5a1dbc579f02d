using UnityEngine;

public class MapIcon : MonoBehaviour
{
    Vector3 OriPos;
    Quaternion OriRot;

    // Start is called before the first frame update
    void Start()
    {
        OriPos = transform.localPosition;
        OriRot = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // Restores the world rotation captured at start, so the icon does not turn with its
        // parent.
        transform.rotation = OriRot;
        // Keeps only the starting height and stays centred horizontally on the parent.
        transform.localPosition = new Vector3(0, OriPos.y, 0);
    }
}
