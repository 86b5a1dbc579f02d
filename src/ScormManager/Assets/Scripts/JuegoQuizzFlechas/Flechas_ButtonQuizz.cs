/*
 * Lets the player cycle an Image through a list of sprites with two arrow buttons, reporting each
 * change to the Quizz_Flechas controller together with this component. SpriteCorrecto holds the
 * index expected to be correct. Controller is assigned from outside, and the buttons' listeners
 * depend on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flechas_ButtonQuizz : MonoBehaviour
{
    [Header("CONFIG")]
    public Image RendererImagen;
    public Button FlechaIzq;
    public Button FlechaDrc;
    [HideInInspector] public Quizz_Flechas Controller;
    public int SpriteCorrecto;
    [HideInInspector]  public int SpriteActual;

    [Header("SPRITES")]
    public List<Sprite> Sprites = new List<Sprite>();

    void Awake()
    {
        SpriteActual = 0;
        // Awake shows the first sprite, so Sprites needs at least one entry.
        RendererImagen.sprite = Sprites[SpriteActual];
        FlechaIzq.onClick.AddListener(() => { Flecha(false); });
        FlechaIzq.onClick.AddListener(() => { Controller.SonidoBoton(Controller.NormalClip); });
        FlechaDrc.onClick.AddListener(() => { Flecha(true); });
        FlechaDrc.onClick.AddListener(() => { Controller.SonidoBoton(Controller.NormalClip); });
    }

    public void Flecha(bool Derecha)
    {
        // True steps back and false steps forward, wrapping at both ends. With 4 sprites, stepping
        // back from 0 gives 3 and stepping forward from 3 gives 0.
        if (Derecha)
        {
            SpriteActual--;
            if (SpriteActual < 0)
                SpriteActual = Sprites.Count - 1;
        }
        else
        {
            SpriteActual++;
            if (SpriteActual >= Sprites.Count)
                SpriteActual = 0;
        }

        UpdateImage(SpriteActual);
    }

    public void UpdateImage(int index)
    {
        RendererImagen.sprite = Sprites[index];
        // The controller receives SpriteActual, whatever index was displayed.
        Controller.CambioImagen(SpriteActual, this);
    }
}
