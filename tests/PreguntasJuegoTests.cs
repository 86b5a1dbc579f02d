/*
 * Tests each question type of the quiz show. Plato builds a Concurso with one inactive question of
 * type T and records FinalBueno in bueno. Each test then wires the controls the question reads,
 * drives clicks, drags, keys and time through Host, and checks the score text, whether the
 * question is active, and the counters. Fallada and Acertada are the shared checks for a miss and
 * a hit; they read c and bueno, so they need Plato to have run first. As the score texts show, a
 * miss subtracts 50 and a hit adds 100: -50 followed by +100 gives the 50pts. that Acertada
 * expects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PreguntasJuegoTests : Prueba
{
    /// <summary>
    /// Set by Plato; bueno becomes true when the show ends well.
    /// </summary>
    Concurso c;
    bool bueno;

    // Plató con una pregunta del tipo T (hija inactiva) y FinalBueno anotado
    T Plato<T>() where T : Quizz_Base
    {
        c = Escena.Concurso();
        c.FinalBueno.AddListener(() => bueno = true);
        return Escena.Pregunta<T>(c);
    }

    /// <summary>
    /// Creates a child of padre at a local position with the given components.
    /// </summary>
    static GameObject Hijo(Component padre, string nombre, Vector3 pos, params System.Type[] tipos)
    {
        var go = Escena.Objeto(nombre, padre.transform, tipos);
        go.transform.localPosition = pos;
        return go;
    }

    // Tras un fallo con ResetMode la pregunta sigue, con los 50 puntos que resta el fallo
    void Fallada(Quizz_Base q)
    {
        // One frame lets the miss update the score text before it is read.
        Host.Step();
        Assert.Equal("-50pts.", c.TxtPuntos.text);
        Assert.True(q.gameObject.activeSelf);
        Assert.False(bueno);
    }

    // Tras el acierto final la pregunta se cierra y el concurso acaba bien
    void Acertada(Quizz_Base q)
    {
        Assert.Equal("50pts.", c.TxtPuntos.text);
        Assert.False(q.gameObject.activeSelf);
        Assert.True(bueno);
    }

    [Fact]
    public void Sliders_CadaUnoEnSuRespuesta()
    {
        var q = Plato<Quizz_Sliders>();
        var s = new List<Slider>();
        // Two sliders from 0 to 10 in whole steps, with answers 3 and 7, each labelled "R"
        // followed by its answer.
        foreach (int r in new[] { 3, 7 })
        {
            var sl = Hijo(q, "Slider", Vector3.zero, typeof(RectTransform)).AddComponent<Slider>();
            sl.maxValue = 10; sl.wholeNumbers = true;
            Escena.Texto("Texto", sl.transform);
            q.Respuestas.Add(new Quizz_Base.RespuestaID<string> { Respuesta = "R" + r, Id = new List<int> { r } });
            s.Add(sl);
        }
        q.BotonCheck = Escena.Boton("Comprobar", q.transform);
        Host.Advance(1);
        Assert.Equal("R7", s[1].GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        // 3 and 6 leave one slider wrong, so the check misses, while the sliders and the button
        // stay usable for another try.
        s[0].value = 3; s[1].value = 6;
        Host.Click(q.BotonCheck.gameObject);
        Fallada(q);
        Assert.True(q.BotonCheck.interactable && s[1].interactable);
        // Correcting the second slider to 7 makes the check pass.
        s[1].value = 7;
        Host.Click(q.BotonCheck.gameObject);
        Host.Step();
        Acertada(q);
    }

    [Fact]
    public void Rulas_SeGiranManteniendoYAceptanElMargen()
    {
        var q = Plato<Quizz_Rulas>();
        c.UsarTiempo = c.UsarVidas = true;
        // In percent mode the answer 60 reads "60%".
        q.EsPorcentaje = true; q.Handicap = 10; q.Subfijo = "%"; q.MargenError = 5;
        EventTrigger Boton(string n) => Hijo(q, n, Vector3.zero, typeof(Button), typeof(EventTrigger)).GetComponent<EventTrigger>();
        var eje = new Quizz_Rulas.AxisRulas
        {
            Respuesta = 60, TextoAxis = Escena.Texto("Valor", q.transform), positiveBoton = Boton("+"), negativeBoton = Boton("-"),
            Rula = Hijo(q, "Rula", Vector3.zero).transform, target = Hijo(q, "Target", new Vector3(50, 0, 0)).transform,
            positivePunto = Hijo(q, "Max", new Vector3(100, 0, 0)).transform, negativePunto = Hijo(q, "Min", Vector3.zero).transform, _Velocidad = Vector3.right
        };
        q._Axis.Add(eje);
        q.ButtonCheck = Escena.Boton("Comprobar", q.transform);
        q.AciertoClip = Escena.Clip(1);
        Host.Advance(1);
        Assert.Equal("60%", eje.TextoAxis.text);
        Assert.Equal(180, eje.Rula.localEulerAngles.z, 1);
        // Holding + for ten frames leaves the value between 35 and 45, so the check misses.
        Host.PointerDown(eje.positiveBoton.gameObject);
        Host.Step(10);
        Host.PointerUp(eje.positiveBoton.gameObject);
        Host.Step(3);
        Assert.InRange(float.Parse(eje.TextoAxis.text.TrimEnd('%')), 35, 45);
        Host.Click(q.ButtonCheck.gameObject);
        Fallada(q);
        // Holding − for the same ten frames brings the value close enough to 60 for the next check
        // to pass.
        Host.PointerDown(eje.negativeBoton.gameObject);
        Host.Step(10);
        Host.PointerUp(eje.negativeBoton.gameObject);
        Host.Click(q.ButtonCheck.gameObject);
        Host.PointerDown(eje.positiveBoton.gameObject); // mientras suena el acierto
        Host.PointerUp(eje.positiveBoton.gameObject);
        // This covers the 1 s success clip, after which the question has closed.
        Host.Advance(1.1f);
        Acertada(q);
    }

    /// <summary>
    /// A QuickTime question with its fill image, a 0-100 slider starting at 50, and a press button
    /// under it.
    /// </summary>
    Quizz_QuickTime QuickTime()
    {
        var q = Plato<Quizz_QuickTime>();
        q.Fill = Hijo(q, "Fill", Vector3.zero, typeof(Image)).GetComponent<Image>();
        q.slider = Hijo(q, "Barra", Vector3.zero, typeof(RectTransform)).AddComponent<Slider>();
        q.slider.maxValue = 100; q.slider.value = 50;
        Escena.Boton("Pulsa", q.transform);
        return q;
    }

    [Fact]
    public void QuickTime_LlenarAntesDeQueSeVacie()
    {
        var q = QuickTime();
        var cambio = Hijo(q, "Aguja", Vector3.zero).AddComponent<QuickTime_SliderChange>();
        cambio.MiQuickTime = q;
        var rango = Hijo(q, "Rango", new Vector3(0, 10, 0)).transform;
        // Every slider change moves the needle through SetPositionX.
        q.slider.onValueChanged.AddListener(v => cambio.SetPositionX(rango));
        bool fin = false;
        cambio.EventoFinal.AddListener(() => fin = true);
        var boton = q.GetComponentInChildren<Button>(true).gameObject;
        // Left alone the bar drains. After 5.5 s in total the question has missed and the slider
        // is back between 40 and 50.
        Host.Advance(2);
        Assert.Equal(3, cambio.transform.localPosition.x, 0);
        Host.Advance(3.5f);
        Fallada(q);
        Assert.InRange(q.slider.value, 40, 50);
        // Twelve clicks fill the bar and move the needle to x = 10. The next step completes the
        // question and fires EventoFinal.
        for (int i = 0; i < 12; i++) Host.Click(boton);
        Assert.Equal(10, cambio.transform.localPosition.x, 3);
        Host.Step();
        Acertada(q);
        Assert.True(fin);
    }

    [Fact]
    public void QuickTime_ConAreaSoloCuentaConLaBolaDentro()
    {
        var q = QuickTime();
        // VelocidadBajada 0 stops the bar from draining on its own, so only clicks change it.
        q.UseArea = true; q.VelocidadBajada = 0; q.VelocidadBola = 5; q.MaxSlidePosBola = 200;
        q.Bola = Hijo(q, "Bola", new Vector3(0, -100, 0), typeof(BoxCollider2D), typeof(QuickTime_Bola));
        q.Bola.SetActive(false);
        q.Area = Hijo(q, "Area", Vector3.zero, typeof(BoxCollider2D));
        q.Area.GetComponent<BoxCollider2D>().size = new Vector2(10, 20);
        var boton = q.GetComponentInChildren<Button>(true).gameObject;
        Host.Advance(0.5f);
        // A click while the ball is outside the area costs 5: 50 becomes 45.
        Host.Click(boton);
        Assert.Equal(45, q.slider.value);
        while (!q.Bola.GetComponent<QuickTime_Bola>().DentroArea) Host.Step();
        // Once the ball is inside the area, a click adds 5: 45 becomes 50.
        Host.Click(boton);
        Assert.Equal(50, q.slider.value);
    }

    [Fact]
    public void Ritmos_NotasSobreElHolderAlPulsar()
    {
        var q = Plato<Quizz_Ritmos>();
        q.BPM = 50; q.MaxFallos = 2; q.AciertoClip = q.FalloClip = Escena.Clip(0.1f);
        q.notesParent = Hijo(q, "Notas", Vector3.zero).transform;
        // Two notes at local x 100 and 300 under notesParent, with the holder at x 0, pressed with
        // A or clicked.
        var notas = new[] { 100, 300 }.Select(x => Hijo(q.notesParent, "Nota", new Vector3(x, 0, 0), typeof(BoxCollider2D), typeof(Ritmos_Nota))).ToArray();
        var holder = Hijo(q, "NotaHolder", Vector3.zero, typeof(Image), typeof(Button), typeof(Ritmos_Holder));
        holder.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
        holder.GetComponent<Ritmos_Holder>().KeyToPress = KeyCode.A;
        Host.Advance(0.5f);
        // Space starts the notes. An early click on the holder with no note over it is not counted
        // as a miss.
        Host.PressKey(KeyCode.Space);
        Host.Step(2);
        Host.Click(holder);
        Host.Step();
        Assert.Equal(0, c.Controller.GetFallos());
        // Letting both notes pass reaches MaxFallos 2. The question records a miss, and
        // notesParent is back at zero.
        Host.Advance(1.4f);
        Fallada(q);
        Assert.Equal(Vector3.zero, q.notesParent.localPosition);
        // In the second run, pressing A as each note reaches the holder hits it and hides the
        // note; the two hits pass the question.
        Host.PressKey(KeyCode.Space);
        Host.Advance(1);
        Host.PressKey(KeyCode.A);
        Host.Advance(2);
        Assert.False(notas[0].activeSelf);
        Host.PressKey(KeyCode.A);
        Host.Advance(0.5f);
        Acertada(q);
    }

    [Fact]
    public void DragDrop2D_CadaItemASuHolder()
    {
        var q = Plato<Quizz_DragDrop2D_Texto>();
        var items = new GameObject[3]; var holders = new GameObject[2];
        items[2] = Hijo(q, "Item", new Vector3(200, 0, 0), typeof(RectTransform), typeof(Image), typeof(Quizz_DragItem));
        // Items and holders of types 0 and 1. Each holder has an inactive title child that is
        // shown when the holder fills.
        for (int t = 0; t < 2; t++)
        {
            items[t] = Hijo(q, "Item", new Vector3(100 * t, 0, 0), typeof(RectTransform), typeof(Image), typeof(Quizz_DragItem));
            items[t].GetComponent<Quizz_DragItem>().Tipo = t;
            holders[t] = Hijo(q, "Holder", new Vector3(100 * t, 300, 0), typeof(RectTransform), typeof(Quizz_DragHolder));
            holders[t].GetComponent<Quizz_DragHolder>().Tipo = t;
            Escena.Texto("Titulo", holders[t].transform).gameObject.SetActive(false);
        }
        bool lleno = false;
        holders[0].GetComponent<Quizz_DragHolder>().Llenado.AddListener(() => lleno = true);
        Host.Advance(0.5f);
        // Dropping item 0 on holder 0 fills it: Llenado fires, the title shows and the item is
        // hidden.
        Host.Drag(items[0], holders[0]);
        Assert.True(lleno && holders[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.False(items[0].activeSelf);
        // A wrong type sends the item back to its start (100, 0, 0) and counts as a miss.
        Host.Drag(items[1], holders[0]);
        Assert.Equal(new Vector3(100, 0, 0), items[1].transform.position);
        Fallada(q);
        Host.Drag(items[2], holders[0]); // de su tipo, pero el holder ya está lleno
        Host.Step();
        // A drop on a full holder is a second miss, making -100, and item 2 goes back to where it
        // was.
        Assert.Equal(("-100pts.", new Vector3(200, 0, 0)), (c.TxtPuntos.text, items[2].transform.position));
        // Item 1 on holder 1 is a hit: +100 brings the score to 0 and the question closes.
        Host.Drag(items[1], holders[1]);
        Host.Step();
        Assert.Equal(("0pts.", false), (c.TxtPuntos.text, q.gameObject.activeSelf));
    }

    // Quizz_DragDrop: piezas (prefabs) en SpawnPoints y holders a la misma distancia de la cámara del jugador
    Quizz_DragDrop DragDrop3D(out DropHolder[] h, out Transform[] sp, bool elastico = false)
    {
        Escena.Jugador();
        var q = Plato<Quizz_DragDrop>();
        // A fixed order keeps each piece at the spawn point of the same index.
        q.RandomOrder = false;
        q.PadreHolders = Hijo(q, "Holders", Vector3.zero).transform;
        h = new DropHolder[2]; sp = new Transform[2];
        for (int t = 0; t < 2; t++)
        {
            // Each piece becomes a prefab. With elastico it is wrapped in a Muelle parent, and
            // that parent becomes the prefab.
            var pieza = new GameObject("Pieza", typeof(BoxCollider), typeof(Rigidbody), typeof(Dragable), typeof(ThrowObject));
            pieza.GetComponent<Rigidbody>().useGravity = false;
            pieza.GetComponent<Dragable>().Tipo = t;
            pieza.GetComponent<Dragable>().Elastico = elastico;
            if (elastico) pieza.transform.SetParent(new GameObject("Muelle").transform, false);
            q.Prefabs.Add(Host.Prefab(elastico ? pieza.transform.parent.gameObject : pieza));
            sp[t] = Hijo(q, "Spawn", new Vector3(2 * t - 1, 0.6f, 3)).transform;
            q.SpawnPoint.Add(sp[t]);
            // Holders sit 2 m above their spawn points at the same depth, z = 3.
            var go = Hijo(q.PadreHolders, "Holder", new Vector3(2 * t - 1, 2.6f, 3), typeof(MeshRenderer), typeof(BoxCollider), typeof(DropHolder));
            go.GetComponent<BoxCollider>().isTrigger = true;
            h[t] = go.GetComponent<DropHolder>();
            h[t].Tipo = t;
        }
        // The test shows that a drop on holder 1 before holder 0 is filled is neither accepted nor
        // counted as a miss.
        h[1].PrevDrop = h[0];
        return q;
    }

    // Agarra con Use la pieza bajo el puntero en 'de', la lleva hasta 'a' y suelta
    static void Llevar(Transform de, Transform a)
    {
        var cam = Camera.main;
        // Screen positions come from the main camera. One frame with Use held grabs the piece, two
        // frames carry it, and releasing drops it.
        Host.Action("MoveMouse", (Vector2)cam.WorldToScreenPoint(de.position));
        Host.Action("Use", true);
        Host.Step();
        Host.Action("MoveMouse", (Vector2)cam.WorldToScreenPoint(a.position));
        Host.Step(2);
        Host.Action("Use", false);
        Host.Step();
    }

    [Fact]
    public void DragDrop_PiezasEnSusHoldersPorOrden()
    {
        var q = DragDrop3D(out var h, out var sp);
        int aciertos = 0;
        q.EventoAcierto.AddListener(() => aciertos++);
        Host.Advance(0.5f);
        // Dropping on holder 1 before holder 0 gives no miss, and spawn point 1 still holds its
        // piece.
        Llevar(sp[1], h[1].transform);
        Assert.Equal(0, c.Controller.GetFallos());
        Assert.Equal(1, sp[1].childCount);
        // The type-1 piece on holder 0 is a miss, and the piece returns to spawn point 1.
        Llevar(sp[1], h[0].transform);
        Assert.Equal(1, sp[1].childCount);
        Fallada(q);
        // Type 0 on holder 0 is a hit: the holder is full, the piece is shown inside it, and
        // EventoAcierto fires once.
        Llevar(sp[0], h[0].transform);
        Assert.True(h[0].Lleno && h[0].transform.GetChild(0).gameObject.activeInHierarchy);
        Assert.Equal(1, aciertos);
        Llevar(sp[1], h[1].transform);
        Host.Step();
        Acertada(q);
    }

    [Fact]
    public void DragDrop_ElasticoInfiniteRespawnYTotalReset()
    {
        var q = DragDrop3D(out var h, out var sp, true);
        q.InfiniteRespawn = q.TotalReset = true;
        // Without the order link, holder 1 accepts a drop straight away.
        h[1].PrevDrop = null;
        int aciertos = 0;
        q.EventoAcierto.AddListener(() => aciertos++);
        Host.Advance(0.5f);
        // The dropped spring sits under holder 0 with its piece kinematic, and InfiniteRespawn
        // puts a new one at spawn point 0.
        Llevar(sp[0], h[0].transform);
        Host.Step();
        var muelle = h[0].transform.GetChild(0);
        Assert.True(muelle.gameObject.activeSelf && muelle.GetChild(0).GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(1, sp[0].childCount);
        // Type 0 on holder 1 misses. With TotalReset the filled holder 0 is emptied, and each
        // spawn point holds one piece again.
        Llevar(sp[0], h[1].transform);
        Fallada(q);
        Assert.Equal(1, aciertos);
        Assert.False(h[0].Lleno);
        Assert.Equal(0, h[0].transform.childCount);
        Assert.Equal(1, sp[0].childCount);
        Assert.Equal(1, sp[1].childCount);
    }

    [Fact]
    public void Empty_SeMuestraYTerminaSola()
    {
        var q = Plato<Quizz_Empty>();
        q.Pregunta = "Info";
        // Finishing the first question triggers the transition to the next one.
        q.EventoFinal.AddListener(c.AnimTransicion);
        var q2 = Escena.Pregunta<Quizz_Empty>(c);
        // The question shows its text and ends on its own within 0.1 s, after which q2 is active.
        Host.Step(3);
        Assert.True(q.gameObject.activeSelf);
        Assert.Equal("Info", q.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Host.Advance(0.1f);
        Assert.False(q.gameObject.activeSelf);
        Assert.True(q2.gameObject.activeSelf);
        // q2 ends the show well, and no points are scored either way.
        Host.Advance(0.3f);
        Assert.True(bueno);
        Assert.Equal("0pts.", c.TxtPuntos.text);
    }

    // Barre con el ratón pulsado las letras dadas, en orden
    static void Barrer(params Quizz_Letras[] ls)
    {
        // Mouse0 stays held across all letters, one frame per letter, then one more frame after
        // release ends the stroke.
        Host.HoldKey(KeyCode.Mouse0);
        foreach (var l in ls) { Host.MousePosition(Camera.main.WorldToScreenPoint(l.transform.position)); Host.Step(); }
        Host.ReleaseKey(KeyCode.Mouse0);
        Host.Step();
    }

    [Fact]
    public void SopaLetras_PalabrasBarridasConElPuntero()
    {
        // A main camera at x = 1 is centred on the three letter columns at x 0, 1 and 2.
        Escena.Objeto("Camara", null, typeof(Camera)).tag = "MainCamera";
        Camera.main.transform.position = new Vector3(1, 0, -10);
        var q = Plato<Quizz_SopaLetras>();
        c.UsarTiempo = c.UsarVidas = true; c.Tiempo = 20;
        var siguiente = Escena.Pregunta<Quizz_Preguntas>(c);
        q.Palabras.AddRange(new[] { "Sol", "Mar" });
        var l = new Dictionary<char, Quizz_Letras>();
        var letra = Host.Prefab(Hijo(q, "Letra", Vector3.zero, typeof(BoxCollider), typeof(MeshRenderer), typeof(Quizz_Letras)));
        Hijo(letra.transform, "Texto", Vector3.zero).AddComponent<TextMesh>();
        int i = 0;
        foreach (char ch in "SOLRAM") // copias de un prefab
        {
            var go = Object.Instantiate(letra, q.transform);
            // Three columns: S, O and L on row 0, and R, A and M on row -1, so R is under S and M
            // is under L.
            go.transform.localPosition = new Vector3(i % 3, -(i++ / 3), 0);
            go.GetComponentInChildren<TextMesh>(true).text = ch.ToString();
            l[ch] = go.GetComponent<Quizz_Letras>();
        }
        Host.Advance(0.5f);
        // SOL and its reverse are both swept. Found letters take ColorAcierto, and untouched
        // letters keep ColorOriginal.
        Barrer(l['S'], l['O'], l['L']);
        Barrer(l['L'], l['O'], l['S']);
        Assert.Equal(q.ColorAcierto, l['O'].rend.material.color);
        Assert.Equal(q.ColorOriginal, l['R'].rend.material.color);
        // RA is not a word, so it is a miss: A shows ColorFallo and is back to ColorOriginal 0.6 s
        // later.
        Barrer(l['R'], l['A']);
        Fallada(q);
        Assert.Equal(q.ColorFallo, l['A'].rend.material.color);
        Host.Advance(0.6f);
        Assert.Equal(q.ColorOriginal, l['A'].rend.material.color);
        // RAM completes the puzzle: 50 points after the earlier miss, and the next question opens
        // with its 20 s timer.
        Barrer(l['R'], l['A'], l['M']);
        Host.Advance(1.5f);
        Assert.Equal(("50pts.", false, true), (c.TxtPuntos.text, q.gameObject.activeSelf, siguiente.gameObject.activeSelf));
        Assert.Equal("19", c.TxtTiempo.text);           // el tiempo de la siguiente corre
    }

    [Fact]
    public void AtrapaUnivercoins_SoloQuedanLasCoinsDeLaCorrecta()
    {
        var q = Plato<Quizz_AtrapaUnivercoins>();
        var q2 = Escena.Pregunta<Quizz_AtrapaUnivercoins>(c);
        // The bank starts at 500000 taken from the points text. Points per hit and per miss are
        // zeroed, so the score is only the money kept.
        c.Controller.TxtAciertos.text = "500000pts.";
        c.PuntosAcierto = c.PuntosFallo = 0;
        var fajo = Host.Prefab(Escena.Objeto("Fajo"));
        Atrapa_ButtonQuizz[] Respuestas(Quizz_AtrapaUnivercoins q)
        {
            q.Respuestas.AddRange(new[] { "A", "B", "C", "D" });
            q.TxtCoinsAcumulados = Escena.Texto("Bote", q.transform);
            var r = new Atrapa_ButtonQuizz[4];
            for (int i = 0; i < 4; i++)
            {
                r[i] = Hijo(q, "Respuesta", Vector3.zero).AddComponent<Atrapa_ButtonQuizz>();
                r[i].TmpRespuesta = Escena.Texto("Texto", r[i].transform);
                r[i].TmpCoins = Escena.Texto("Coins", r[i].transform);
                r[i].BotonSumar = Escena.Boton("+", r[i].transform);
                r[i].BotonRestar = Escena.Boton("-", r[i].transform);
                (r[i].PrefabDinero, r[i].SpawnDinero) = (fajo, Hijo(r[i], "Dinero", Vector3.zero).transform);
            }
            q.BotonCheck = Escena.Boton("Comprobar", q.transform);
            return r;
        }
        var (r, r2) = (Respuestas(q), Respuestas(q2));
        var k = c.gameObject.AddComponent<Comodines>();
        (k.Controller, k.ConcursoController, k.AS, k.BotonPista) = (c.Controller, c, c.AS, Escena.Boton("Pista", c.transform));
        // Clicks + when veces is positive and − when it is negative, |veces| times.
        void Pon(int i, int veces) { for (int k = 0; k < System.Math.Abs(veces); k++) Host.Click((veces > 0 ? r[i].BotonSumar : r[i].BotonRestar).gameObject); }
        Host.Advance(0.5f);
        Assert.Equal("B", r[1].TmpRespuesta.text);
        Assert.Equal("500000", q.TxtCoinsAcumulados.text);
        // Each click moves 100000. The sixth click goes beyond the 500000 bank, so after one
        // removal B holds 400000, and with money left unplaced Comprobar is disabled.
        Pon(1, 6);
        Assert.True(q.BotonCheck.interactable);
        Pon(1, -1);
        Assert.Equal("400000", r[1].TmpCoins.text);
        Assert.False(q.BotonCheck.interactable);
        // With nothing on A, the correct answer as the next check shows, this check is a miss. The
        // round resets: the bank is back to 500000, and placed coins and money piles are cleared.
        Pon(2, 1);
        q.ComodinCoins(true);
        Host.Click(q.BotonCheck.gameObject);
        Host.Step();
        Assert.Equal(1, c.Controller.GetFallos());
        Assert.Equal("500000", q.TxtCoinsAcumulados.text);
        Assert.Equal("0", r[1].TmpCoins.text);
        Assert.Equal(0, r[1].SpawnDinero.childCount + r[2].SpawnDinero.childCount);
        // 200000 on A and 300000 on C: only the money on A is kept, giving 200000 points.
        Pon(0, 2); Pon(2, 3);
        Host.Click(q.BotonCheck.gameObject);
        Host.Step();
        Assert.Equal("200000pts.", c.TxtPuntos.text);

        // La pista devuelve al bote el dinero de las bloqueadas; perdido todo, la pregunta acaba sin reintento
        r = r2;
        Host.Advance(0.5f);
        // After 100000 each on B and C, the hint leaves exactly one of answers 1 to 3 unblocked.
        // Blocked answers show 0, and the bank shows 200000 minus what sits on the free answer.
        Pon(1, 1); Pon(2, 1);
        Host.Click(k.BotonPista.gameObject);
        int libre = Enumerable.Range(1, 3).Single(i => !r[i].CheckBloqued());
        Assert.All(r.Where(b => b.CheckBloqued()), b => Assert.Equal("0", b.TmpCoins.text));
        Assert.Equal((200000 - r[libre].GetCoins()).ToString(), q2.TxtCoinsAcumulados.text);
        // Putting the rest on that wrong answer loses everything: 0 points, the question closes
        // without a retry, a second miss is recorded, and the show still ends through FinalBueno.
        Pon(libre, 2);
        Host.Click(q2.BotonCheck.gameObject);
        Host.Step();
        Assert.Equal("0pts.", c.TxtPuntos.text);
        Assert.False(q2.gameObject.activeSelf);
        Assert.Equal(2, c.Controller.GetFallos());
        Assert.True(bueno);
    }
}
