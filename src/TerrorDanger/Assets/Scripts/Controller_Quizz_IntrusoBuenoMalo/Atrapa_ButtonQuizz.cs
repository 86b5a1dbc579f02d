/*
 * One answer's coin stake in a coin-placing question. Each step moves 100000 coins between the
 * shared pool in Quizz_AtrapaUnivercoins.CoinsAcumulados and this answer's Coins. Each step also
 * spawns or destroys a money prefab kept on a stack. Blocking the answer recolours its panel and
 * hands all of its coins back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Atrapa_ButtonQuizz : MonoBehaviour
{
    Quizz_AtrapaUnivercoins MiController;

    public Button BotonSumar;
    public Button BotonRestar;
    public TextMeshProUGUI TmpRespuesta;
    public TextMeshProUGUI TmpCoins;

    //DINERO

    [Space]
    public Transform SpawnDinero;
    public GameObject PrefabDinero;
    /// <summary>
    /// One prefab instance is pushed per add step and popped per remove step, so visuals track
    /// steps rather than amounts.
    /// </summary>
    Stack<GameObject> Dinero = new Stack<GameObject>();

    //BLOQUEO y DESBLOQUEO CON MATERIAL
    [Space]
    public MeshRenderer Panel;
    public int NumMat;
    public Color ColorBad;
    public Color ColorGood;

    [Space]
    public GameObject IconSalva;

    int Coins;
    [HideInInspector] public int Id;

    bool PreguntaBloqueada;

    private void OnEnable()
    {
        // Coins are zeroed on enable without crediting the pool.
        Coins = 0;

        TmpCoins.text = Coins.ToString();
    }

    private void Awake()
    {
        if (Panel)
            Panel.materials[NumMat] = new Material(Panel.materials[NumMat]);

        MiController = GetComponentInParent<Quizz_AtrapaUnivercoins>();
        BotonSumar.onClick.AddListener(delegate { CambiarCoins(100000); });
        BotonRestar.onClick.AddListener(delegate { CambiarCoins(-100000); });
    }

    public int GetCoins()
    {
        return Coins;
    }

    public void GeneralButton(BaseEventData data)
    {
        // Ignores input while this answer is blocked or the question isn't interactive.
        if (CheckBloqued())
            return;

        if (!MiController.PreguntaInteractiva)
            return;

        if ((bool)data.currentInputModule == Input.GetButtonUp("Fire1"))
            CambiarCoins(100000);        
        else if ((bool)data.currentInputModule == Input.GetButtonUp("Fire2"))
            CambiarCoins(-100000);
    }

    public void CambiarCoins(int value)
    {
        CambiarCoins(value, false, false);
    }

    /// <summary>
    /// In step mode, a positive value moves that much from the pool, or everything left if the pool
    /// holds less. For example, with a pool of 150000, two +100000 steps give Coins 100000 and then
    /// 150000, and the pool ends at 0. A negative step that would reach zero or less returns all of
    /// Coins instead. In total mode, Coins is set to value out of pool plus Coins, and the
    /// remainder goes back to the pool unless isReset. A negative total value changes no numbers.
    /// </summary>
    public void CambiarCoins(int value, bool TotalChange = false, bool isReset = false)
    {
        if (!MiController)
            MiController = GetComponentInParent<Quizz_AtrapaUnivercoins>();

        if (!TotalChange)
        {
            if (value >= 0)
            {
                if (MiController.CoinsAcumulados >= value)
                {
                    AñadirDinero();
                    Coins += value;
                    MiController.CoinsAcumulados -= value;
                }
                else
                {
                    if (MiController.CoinsAcumulados > 0)
                    {
                        AñadirDinero();
                        Coins += MiController.CoinsAcumulados;
                        MiController.CoinsAcumulados = 0;
                    }
                }
            }                
            else
            {
                if (Coins + value > 0)
                {
                    QuitarDinero();
                    Coins += value;
                    MiController.CoinsAcumulados -= value;
                }
                else
                {
                    // Clears every money object, because Coins drops to zero here.
                    QuitarDinero(true);
                    MiController.CoinsAcumulados += Coins;
                    Coins = 0;
                }                    
            }            
        }
        else
        {
            // Aux is everything available to this answer: the pool plus what it already holds.
            int Aux = MiController.CoinsAcumulados + Coins;

            if (value >= 0)
            {
                if (Aux >= value)
                {
                    Coins = value;
                    if (Coins == 0) QuitarDinero(true);
                    if (!isReset)
                        MiController.CoinsAcumulados = Aux - value;
                }
                else
                {
                    Coins = Aux;
                    MiController.CoinsAcumulados = 0;
                }
            }
        }

        // Both texts and the controller's remaining-coin display are refreshed after every path,
        // even when nothing moved.
        TmpCoins.text = Coins.ToString();
        MiController.TxtCoinsAcumulados.text = MiController.CoinsAcumulados.ToString();
        MiController.MostrarMonedasRestantes();
    }

    public bool CheckBloqued()
    {
        return PreguntaBloqueada;
    }

    public void BloquearPregunta(bool Bloquear)
    {
        PreguntaBloqueada = Bloquear;

        BotonSumar.interactable = !Bloquear;
        BotonRestar.interactable = !Bloquear;

        if (Panel)
        {
            if (PreguntaBloqueada)
                Panel.materials[NumMat].color = ColorBad;
            else
                Panel.materials[NumMat].color = ColorGood;
        }

        // A total change to 0 returns everything. For example, Coins 200000 and pool 100000 give
        // Coins 0 and pool 300000.
        if (Coins > 0)
            CambiarCoins(0, true);
    }

    void AñadirDinero()
    {
        // Without a prefab, the coin counts still change but nothing is shown.
        if (PrefabDinero)
            Dinero.Push(Instantiate(PrefabDinero, SpawnDinero.position, SpawnDinero.rotation, SpawnDinero));
    }

    void QuitarDinero(bool Todo = false)
    {
        if (Dinero.Count > 0)
        {
            if (Todo)
            {
                // Counts down from the starting Count, so every pushed object is popped exactly
                // once.
                for (int i = Dinero.Count; i > 0; i--)
                    Destroy(Dinero.Pop());

                return;
            }

            Destroy(Dinero.Pop());
        }
    }

    private void OnDisable()
    {
        // Only visuals are cleared; Coins stays until the next OnEnable.
        QuitarDinero(true);
    }
}
