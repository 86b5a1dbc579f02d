/*
 * Runs each quiz question type inside a contest scene built by Escena, pressing its controls with
 * Host.Click and moving time with Host.Advance or Host.Step. It then reads hit and miss totals
 * from the contest controller. Each test builds one or more questions with their buttons and
 * advances one second before the first click. It checks interactability, colours, texts and
 * whether the question object is still active, covering a wrong answer, the retry or reset that
 * follows, and the final correct answer that closes the question.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Tipos de pregunta dentro del plató de un concurso: acierto, fallo y reintento de ResetMode
public class PreguntasTests : Prueba
{
    /// <summary>
    /// xUnit builds a new instance for every Fact, so each test gets its own contest and its totals
    /// start from zero.
    /// </summary>
    readonly Concurso c;
    public PreguntasTests() { c = Escena.Concurso(); }

    /// <summary>
    /// These read the controller on every access, so each assertion sees the totals at that moment
    /// rather than a cached value.
    /// </summary>
    int Aciertos => c.Controller.GetAciertos();
    int Fallos => c.Controller.GetFallos();

    // Botones de respuesta en un panel de la pregunta (el texto de la pregunta queda el primero)
    static Button[] Botones(Component q, int n)
    {
        // Labels are left empty; the assertions after the first Advance show the question writes
        // answer i into button i under this panel.
        var panel = Escena.Objeto("Respuestas", q.transform, typeof(RectTransform)).transform;
        return Enumerable.Range(0, n).Select(i => Escena.Boton("", panel)).ToArray();
    }
    /// <summary>
    /// The params ids become the Id list, so R("2", 1) is the answer "2" with Id [1]; one answer
    /// may carry several ids.
    /// </summary>
    static Quizz_Base.RespuestaID<string> R(string t, params int[] id) => new() { Respuesta = t, Id = id.ToList() };
    /// <summary>
    /// Takes the first TextMeshProUGUI found under the button, which is the label Escena.Boton
    /// creates.
    /// </summary>
    static string Texto(Button b) => b.GetComponentInChildren<TextMeshProUGUI>().text;
    static Color ColorDe(Component b) => b.GetComponent<Renderer>().material.color;
    /// <summary>
    /// Clicks happen in argument order with no time advanced between them, so a click during a
    /// check delay is ignored or accepted depending on the question.
    /// </summary>
    static void Clic(params Component[] bs) { foreach (var b in bs) Host.Click(b.gameObject); }

    [Fact]
    public void Preguntas_FalloSeReintentaYAcierto_SinResetModeElFalloCierra()
    {
        var p = Escena.Pregunta<Quizz_Preguntas>(c, "¿Capital de España?");
        p.Respuestas.AddRange(new[] { "Roma", "Madrid", "Lima" });
        p.RespCorrecta = 1;
        var b = Botones(p, 3);
        var p2 = Escena.Pregunta<Quizz_Preguntas>(c);
        p2.Respuestas.AddRange(new[] { "Sí", "No" });
        p2.ResetMode = false;
        var b2 = Botones(p2, 2);
        c.Controller.CheckResp = Escena.Clip(0.5f);
        // The first question only shows and fills its labels after this advance.
        Host.Advance(1);
        Assert.True(p.gameObject.activeSelf);
        Assert.Equal("¿Capital de España?", p.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal("Madrid", Texto(b[1]));

        Clic(b[0], b[1]); // mientras se comprueba no se puede elegir otra
        Assert.True(b.All(x => !x.interactable));
        Host.Advance(1);
        // Only b[0] counted: the click on b[1] came while the check was running, so the totals are
        // one miss and no hit.
        Assert.Equal((0, 1), (Aciertos, Fallos));
        Assert.True(p.gameObject.activeSelf && b.All(x => x.interactable));

        Clic(b[1]);
        // After the hit the next question in creation order is shown, so questions run one after
        // another.
        Host.Advance(2);
        Assert.Equal(1, Aciertos);
        Assert.False(p.gameObject.activeSelf);
        Assert.True(p2.gameObject.activeSelf);

        Clic(b2[1]);
        Host.Advance(2);
        // With ResetMode off, a wrong answer counts a miss and closes the question instead of
        // allowing a retry, bringing misses to 2.
        Assert.Equal((1, 2), (Aciertos, Fallos));
        Assert.False(p2.gameObject.activeSelf);
        // The controller's question list is empty once every question has closed.
        Assert.Empty(c.Controller.Preguntas);
    }

    [Fact]
    public void Preguntas3D_FalloEnRojoYSeReactiva_AciertoCierra()
    {
        var fps = Escena.Jugador(); // la pregunta lo desactiva: el cursor queda libre para hacer clic
        var p = Escena.Pregunta<Quizz_Preguntas3D>(c);
        var b = Escena.Botones3D(p, 3);
        p.Botones.AddRange(b);
        p.RespCorrecta = 2;
        // The miss is counted after the one-second clip, so the 1.5 s advance below covers the
        // whole wait before buttons re-enable in their original colour.
        p.FalloClip = Escena.Clip(1);
        Host.Advance(1);

        Clic(b[0]);
        Assert.Equal(p.ColorFallo, ColorDe(b[0]));
        Assert.True(b.All(x => !x.enabled));
        Host.Advance(1.5f);
        Assert.Equal(1, Fallos);
        Assert.True(b.All(x => x.enabled && ColorDe(x) == p.ColorOriginal));

        Clic(b[2]);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
        // Closing the question gives control back to the player: the controller is re-enabled and
        // the cursor hidden again.
        Assert.True(fps.enabled && !Cursor.visible);
    }

    [Fact]
    public void MultiPregunta_HayQueElegirTodasLasCorrectas_UnFalloLasReinicia()
    {
        var p = Escena.Pregunta<Quizz_MultiPregunta>(c, "¿Números primos?");
        p.Respuestas.AddRange(new[] { R("2", 1), R("3", 1), R("4", 0) });
        // Answers whose Id list contains 1 are correct here, that is "2" and "3"; "4" has Id 0.
        p.RespuestaCorrecta = 1;
        var b = Botones(p, 3);
        Host.Advance(1);
        Assert.Equal("3", Texto(b[1]));

        // One correct pick only disables that button; no hit is counted until every correct answer
        // is chosen.
        Clic(b[0]);
        Host.Advance(1);
        Assert.True(p.gameObject.activeSelf);
        Assert.False(b[0].interactable);
        Assert.Equal(0, Aciertos);

        Clic(b[2]);
        Host.Step();
        // A single Step is enough for the miss to be counted and for every button, including the
        // one already picked, to be re-enabled.
        Assert.Equal(1, Fallos);
        Assert.True(p.PreguntaInteractiva && b.All(x => x.interactable));

        // Picks are accepted in any order, here b[1] before b[0].
        Clic(b[1], b[0]);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }

    [Fact]
    public void MultiPregunta3D_TodasLasCorrectas_FalloSeReseteaAlSegundo()
    {
        var p = Escena.Pregunta<Quizz_MultiPregunta3D>(c);
        var b = Escena.Botones3D(p, 3);
        // The first two buttons get Id 1 and count as correct; the third gets Id 0.
        for (int i = 0; i < 3; i++) p.Respuestas.Add(new Quizz_MultiPregunta3D.RespuestaConecta { but3D = b[i], Id = i < 2 ? 1 : 0 });
        p.RespuestaCorrecta = 1;
        Host.Advance(1);
        p.gameObject.SetActive(false); // se oculta y se vuelve a mostrar
        p.gameObject.SetActive(true);

        Clic(b[0]);
        Assert.False(b[0].enabled);
        Assert.Equal(p.ColorAcierto, ColorDe(b[0]));
        Assert.True(p.gameObject.activeSelf);

        Clic(b[2]);
        // Unlike the 2D version, the miss is counted at once, and every button turns the miss
        // colour and is disabled.
        Assert.Equal(1, Fallos);
        Assert.True(b.All(x => !x.enabled && ColorDe(x) == p.ColorFallo));
        // After about one second the buttons return to their original colour and become clickable
        // again.
        Host.Advance(1.1f);
        Assert.True(b.All(x => x.enabled && ColorDe(x) == p.ColorOriginal));

        Clic(b[1], b[0]);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }

    [Fact]
    public void Ordena_PalabrasEnOrdenFormanLaFrase_FueraDeOrdenSeBorra()
    {
        var p = Escena.Pregunta<Quizz_Ordena>(c);
        // The Id is the word's position in the phrase: "El" 0, "gato" 1, "come" 2, given here out
        // of order.
        p.Respuestas.AddRange(new[] { R("come", 2), R("El", 0), R("gato", 1) });
        var b = Botones(p, 3);
        p.FraseOrdenada = Escena.Texto("Frase", p.transform);
        Host.Advance(1);

        Clic(b[1]);
        // Each correct word is appended with a trailing space.
        Assert.Equal("El ", p.FraseOrdenada.text);
        Assert.False(b[1].interactable);
        Clic(b[0]);
        // Picking "come" (position 2) while position 1 is expected clears the phrase, counts a
        // miss and re-enables every word.
        Assert.Equal("", p.FraseOrdenada.text);
        Assert.Equal(1, Fallos);
        Assert.True(b.All(x => x.interactable));

        Clic(b[1], b[2], b[0]);
        Assert.Equal("El gato come ", p.FraseOrdenada.text);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }

    [Fact]
    public void OrdenaFrase_FrasesNumeradas_TrasUnFalloSeNumeraDesdeUno()
    {
        var p = Escena.Pregunta<Quizz_OrdenaFrase>(c);
        p.Respuestas.AddRange(new[] { R("Se aclara", 2), R("Se moja", 0), R("Se enjabona", 1) });
        var b = Botones(p, 3);
        p.FraseOrdenada = Escena.Texto("Frase", p.transform);
        int bien = 0;
        // EventoAcierto fires on every correct pick, not only on completion.
        p.EventoAcierto.AddListener(() => bien++);
        Host.Advance(1);

        Clic(b[1]);
        // Each correct line is written as its number, a period, the text, a newline and a space.
        Assert.Equal("1. Se moja\n ", p.FraseOrdenada.text);
        Clic(b[0]);
        Assert.Equal("", p.FraseOrdenada.text);
        Assert.Equal(1, Fallos);
        Assert.True(b.All(x => x.interactable));

        Clic(b[1], b[2], b[0]);
        Assert.Equal("1. Se moja\n 2. Se enjabona\n 3. Se aclara\n ", p.FraseOrdenada.text);
        Host.Advance(1);
        // bien is 4: one correct pick before the miss plus three in the full run.
        Assert.Equal((1, 1, 4), (Aciertos, Fallos, bien));
        Assert.False(p.gameObject.activeSelf);
    }

    [Fact]
    public void Conecta_ParejasConElMismoId_UnaMalaReiniciaTodas()
    {
        var p = Escena.Pregunta<Quizz_Conecta>(c);
        p.Respuestas.AddRange(new[] { R("1", 0), R("uno", 0), R("2", 1), R("dos", 1) });
        var b = Botones(p, 4);
        Host.Advance(1);

        // "1" has Id 0 and "dos" Id 1, so this pair does not match, counts a miss and leaves every
        // button clickable.
        Clic(b[0], b[3]);
        Assert.Equal(1, Fallos);
        Assert.True(b.All(x => x.interactable));

        Clic(b[0], b[1]);
        Host.Step();
        // A matching pair disables both buttons while the others stay clickable; the question
        // stays open until all pairs are joined.
        Assert.True(!b[0].interactable && !b[1].interactable && b[2].interactable);
        Assert.True(p.gameObject.activeSelf);
        Assert.Equal(0, Aciertos);

        // A pair can be picked in either order.
        Clic(b[3], b[2]);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }

    /// <summary>
    /// Builds one card: an Image showing the current sprite, two arrow buttons, the shared sprite
    /// list and the index that counts as correct.
    /// </summary>
    static Flechas_ButtonQuizz Carta(Component q, Sprite[] s, int correcto)
    {
        var go = Escena.Objeto("Carta", q.transform, typeof(RectTransform), typeof(Image));
        var f = go.AddComponent<Flechas_ButtonQuizz>();
        f.RendererImagen = go.GetComponent<Image>();
        f.FlechaIzq = Escena.Boton("<", go.transform);
        f.FlechaDrc = Escena.Boton(">", go.transform);
        f.Sprites.AddRange(s);
        f.SpriteCorrecto = correcto;
        return f;
    }

    [Fact]
    public void Flechas_CicloDeSpritesYComprobacion()
    {
        var p = Escena.Pregunta<Quizz_Flechas>(c);
        var s = new[] { new Sprite(), new Sprite(), new Sprite() };
        var f = new[] { Carta(p, s, 1), Carta(p, s, 2) };
        p.BotonCheck = Escena.Boton("Comprobar", p.transform);
        Host.Advance(1);
        p.gameObject.SetActive(false); // se oculta y se vuelve a mostrar
        p.gameObject.SetActive(true);
        // Cards start at sprite index 0.
        Assert.Same(s[0], f[1].RendererImagen.sprite);

        // The left arrow moves forward: from index 0 to 1.
        Clic(f[0].FlechaIzq);
        Assert.Same(s[1], f[0].RendererImagen.sprite);
        // A wrong check counts a miss without resetting the cards, so card 0 keeps sprite 1 and
        // the controls stay clickable.
        Clic(p.BotonCheck); // la segunda carta sigue en 0
        Assert.Equal(1, Fallos);
        Assert.True(p.BotonCheck.interactable && f[1].FlechaDrc.interactable);
        Assert.Same(s[1], f[0].RendererImagen.sprite);

        Clic(f[1].FlechaDrc); // de 0 da la vuelta a la última
        Assert.Same(s[2], f[1].RendererImagen.sprite);
        Clic(p.BotonCheck);
        Host.Advance(1);
        // Both cards now show their correct index (1 and 2), so the check counts a hit and closes
        // the question.
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }

    /// <summary>
    /// Builds one 3D card whose three child objects are shown one at a time; ObjectCorrecto is the
    /// index of the right one.
    /// </summary>
    static Flechas_ButtonQuizz3D Carta3D(Component q, int correcto)
    {
        var go = Escena.Objeto("Carta", q.transform);
        var f = go.AddComponent<Flechas_ButtonQuizz3D>();
        f.FlechaIzq = Escena.Boton3D("<", go.transform);
        f.FlechaDrc = Escena.Boton3D(">", go.transform);
        for (int i = 0; i < 3; i++) f.Objects.Add(Escena.Objeto("Objeto" + i, go.transform));
        f.ObjectCorrecto = correcto;
        return f;
    }

    [Fact]
    public void Flechas3D_CicloDeObjetosYComprobacion()
    {
        var p = Escena.Pregunta<Quizz_Flechas3D>(c);
        var f = new[] { Carta3D(p, 1), Carta3D(p, 0) };
        p.BotonCheck = Escena.Boton3D("Comprobar", p.transform);
        Host.Advance(1);
        p.gameObject.SetActive(false); // se oculta y se vuelve a mostrar
        p.gameObject.SetActive(true);
        // Only the object at the current index is active; the card starts at index 0.
        Assert.True(f[0].Objects[0].activeSelf && !f[0].Objects[1].activeSelf);

        // Both cards move from 0 to 1, which is right for card 0 (correct 1) and wrong for card 1
        // (correct 0).
        Clic(f[0].FlechaIzq, f[1].FlechaIzq);
        Assert.True(f[0].Objects[1].activeSelf && !f[0].Objects[0].activeSelf);
        Clic(p.BotonCheck);
        Assert.Equal(1, Fallos);
        Assert.True(p.BotonCheck.enabled && f[1].FlechaDrc.enabled);

        // The right arrow takes card 1 from index 1 back to 0, its correct object.
        Clic(f[1].FlechaDrc);
        Assert.True(f[1].Objects[0].activeSelf);
        Clic(p.BotonCheck);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }

    [Fact]
    public void InputText_TecladoYEscritura_PalabrotasTapadas_SinDistinguirMayusculas()
    {
        var p = Escena.Pregunta<Quizz_InputText>(c);
        p.Respuesta = "sos";
        p.TextoRespuesta = Escena.Objeto("Respuesta", p.transform, typeof(RectTransform)).AddComponent<TMP_InputField>();
        // Each key appends its own text through Boton_Numero.
        var teclas = new[] { "S", "O" }.Select(t => { var k = Escena.Boton(t, p.transform); k.onClick.AddListener(() => p.Boton_Numero(t)); return k; }).ToArray();
        var borrar = Escena.Boton("Borrar", p.transform);
        borrar.onClick.AddListener(p.Boton_Borrar);
        var llamar = p.BotonLlamada = Escena.Boton("Llamar", p.transform);
        llamar.onClick.AddListener(() => p.Boton_Check(llamar));
        Host.Advance(1);

        Clic(teclas[0], teclas[1]);
        // "SO" differs from "sos", so checking it counts a miss and empties the field while the
        // keys stay usable.
        Assert.Equal("SO", p.TextoRespuesta.text);
        Clic(llamar);
        Assert.Equal(1, Fallos);
        Assert.Equal("", p.TextoRespuesta.text);
        Assert.True(llamar.interactable && teclas[0].interactable);

        p.TextoRespuesta.text = "joder, sos";
        // Setting the text runs the filter, which replaces a listed word with as many asterisks as
        // it has letters.
        Assert.Equal("*****, sos", p.TextoRespuesta.text);
        // Matching ignores case ("MIERDA") and only replaces whole words, so "joderse" stays; the
        // out value counts the two replaced words.
        Assert.Equal("**** ****** joderse", SwearWordsFilter.ReplaceBadWords("puta MIERDA joderse", SwearWordsFilter.BadWords, out int palabrotas));
        Assert.Equal(2, palabrotas);
        Clic(borrar);
        Assert.Equal("", p.TextoRespuesta.text);

        // "SOS" matches the answer "sos" because the comparison ignores case.
        Clic(teclas[0], teclas[1], teclas[0], llamar);
        Host.Advance(1);
        Assert.Equal((1, 1), (Aciertos, Fallos));
        Assert.False(p.gameObject.activeSelf);
    }
}
