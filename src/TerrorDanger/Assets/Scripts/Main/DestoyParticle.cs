using UnityEngine;

public class DestoyParticle : MonoBehaviour
{
    public GameObject PrefabParticula;

    private void OnDestroy()
    {
        if (!gameObject.scene.isLoaded) return;//La escena se descarga o se sale del juego
        // Spawns the effect where the object was destroyed mid-scene.
        Instantiate(PrefabParticula, transform.position, transform.rotation);
    }

}
