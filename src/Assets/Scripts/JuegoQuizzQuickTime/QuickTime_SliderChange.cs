/*
 * Moves this object along one position or rotation axis, or blends its renderer color, according
 * to the slider of the linked Quizz_QuickTime, so that UnityEvents can call a setter whenever the
 * slider changes. Each axis setter uses a reference Transform's local position x and y as the
 * start and end values and interpolates between them by value divided by maxValue. Start caches
 * the slider and then fires EventoInicio, and every disable fires EventoFinal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class QuickTime_SliderChange : MonoBehaviour
{
    public Quizz_QuickTime MiQuickTime;

    Slider slider;

    [Space]
    public UnityEvent EventoInicio;
    public UnityEvent EventoFinal;
    void Start()
    {
        // The setters read this cached slider, so they depend on Start having already run.
        slider = MiQuickTime.slider;
        EventoInicio.Invoke();
    }

    public void SetPositionX(Transform trans)
    {
        // Example: with a reference at local x 0 and y 90, and a slider at 5 of maxValue 10, t is
        // 0.5 and a is 45. Mathf.Lerp clamps t to the range 0 to 1.
        float a = Mathf.Lerp(trans.localPosition.x, trans.localPosition.y, slider.value / slider.maxValue);
        transform.localPosition = new Vector3(a, transform.localPosition.y, transform.localPosition.z);
    }

    public void SetPositionY(Transform trans)
    {
        float a = Mathf.Lerp(trans.localPosition.x, trans.localPosition.y, slider.value / slider.maxValue);
        transform.localPosition = new Vector3(transform.localPosition.x, a, transform.localPosition.z);
    }

    public void SetPositionZ(Transform trans)
    {
        float a = Mathf.Lerp(trans.localPosition.x, trans.localPosition.y, slider.value / slider.maxValue);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, a);
    }

    public void SetRotationX(Transform trans)
    {
        float a = Mathf.Lerp(trans.localPosition.x, trans.localPosition.y, slider.value / slider.maxValue);
        // The other two Euler angles are read back unchanged, so only the chosen axis turns.
        transform.localRotation = Quaternion.Euler(a, transform.localEulerAngles.y, transform.localEulerAngles.z);
    }

    public void SetRotationY(Transform trans)
    {
        float a = Mathf.Lerp(trans.localPosition.x, trans.localPosition.y, slider.value / slider.maxValue);
        transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, a, transform.localEulerAngles.z);
    }

    public void SetRotationZ(Transform trans)
    {
        float a = Mathf.Lerp(trans.localPosition.x, trans.localPosition.y, slider.value / slider.maxValue);
        transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, a);
    }

    public void SetColor(Transform trans)
    {
        // The divisor is a fixed 100 rather than maxValue, so the blend reaches the second color
        // at a slider value of 100. Color.Lerp clamps the factor to the range 0 to 1.
        float a = slider.value / 100;
        GetComponent<Renderer>().material.color = Color.Lerp(TransformToColor(trans, true), TransformToColor(trans, false), a);
    }

    /// <summary>
    /// Builds a color from the reference's local position when Pos is true, or from its local Euler
    /// angles when it is false. Alpha is 1, and components above 1 are kept as they are.
    /// </summary>
    Color TransformToColor(Transform trans, bool Pos)
    {
        if (Pos)
            return new Color(trans.localPosition.x, trans.localPosition.y, trans.localPosition.z);
        else
            return new Color(trans.localEulerAngles.x, trans.localEulerAngles.y, trans.localEulerAngles.z);
    }

    void OnDisable()
    {
        // EventoFinal runs whenever this object is turned off.
        Final();
    }

    void Final()
    {
        EventoFinal.Invoke();
    }


}
