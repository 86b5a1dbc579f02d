/*
 * Builds its own TextMeshPro text as myText1, the coin text and myText2, with every pts. removed.
 * It does this on enable and on any updateText call, then logs the result.
 */
using UnityEngine;
using TMPro;

public class UpdateText : MonoBehaviour
{
    public TextMeshProUGUI cantidadMonedas;
    public string myText1;
    public string myText2;

    TextMeshProUGUI thisText;

    void OnEnable()
    {
        updateText();
    }

    public void updateText()
    {
        // The lookup is lazy, so a call made before OnEnable still finds the component.
        if (thisText == null)
            thisText = GetComponent<TextMeshProUGUI>();

        string texto = myText1 + cantidadMonedas.text + myText2;

        texto = texto.Replace("pts.", "");
        thisText.text = texto;
        print(texto);
    }
}
