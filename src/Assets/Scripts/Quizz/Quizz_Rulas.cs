/*
 * Runs a dial puzzle. Each entry in _Axis pairs two hold buttons with a target Transform that
 * slides between two end points, and the target's fraction along that segment sets the dial's
 * rotation and its displayed number. Pressing a button starts the Hold coroutine, which is kept in
 * Girando and moves the target every frame until pointer release stops it. The check button parses
 * each displayed text back into a number and compares it with Respuesta within MargenError, then
 * runs Correcto or the failure path. ResetPuzzle recomputes every dial from the current target
 * positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;

public class Quizz_Rulas : Quizz_Base
{
    /// <summary>
    /// Settings for one dial. Because this is a struct, copies taken from _Axis share the same
    /// Transforms but not the stored numbers, so ResetPuzzle has to write changed copies back.
    /// </summary>
    [System.Serializable]
    public struct AxisRulas
    {
        /// <summary>
        /// This is the expected value in displayed units, after percent scaling and Handicap, and
        /// it is compared against the parsed text.
        /// </summary>
        public float Respuesta;
        public TextMeshProUGUI TextoAxis;
        public EventTrigger positiveBoton;
        public EventTrigger negativeBoton;
        public Transform Rula;
        [Space]
        public Transform target;
        public Transform positivePunto;
        public Transform negativePunto;
        /// <summary>
        /// The positive component that comes first in x, y, z order picks the axis the target moves
        /// on; the vector's magnitude sets the hold speed.
        /// </summary>
        public Vector3 _Velocidad;
        public float _recorridoActual;
    }
    public List<AxisRulas> _Axis;

    List<Button> Botones = new List<Button>();
    /// <summary>
    /// Holds the most recently started hold coroutine; a pointer-up on either button stops it.
    /// </summary>
    Coroutine Girando;
    [Header("CONFIG")]
    public Button ButtonCheck;
    [Tooltip("Toleracia de error con respecto a la respuesta (o margen de acierto)")]
    public float MargenError = 0.05f;
    [Tooltip("Multiplica x100 para dar un valor porcentual")]
    public bool EsPorcentaje;
    [Tooltip("Suma o resta un valor antes de mostrar el número")]
    public float Handicap;
    [Tooltip("Añade un texto al final del número (ej. ªC o %)")]
    public string Subfijo = "";

    protected override void Awake()
    {
        // Collects every child Button so CheckResult and the failure path can disable and
        // re-enable them together.
        Botones.Clear();
        foreach (var item in gameObject.GetComponentsInChildren<Button>())
        {
            Botones.Add(item);
        }

        // Runs before the listeners are added, so each dial's rotation and text already match its
        // target position.
        ResetPuzzle();
        // Each lambda captures its own copy of the axis struct, which is enough because only its
        // Transforms and _Velocidad are read.
        foreach (var a in _Axis)
        {
            //hold positivo
            var EvHold = new EventTrigger.Entry();
            EvHold.eventID = EventTriggerType.PointerDown;
            EvHold.callback.AddListener((eventData) =>
            {
                // The positive button passes a negative rate and the negative button a positive
                // one; a falling fraction moves the target toward negativePunto.
                SetPositiveVel(a, -a._Velocidad.magnitude);
            });
            a.positiveBoton.triggers.Add(EvHold);

            EvHold = new EventTrigger.Entry();
            EvHold.eventID = EventTriggerType.PointerUp;
            EvHold.callback.AddListener((eventData) =>
            {
                if (Girando != null) StopCoroutine(Girando);
            });
            a.positiveBoton.triggers.Add(EvHold);

            //hol negativo
            EvHold = new EventTrigger.Entry();
            EvHold.eventID = EventTriggerType.PointerDown;
            EvHold.callback.AddListener((eventData) =>
            {
                SetNegativeVel(a, a._Velocidad.magnitude);
            });
            a.negativeBoton.triggers.Add(EvHold);

            EvHold = new EventTrigger.Entry();
            EvHold.eventID = EventTriggerType.PointerUp;
            EvHold.callback.AddListener((eventData) =>
            {
                if (Girando != null) StopCoroutine(Girando);
            });
            a.negativeBoton.triggers.Add(EvHold);

            CambiarColor(a.positiveBoton.GetComponent<Button>(), ColorOriginal);
            CambiarColor(a.negativeBoton.GetComponent<Button>(), ColorOriginal);
        }


        ButtonCheck.onClick.AddListener(() => CheckResult());

        base.Awake();
    }

    public void SetPositiveVel(AxisRulas axis, float dir)
    {
        // Starts holding only while the button is interactable, so nothing moves after a check has
        // disabled the buttons.
        if (axis.positiveBoton.GetComponent<Button>().interactable) Girando = StartCoroutine(Hold(axis, dir));
    }
    public void SetNegativeVel(AxisRulas axis, float dir)
    {
        if (axis.negativeBoton.GetComponent<Button>().interactable) Girando = StartCoroutine(Hold(axis, dir));
    }

    IEnumerator Hold(AxisRulas axis, float dir)
    {
        while (true)
        {
            // Refreshes the dial and text from the current position before moving the target, so
            // the display trails the target by one frame.
            float per = CalculatePer(axis);
            Debug.Log($"per: {per} --> {per + dir}");

            // Example: with end points at x 0 and 200 and the target at x 50, per is 0.25. With
            // _Velocidad (0.5,0,0) on the positive button, dir is -0.5, and at a deltaTime of 0.02
            // t becomes 0.24, which puts the target at x 48. Mathf.Lerp clamps t to 0..1, so the
            // target stays on the segment.
            if (axis._Velocidad.x > 0)
                axis.target.localPosition = new Vector3(Mathf.Lerp(axis.negativePunto.localPosition.x, axis.positivePunto.localPosition.x, per + dir * Time.deltaTime), axis.target.localPosition.y, axis.target.localPosition.z);
            if (axis._Velocidad.y > 0)
                axis.target.localPosition = new Vector3(axis.target.localPosition.x, Mathf.Lerp(axis.negativePunto.localPosition.y, axis.positivePunto.localPosition.y, per + dir * Time.deltaTime), axis.target.localPosition.z);
            if (axis._Velocidad.z > 0)
                axis.target.localPosition = new Vector3(axis.target.localPosition.x, axis.target.localPosition.y, Mathf.Lerp(axis.negativePunto.localPosition.z, axis.positivePunto.localPosition.z, per + dir * Time.deltaTime));
            yield return null;
        }
    }

    /// <summary>
    /// Llamado en el botón check y comprueba que las posicones de los rantios sean correctas
    /// </summary>
    public void CheckResult()
    {
        bool Correct = true;
        CambiarColor(ButtonCheck, ColorSelected);
        foreach (var a in _Axis)
        {
            CambiarColor(a.positiveBoton.GetComponent<Button>(), ColorSelected);
            CambiarColor(a.negativeBoton.GetComponent<Button>(), ColorSelected);

            string result;
            if (Subfijo != "")
                result = a.TextoAxis.text.Replace(Subfijo, "");
            else
                result = a.TextoAxis.text;

            // A text that fails to parse counts as 0. The comparison is strict: with Respuesta 25
            // and MargenError 0.05, a value of 25.04 passes but 25.05 fails.
            float.TryParse(result, out float valor);
            if (Mathf.Abs(a.Respuesta - valor) >= MargenError)
                Correct = false;
        }

        foreach (var b in Botones)
        {
            b.interactable = false;
        }

        if (Correct)
        {
            print("Acierto");
            StartCoroutine(Correcto(true));
        }
        else
        {
            print("Fallo");
            BotonFallo();
        }
    }

    /// <summary>
    /// Plays the CheckResp clip whenever one is set, then gives every button the success colour.
    /// end decides whether the controller scores the hit and whether Final runs.
    /// </summary>
    protected override IEnumerator Correcto(bool end)
    {
        if (Controller.CheckResp)
        {
            Controller.PlaySound(Controller.CheckResp);
            yield return new WaitForSeconds(Controller.CheckResp.length);
        }
        CambiarColor(ButtonCheck, ColorAcierto);
        foreach (var a in _Axis)
        {
            CambiarColor(a.positiveBoton.GetComponent<Button>(), ColorAcierto);
            CambiarColor(a.negativeBoton.GetComponent<Button>(), ColorAcierto);
        }
        ConcursoController.AnimAcierto();
        EventoAcierto?.Invoke();

        if (end)
            Controller.Acierto();
        if (AciertoClip)
        {
            Controller.PlaySound(AciertoClip);
            yield return new WaitForSeconds(AciertoClip.length);
        }
        if (end)
            Final();
    }

    void BotonFallo()
    {
        foreach (var b in Botones)
        {
            b.interactable = false;
        }
        StartCoroutine(Fallo());
    }

    protected override IEnumerator Fallo()
    {
        CambiarColor(ButtonCheck, ColorFallo);
        foreach (var a in _Axis)
        {
            CambiarColor(a.positiveBoton.GetComponent<Button>(), ColorFallo);
            CambiarColor(a.negativeBoton.GetComponent<Button>(), ColorFallo);
        }
        ConcursoController.AnimFallo();
        EventoFallo?.Invoke();
        Controller.Fallo();
        if (FalloClip)
        {
            Controller.PlaySound(FalloClip);
            yield return new WaitForSeconds(FalloClip.length);
        }
        // In reset mode only interactivity comes back; dial positions and button colours stay as
        // they are.
        if (!ResetMode)
            Final();
        else
        {
            foreach (var b in Botones)
            {
                b.interactable = true;
            }
        }
    }

    /// <summary>
    /// Example: a fraction of 0.256 with EsPorcentaje becomes (int)25.6 = 25, and adding a Handicap
    /// of 10 gives "35". Without EsPorcentaje, 0.256 plus 10 gives "10.26". The suffix is added
    /// after formatting, and CheckResult strips it before parsing.
    /// </summary>
    public string ValorToResult(float Valor)
    {
        if (EsPorcentaje)
            Valor = (int)(Valor * 100);
        Valor += Handicap;
        var st = EsPorcentaje ? Valor.ToString() : Valor.ToString("0.00");
        st += Subfijo;
        return st;
    }

    protected override void ResetPuzzle()
    {
        base.ResetPuzzle();
        for (int i = 0; i < _Axis.Count; i++)
        {
            var ax = _Axis[i];
            // Vector2.Distance drops z, so this is the planar length between the two end points.
            ax._recorridoActual = Vector2.Distance(_Axis[i].positivePunto.localPosition, _Axis[i].negativePunto.localPosition);
            CalculatePer(ax);


            // Writes the copy back, because indexing _Axis returns a copy of the struct.
            _Axis[i] = ax;
        }
    }

    /// <summary>
    /// Mathf.InverseLerp clamps the fraction to 0..1, and it is mapped to 0..360 degrees of z
    /// rotation. The method returns -1 and leaves the dial untouched when no component of
    /// _Velocidad is positive.
    /// </summary>
    float CalculatePer(AxisRulas ax)
    {
        if (ax._Velocidad.x > 0)
        {
            var per = Mathf.InverseLerp(ax.negativePunto.localPosition.x, ax.positivePunto.localPosition.x, ax.target.localPosition.x);

            var result = per * 360;
            ax.Rula.localEulerAngles = new Vector3(0, 0, result);
            ax.TextoAxis.text = ValorToResult(per);

            return per;
        }
        if (ax._Velocidad.y > 0)
        {
            var per = Mathf.InverseLerp(ax.negativePunto.localPosition.y, ax.positivePunto.localPosition.y, ax.target.localPosition.y);

            var result = per * 360;
            Debug.Log(result);
            ax.Rula.localEulerAngles = new Vector3(0, 0, result);
            ax.TextoAxis.text = ValorToResult(per);

            return per;
        }
        if (ax._Velocidad.z > 0)
        {
            var per = Mathf.InverseLerp(ax.negativePunto.localPosition.z, ax.positivePunto.localPosition.z, ax.target.localPosition.z);

            var result = per * 360;
            Debug.Log(result);
            ax.Rula.localEulerAngles = new Vector3(0, 0, result);
            ax.TextoAxis.text = ValorToResult(per);
            return per;
        }
        return -1;
    }


    /// <summary>
    /// Projects value onto the a-to-b line and returns its unclamped fraction. For example, with a
    /// at the origin, b at (10,0,0) and value at (5,3,0), the result is 0.5. Equal a and b make the
    /// divisor zero.
    /// </summary>
    public static float InverseLerp(Vector3 a, Vector3 b, Vector3 value)
    {
        Vector3 AB = b - a;
        Vector3 AV = value - a;
        return Vector3.Dot(AV, AB) / Vector3.Dot(AB, AB);
    }
}
