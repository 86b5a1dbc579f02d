using UnityEngine;

public class ContainerClasificacion : MonoBehaviour
{
    private JuegoClasificacionFPS Master;
    [Range(0,3)]
    public int Tipo;


    // Start is called before the first frame update
    void Start()
    {
        Master = GetComponentInParent<JuegoClasificacionFPS>();        
    }
    private void OnTriggerEnter(Collider other)//Si choca contra algo
    {
        if (!other.GetComponent<ObjetoClasificacion>()) return;//Si no es un objeto de este tipo, no me interesa

        // Control is removed before judging, so the object is no longer held when Master stops,
        // removes or respawns it.
        if (other.GetComponent<ThrowObject>()) other.GetComponent<ThrowObject>().SoltarObj();//Le quitamos el control de inmediato

        // Both Tipo values share the 0..3 range set by the Range attributes.
        if (other.GetComponent<ObjetoClasificacion>().Tipo == Tipo) {//Si coincide el tipo
            Acierto(other.gameObject);//Lo metemos en el container y actualizamos
        }
        else//Si no
        {
            Error(other.gameObject);//Error
        }
    }

    void Acierto(GameObject obj)
    {
        Master.Acierto(obj);//Pasamos la referencia a Master para que lo gestione
    }

    void Error(GameObject obj)
    {
        Master.Fallo(obj.GetComponent<ObjetoClasificacion>(),this);
    }
}
