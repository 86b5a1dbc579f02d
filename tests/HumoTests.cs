using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HumoTests : Prueba
{
    [Fact]
    public void ConcursoConPreguntas()
    {
        var c = Escena.Concurso();
        var p = Escena.Pregunta<Quizz_Preguntas>(c);
        p.Respuestas.AddRange(new[] { "A", "B", "C" });
        p.RespCorrecta = 1;
        var botones = new[] { Escena.Boton("", p.transform), Escena.Boton("", p.transform), Escena.Boton("", p.transform) };
        bool bueno = false;
        c.FinalBueno.AddListener(() => bueno = true);
        Host.Advance(3);
        Assert.True(p.gameObject.activeSelf);
        Host.Click(botones[1].gameObject);
        Host.Advance(3);
        Assert.Equal("100pts.", c.TxtPuntos.text);
        Assert.True(bueno);
    }
}
