/*
 * Runs a chase board for the quiz. The player's token moves one square forward for each correct
 * answer. The chaser enters only after the first five answers have been recorded as hit or miss
 * circles, and it then moves one square for each wrong answer. After every answer, ResetCasillas
 * repaints the whole board and CheckFinal ends the contest when the tokens meet or the player
 * reaches the last square.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Cazador : MonoBehaviour
{
    public List<Image> Casillas;
    public List<Image> Circulos;

    public Concurso concurso;

    [Space]
    public Sprite CirculoAcierto;
    public Sprite CirculoFallo;

    [Space]
    public Color colorEnemy;
    public Color colorPlayer;
    public Color colorVictory;

    int PosPlayer;
    /// <summary>
    /// -1 means the chaser has not entered yet, and it is drawn on square 0 meanwhile.
    /// </summary>
    int PosEnemy = -1;

    /// <summary>
    /// Misses made while the five circles were still being filled; these never move the chaser.
    /// </summary>
    int FallosPrimeraFase;

    void Start()
    {
        ResetCasillas();
    }

    public void Acierto()
    {
        // PosPlayer + FallosPrimeraFase counts the answers so far, so this fills circle 0 to 4 in
        // answer order.
        if (PosPlayer + FallosPrimeraFase < 5)
            Circulos[PosPlayer + FallosPrimeraFase].sprite = CirculoAcierto;

        PosPlayer++;

        ResetCasillas();
        CheckFinal();
    }

    public void Fallo()
    {
        if(PosPlayer + FallosPrimeraFase < 5)
        {
            Circulos[PosPlayer + FallosPrimeraFase].sprite = CirculoFallo;
            FallosPrimeraFase++;

        }
        else
        {
            PosEnemy++;

            // On entry, the chaser skips square 0 unless the player is still there. For example,
            // with PosPlayer 2, PosEnemy goes from -1 to 0 to 1. With PosPlayer 0 it stays at 0,
            // and CheckFinal reports the catch.
            if (PosEnemy == 0 && PosEnemy != PosPlayer)
                PosEnemy++;
        }
            
             
        ResetCasillas();
        CheckFinal();
    }

    void ResetCasillas()
    {
        //Delete All
        foreach(var i in Casillas)
        {
            i.color = Color.white;
            i.GetComponentInChildren<TextMeshProUGUI>().text = Casillas.IndexOf(i).ToString();
        }

        if(PosEnemy < 0)
        {
            Casillas[0].color = colorEnemy;
            Casillas[0].GetComponentInChildren<TextMeshProUGUI>().text = "CAZADOR";
        }


        //Player
        Casillas[PosPlayer].color = colorPlayer;
        Casillas[PosPlayer].GetComponentInChildren<TextMeshProUGUI>().text = "LOBO";

        //Enemy
        if(PosEnemy >= 0)
        {
            Casillas[PosEnemy].color = colorEnemy;

            if (PosEnemy == PosPlayer)
                Casillas[PosEnemy].GetComponentInChildren<TextMeshProUGUI>().text = "¡CAZADO!";
            else
                Casillas[PosEnemy].GetComponentInChildren<TextMeshProUGUI>().text = "CAZADOR";
        }
        
            
        //Victory
        Casillas[Casillas.Count - 1].color = colorVictory;

        if (PosPlayer == Casillas.Count - 1)
            Casillas[Casillas.Count - 1].GetComponentInChildren<TextMeshProUGUI>().text = "¡A SALVO!";
        else
            Casillas[Casillas.Count - 1].GetComponentInChildren<TextMeshProUGUI>().text = "CASA";
    }

    void CheckFinal()
    {
        // A catch is checked before escape, so it wins if both hold.
        if (PosPlayer == PosEnemy)
        {
            concurso.FinalMalo.Invoke();
            concurso.gameObject.SetActive(false);
        }
        else if(PosPlayer >= Casillas.Count - 1)
        {
            concurso.FinalBueno.Invoke();
            concurso.gameObject.SetActive(false);
        }
            
    }
}
