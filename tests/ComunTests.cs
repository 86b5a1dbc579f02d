/*
 * xUnit tests that build small scenes through Escena, drive frames and the clock through Host, and
 * then assert on what the game's components leave behind: transforms, active flags, audio
 * playback, destroyed objects and stored data. The tests share static state such as Time,
 * PlayerPrefs, ScormService.LMS and MenuController.GamePaused, which is why the assembly turns off
 * parallel test runs. Vectors are compared with Cerca, which accepts a distance below 0.001 and
 * puts the actual value in the failure message.
 */
using System.Collections.Generic;
using System.Linq;
using Scorm;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ComunTests : Prueba
{
    static void Cerca(Vector3 e, Vector3 r) => Assert.True((e - r).magnitude < 1e-3f, $"{r}");

    /// <summary>
    /// Camera is prepended to any extra component types, and the MainCamera tag marks the object as
    /// the scene's main camera, which the audio fallback test below relies on.
    /// </summary>
    static GameObject Camara(params System.Type[] t)
    {
        var c = Escena.Objeto("Camara", null, t.Prepend(typeof(Camera)).ToArray());
        c.tag = "MainCamera";
        return c;
    }

    [Fact]
    public void ObjetosQueSiguen()
    {
        Camara().transform.position = new Vector3(0, 10, 10);
        var cara = Escena.Objeto("Cara").AddComponent<FaceCamera>();
        var plana = Escena.Objeto("Plana").AddComponent<FaceCamera>();
        plana.RotateX = false;
        var girada = Escena.Objeto("Girada").AddComponent<FaceCamera>();
        girada.Invertir = true;
        var diana = Escena.Objeto("Diana").transform;
        var mira = Escena.Objeto("Mira").AddComponent<LookAt>(); // aún sin Target: no hace nada
        var jugador = Escena.Objeto("Jugador");
        var icono = Escena.Objeto("Icono", jugador.transform, typeof(MapIcon));
        icono.transform.localPosition = new Vector3(1, 5, 1);
        var giro = Escena.Objeto("Moneda").AddComponent<AutoGiro>();
        giro.transform.position = Vector3.up;
        giro.VelocidadLevita = 0.01f;
        Host.Step();
        // With the camera at (0,10,10), the direction to it from the origin is (0,10,10)/14.14 ≈
        // (0,0.707,0.707). With RotateX off, only its flat part (0,0,1) is expected; Invertir
        // gives the reverse; and the LookAt without a target keeps the identity forward.
        var aCamara = new Vector3(0, 10, 10).normalized;
        Cerca(aCamara, cara.transform.forward);
        Cerca(Vector3.forward, plana.transform.forward);
        Cerca(-aCamara, girada.transform.forward);
        Cerca(Vector3.forward, mira.transform.forward);
        diana.position = new Vector3(0, 0, -5);
        mira.Target = diana;
        jugador.transform.position = new Vector3(3, 0, 3);
        jugador.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Cerca(Vector3.back, mira.transform.forward);
        // The player sits at (3,0,3) turned 90° about y, and the plain parent rotation would put
        // the icon at (4,5,2). The test instead expects (3,5,3) facing world forward, so only the
        // local height 5 is kept.
        Cerca(new Vector3(3, 5, 3), icono.transform.position);
        Cerca(Vector3.forward, icono.transform.forward);
        // Two steps have already run, so the coin is stepped 42 times in all. Its height must
        // swing between 0.95 and 1.05 around the start height 1, and its yaw must end at 42°.
        var alturas = Enumerable.Range(0, 40).Select(i => { Host.Step(); return giro.transform.position.y; }).ToList();
        Assert.Equal(0.95f, alturas.Min(), 3);
        Assert.Equal(1.05f, alturas.Max(), 3);
        Assert.Equal(42, giro.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ToolCamAbreElPanelSiguienteYTermina()
    {
        // Both panels carry an AudioSource, because dd1 plays its 0.5 s clip from panel1's source
        // before handing over to panel2.
        var panel1 = Escena.Objeto("Panel1", null, typeof(AudioSource));
        var panel2 = Escena.Objeto("Panel2", null, typeof(AudioSource));
        GameObject tip = Escena.Objeto("Tip"), extra = Escena.Objeto("Extra");
        tip.SetActive(false); extra.SetActive(false);
        var dd1 = panel1.AddComponent<DDToolCam>();
        dd1.ToolTip = tip; dd1.SiguientePanel = panel2; dd1.ActiveOnBut = extra; dd1.NormalClip = Escena.Clip(0.5f);
        var dd2 = panel2.AddComponent<DDToolCam>();
        var b1 = Escena.Boton("Herramienta", panel1.transform);
        var b2 = Escena.Boton("Fin", panel2.transform);
        b1.onClick.AddListener(() => dd1.BotonTool(b1));
        b2.onClick.AddListener(() => dd2.BotonTool(b2));
        panel2.SetActive(false);
        Host.Step();
        // After the first frame, the tooltip that started inactive is expected to be on.
        Assert.True(tip.activeSelf);
        Host.Click(b1.gameObject);
        // A click locks the button and shows ActiveOnBut at once, while the switch to panel2 waits
        // until the 0.5 s clip has run out.
        Assert.True(!b1.interactable && extra.activeSelf);
        Host.Step(2);
        Assert.True(panel1.GetComponent<AudioSource>().isPlaying);
        Host.Advance(0.5f);
        Assert.True(!panel1.activeSelf && !tip.activeSelf && panel2.activeSelf);
        // dd2 has no SiguientePanel, so its button only closes its own panel.
        Host.Click(b2.gameObject);
        Assert.False(panel2.activeSelf);
    }

    [Fact]
    public void EstadosConSonidoYSalud()
    {
        var jugador = Escena.Objeto("Jugador", null, typeof(Health));
        var modelo = Escena.Objeto("Modelo", jugador.transform, typeof(AudioSource));
        var audio = modelo.AddComponent<AudioControl>();
        audio.clip.Add(Escena.Clip(0.1f));
        var anim = modelo.AddComponent<Animator>();
        var grito = ScriptableObject.CreateInstance<Anim_Sonido>();
        grito.Loop = false;
        var salud = ScriptableObject.CreateInstance<Anim_CambioHealth>();
        salud.Stamina = -30; salud.Stres = 20;
        anim.AddState("Grito", 1, grito);
        anim.AddState("Respira", 1, ScriptableObject.CreateInstance<Anim_Sonido>(), salud);
        anim.AddState("Quieto");
        // The test expects the non-looping sound of Grito, the first state added, to play on the
        // first step and to be over by 0.3 s with its 0.1 s clip.
        Host.Step();
        Assert.True(audio.AS.isPlaying);
        Host.Advance(0.3f);
        Assert.False(audio.AS.isPlaying);
        anim.SetTrigger("Respira");
        int veces = 0;
        // Each frame where the source goes from stopped to playing counts as one start. Respira's
        // sound must restart at least five times before the clock reaches 1.5 s.
        for (bool antes = false, ahora; Time.time < 1.5f; antes = ahora) { Host.Step(); ahora = audio.AS.isPlaying; if (ahora && !antes) veces++; }
        Assert.True(veces >= 5);
        var h = jugador.GetComponent<Health>();
        // While Respira is the current state, Estamina is still 100. Only after the Quieto trigger
        // do the changes show (100 − 30 = 70 stamina, 20 stress), and the sound stops at once.
        Assert.Equal(100, h.Estamina);
        anim.SetTrigger("Quieto");
        Assert.False(audio.AS.isPlaying);
        Assert.Equal((70f, 20f), (h.Estamina, h.Estres));
    }

    [Fact]
    public void AudioControlBuscaFuenteEligeClipYPara()
    {
        var deCamara = Camara(typeof(AudioSource)).GetComponent<AudioSource>();
        var altavoz = Escena.Objeto("Altavoz", null, typeof(AudioSource));
        var a = Escena.Objeto("Audio", altavoz.transform).AddComponent<AudioControl>();
        var clips = new[] { Escena.Clip(5), Escena.Clip(6) };
        a.clip.AddRange(clips);
        a.PlayOnAwake = a.StopOnDisable = true;
        var b = Escena.Objeto("Suelto").AddComponent<AudioControl>();
        Host.Step();
        var fuente = altavoz.GetComponent<AudioSource>();
        // a has no source of its own and picks its parent's; b has none near it and is expected to
        // use the main camera's source.
        Assert.True(a.AS == fuente && b.AS == deCamara);
        Assert.True(fuente.isPlaying);
        Assert.Contains(fuente.clip, clips);
        a.ReproducirSelectedClip(1);
        Host.Step();
        Assert.Same(clips[1], fuente.clip);
        // ReproducirSelectedClip(1) picks clips[1] by index and starts it from time 0.
        Assert.Equal(0, fuente.time, 3);
        b.ReproducirClip(clips[0]);
        Host.Step();
        // b never sets StopOnDisable, so deactivating it leaves the camera's source playing. a has
        // it set, so its source stops.
        b.gameObject.SetActive(false);
        Assert.True(deCamara.isPlaying);
        a.gameObject.SetActive(false);
        Assert.False(fuente.isPlaying);
    }

    [Fact]
    public void PausaGuardaElSitioDeLaMusica()
    {
        var go = Escena.Objeto("Menu", null, typeof(AudioSource));
        var musica = go.GetComponent<AudioSource>();
        musica.clip = Escena.Clip(10);
        var menu = go.AddComponent<MenuController>();
        menu.AS = musica;
        // Two one-second steps leave the music at time 2.
        Host.Step(2, 1f);
        menu.Pause();
        Assert.True(Time.timeScale == 0 && MenuController.GamePaused && !musica.isPlaying);
        // Fifty steps while paused must not move the music; the second Pause toggles back to
        // timeScale 1 and resumes at 2.
        Host.Step(50);
        menu.Pause();
        Assert.True(Time.timeScale == 1 && !MenuController.GamePaused && musica.isPlaying);
        Assert.Equal(2, musica.time, 3);
        // Right after Replay the time still reads 2. After the next Replay and one 1 s step it
        // reads exactly 1, so the restart from 0 only shows once a frame has run.
        menu.Replay();
        Assert.Equal(2, musica.time, 3);
        Host.Step(10, 1f);
        menu.Replay();
        Host.Step(1, 1f);
        Assert.True(musica.isPlaying && musica.time == 1);
    }

    [Fact]
    public void ScormGuardaLaSesionAlSalir()
    {
        // ScormService.LMS is static and outlives each test, so it is emptied first.
        var lms = ScormService.LMS;
        lms.Clear();
        var scorm = Escena.Objeto("Scorm").AddComponent<BasicScorm>();
        Host.Step(1, 1f);
        var copia = Escena.Objeto("Scorm 2").AddComponent<BasicScorm>();
        Host.Step(2, 1f);
        // The second BasicScorm is expected to be destroyed, leaving the first as Instance.
        Assert.True(!copia && BasicScorm.Instance == scorm);
        scorm.SetSuccess("passed");
        // ScormService writes LMS only on Commit or Finish, so the empty record shows SetSuccess
        // called neither.
        Assert.Empty(lms);
        scorm.Quit();
        Assert.Equal("passed", lms["cmi.core.lesson_status"]);
        // One plus two one-second steps make 3 s. With 3000 ms, SetSessionTime gives cs 300, so h
        // 0, m 0, s 3 and c 0, in the SCORM 1.2 form 0000:00:03.00.
        Assert.Equal("0000:00:03.00", lms["cmi.core.session_time"]);
        Assert.Equal("generic test 1.2", lms["cmi.suspend_data"]);
        SceneManager.LoadScene("Otra");
        Host.Step();
        // When the pending load runs, SceneManager destroys roots whose noDestruir flag is unset,
        // so scorm surviving shows it was kept with DontDestroyOnLoad.
        Assert.True(scorm);
    }

    [Fact]
    public void VidaDeLosObjetos()
    {
        var chispa = Host.Prefab(Escena.Objeto("Chispa"));
        var caja = Escena.Objeto("Caja");
        caja.transform.position = new Vector3(1, 2, 3);
        var d = caja.AddComponent<DestroyOnTime>();
        d.Time = 1;
        bool destruida = false;
        d.EventoDestroy.AddListener(() => destruida = true);
        caja.AddComponent<DestoyParticle>().PrefabParticula = chispa;
        var quieta = Escena.Objeto("Quieta").AddComponent<DestroyOnTime>();
        quieta.autoDestruir = false;
        // With Time 1, the box is still there at 0.9 s. By 1.1 s it is gone, its EventoDestroy has
        // fired, and the spark prefab's clone sits at the box's last position (1,2,3).
        Host.Advance(0.9f);
        Assert.True(caja && !destruida);
        Host.Advance(0.2f);
        Assert.True(!caja && destruida);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Chispa(Clone)").transform.position);
        // With autoDestruir off, quieta outlives 5 s, yet DestruirEnTiempo(0.5) still destroys it
        // within 0.6 s.
        Host.Advance(5);
        Assert.True(quieta);
        quieta.DestruirEnTiempo(0.5f);
        Host.Advance(0.6f);
        Assert.False(quieta);
    }

    [Fact]
    public void ExplosionPrefsYFlecha()
    {
        var bomba = Escena.Objeto("Bomba");
        var trozos = Enumerable.Range(0, 3).Select(i => Escena.Objeto("Trozo", bomba.transform, typeof(Rigidbody)).GetComponent<Rigidbody>()).ToList();
        trozos.ForEach(t => { t.transform.localPosition = new Vector3(5, 5, 5); t.velocity = Vector3.down * 50; });
        bomba.AddComponent<Explosion>().Fuerza = 1;
        // The pieces start 5√3 ≈ 8.66 from the bomb and fall at speed 50. The explosion is
        // expected only once the bomb is turned on.
        bomba.SetActive(false);
        PlayerPrefs.SetInt("Puntos", 5);
        var prefs = Escena.Objeto("Prefs", null, typeof(dontPlayerPref));
        var flecha = Escena.Objeto("Flecha", null, typeof(BoxCollider), typeof(Rigidbody));
        flecha.GetComponent<BoxCollider>().isTrigger = true;
        flecha.GetComponent<Rigidbody>().isKinematic = true;
        var toca = flecha.AddComponent<FlechaToca>();
        var comodin = Escena.Objeto("Comodin", null, typeof(BoxCollider));
        comodin.tag = "Comodin";
        comodin.transform.position = new Vector3(0, 5, 0);
        Escena.Objeto("Pregunta", null, typeof(BoxCollider)).tag = "Pregunta";
        flecha.transform.position = new Vector3(0, -5, 0);
        Host.Step();
        // After one step with dontPlayerPref in the scene, the stored key is expected to be gone,
        // and the arrow at y = −5 touches neither tagged collider.
        Assert.False(PlayerPrefs.HasKey("Puntos") || toca.comodin || toca.pregunta);
        bomba.SetActive(true);
        foreach (var t in trozos)
        {
            // Each piece is expected to be pulled back within 0.18 of the bomb, moving outward (a
            // positive dot product with its offset) at speed Fuerza = 1 to one decimal, and
            // spinning.
            Assert.InRange(t.transform.localPosition.magnitude, 0, 0.18f);
            Assert.Equal(1, t.velocity.magnitude, 1);
            Assert.True(Vector3.Dot(t.velocity, t.transform.localPosition) > 0);
            Assert.NotEqual(Vector3.zero, t.angularVelocity);
        }
        flecha.transform.position = comodin.transform.position;
        Host.Step(2);
        Assert.True(toca.comodin && !toca.pregunta);
        flecha.transform.position = Vector3.zero;
        Host.Step(2);
        // The flags are expected to be exclusive: moving from the Comodin onto the Pregunta at the
        // origin sets pregunta and clears comodin.
        Assert.True(toca.pregunta && !toca.comodin);
        SceneManager.LoadScene("Nivel2");
        Host.Step();
        // Only the dontPlayerPref object survives the load of Nivel2.
        Assert.True(prefs && !flecha);
    }

    [Fact]
    public void AyudasDeValores()
    {
        // Truncate cuts to the given length, leaves shorter strings whole and passes null through.
        Assert.Equal("Hol", "Hola".Truncate(3));
        Assert.Equal("Hi", "Hi".Truncate(5));
        Assert.Null(((string)null).Truncate(2));
        var lista = Enumerable.Range(0, 20).ToList();
        var vistos = new HashSet<int>();
        // The chance that 400 uniform draws miss any of 20 values is about 20 × 0.95^400 ≈ 2.5e-8,
        // so all 20 are expected to appear.
        for (int i = 0; i < 400; i++) vistos.Add(lista.GetRandomItem());
        Assert.Equal(20, vistos.Count);
        var barajada = lista.ToList();
        barajada.Shuffle();
        // This fails only if the shuffle returns the same order, 1 in 20! for a uniform shuffle;
        // sorting must then restore the original values.
        Assert.NotEqual(lista, barajada);
        Assert.Equal(lista, barajada.OrderBy(x => x));
        // From (1,1,1) to (1,5,1) is (0,4,0), which normalises to up.
        Cerca(Vector3.up, Vector3.one.Direction(new Vector3(1, 5, 1)));
        var puntos = new List<Vector3> { Vector3.zero, new Vector3(2, 4, 6), new Vector3(9, 9, 9), new Vector3(9, 9, 9) };
        // The default result (1,2,3) is the mean of the zero vector and (2,4,6) alone. With false,
        // the result is the mean of all four points: (0+2+9+9)/4 = 5, (0+4+9+9)/4 = 5.5,
        // (0+6+9+9)/4 = 6.
        Cerca(new Vector3(1, 2, 3), Vector3.zero.GetCenterPoint(puntos));
        Cerca(new Vector3(5, 5.5f, 6), Vector3.zero.GetCenterPoint(puntos, false));
        var v = new Vector3(1, 2, 3);
        Assert.Equal(new Vector3(7, 8, 9), v.SetX(7).SetY(8).SetZ(9));
        Assert.Equal(new Vector3(2, 4, 6), v.AddX(1).AddY(2).AddZ(3));
        // In the stub's layer table Player is 6 and Item is 9, so the mask is 64 | 512 = 576; it
        // holds layer 9 but not layer 0.
        LayerMask capas = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Item");
        Assert.True(capas.MaskContains(LayerMask.NameToLayer("Item")));
        Assert.False(capas.MaskContains(0));
        Assert.Equal(new Color(0x13 / 255f, 0x4C / 255f, 0x8F / 255f), Color.white.U_MainBlue());
        Assert.Equal(new Color(0xFF / 255f, 0x9C / 255f, 0), Color.white.U_Orange());
        Assert.Equal(new Color(0xBA / 255f, 0x47 / 255f, 0x53 / 255f), Color.white.U_Red());
        var prefs = new PlayerPrefs();
        // SetBool(true) is expected to store the int 1, readable through GetInt.
        prefs.SetBool("Sonido", true);
        Assert.True(prefs.GetBool("Sonido"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sonido"));
        prefs.SetBool("Sonido", false);
        Assert.False(prefs.GetBool("Sonido"));
        var evento = new Button.ButtonClickedEvent();
        int n = 0;
        evento.AddListener(() => n++);
        var clon = Assert.IsType<Button.ButtonClickedEvent>(evento.Clone());
        // The clone's new listener does not reach the original, so the original's Invoke brings n
        // only to 1.
        clon.AddListener(() => n += 10);
        evento.Invoke();
        Assert.Equal(1, n);
        clon.Invoke(); // el clon lleva el listener del original y el suyo
        Assert.Equal(12, n);
        Assert.Throws<System.ArgumentNullException>(() => ((UnityEvent)null).Clone());
    }

    [Fact]
    public void AyudasDeObjetos()
    {
        var go = Escena.Objeto("Raiz", null, typeof(Rigidbody), typeof(AudioSource));
        GameObject hijo = Escena.Objeto("Hijo", go.transform), nieto = Escena.Objeto("Nieto", hijo.transform);
        go.GetComponent<AudioSource>().clip = Escena.Clip(1);
        Host.Step();
        Assert.False(go.HasComponent<Health>());
        // GetComponentRequired adds Health when it is missing and returns that same component on
        // later calls. With false it only looks, so on hijo it gives null.
        var h = go.GetComponentRequired<Health>();
        Assert.True(go.HasComponent<Health>() && h == go.GetComponentRequired<Health>());
        Assert.Null(hijo.GetComponentRequired<Health>(false));
        // Layer 8 must reach the child and the grandchild as well.
        go.SetLayerRecursively(8);
        Assert.All(new[] { go, hijo, nieto }, g => Assert.Equal(8, g.layer));
        hijo.transform.localPosition = Vector3.one;
        hijo.transform.localRotation = Quaternion.Euler(10, 20, 30);
        hijo.transform.localScale = Vector3.one * 3;
        hijo.transform.Reset();
        Assert.Equal((Vector3.zero, Quaternion.identity, Vector3.one), (hijo.transform.localPosition, hijo.transform.localRotation, hijo.transform.localScale));
        var ojo = Escena.Objeto("Ojo").transform;
        // The target (10,10,0) lies up and to the right. With false first, the expected forward
        // drops the height and is (1,0,0), and a repeated call must leave it there. With true, the
        // full direction to the grandchild, (0,5,5) normalised, is kept.
        ojo.LookAt(new Vector3(10, 10, 0), false, true);
        ojo.LookAt(new Vector3(10, 10, 0), false, true);
        Cerca(Vector3.right, ojo.forward);
        nieto.transform.position = new Vector3(0, 5, 5);
        ojo.LookAt(nieto.transform, true, true);
        Cerca(new Vector3(0, 5, 5).normalized, ojo.forward);
        ojo.LookAwayFrom(nieto.transform);
        Cerca(-new Vector3(0, 5, 5).normalized, ojo.forward);
        // From the origin, looking away from (−3,0,0) means facing +x.
        ojo.LookAwayFrom(new Vector3(-3, 0, 0));
        Cerca(Vector3.right, ojo.forward);
        var rb = go.GetComponent<Rigidbody>();
        rb.velocity = new Vector3(3, 4, 0);
        // The speed 5 of (3,4,0) is kept and only the direction is taken from up × 7, giving
        // (0,5,0). NormalizeVelocity then brings the speed to 1.
        rb.ChangeDirection(Vector3.up * 7);
        Cerca(new Vector3(0, 5, 0), rb.velocity);
        rb.NormalizeVelocity();
        Cerca(Vector3.up, rb.velocity);
        var fuente = go.GetComponent<AudioSource>();
        var otro = Escena.Clip(1);
        // ForcePlaySingle replaces the clip and restarts playback from time 0.
        fuente.ForcePlaySingle(otro);
        Assert.True(fuente.clip == otro && fuente.isPlaying && fuente.time == 0);
    }

    [Fact]
    public void AyudasEnElTiempo()
    {
        var h = Escena.Objeto("Mueble").AddComponent<Health>();
        var t = h.transform;
        Host.Step();
        var evento = new UnityEvent();
        int n = 0;
        evento.AddListener(() => n++);
        // Health is used here only as a component to run the coroutines on.
        h.StartCoroutine(evento.Invoke(0.5f));
        h.StartCoroutine(t.MoveToPosition(new Vector3(10, 0, 0), 1f));
        h.StartCoroutine(t.MoveToRotation(new Vector3(0, 90, 0), 1f));
        // The event waits 0.5 s: no call at 0.4 s and one call at 0.5 s. At that halfway point the
        // default move is near x = 5 of 10 and the turn near 45° of 90°.
        Host.Advance(0.4f);
        Assert.Equal(0, n);
        Host.Advance(0.1f);
        Assert.Equal(1, n);
        Assert.InRange(t.position.x, 4.5f, 5.5f);
        Assert.InRange(t.localEulerAngles.y, 40, 50);
        // By 1.1 s both moves have ended on their targets.
        Host.Advance(0.6f);
        Cerca(new Vector3(10, 0, 0), t.position);
        Cerca(new Vector3(0, 90, 0), t.localEulerAngles);
        h.StartCoroutine(t.MoveToPosition(new Vector3(10, 0, 4), 0.5f, ExtendedFunctions.MovementType.Lerp));
        h.StartCoroutine(t.MoveToRotation(new Vector3(0, 0, 90), 0.5f, ExtendedFunctions.MovementType.Slerp));
        // Lerp from (10,0,0) to (10,0,4) over 0.5 s is expected to put z near half of 4 at 0.25 s,
        // and both moves finish on their targets by 0.55 s.
        Host.Advance(0.25f);
        Assert.InRange(t.position.z, 1.8f, 2.4f);
        Host.Advance(0.3f);
        Cerca(new Vector3(10, 0, 4), t.position);
        Cerca(new Vector3(0, 0, 90), t.localEulerAngles);
    }
}
