/*
 * Steps the sibling PickOneFromList forward on NextKey or backward on PreviousKey. NextKey wins if
 * both are pressed in the same frame.
 */
using UnityEngine;

public class PickNextInput : MonoBehaviour
{
    public KeyCode NextKey = KeyCode.Mouse0;
    public KeyCode PreviousKey = KeyCode.Mouse1;

    PickOneFromList Pick;

    void Start()
    {
        Pick = GetComponent<PickOneFromList>();
    }

    void Update()
    {
        if (Input.GetKeyDown(NextKey))
        {
            Pick.PickNext(true);
        }else if (Input.GetKeyDown(PreviousKey))
        {
            Pick.PickNext(false);
        }
    }
}
