using UnityEngine;

public class DestoyParticle : MonoBehaviour
{
    public GameObject PrefabParticula;

    private void OnDestroy()
    {
        Instantiate(PrefabParticula, transform.position, transform.rotation);
    }

}
