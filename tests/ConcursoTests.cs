/*
 * These xUnit tests build a quiz show set in code with the Escena helpers and drive it frame by
 * frame through Host (Step, Advance, Click). They then check hits and misses, points, lives,
 * per-question and overall timers, skipping, jokers, the board displays and the end screens. Most
 * tests share a few helpers: Pregunta builds a four-button question whose "A" answer is right,
 * Boton finds a button by that label, and Jugar steps frames, answers each question as it becomes
 * interactive, and reports which final event fired. Questions join Controller.Preguntas in the
 * order they are created, and listeners must be attached before play starts.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a fresh scene and cleared PlayerPrefs from the Prueba constructor. On dispose,
/// any error recorded in Host.Errores fails the test.
/// </summary>
public class ConcursoTests : Prueba
{
    // El controlador solo, automatico y en orden aleatorio, con preguntas que no necesitan Concurso
    [Fact]
    public void ControladorSoloAutomatico()
    {
        // A Quizz_Controller with no Concurso, on an object that also carries the AudioSource it
        // needs.
        var qc = Escena.Objeto("Quizz", null, typeof(AudioSource)).AddComponent<Quizz_Controller>();
        // The chained assignment sets both flags to true.
        qc.Automatico = qc.RandomOrder = true;
        qc.TxtAciertos = Escena.Texto("Aciertos", qc.transform);
        qc.TxtFallos = Escena.Texto("Fallos", qc.transform);
        int finales = 0;
        qc.EventoFinal.AddListener(() => finales++);
        // Escena.Pregunta adds each question as an inactive child and registers it in the
        // controller's Preguntas list.
        var texto = Escena.Pregunta<Quizz_InputText>(qc);
        texto.Respuesta = "Abc";
        texto.TextoRespuesta = Escena.Objeto("Campo", texto.transform).AddComponent<TMP_InputField>();
        var check = Escena.Boton("OK", texto.transform);
        // No Concurso wires this button, so the test sends its click to Boton_Check itself.
        check.onClick.AddListener(() => texto.Boton_Check(check));

        var p3d = Escena.Pregunta<Quizz_Preguntas3D>(qc);
        p3d.ResetMode = false;
        p3d.Botones.AddRange(Escena.Botones3D(p3d, 2));
        // A third question with no answer parts at all.
        Escena.Pregunta<Quizz_Empty>(qc);
        var vistas = new List<Quizz_Base>();
        // Stops at the first final or after 200 frames, whichever comes first.
        for (int f = 0; f < 200 && finales == 0; f++)
        {
            Host.Step();
            var actual = qc.PreguntaActual;
            // The order is random, so each question is handled once, the first frame it is seen
            // active.
            if (!actual || !actual.gameObject.activeSelf || vistas.Contains(actual)) continue;
            vistas.Add(actual);
            // Only one question child may be visible at any moment.
            Assert.Equal(1, qc.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.GetComponent<Quizz_Base>()));
            if (actual == texto)
            {
                texto.TextoRespuesta.text = "abd";
                // "abd" does not match "Abc", so this answer is a miss.
                Host.Click(check.gameObject);       // fallo y se reinicia (ResetMode)
                Host.Step();
                Assert.Equal("", texto.TextoRespuesta.text);
                texto.TextoRespuesta.text = "aBC";  // sin distinguir mayusculas
                Host.Click(check.gameObject);
            }
            else if (actual == p3d) Host.Click(p3d.Botones[1].gameObject); // fallo y termina
        }
        // Three distinct questions were shown, the final fired exactly once, and the controller
        // emptied its list. From the totals: the text question gives one miss and then one hit,
        // p3d gives one miss, and Quizz_Empty gives neither.
        Assert.Equal((3, 1, 0), (vistas.Count, finales, qc.Preguntas.Count));
        Assert.Equal(("Aciertos: 1", "Fallos: 2"), (qc.TxtAciertos.text, qc.TxtFallos.text));
    }

    // El concurso elige cada pregunta, suma los puntos, dispara las animaciones y decide el final
    [Fact]
    public void ConcursoConPreguntas()
    {
        // Escena.Concurso puts the controller and Concurso on one object and forwards the
        // controller's EventoFinal to the Concurso.
        var c = Escena.Concurso();
        var log = new List<string>();
        // One animator whose entry state is Idle. Every state it enters is appended to log.
        c.Anims = new[] { Animador(log, "Intro", "Acierto", "Fallo", "Transicion", "Final") };
        c.PuntosFallo = -150;
        var p1 = Pregunta(c); var p2 = Pregunta(c);
        // After 3 s only the first question is shown; the second stays inactive until its turn.
        Host.Advance(3);
        Assert.True(p1.gameObject.activeSelf && !p2.gameObject.activeSelf);
        Assert.Equal(("Malo", "-50pts."), (Jugar(c, true, false), c.TxtPuntos.text));   // 100 - 150 < 0
        // A state is kept only if it differs from the previous entry, so repeated entries into the
        // same state collapse into one.
        Assert.Equal(new[] { "Idle", "Intro", "Transicion", "Acierto", "Transicion", "Fallo", "Final" }, log.Where((e, i) => i == 0 || log[i - 1] != e));
        // When the contest ends, the Concurso object is switched off.
        Assert.False(c.gameObject.activeSelf);
    }

    // Con PuntosRival el fallo suma al rival y gana quien tenga mas puntos
    [Fact]
    public void FinalConRival()
    {
        var c = Escena.Concurso();
        // With PuntosRival on, a miss credits the rival instead of subtracting from the player.
        c.PuntosRival = true;
        c.PuntosFallo = -50;
        Pregunta(c); Pregunta(c);
        // p1 right gives 100; p2 wrong gives the rival the 50 of PuntosFallo as a positive amount.
        // 100 > 50, so the final is Bueno.
        Assert.Equal(("Bueno", "100pts.", "50pts."), (Jugar(c, true, false), c.TxtPuntos.text, c.TxtRival.text));
    }

    /// <summary>
    /// Adds three life icons to the contest and returns the same list the Concurso holds.
    /// </summary>
    static List<GameObject> Iconos(Concurso c)
    {
        for (int i = 0; i < 3; i++) c.IconosVida.Add(Escena.Objeto("Vida" + i, c.transform));
        return c.IconosVida;
    }

    // Cada fallo quita una vida (tambien el de la ultima pregunta); sin vidas, FinalMalo y el concurso se acaba
    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void Vidas(int preguntas)
    {
        var c = Escena.Concurso();
        // Lives and the per-question timer are both on, starting with two lives.
        c.UsarVidas = c.UsarTiempo = true; c.Vidas = 2;
        var iconos = Iconos(c);
        Pregunta(c, resetMode: true);
        for (int i = 1; i < preguntas; i++) Pregunta(c);
        // With Vidas = 2, only the first two of the three icons show.
        Host.Advance(2);
        Assert.Equal(new[] { true, true, false }, iconos.Select(i => i.activeSelf));
        // The answers are miss, hit, miss. Two misses take Vidas from 2 to 0, so FinalMalo fires
        // and the object is disabled. This happens with three questions, where one is still left,
        // and with two.
        Assert.Equal(("Malo", 0, false), (Jugar(c, false, true, false), c.Vidas, c.gameObject.activeSelf));
    }

    // Con una Ruleta en escena fallar no quita vida; LanzarVida pasa las vidas al siguiente concurso
    [Fact]
    public void VidasConRuletaYLanzarVida()
    {
        // The Ruleta exists in the scene before the contest is built.
        Escena.Objeto("Ruleta", null, typeof(Ruleta));
        var c = Escena.Concurso();
        c.UsarVidas = true; c.Vidas = 1;
        Iconos(c);
        Pregunta(c); Pregunta(c);
        var c2 = Escena.Concurso();
        // The second contest waits disabled until the first one hands over.
        c2.gameObject.SetActive(false);
        c2.UsarVidas = true;
        var iconos2 = Iconos(c2);
        // On a good ending, lives pass to c2 and c2 is started.
        c.FinalBueno.AddListener(() => { c.LanzarVida(c2); c2.gameObject.SetActive(true); });
        // c has one life and misses first, but with the Ruleta present that miss costs nothing.
        // The hit then ends it well, and c2 receives the single life.
        Assert.Equal(("Bueno", 1), (Jugar(c, false, true), c2.Vidas));
        // c2's icons reflect the one life it received.
        Assert.Equal(new[] { true, false, false }, iconos2.Select(i => i.activeSelf));
    }

    // El tiempo de cada pregunta cuenta hacia atras solo mientras se puede contestar y a 0 la falla
    [Fact]
    public void TiempoPorPregunta()
    {
        var c = Escena.Concurso();
        c.UsarTiempo = true; c.Tiempo = 3;
        // A 2 s clip (2000 samples at 1000 Hz) used for the answer-checking sound.
        c.Controller.CheckResp = Escena.Clip(2);
        var p1 = Pregunta(c); var p2 = Pregunta(c);
        Host.Advance(1.5f);
        // The timer panel is the text's parent, and it is visible while the question runs.
        Assert.True(p1.gameObject.activeSelf && c.TxtTiempo.transform.parent.gameObject.activeSelf);
        Assert.Equal("2", c.TxtTiempo.text);
        Host.Advance(2);
        Assert.Equal("0", c.TxtTiempo.text);          // fallo forzado, comprobando
        // Once time reaches 0 the question is failed and locked while the check clip plays.
        Assert.False(p1.PreguntaInteractiva);
        Host.Advance(2);
        Assert.True(p2.gameObject.activeSelf);
        // After the check, p2 is shown, the timeout has counted as one miss, and the clock is back
        // at 3.
        Assert.Equal((1, "3"), (c.Controller.GetFallos(), c.TxtTiempo.text));
        Host.Click(Boton(p2, true).gameObject);
        Host.Advance(1.2f);
        var parado = c.TxtTiempo.text;                   // comprobando: el tiempo no corre
        Host.Advance(0.7f);
        // While the answer is being checked, two readings 0.7 s apart are equal and above zero.
        Assert.True(parado == c.TxtTiempo.text && parado != "0");
        Host.Advance(1);
        // The clicked "A" answer on p2 is scored as a hit once checking ends.
        Assert.Equal(1, c.Controller.GetAciertos());
    }

    // TiempoGeneral, un tiempo para todas (contestando ya en su primer segundo); FinalBueno solo con MinAciertos (acabe el tiempo o las preguntas)
    [Theory]
    [InlineData(2, 2, "Bueno")]
    [InlineData(4, 3, "Malo")]
    public void TiempoGeneral(int preguntas, int minimo, string final)
    {
        var c = Escena.Concurso();
        // One shared 5 s budget for all questions, and MinAciertos hits are needed for FinalBueno.
        c.UsarTiempo = c.TiempoGeneral = true; c.Tiempo = 5; c.MinAciertos = minimo;
        for (int i = 0; i < preguntas; i++) Pregunta(c);
        // Only two answers are given. With 2 questions both are hit and the list runs out: 2 ≥ 2,
        // so Bueno. With 4 questions the other two go unanswered and time runs out: 2 < 3, so
        // Malo.
        Assert.Equal((final, 2), (Jugar(c, true, true), c.Controller.GetAciertos()));
        // The clock shows 0 only in the case where time ran out.
        Assert.Equal(preguntas > 2, c.TxtTiempo.text == "0");
    }

    // El tiempo general se acaba tras contestar, en la animacion del acierto (sin pregunta actual) o comprobando: llega el final
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TiempoGeneralSeAcabaTrasContestar(bool comprobando)
    {
        var c = Escena.Concurso();
        c.UsarTiempo = c.TiempoGeneral = true; c.Tiempo = 1; c.MinAciertos = 1;
        // Either a 1 s check clip, or an animator with an Acierto state so the hit animation
        // plays.
        if (comprobando) c.Controller.CheckResp = Escena.Clip(1);
        else c.Anims = new[] { Animador(new List<string>(), "Acierto") };
        var p1 = Pregunta(c); var p2 = Pregunta(c);
        Host.Advance(comprobando ? 0.5f : 1.5f);
        Host.Click(Boton(p1, true).gameObject);
        // Jugar with no answers just waits. p1's hit meets MinAciertos = 1, so the final is Bueno
        // and p2 is never shown.
        Assert.Equal(("Bueno", false), (Jugar(c), p2.gameObject.activeSelf));
    }

    // En InputText, Preguntas3D y Rulas el tiempo corre y al acabarse falla la pregunta (sin excepciones) y quita vida
    [Fact]
    public void TiempoEnOtrosTipos()
    {
        var c = Escena.Concurso();
        // Each question type has 2 s, and the player starts with 4 lives.
        c.UsarTiempo = c.UsarVidas = true; c.Tiempo = 2; c.Vidas = 4;
        var t = Escena.Pregunta<Quizz_InputText>(c);
        t.TextoRespuesta = Escena.Objeto("Campo", t.transform).AddComponent<TMP_InputField>();
        var p3d = Escena.Pregunta<Quizz_Preguntas3D>(c);
        p3d.Botones.AddRange(Escena.Botones3D(p3d, 1));
        var r = Escena.Pregunta<Quizz_Rulas>(c);
        r.ButtonCheck = Escena.Boton("OK", r.transform);
        // With ResetMode off, each question fails outright when its time runs out.
        foreach (var q in new Quizz_Base[] { t, p3d, r }) q.ResetMode = false;
        // Nothing is answered, so all three time out: 3 misses and 4 − 3 = 1 life left.
        Assert.Equal(("Bueno", 3, 1), (Jugar(c), c.Controller.GetFallos(), c.Vidas));
    }

    // Skip deja la pregunta sin contestar (vuelve luego) y trae la siguiente; con una sola no salta
    [Fact]
    public void Skip()
    {
        var c = Escena.Concurso();
        c.UsarTiempo = c.UsarVidas = true; c.Tiempo = 30;
        c.SkipButton = Escena.Boton("Skip", c.transform);
        Quizz_Base[] p = { Pregunta(c), Pregunta(c), Pregunta(c) };
        // A second contest on the same scene, with one 3D question and one button question.
        var c3d = Escena.Concurso();                    // otro plato de la escena, que se juega al final
        c3d.SkipButton = Escena.Boton("Skip", c3d.transform);
        var p3d = Escena.Pregunta<Quizz_Preguntas3D>(c3d);
        // Button 1 is the correct one for the 3D question.
        p3d.RespCorrecta = 1;
        p3d.Botones.AddRange(Escena.Botones3D(p3d, 3));
        var otra = Pregunta(c3d);
        string final = null;
        c3d.FinalBueno.AddListener(() => final = "Bueno");
        // Waits half a second, then returns the only active question in p. It reads p through the
        // closure, so it follows the array reassigned further down. Single throws if none or
        // several are active.
        Quizz_Base Actual() { Host.Advance(0.5f); return p.Single(x => x.gameObject.activeSelf); }
        // Lets the intro finish before the first question appears.
        Host.Advance(1.5f);
        Assert.Equal(p[0], Actual());
        Host.Click(c.SkipButton.gameObject);
        Assert.Equal(p[1], Actual());
        Host.Click(c.SkipButton.gameObject);
        Assert.Equal(p[2], Actual());
        Host.Click(c.SkipButton.gameObject);
        Assert.Equal(p[0], Actual());                  // de la ultima vuelve a la primera
        Host.Advance(1);
        Assert.Equal("29", c.TxtTiempo.text);           // el tiempo de la pregunta que llega corre
        // Skipping scores nothing and leaves all three questions in the list.
        Assert.Equal((0, 0, 3), (c.Controller.GetAciertos(), c.Controller.GetFallos(), c.Controller.Preguntas.Count));
        // After p[0] and p[1] are answered right, one question is still pending and the 30 s clock
        // keeps running, so no final fires within Jugar's frame cap.
        Assert.Null(Jugar(c, true, true));
        Host.Click(c.SkipButton.gameObject);
        Assert.Equal(p[2], Actual());
        // Answered questions are removed; only p[2] remains, and skipping it brings it straight
        // back.
        Assert.Single(c.Controller.Preguntas);

        // Una Preguntas3D saltada vuelve con sus botones vivos: acertarla cuenta y el final es bueno
        p = new Quizz_Base[] { p3d, otra };
        Host.Click(c3d.SkipButton.gameObject);
        Assert.Equal(otra, Actual());
        Contestar(c3d, true);
        Assert.Equal(p3d, Actual());
        Host.Click(p3d.Botones[1].gameObject);
        Host.Advance(3);
        // Both questions count as hits, and FinalBueno fires.
        Assert.Equal((2, "Bueno"), (c3d.Controller.GetAciertos(), final));
    }

    /// <summary>
    /// Attaches the jokers to the contest, sharing its controller and audio source, with one button
    /// each for hint, lifeline and time.
    /// </summary>
    static Comodines Comodines(Concurso c)
    {
        var k = c.gameObject.AddComponent<Comodines>();
        k.Controller = c.Controller; k.ConcursoController = c; k.AS = c.AS;
        (k.BotonPista, k.BotonSalva, k.BotonTiempo) = (Escena.Boton("P", c.transform), Escena.Boton("S", c.transform), Escena.Boton("T", c.transform));
        return k;
    }
    /// <summary>
    /// Button states in the order hint, lifeline, time.
    /// </summary>
    static bool[] Activos(Comodines k) => new[] { k.BotonPista.interactable, k.BotonSalva.interactable, k.BotonTiempo.interactable };

    // Pista quita dos incorrectas, tiempo +30 s, salvavidas acierta y pasa; botones solo mientras se puede
    [Fact]
    public void ComodinesEnPreguntas()
    {
        var c = Escena.Concurso();
        c.UsarTiempo = c.UsarVidas = true; c.Tiempo = 10;
        var k = Comodines(c);
        var p1 = Pregunta(c); var p2 = Pregunta(c);
        Host.Step();
        // On the very first frame no question is answerable yet, so every joker is off.
        Assert.Equal(new[] { false, false, false }, Activos(k));
        Host.Advance(1.5f);
        Assert.Equal(new[] { true, true, true }, Activos(k));
        // Captures all four answer buttons before the hint disables two of them.
        var bs = p1.GetComponentsInChildren<Button>();
        Host.Click(k.BotonPista.gameObject);
        Assert.True(Boton(p1, true).interactable && bs.Count(b => !b.interactable) == 2);
        Host.Click(k.BotonTiempo.gameObject);
        Host.Advance(1);
        // 10 s plus the 30 s bonus is 40, and about 2 s have elapsed since the question opened, so
        // the clock shows 38.
        Assert.Equal("38", c.TxtTiempo.text);
        // Each joker is single use; only the lifeline remains.
        Assert.Equal(new[] { false, true, false }, Activos(k));
        Host.Click(k.BotonSalva.gameObject);
        Host.Advance(1);
        Assert.True(!p1.gameObject.activeSelf && p2.gameObject.activeSelf);
        // The lifeline counts as a hit worth 100 points and moves on to p2.
        Assert.Equal((1, "100pts."), (c.Controller.GetAciertos(), c.TxtPuntos.text));
        Assert.Equal(new[] { false, false, false }, Activos(k));
    }

    // Pregunta de atrapa el dinero con cuatro respuestas; la primera es la correcta
    static Quizz_AtrapaUnivercoins Atrapa(Concurso c)
    {
        var q = Escena.Pregunta<Quizz_AtrapaUnivercoins>(c);
        // Four answers, with "A" listed first.
        q.Respuestas.AddRange(new[] { "A", "B", "C", "D" });
        q.TxtCoinsAcumulados = Escena.Texto("Coins", q.transform);
        q.BotonCheck = Escena.Boton("Check", q.transform);
        for (int i = 0; i < 4; i++)
        {
            // Each answer slot gets a RectTransform, plus/minus buttons, answer and coin labels,
            // and a lifeline icon.
            var r = Escena.Objeto("Resp" + i, q.transform, typeof(RectTransform)).AddComponent<Atrapa_ButtonQuizz>();
            (r.BotonSumar, r.BotonRestar) = (Escena.Boton("+", r.transform), Escena.Boton("-", r.transform));
            (r.TmpRespuesta, r.TmpCoins) = (Escena.Texto("R", r.transform), Escena.Texto("C", r.transform));
            r.IconSalva = Escena.Objeto("Salva", r.transform);
        }
        return q;
    }

    // En Atrapa la pista bloquea dos incorrectas, el tiempo da el comodin de coins y el salvavidas
    // cambia la pregunta por la que PreguntaExtra guardo al principio
    [Fact]
    public void ComodinesEnAtrapaYPreguntaExtra()
    {
        var c = Escena.Concurso();
        c.UsarTiempo = c.UsarVidas = true;
        c.Controller.TxtAciertos.text = "400000pts.";
        // PreguntaExtra takes one question out of the list at start and keeps it aside.
        c.gameObject.AddComponent<PreguntaExtra>();
        var k = Comodines(c);
        k.TiempoRest = 2;
        var qs = new[] { Atrapa(c), Atrapa(c), Atrapa(c) };
        Host.Advance(1.5f);
        // Three questions were added, but one was pulled aside, leaving two.
        Assert.Equal(2, c.Controller.Preguntas.Count);
        var extra = qs.Single(q => !c.Controller.Preguntas.Contains(q));
        var q = (Quizz_AtrapaUnivercoins)c.Controller.PreguntaActual;
        Assert.True(q.gameObject.activeSelf && q.CoinsAcumulados == 400000);
        Assert.Equal(new[] { true, true, true }, Activos(k));

        Host.Click(k.BotonPista.gameObject);
        var rs = q.GetComponentsInChildren<Atrapa_ButtonQuizz>();
        // Sorted, the lists compare as multisets: exactly two of the four answers are blocked.
        Assert.Equal(new[] { false, true, true, false }.OrderBy(x => x), rs.Select(r => r.CheckBloqued()).OrderBy(x => x));
        // The first answer (the correct one) is not blocked, and blocked answers cannot receive
        // coins.
        Assert.False(rs[0].CheckBloqued() || rs.Where(r => r.CheckBloqued()).Any(r => r.BotonSumar.interactable));

        Host.Click(k.BotonTiempo.gameObject);
        Host.Step();
        // In Atrapa the time joker turns on the coin joker and shows every lifeline icon.
        Assert.True(q.ComodinCoinsActivado && rs.All(r => r.IconSalva.activeSelf));
        // The remaining time stays under 10 s, so no extra seconds are added here.
        Assert.True(c.TiempoRestante < 10);
        Assert.Equal(new[] { false, true, false }, Activos(k));

        // Remembers q's slot so the swap can be checked.
        int i = c.Controller.Preguntas.IndexOf(q);
        Host.Click(k.BotonSalva.gameObject);
        Host.Step();
        Assert.True(!q.gameObject.activeSelf && extra.gameObject.activeSelf);
        // The extra question takes q's exact slot in the list and becomes the current one.
        Assert.True(extra == c.Controller.Preguntas[i] && extra == c.Controller.PreguntaActual);
        // Unlike in button questions, the lifeline here scores no hit.
        Assert.Equal(0, c.Controller.GetAciertos());
        Host.Advance(1.5f);
        Assert.Equal("9", c.TxtTiempo.text);          // el tiempo empieza de nuevo con la pregunta extra
    }

    /// <summary>
    /// Clicks the right or wrong answer on the current question, then waits half a second.
    /// </summary>
    static void Contestar(Concurso c, bool bien) { Host.Click(Boton(c.Controller.PreguntaActual, bien).gameObject); Host.Advance(0.5f); }

    // Una bola por pregunta: azul, amarilla la actual, verde si acierta, roja si falla; FallarPreguntasRestantes
    [Fact]
    public void Rosco()
    {
        var c = Escena.Concurso();
        c.SkipButton = Escena.Boton("Pasapalabra", c.transform);
        for (int i = 0; i < 4; i++) Pregunta(c);
        var r = Escena.Objeto("Rosco").AddComponent<Rosco>();
        r.Controller = c.Controller;
        r.RoscoContainer = Escena.Objeto("Bolas", r.transform);
        // Four balls in question order, so ball i tracks question i.
        var bolas = Enumerable.Range(0, 4).Select(i => Escena.Objeto("Bola" + i, r.RoscoContainer.transform).AddComponent<Image>()).ToArray();
        // Separate Sprite instances, so colours are compared by reference.
        Sprite azul = r.BolaAzul = new Sprite(), amarilla = r.BolaAmarilla = new Sprite(), verde = r.BolaVerde = new Sprite(), roja = r.BolaRoja = new Sprite();
        Host.Advance(0.5f);
        Assert.Equal(new[] { amarilla, azul, azul, azul }, bolas.Select(b => b.sprite));
        Contestar(c, true);
        Assert.Equal(new[] { verde, amarilla, azul, azul }, bolas.Select(b => b.sprite));
        Host.Click(c.SkipButton.gameObject);
        Host.Advance(0.5f);
        // The skipped second question reverts to blue, and the third becomes current.
        Assert.Equal(new[] { verde, azul, amarilla, azul }, bolas.Select(b => b.sprite));
        Contestar(c, false);
        // The miss turns the third ball red, and the skipped second question returns as current.
        Assert.Equal(new[] { verde, amarilla, roja, azul }, bolas.Select(b => b.sprite));
        r.FallarPreguntasRestantes();
        // Every question still pending turns red, including the current one.
        Assert.Equal(new[] { verde, roja, roja, roja }, bolas.Select(b => b.sprite));
    }

    // Aciertos llevan al LOBO por el tablero, fallos llenan los cinco circulos y luego mueven al CAZADOR
    [Theory]
    [InlineData("FAAA", 3, "¡A SALVO!", "Bueno")]
    [InlineData("AFFFFF", 1, "¡CAZADO!", "Malo")]
    public void Cazador(string respuestas, int casilla, string texto, string final)
    {
        var c = Escena.Concurso();
        for (int i = 0; i < 8; i++) Pregunta(c);
        var cz = Escena.Objeto("Tablero").AddComponent<Cazador>();
        cz.concurso = c;
        cz.CirculoAcierto = new Sprite(); cz.CirculoFallo = new Sprite();
        for (int i = 0; i < 5; i++) cz.Circulos.Add(Escena.Objeto("C" + i, cz.transform).AddComponent<Image>());
        // Builds a tile with a text child and puts the Image on the tile itself, so the result can
        // be read from the tile's child text.
        for (int i = 0; i < 4; i++) cz.Casillas.Add(Escena.Texto("T", Escena.Objeto("Casilla" + i, cz.transform).transform).transform.parent.gameObject.AddComponent<Image>());
        // The board moves only through these two contest events.
        c.EventoAcierto.AddListener(cz.Acierto);
        c.EventoFallo.AddListener(cz.Fallo);
        // "FAAA" is one miss and three hits, ending Bueno. "AFFFFF" is one hit and five misses.
        Assert.Equal(final, Jugar(c, respuestas.Select(x => x == 'A').ToArray()));
        Assert.Equal(texto, cz.Casillas[casilla].GetComponentInChildren<TextMeshProUGUI>().text);
        // The first answers should match the circle sprites. With six answers Take(6) yields only
        // the five circles, compared with the first five answers.
        Assert.Equal(respuestas.Take(5).Select(x => x == 'A' ? cz.CirculoAcierto : cz.CirculoFallo), cz.Circulos.Take(respuestas.Length).Select(i => i.sprite));
        Assert.False(c.gameObject.activeSelf);
    }

    // Pantallas del final
    [Fact]
    public void PantallasFinales()
    {
        // One points text shared by all three end screen scripts.
        var puntos = Escena.Texto("Puntos", null, "1000000pts.");
        var panel = Escena.Objeto("Final");
        // The panel starts hidden; each round shows it and steps a frame before checking.
        panel.SetActive(false);
        var pick = panel.AddComponent<PickImage>();
        pick.TxtPuntos = puntos;
        for (int i = 0; i < 3; i++) pick.Imagenes.Add(Escena.Objeto("Img" + i, panel.transform));
        var ut = Escena.Texto("Texto", panel.transform).gameObject.AddComponent<UpdateText>();
        ut.cantidadMonedas = puntos; ut.myText1 = "Ganas "; ut.myText2 = "€";
        var dt = panel.AddComponent<DupliText>();
        dt.Origen = puntos; dt.Destino = Escena.Texto("Copia", panel.transform);
        var fb = Escena.Objeto("Feedback").AddComponent<FeedbackEspecifico>();
        var bs = new[] { Escena.Boton("0", fb.transform), Escena.Boton("1", fb.transform) };
        for (int i = 0; i < 2; i++) { fb.FeedPanels.Add(Escena.Objeto("F" + i)); fb.FeedPanels[i].SetActive(false); }
        // Created before the button click at the end of this test.
        Escena.SistemaEventos();
        // 1000000 selects image 0, 500000 image 1 and 499999 image 2, so 500000 is the lowest
        // score for image 1.
        foreach (var (txt, img) in new[] { ("1000000pts.", 0), ("500000pts.", 1), ("499999pts.", 2) })
        {
            puntos.text = txt;
            panel.SetActive(true);
            Host.Step();
            Assert.Equal(new[] { img }, Enumerable.Range(0, 3).Where(i => pick.Imagenes[i].activeSelf));
            // UpdateText removes "pts." and wraps the number in its two fixed texts.
            Assert.Equal("Ganas " + txt.Replace("pts.", "") + "€", ut.GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(txt, dt.Destino.text);
            panel.SetActive(false);
        }
        Host.Click(bs[1].gameObject);
        Host.Step();
        fb.FeedBack();
        // Clicking button 1 and then calling FeedBack shows only panel 1.
        Assert.Equal(new[] { false, true }, fb.FeedPanels.Select(f => f.activeSelf));
    }

    // Animaciones del presentador, la peana y el feedback
    [Fact]
    public void Animaciones()
    {
        var log = new List<string>();
        var a = Animador(log, "Sube", "Baja", "Acierto", "Fallo", "Habla", "Saluda");
        // The peana and InvokeAnim components sit on the same object as the recording animator.
        var peana = a.gameObject.AddComponent<ControlPeana>();
        var inv = a.gameObject.AddComponent<InvokeAnim>();
        var pr = Escena.Objeto("Presentador").AddComponent<Presentador>();
        // One animator serves as both the presenter's and the student's, so every trigger lands in
        // the same log.
        pr.AnimPresentador = pr.Alumno = a; pr.alumno = Escena.Objeto("Alumno");
        pr.alumno.SetActive(false);
        // One frame lets the animator enter Idle, which becomes the first log entry.
        Host.Step();
        peana.SubirPeana(); peana.BajarPeana(); inv.Play(true); inv.Play(false);
        pr.CambiarAnimPresentador("Habla"); pr.CambiarAnimAlumno("Saluda"); pr.ActivarAlumno();
        // The calls are logged strictly in the order they were made.
        Assert.Equal(new[] { "Idle", "Sube", "Baja", "Acierto", "Fallo", "Habla", "Saluda" }, log);
        Assert.True(pr.alumno.activeSelf);
    }

    /// <summary>
    /// Adds its own name to a shared list each time its state is entered.
    /// </summary>
    sealed class Registro : StateMachineBehaviour
    {
        public List<string> log; public string nombre;
        public override void OnStateEnter(Animator a, AnimatorStateInfo i, int l) => log.Add(nombre);
    }

    // Un animador que anota cada estado en el que entra (el primero, Idle, es el de entrada)
    static Animator Animador(List<string> log, params string[] estados)
    {
        var a = Escena.Objeto("Anim").AddComponent<Animator>();
        // Idle is added first, so it becomes the entry state.
        foreach (var e in estados.Prepend("Idle"))
        {
            var r = ScriptableObject.CreateInstance<Registro>();
            r.log = log; r.nombre = e;
            a.AddState(e, 1, r);
        }
        return a;
    }

    // Pregunta de cuatro botones en su panel; "A" es la correcta
    static Quizz_Preguntas Pregunta(Concurso c, bool resetMode = false)
    {
        var p = Escena.Pregunta<Quizz_Preguntas>(c);
        p.Respuestas.AddRange(new[] { "A", "B", "C", "D" });
        p.ResetMode = resetMode;
        // The buttons sit in a RectTransform panel under the question.
        var panel = Escena.Objeto("Respuestas", p.transform, typeof(RectTransform)).transform;
        // The buttons start with empty labels. Boton later finds the correct one by the label "A",
        // so these labels must show the answers once the question is on screen.
        for (int i = 0; i < 4; i++) Escena.Boton("", panel);
        return p;
    }

    // Contesta cada pregunta que aparece (true: la correcta) y devuelve "Bueno"/"Malo" del final
    static string Jugar(Concurso c, params bool[] respuestas)
    {
        string final = null;
        // Each call adds new listeners that write only to this call's local variable.
        c.FinalBueno.AddListener(() => final = "Bueno");
        c.FinalMalo.AddListener(() => final = "Malo");
        int n = 0;
        // Gives up after 1000 frames and returns null if no final fired.
        for (int f = 0; f < 1000 && final == null; f++)
        {
            Host.Step();
            var q = c.Controller.PreguntaActual;
            // Clicks only when the current question is active, interactive and an answer is left.
            // After that the loop keeps stepping so timers and finals can still fire.
            if (!q || !q.gameObject.activeSelf || !q.PreguntaInteractiva || n >= respuestas.Length) continue;
            Host.Click(Boton(q, respuestas[n++]).gameObject);
        }
        return final;
    }

    /// <summary>
    /// A wrong answer picks the first button whose label is not "A". First throws if no button
    /// matches.
    /// </summary>
    static Button Boton(Quizz_Base q, bool bien) => q.GetComponentsInChildren<Button>().First(b => (b.GetComponentInChildren<TextMeshProUGUI>().text == "A") == bien);
}
