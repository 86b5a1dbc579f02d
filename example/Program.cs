// Ejemplo: el plató de un concurso, construido en código como lo dejaría la escena de Unity, y jugado paso a paso:
// tres preguntas (Quizz_Preguntas, Quizz_Ordena, Quizz_InputText), una respuesta mal y las demás bien.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

Host.Reset();
var plato = new GameObject("Concurso", typeof(AudioSource));
var controller = plato.AddComponent<Quizz_Controller>();
var concurso = plato.AddComponent<Concurso>();
concurso.Controller = controller;
concurso.Automatico = true;
concurso.PuntosFallo = -50;
controller.TxtAciertos = Texto("Puntos", plato.transform, "0pts.");
controller.TxtFallos = Texto("Rival", plato.transform, "0pts.");
concurso.TxtTiempo = Texto("Tiempo", Hijo("PanelTiempo", plato.transform), "");
controller.EventoFinal.AddListener(concurso.EventoFinal);
concurso.FinalBueno.AddListener(() => Console.WriteLine("Evento final: FinalBueno"));
concurso.FinalMalo.AddListener(() => Console.WriteLine("Evento final: FinalMalo"));

var capital = Pregunta<Quizz_Preguntas>("¿Cuál es la capital de Francia?");
capital.Respuestas.AddRange(new[] { "Madrid", "París", "Roma" });
// RespCorrecta is an index into Respuestas, so 1 is "París", while the play below answers this
// question with the first button.
capital.RespCorrecta = 1;
capital.ResetMode = false;
var panelCapital = Hijo("Respuestas", capital.transform);
var botonesCapital = new List<Button> { Boton("", panelCapital), Boton("", panelCapital), Boton("", panelCapital) };

var ordena = Pregunta<Quizz_Ordena>("Ordena la frase");
ordena.FraseOrdenada = Texto("Frase", ordena.transform);
var palabras = new[] { "El", "gato", "duerme" };
var botonesOrdena = new List<Button>();
var panelOrdena = Hijo("Palabras", ordena.transform);
for (int i = 0; i < palabras.Length; i++)
{
    // Each word's Id list holds only its own index, and the play clicks these buttons in the order
    // they are created here.
    ordena.Respuestas.Add(new Quizz_Base.RespuestaID<string> { Respuesta = palabras[i], Id = new List<int> { i } });
    botonesOrdena.Add(Boton("", panelOrdena));
}

var emergencias = Pregunta<Quizz_InputText>("¿A qué número se llama en una emergencia?");
emergencias.Respuesta = "112";
emergencias.TextoRespuesta = Hijo("Campo", emergencias.transform).gameObject.AddComponent<TMP_InputField>();
var teclas = new Dictionary<string, Button>();
var teclado = Hijo("Teclado", emergencias.transform);
foreach (var n in new[] { "1", "2" })
{
    teclas[n] = Boton(n, teclado);
    // Each pass of foreach gets its own n, so each listener keeps its own digit instead of all of
    // them sharing the last one.
    teclas[n].onClick.AddListener(() => emergencias.Boton_Numero(n));
}
var comprobar = Boton("Llamar", teclado);
comprobar.onClick.AddListener(() => emergencias.Boton_Check(comprobar));

// Juega: Unity despierta la escena y va dando frames
Esperar(capital);
Responder(botonesCapital[0]);
Esperar(ordena);
foreach (var b in botonesOrdena) Responder(b);
Esperar(emergencias);
// Each char is turned into a string key, so "112" presses 1, 1 and then 2; a digit with no key
// built above would make the dictionary lookup throw KeyNotFoundException.
foreach (var n in "112") Responder(teclas[n.ToString()]);
Responder(comprobar);
Host.Advance(3);
// The top-level return is the exit code: 0 only when Host recorded no errors and the root object
// has ended inactive, 1 otherwise.
return Host.Errores.Count == 0 && !plato.activeSelf ? 0 : 1;

void Esperar(Quizz_Base pregunta)
{
    // Steps frames until the question is both active in the hierarchy and interactive, giving up
    // after 500; on timeout it still prints, and the play goes on with no error raised here.
    for (int i = 0; i < 500 && !(pregunta.gameObject.activeInHierarchy && pregunta.PreguntaInteractiva); i++) Host.Step();
    Console.WriteLine($"Pregunta ({pregunta.GetType().Name}): {pregunta.Pregunta}");
}

void Responder(Button boton)
{
    // Reads the text of the "Texto" child that Boton creates, as it stands at the moment of the
    // click.
    Console.WriteLine($"  Respuesta: {boton.GetComponentInChildren<TextMeshProUGUI>().text}");
    Host.Click(boton.gameObject);
    Host.Advance(0.5f);
    Console.WriteLine($"  Puntos: {concurso.TxtPuntos.text}");
}

static Transform Hijo(string nombre, Transform padre)
{
    var go = new GameObject(nombre, typeof(RectTransform));
    // worldPositionStays is false, so the child keeps its local position, rotation and scale under
    // the new parent.
    go.transform.SetParent(padre, false);
    return go.transform;
}

static TextMeshProUGUI Texto(string nombre, Transform padre, string texto = "")
{
    var t = Hijo(nombre, padre).gameObject.AddComponent<TextMeshProUGUI>();
    t.text = texto;
    return t;
}

static Button Boton(string texto, Transform padre)
{
    var go = Hijo("Boton", padre).gameObject;
    go.AddComponent<Image>();
    Texto("Texto", go.transform, texto);
    return go.AddComponent<Button>();
}

T Pregunta<T>(string texto) where T : Quizz_Base
{
    var go = Hijo(typeof(T).Name, plato.transform).gameObject;
    // The object is made inactive before AddComponent, so in Unity the question's Awake waits
    // until the object is activated and sees the fields that are set after this call returns.
    go.SetActive(false);
    Texto("Pregunta", go.transform);
    var q = go.AddComponent<T>();
    q.Pregunta = texto;
    // Questions are added in the order they are built, and the play below waits for them in that
    // same order.
    controller.Preguntas.Add(q);
    return q;
}
