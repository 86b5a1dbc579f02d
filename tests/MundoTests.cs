/*
 * Exercises the first-person world through a simulated host. Each test builds objects with the
 * Escena helpers, drives input with Host.Action, PressAction, PressButton, PressKey and Click, and
 * moves time on with Host.Step (frames) or Host.Advance (seconds). It then checks positions, flags
 * and event counts. Caja, Punto, Cosa and Inventario build the scene pieces the tests share, and
 * Contar attaches a counter to a UnityEvent so a test can assert how often it fired. The
 * constructor clears the static pause and scene-change flags so no test starts in the state
 * another one left behind.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// El mundo en primera persona: jugador, interacción, lanzar objetos, vehículos, diálogos, inventario…
public class MundoTests : Prueba
{
    public MundoTests() { MenuController.GamePaused = false; TriggerChangeScene.Cambiando = false; }

    /// <summary>
    /// Reuses a BoxCollider already on the object, for example one added through tipos, instead of
    /// adding a second one, then sizes it to a cube with edge lado.
    /// </summary>
    static GameObject Caja(string n, Vector3 pos, float lado, params Type[] tipos)
    {
        var go = Escena.Objeto(n, null, tipos);
        go.transform.position = pos;
        (go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>()).size = Vector3.one * lado;
        return go;
    }

    /// <summary>
    /// Returns a one-element array rather than an int so the listener lambda and the caller share
    /// one mutable counter; n[0] counts every invocation of e from this point on.
    /// </summary>
    static int[] Contar(UnityEvent e) { var n = new int[1]; e.AddListener(() => n[0]++); return n; }

    [Fact]
    public void JugadorAndaGiraYSubeLaEscalera()
    {
        var fps = Escena.Jugador();
        // A trigger box with edge 2 centred at z = 5, so its near face is at z = 4, in the
        // player's forward path.
        Caja("Escalera", new Vector3(0, 0, 5), 2, typeof(Ladder)).GetComponent<BoxCollider>().isTrigger = true;
        // Forward input for 10 frames gives 0.8 m, which is 0.08 m per frame; the same per-frame
        // step is checked sideways at the end of this test.
        Host.Action("Move", new Vector2(0, 1));
        Host.Step(10);
        Assert.Equal(0.8f, fps.transform.position.z, 3);
        Host.Step(40); // toca la escalera en z = 3.5 y sube
        Assert.True(fps.SubiendoEscalera);
        Assert.True(fps.transform.position.y > 0.1f && fps.transform.position.z < 3.6f);
        Host.Step(50); // sale por arriba y sigue andando
        // Once past the top, SubiendoEscalera must clear, and the player must be higher than y = 2
        // and beyond the face of the ladder.
        Assert.False(fps.SubiendoEscalera);
        Assert.True(fps.transform.position.y > 2 && fps.transform.position.z > 3.7f);

        Host.Action("Move", Vector2.zero);
        // Yaw goes to the player transform and pitch only to m_Camera: (90, 30) gives a body yaw
        // of 90 and a camera pitch of 30.
        Host.Action("Look", new Vector2(90, 30));
        Host.Step();
        Assert.Equal(90, fps.transform.eulerAngles.y, 2);
        Assert.Equal(30, fps.m_Camera.transform.localEulerAngles.x, 2);
        var pos = fps.transform.position;
        // Turning and moving are locked separately. With both off, forward input and the held look
        // input must leave yaw and position unchanged.
        fps.PuedeGirar(false);
        fps.PuedeMoverse(false);
        Host.Action("Move", new Vector2(0, 1));
        Host.Step(5); // la entrada look sigue en (90, 30)
        Assert.Equal(90, fps.transform.eulerAngles.y, 2);
        Assert.Equal(pos, fps.transform.position);
        // Only movement is re-enabled. One frame of forward input while facing yaw 90 moves along
        // +x by the 0.08 m per-frame step measured above.
        fps.PuedeMoverse(true);
        Host.Step();
        Assert.Equal(pos.x + 0.08f, fps.transform.position.x, 3);
    }

    [Fact]
    public void InteractObjectMiradoConUseOClicComoBoton3D()
    {
        Escena.Jugador();
        // A 1 m box at z = 4, straight ahead of the player and within the interaction range this
        // test relies on.
        var io = Caja("Palanca", new Vector3(0, 0.6f, 4), 1).AddComponent<InteractObject>();
        var n = Contar(io.EventoInteraccion);
        Host.Action("Use", true); // mantenido: use solo dura un frame
        Host.Step(5);
        // Five frames with Use held still fire EventoInteraccion exactly once.
        Assert.Equal(1, n[0]);
        Host.Action("Use", false);
        // A press while the game is paused must not interact. The final count covers this.
        MenuController.GamePaused = true;
        Host.PressAction("Use");
        Host.Step(2);
        MenuController.GamePaused = false;
        // After turning 90° away, a Use press must not interact either, because the box is no
        // longer in front of the player.
        Host.Action("Look", new Vector2(90, 0));
        Host.Step();
        Host.Action("Look", Vector2.zero);
        Host.PressAction("Use");
        Host.Step(2);
        Host.Click(io.gameObject); // no es un botón 3D de una pregunta
        // Over all the attempts, only the first held Use counted.
        Assert.Equal(1, n[0]);
    }

    [Fact]
    public void ThrowObjectSeCogeSeLanzaYSeSuelta()
    {
        var fps = Escena.Jugador();
        var go = Caja("Caja", new Vector3(0, 0.6f, 2), 0.5f, typeof(Rigidbody));
        // Kinematic so the box stays where it was placed until it is picked up.
        go.GetComponent<Rigidbody>().isKinematic = true;
        var to = go.AddComponent<ThrowObject>();
        var lanzado = Contar(to.ThrowEvent);
        Host.PressAction("Use");
        Host.Step(2);
        // A single Use press picks the box up.
        Assert.True(to.beingCarried);
        Host.Action("Look", new Vector2(90, 0)); // se lleva delante de la cámara
        Host.Step();
        Host.Action("Look", Vector2.zero);
        // After turning 90°, the carried box is 2 m along +x, the same distance it had in front of
        // the player before the turn.
        Assert.Equal(2, go.transform.position.x, 3);
        // Shoot throws it: ThrowEvent fires once, carrying ends, the box is unparented, and after
        // 11 frames it is past x = 3.5, beyond the 2 m carry position.
        Host.PressAction("Shoot");
        Host.Step(11);
        Assert.Equal(1, lanzado[0]);
        Assert.False(to.beingCarried);
        Assert.Null(go.transform.parent);
        Assert.True(go.transform.position.x > 3.5f);

        // Respawn puts the box back at its start position (0, 0.6, 2), ready to be picked up
        // again.
        to.Respawn();
        Assert.Equal(new Vector3(0, 0.6f, 2), go.transform.position);
        // Turning -90° faces +z again, where the respawned box is.
        Host.Action("Look", new Vector2(-90, 0));
        Host.Step();
        Host.Action("Look", Vector2.zero);
        Host.PressAction("Use");
        Host.Step(2);
        Assert.True(to.beingCarried);
        // A wall on the Floor-Wall layer overlapping the carried box makes it drop on the next
        // frame: carrying stops, it is unparented and gravity is switched on.
        Caja("Pared", new Vector3(0, 0.6f, 2.4f), 0.5f).layer = LayerMask.NameToLayer("Floor-Wall");
        Host.Step();
        Assert.False(to.beingCarried);
        Assert.Null(go.transform.parent);
        Assert.True(go.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void ThrowObjectConDragableSigueAlPuntero()
    {
        var fps = Escena.Jugador();
        var go = Caja("Pieza", new Vector3(0, 0.6f, 2), 0.5f, typeof(Rigidbody));
        go.GetComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<ThrowObject>();
        go.AddComponent<Dragable>();
        Host.Action("MoveMouse", new Vector2(960, 540));
        Host.Step();
        fps.enabled = false; // como lo deja una pregunta en pantalla (Quizz_Base)
        // With the controller disabled, holding Use grabs the Dragable piece under the pointer.
        Host.Action("Use", true);
        Host.Step();
        Host.Action("MoveMouse", new Vector2(1200, 540));
        Host.Step();
        // Moving the pointer 240 px to the right moves the piece about 0.51 m along x while z
        // stays at 2, so dragging keeps the piece at the same depth.
        Assert.Equal(0.51f, go.transform.position.x, 2);
        Assert.Equal(2, go.transform.position.z, 3);
    }

    [Fact]
    public void PulsadoVariasVecesTrasNumInteracciones()
    {
        Escena.Jugador();
        var p = Caja("Boton", new Vector3(0, 0.6f, 2), 1).AddComponent<PulsadoVariasVeces>();
        // Three interactions are needed before EventoFinal fires.
        p.NumInteracciones = 3;
        var fin = Contar(p.EventoFinal);
        // PressButton and PressAction both count as Use presses. After these two, EventoFinal has
        // not fired yet.
        Host.PressButton("Use");
        Host.Step(2);
        Host.PressAction("Use");
        Host.Step(2);
        Assert.Equal(0, fin[0]);
        p.transform.position = new Vector3(0, 0.6f, 3.5f); // lejos: no cuenta
        Host.PressButton("Use");
        Host.Step(2);
        p.transform.position = new Vector3(0, 0.6f, 2);
        // This press, back within reach, is the third one counted and fires EventoFinal; the press
        // from 3.5 m added nothing.
        Host.PressButton("Use");
        Host.Step(2);
        Assert.Equal(1, fin[0]);
    }

    /// <summary>
    /// An empty marker at a world position, used for vehicle points and spawn points.
    /// </summary>
    static Transform Punto(float x, float y, float z) { var t = Escena.Objeto("Punto").transform; t.position = new Vector3(x, y, z); return t; }

    [Fact]
    public void VehiculoEntraYSaleYLimitaElGiro()
    {
        var fps = Escena.Jugador();
        var v = Escena.Objeto("Coche").AddComponent<Vehicle>();
        v.PointIn = Punto(3, 0, 0);
        v.PointOut = Punto(3, 0, -2);
        v.LookAtPoint = Punto(3, 2, 10); // más alto: el jugador queda inclinado al mirarlo
        v.VelocidadTransicion = 50; // 1 m por frame
        v.PuedeRotarCamara = true;
        // The rotation limit starts disabled, and the same toggle is hooked to both entry and
        // exit. It is therefore on while seated and off again after leaving, which the later
        // !lim.enabled check confirms.
        var lim = v.gameObject.AddComponent<LimitarRotacion>();
        lim.enabled = false;
        v.EventoEntra.AddListener(lim.ActivarDesactivarLimiteRotacion);
        v.EventoSale.AddListener(lim.ActivarDesactivarLimiteRotacion);
        var entra = Contar(v.EventoEntra);
        var sale = Contar(v.EventoSale);
        Host.Step();
        // Entering moves the player onto PointIn within a few frames, fires EventoEntra once and
        // leaves the player at yaw 0, since LookAtPoint lies straight ahead along +z from PointIn.
        v.EntrarSalirVehiculo();
        Host.Step(6);
        Assert.Equal(1, entra[0]);
        Assert.Equal(v.PointIn.position, fps.transform.position);
        Assert.Equal(0, fps.transform.eulerAngles.y, 2);
        // While seated, forward input does not move the player, and LimitarRotacion clamps a 100°
        // look to 45°.
        Host.Action("Move", new Vector2(0, 1));
        Host.Action("Look", new Vector2(100, 0));
        Host.Step(2);
        Assert.Equal(v.PointIn.position, fps.transform.position);
        Assert.Equal(45, fps.transform.eulerAngles.y, 2);

        Host.Action("Move", Vector2.zero);
        Host.Action("Look", Vector2.zero);
        // Calling the same method again exits: EventoSale fires once and the player ends on
        // PointOut.
        v.EntrarSalirVehiculo();
        Host.Step(6);
        Assert.Equal(1, sale[0]);
        Assert.Equal(v.PointOut.position, fps.transform.position);
        // After leaving, the controller is enabled, the limit is off, and the 100° turn is no
        // longer held at 45.
        Host.Action("Look", new Vector2(100, 0));
        Host.Step(5);
        Assert.True(fps.enabled && !lim.enabled);
        Assert.NotEqual(45, fps.transform.eulerAngles.y, 0);
        Host.Action("Look", Vector2.zero);
        Host.Action("Move", new Vector2(0, 1));
        // At 0.08 m per frame, half a second is 25 frames at the 50 steps per second implied by
        // the transition comment, so it covers 2 m from PointOut.
        Host.Advance(0.5f);
        Assert.Equal(2, (fps.transform.position - v.PointOut.position).magnitude, 2);
        Assert.Equal(0, fps.transform.position.y, 3); // anda sobre el suelo
    }

    /// <summary>
    /// Builds one dialogue entry. npc marks an NPC line rather than a player choice, Next0 and
    /// Next1 give the entry each option leads to, and all four events are created so listeners can
    /// be attached to them.
    /// </summary>
    static PlayerTalkOptions Frase(bool npc, string f0, string f1, int n0, int n1) => new PlayerTalkOptions
    {
        isNpcTalk = npc, NpcAnim = "", Frase0 = f0, Frase1 = f1, Next0 = n0, Next1 = n1,
        Event0 = new UnityEvent(), Event1 = new UnityEvent(), Event2 = new UnityEvent(), Event3 = new UnityEvent()
    };

    [Fact]
    public void DialogoAvanzaConFire1YOpciones()
    {
        Escena.Jugador();
        var npc = Caja("NPC", new Vector3(0, 0.6f, 2), 1, typeof(Animator));
        // The NPC needs an Animator with an Idle state; NpcAnim is empty in every entry here.
        npc.GetComponent<Animator>().AddState("Idle");
        var io = npc.AddComponent<InteractObject>();
        // A Vehicle on the NPC aimed at itself. Its EventoSale is counted to check that the
        // dialogue releases the player at the end.
        var v = npc.AddComponent<Vehicle>();
        v.LookAtPoint = npc.transform;
        var sale = Contar(v.EventoSale);
        // The UI for both kinds of entry: a text under NpcTalk for NPC lines and a PlayerTalk
        // panel with four option buttons.
        var texto = Escena.Texto("Texto", Escena.Objeto("NpcTalk").transform);
        var panel = Escena.Objeto("PlayerTalk").transform;
        var b = new[] { Escena.Boton("", panel), Escena.Boton("", panel), Escena.Boton("", panel), Escena.Boton("", panel) };
        var d = npc.AddComponent<Dialog>();
        d.ListPTO.Add(Frase(true, "Hola", "", 1, 0));
        d.ListPTO.Add(Frase(false, "Sí", "No", -1, 0));
        // Interacting with the NPC starts the dialogue.
        io.EventoInteraccion.AddListener(d.ActivarDialog);
        var leida = Contar(d.ListPTO[0].Event0);
        var si = Contar(d.ListPTO[1].Event0);
        var no = Contar(d.ListPTO[1].Event1);
        Host.Step();
        // Before any interaction, neither the NPC text nor the option panel is shown.
        Assert.False(texto.gameObject.activeInHierarchy || panel.gameObject.activeSelf);
        Host.PressAction("Use");
        Host.Step(2);
        Assert.Equal("Hola", texto.text);
        Assert.True(texto.gameObject.activeInHierarchy);
        // Each round waits 0.2 s, advances the NPC line with Fire1 (firing its Event0), checks
        // that the option panel replaced the text with only two buttons in use, and clicks an
        // option. Round 0 clicks b[1], "No", whose Next1 = 0 returns to "Hola". Round 1 clicks
        // b[0], "Sí", whose Next0 = -1 ends the dialogue.
        for (int i = 0; i < 2; i++)
        {
            Host.Advance(0.2f);
            Host.PressButton("Fire1");
            Host.Step(2);
            Assert.Equal(i + 1, leida[0]);
            Assert.True(panel.gameObject.activeSelf && !texto.gameObject.activeInHierarchy);
            Assert.Equal("No", b[1].GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
            Assert.False(b[2].gameObject.activeSelf);
            Host.Click(b[1 - i].gameObject);
            Host.Step(2);
        }
        // "No" and "Sí" each fired once, and the Vehicle exit fired once when the dialogue closed.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { no[0], si[0], sale[0] });
        Assert.False(texto.gameObject.activeInHierarchy || panel.gameObject.activeSelf);
    }

    // Inventario con cinco huecos: cada Slot con su icono (primer hijo) y su texto de pila; su botón llama a BotonPulsado
    static Slot[] Inventario(bool toolbar)
    {
        // The slot buttons are clicked through an event system.
        Escena.SistemaEventos();
        var im = Escena.Objeto("Inventario", null, typeof(RectTransform)).AddComponent<Inventory_Manager>();
        im.EsToolbar = toolbar;
        im.defaultSlotIcon = new Sprite();
        // Fifteen null clips are added to the list.
        im.Clips.AddRange(new AudioClip[15]);
        var grid = Escena.Objeto("Grid", im.transform, typeof(RectTransform), typeof(UnityEngine.UI.GridLayoutGroup));
        var slots = new Slot[5];
        for (int i = 0; i < 5; i++)
        {
            var b = Escena.Objeto("Slot", grid.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image)).AddComponent<UnityEngine.UI.Button>();
            Escena.Objeto("Icono", b.transform, typeof(RectTransform), typeof(UnityEngine.UI.Image));
            Escena.Objeto("Pila", b.transform, typeof(RectTransform), typeof(UnityEngine.UI.Text));
            slots[i] = b.gameObject.AddComponent<Slot>();
            b.onClick.AddListener(slots[i].BotonPulsado);
        }
        return slots;
    }

    /// <summary>
    /// An item lying at the origin as a trigger tagged Item, with MaxStack 2 and 10 stamina. With
    /// auto true, the player standing there picks it up on the next step.
    /// </summary>
    static Item Cosa(int id, Item.ItemKind tipo, bool auto = true)
    {
        var go = Caja("Cosa", Vector3.zero, 0.5f);
        go.tag = "Item";
        go.GetComponent<BoxCollider>().isTrigger = true;
        var it = go.AddComponent<Item>();
        (it.ID, it.type, it.icon, it.RecogidoAutomaticamente, it.MaxStack, it.Estamina) = (id, tipo, new Sprite(), auto, 2, 10);
        return it;
    }

    /// <summary>
    /// Pila reads the first Text under the slot, inactive ones included; Icono reads the Image on
    /// the slot's first child.
    /// </summary>
    static string Pila(Slot s) => s.GetComponentInChildren<UnityEngine.UI.Text>(true).text;
    static Sprite Icono(Slot s) => s.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;

    [Fact]
    public void BarraDeInventarioConArmaYConsumibles()
    {
        var fps = Escena.Jugador();
        fps.gameObject.AddComponent<Inventory>();
        var vida = fps.gameObject.AddComponent<Health>();
        // Starting at 50 makes each consumable's 10 stamina visible as 60, then 70.
        vida.Estamina = 50;
        // The weapon with ID 1 sits under a WeaponManager under the player's first child and
        // starts hidden. Picking up item 1 should show it.
        var arma = Escena.Objeto("Pistola", Escena.Objeto("Armas", fps.transform.GetChild(0), typeof(WeaponManager)).transform, typeof(Arma));
        arma.GetComponent<Arma>().ID = 1;
        arma.SetActive(false);
        var s = Inventario(true);
        var pistola = Cosa(1, Item.ItemKind.Weapon);
        Host.Step();
        Assert.True(arma.activeSelf); // se saca al recogerla
        Assert.Equal(pistola.icon, Icono(s[0]));
        // The selected toolbar slot is shown yellow. Key 1 then deselects it (white) and holsters
        // the weapon, and pressing 1 again draws it.
        Assert.Equal(Color.yellow, s[0].GetComponent<UnityEngine.UI.Button>().colors.normalColor);
        Host.PressKey(KeyCode.Alpha1);
        Host.Step();
        Assert.False(arma.activeSelf);
        Assert.Equal(Color.white, s[0].GetComponent<UnityEngine.UI.Button>().colors.normalColor);
        Host.PressKey(KeyCode.Alpha1);
        Host.Step();
        Assert.True(arma.activeSelf);

        // Three of item 7 with MaxStack 2 fill slot 1 to x2 and put the third into slot 2, whose
        // single item shows an empty stack text.
        for (int i = 0; i < 3; i++) Cosa(7, Item.ItemKind.Consumable);
        Host.Step();
        Assert.Equal(("x2", ""), (Pila(s[1]), Pila(s[2])));
        // Key 2 uses one from slot 1: stamina goes from 50 to 60, and the stack text clears with
        // one left. A second use gives 70 and empties the slot back to the default icon.
        Host.PressKey(KeyCode.Alpha2);
        Host.Step(2);
        Assert.Equal((60f, ""), (vida.Estamina, Pila(s[1])));
        Host.PressKey(KeyCode.Alpha2);
        Host.Step(2);
        Assert.Equal(70, vida.Estamina);
        Assert.True(s[1].empty);
        Assert.Equal(s[1].Inv.defaultSlotIcon, Icono(s[1]));
        // Four more items first fill the emptied slot 1 to two, then top slot 2 up to two, and
        // leave one in slot 3.
        for (int i = 0; i < 4; i++) Cosa(7, Item.ItemKind.Consumable);
        Host.Step();
        Assert.Equal(("x2", "x2", ""), (Pila(s[1]), Pila(s[2]), Pila(s[3])));
        Cosa(2, Item.ItemKind.Weapon); // un arma que el WeaponManager no tiene: no se saca
        Host.Step();
        for (int i = 0; i < 2; i++) { Host.PressKey(KeyCode.Alpha5); Host.Step(); } // guarda la pistola; luego, sin hueco seleccionado
        Assert.False(arma.activeSelf);
    }

    [Fact]
    public void InventarioSeAbreConIYSueltaUnProp()
    {
        var fps = Escena.Jugador();
        fps.gameObject.AddComponent<Inventory>();
        var s = Inventario(false);
        var caja = Cosa(3, Item.ItemKind.Prop, false);
        // A prop that is not picked up on contact; it is collected only through interaction, which
        // calls CatchItem.
        caja.gameObject.AddComponent<InteractObject>().EventoInteraccion.AddListener(caja.CatchItem);
        Host.Step(2);
        var inv = s[0].Inv.gameObject;
        Assert.False(inv.activeSelf); // se cierra al empezar
        Assert.True(caja.gameObject.activeSelf); // no se recoge al tocarla
        // Moved 2 m in front of the player so that Use reaches it.
        caja.transform.position = new Vector3(0, 0.6f, 2);
        Host.PressAction("Use");
        Host.Step(2);
        Assert.False(caja.gameObject.activeSelf);
        Host.PressKey(KeyCode.I);
        Host.Step();
        Host.Action("Look", new Vector2(90, 0));
        Host.Step();
        Assert.True(inv.activeSelf);
        Assert.Equal(0, fps.transform.eulerAngles.y, 2);
        // Clicking the slot drops a clone 1.5 m in front of the player as a physical object, with
        // gravity on and a solid collider. The slot still holds exactly one entry.
        Host.Click(s[0].gameObject);
        var copia = GameObject.Find("Cosa(Clone)");
        Assert.Equal(new Vector3(0, 0.6f, 1.5f), copia.transform.position);
        Assert.True(copia.GetComponent<Rigidbody>().useGravity && !copia.GetComponent<Collider>().isTrigger);
        Assert.Single(s[0].item);
        Host.PressKey(KeyCode.I);
        Host.Step(2);
        Assert.False(inv.activeSelf);
        Assert.Equal(90, fps.transform.eulerAngles.y, 2);
        Host.Action("Look", new Vector2(-90, 0)); // se recoge la copia mirándola
        Host.Step();
        Host.Action("Look", Vector2.zero);
        Host.PressAction("Use");
        Host.Step(2);
        Assert.False(copia.activeSelf);
        // The clone stacks into the same slot: x2, with two distinct items stored.
        Assert.Equal("x2", Pila(s[0]));
        Assert.Equal(2, s[0].item.Distinct().Count());
    }

    [Fact]
    public void PickOneFromListCambiaCompruebaYSeReinicia()
    {
        Escena.Jugador();
        // PickNextInput sits on the same object and handles the mouse key presses below.
        var p = Escena.Objeto("Picker", null, typeof(PickOneFromList), typeof(PickNextInput)).GetComponent<PickOneFromList>();
        for (int i = 0; i < 3; i++) p.PickList.Add(Escena.Objeto("Op" + i, null, typeof(MeshRenderer)));
        (p.EnabledColorPicker, p.DisableOnCheck) = (true, true);
        p.ColorList.AddRange(new[] { Color.red, Color.green });
        var bien = Contar(p.SuccessEvent);
        var mal = Contar(p.FailEvent);
        // vistos encodes which entries are active as a string of 0s and 1s; for example, "100"
        // means only the first is shown.
        Func<string> vistos = () => string.Concat(p.PickList.ConvertAll(g => g.activeSelf ? "1" : "0"));
        Host.Step();
        Assert.Equal("100", vistos());
        Assert.Equal(Color.red, p.PickList[0].GetComponent<Renderer>().material.color);
        Host.PressKey(KeyCode.Mouse0);
        Host.Step();
        p.ColorNext(false);
        Assert.Equal(Color.green, p.PickList[1].GetComponent<Renderer>().material.color);
        p.CheckPickCorrect(); // 1 no es 2
        Host.PressKey(KeyCode.Mouse1);
        Host.Step();
        // A wrong check fires FailEvent and, with DisableOnCheck, hides every entry. About a
        // second later the list returns with entry 1 shown.
        Assert.Equal((1, 0, "000"), (mal[0], bien[0], vistos()));
        Host.Advance(1.1f);
        Assert.Equal("010", vistos());
        Host.PressKey(KeyCode.Mouse1);
        Host.Step();
        Host.PressKey(KeyCode.Mouse1);
        Host.Step();
        // The two presses leave entry 2 shown, coloured green.
        Assert.Equal("001", vistos());
        Assert.Equal(Color.green, p.PickList[2].GetComponent<Renderer>().material.color);
        // Checking with entry 2 shown is correct: SuccessEvent fires once, counted after the same
        // 1.1 s wait.
        p.CheckPickCorrect();
        Host.Advance(1.1f);
        Assert.Equal((1, 1), (mal[0], bien[0]));
    }

    /// <summary>
    /// A box under the game object with an Outlinable, so the classification game can colour its
    /// outline.
    /// </summary>
    static GameObject Clasificable(Transform juego, float x, float z, float lado)
    {
        var go = Caja("Clasificable", new Vector3(x, 0.6f, z), lado, typeof(EPOOutline.Outlinable));
        go.transform.parent = juego;
        return go;
    }

    [Fact]
    public void ClasificacionAciertoFalloYFinal()
    {
        var fps = Escena.Jugador();
        var j = Escena.Objeto("Juego", null, typeof(AudioSource)).AddComponent<JuegoClasificacionFPS>();
        // Colours go by type, red for type 0 and blue for type 1. The second of the two Interfaces
        // panels is the one shown on a miss below.
        j.Colors.AddRange(new[] { Color.red, Color.blue });
        j.OutlineObj = true;
        for (int i = 0; i < 2; i++) { j.Interfaces.Add(Escena.Objeto("Panel" + i)); j.Interfaces[i].SetActive(false); }
        // c0 is the trigger container at z = 6; its outline turns red, the colour of type 0.
        var c0 = Clasificable(j.transform, 0, 6, 2).AddComponent<ContainerClasificacion>();
        c0.GetComponent<BoxCollider>().isTrigger = true;
        // objs[0] sits 2 m ahead to be picked up and thrown; objs[1], of type 1, is placed aside
        // at (5, 0.6, 5).
        var objs = new[] { Clasificable(j.transform, 0, 2, 0.5f), Clasificable(j.transform, 5, 5, 0.5f) };
        foreach (var o in objs) { o.AddComponent<Rigidbody>().isKinematic = true; o.AddComponent<ThrowObject>(); }
        objs[1].AddComponent<ObjetoClasificacion>().Tipo = 1;
        objs[0].AddComponent<ObjetoClasificacion>();
        var suelto = Caja("Suelto", new Vector3(-5, 0.6f, 5), 0.5f, typeof(Rigidbody), typeof(ObjetoClasificacion)); // sin ThrowObject ni Outlinable
        suelto.transform.parent = j.transform;
        suelto.GetComponent<Rigidbody>().isKinematic = true;
        var (bien, mal, fin) = (Contar(j.EventoAcierto), Contar(j.EventoFallo), Contar(j.EventoFinal));
        Host.Step();
        Assert.Equal(Color.red, c0.GetComponent<EPOOutline.Outlinable>().OutlineParameters.Color);
        Assert.Equal(Color.blue, objs[1].GetComponent<EPOOutline.Outlinable>().OutlineParameters.Color);
        // Picking up objs[0] and throwing it into c0 counts a hit and destroys it. Assert.False
        // relies on a destroyed Unity object comparing as false.
        Host.PressAction("Use");
        Host.Step(2);
        Host.PressAction("Shoot");
        Host.Step(15);
        Assert.Equal((1, 0), (bien[0], mal[0]));
        Assert.False(objs[0]);
        // An object placed in the container directly, without ThrowObject or Outlinable, still
        // scores and is destroyed.
        suelto.transform.position = c0.transform.position;
        Host.Step();
        Assert.True(bien[0] == 2 && !suelto);
        // Type 1 in the type-0 container is a miss: the second panel shows, the controller is
        // disabled, and the object goes back to where it started.
        var b = objs[1].transform;
        b.position = c0.transform.position;
        Host.Step();
        Assert.Equal(1, mal[0]);
        Assert.True(j.Interfaces[1].activeSelf && !fps.enabled);
        Assert.Equal(new Vector3(5, 0.6f, 5), b.position);
        Host.Step();
        // With SkipFallo set, the same wrong drop still counts as a miss but removes the object
        // instead of putting it back, and EventoFinal fires once.
        j.SkipFallo = true;
        b.position = c0.transform.position;
        Host.Step(2);
        Assert.Equal((2, 2, 1), (bien[0], mal[0], fin[0]));
        Assert.False(objs[1]);
    }

    [Theory]
    [InlineData("Nivel2", true)]
    [InlineData("", true)]
    [InlineData("", false)]
    public void TriggerChangeSceneFundeYCambiaReapareceOTermina(string escena, bool spawn)
    {
        var fps = Escena.Jugador();
        var t = Caja("Salida", new Vector3(0, 0, 10), 2, typeof(TriggerChangeScene)).GetComponent<TriggerChangeScene>();
        t.GetComponent<BoxCollider>().isTrigger = true;
        var fade = Escena.Objeto("Fade", t.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
        (t.NextScene, t.PlayerSpawn, t.EndPanel) = (escena, spawn ? Punto(9, 9, 9) : null, Escena.Objeto("Fin")); // AutoSetSpawn, con o sin PlayerSpawn
        t.EndPanel.SetActive(false);
        // On start, the screen fades with the controller off: alpha is 0.96 after one step, and
        // after about a second it reaches 0 and control returns.
        Host.Step();
        Assert.False(fps.enabled);
        Assert.Equal(0.96f, fade.color.a, 3);
        Host.Advance(1.1f);
        Assert.True(fps.enabled);
        Assert.Equal(0, fade.color.a);
        // Stepping into the exit leads, a second later, to one of three outcomes. With a scene
        // name, that scene is loaded. With no name but a PlayerSpawn, the player is at the origin,
        // disabled, with the fade partway. With neither, EndPanel is shown over a fully opaque
        // fade.
        fps.transform.position = t.transform.position;
        Host.Advance(1.1f);
        if (escena != "") Assert.Equal(escena, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        else if (spawn) Assert.True(fps.transform.position == Vector3.zero && fade.color.a < 1 && !fps.enabled);
        else Assert.True(t.EndPanel.activeSelf && fade.color.a == 1);
    }

    [Fact]
    public void TriggerEventConSusObjetivosYTriggerHurt()
    {
        var fps = Escena.Jugador();
        var te = Caja("Zona", new Vector3(0, 0, 5), 2, typeof(TriggerEvent)).GetComponent<TriggerEvent>();
        var zona = te.GetComponent<BoxCollider>();
        (zona.isTrigger, te.OnEnableDisable, te.Targets) = (true, true, new Collider[] { fps.GetComponent<Collider>() });
        var (entra, sale) = (Contar(te.EventoEntra), Contar(te.EventoSale));
        // A non-target collider inside the zone; the counts below show it adds nothing.
        Caja("Otro", new Vector3(0, 0, 5), 1);
        var hurt = Caja("Pinchos", new Vector3(20, 0, 0), 2, typeof(TriggerHurt));
        hurt.GetComponent<BoxCollider>().isTrigger = true;
        var to = Caja("Caja", new Vector3(20, 2, 0), 0.5f, typeof(Rigidbody), typeof(ThrowObject));
        var roca = Caja("Roca", new Vector3(20, 0, 0), 0.5f, typeof(Rigidbody));
        var suelo = Caja("Suelo", new Vector3(20, -1.5f, 0), 2); // estático: el trigger estático no lo toca
        Host.Step(2);
        Assert.Equal((1, 0), (entra[0], sale[0])); // al habilitarse
        fps.transform.position = te.transform.position;
        Host.Step();
        fps.transform.position = Vector3.zero;
        Host.Step();
        zona.isTrigger = false;
        fps.transform.position = te.transform.position;
        Host.Step();
        te.enabled = false;
        // Entries: one on enabling and one for each move into the zone, both as a trigger and as a
        // solid box. Exits: leaving the zone, and disabling.
        Assert.Equal((3, 2), (entra[0], sale[0]));

        // After a second on the TriggerHurt, the rigidbody rock is destroyed and the static floor
        // survives. The ThrowObject box is put back at its start (20, 2, 0) and made kinematic.
        Host.Advance(1);
        Assert.False(roca);
        Assert.True(suelo);
        Assert.Equal(new Vector3(20, 2, 0), to.transform.position);
        Assert.True(to.GetComponent<Rigidbody>().isKinematic);
        // The player entering the hurt zone is not destroyed.
        fps.transform.position = hurt.transform.position;
        Host.Step();
        Assert.True(fps);
    }
}
