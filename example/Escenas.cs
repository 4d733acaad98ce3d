// The example plays Unity's part: these builders stand for the game's scene files. Each one makes
// the objects, names, tags and components that the scripts in src/ look up, and nothing else.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AlpacaSound;

/// <summary>
/// Builds every scene in code, one builder per scene name. The public positions are shared with
/// Program, so its walks land on the very spots the builders used.
/// </summary>
public static class Escenas
{
    /// <summary>
    /// Start of both mazes for player and camera. The next four points are used only by the first
    /// maze; the second maze places its chest, key and exit from its own literals.
    /// </summary>
    public static readonly Vector3 InicioLaberinto = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 PosicionCofre = new Vector3(2f, 0f, 4f);
    public static readonly Vector3 PosicionSegundoCofre = new Vector3(-3f, 0f, 2f);
    public static readonly Vector3 PosicionLlave = new Vector3(-2f, 0f, 8f);
    public static readonly Vector3 PosicionFinal = new Vector3(0f, 0f, 12f);

    /// <summary>
    /// This must run before any SceneManager.LoadScene by name. The two maze names are also the
    /// names of the hub's maze buttons, which Program taps and then waits on as scene names.
    /// </summary>
    public static void Registrar()
    {
        SceneManager.AddScene("Vacia", Vacia);
        SceneManager.AddScene("EscenaSplashScreenLogo", SplashScreenLogo);
        SceneManager.AddScene("EscenaSplashScreen", SplashScreen);
        SceneManager.AddScene("EscenaPrincipal", Principal);
        SceneManager.AddScene("mundo0nivel0", Laberinto);
        SceneManager.AddScene("mundo0nivel1", SegundoLaberinto);
    }

    // A clip on a parameter that nothing sets plays from the scene's start, as an animator's
    // default state does.
    const string Defecto = "Defecto";

    /// <summary>
    /// Gives each of the object's AudioSources a silent placeholder clip.
    /// </summary>
    static GameObject Sonidos(GameObject go)
    {
        // Only sources already on the object get a clip, so every builder adds its AudioSources
        // before calling this. It returns the same object so calls can chain.
        foreach (AudioSource fuente in go.GetComponents<AudioSource>())
            fuente.clip = Resources.Load<AudioClip>("Audio/Efecto");
        return go;
    }

    /// <summary>
    /// A null parent leaves the object at the root. Because SetParent keeps the local values, a new
    /// child sits at its parent's origin until a builder sets its position.
    /// </summary>
    static GameObject Objeto(string nombre, GameObject padre, params Type[] componentes)
    {
        GameObject go = new GameObject(nombre, componentes);
        if (padre != null)
            go.transform.SetParent(padre.transform, false);
        return go;
    }

    /// <summary>
    /// RectTransform goes first, ahead of the given types. For example, UI(n, p, typeof(Text)) adds
    /// [RectTransform, Text], and no types adds only the RectTransform.
    /// </summary>
    static GameObject UI(string nombre, GameObject padre, params Type[] componentes)
    {
        Type[] conRect = new Type[componentes.Length + 1];
        conRect[0] = typeof(RectTransform);
        componentes.CopyTo(conRect, 1);
        return Objeto(nombre, padre, conRect);
    }

    /// <summary>
    /// Program loads this scene first and then waits for EscenaPrincipal to become active.
    /// </summary>
    public static void Vacia()
    {
        Objeto("Vacia", null, typeof(Vacia));
    }

    public static void SplashScreenLogo()
    {
        // The logo's three sources all get clips from Sonidos. Its 4 s "Animacion" clip fires
        // Play1, Play2 and Play3 at 0.5, 1.5 and 2.5 s.
        GameObject logo = Sonidos(Objeto("Logo", null, typeof(Animator), typeof(Logo), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource)));
        logo.GetComponent<Animator>().AddClip("Animacion", new AnimationClip(4f).Event(0.5f, "Play1").Event(1.5f, "Play2").Event(2.5f, "Play3"));
        // The splash script gets the logo's Animator directly, not by lookup.
        Objeto("SplashScreenLogo", null, typeof(SplashScreenLogo)).GetComponent<SplashScreenLogo>()._animLogo = logo.GetComponent<Animator>();
        GameObject camara = Sonidos(Objeto("Main Camera", null, typeof(Camera), typeof(RetroPixel), typeof(AudioSource), typeof(Animator), typeof(CamaraSplashScreen)));
        camara.tag = "MainCamera";
        // The reveal sharpens in six steps during the two seconds before the logo's animation.
        AnimationClip revelado = new AnimationClip(2f);
        // paso 1 fires at 0.25 s and paso 6 at 1.5 s, so the last step lands half a second before
        // the 2 s clip ends.
        for (int paso = 1; paso <= 6; paso++)
            revelado.Event(0.25f * paso, "CambioDePixelado");
        camara.GetComponent<Animator>().AddClip(Defecto, 0, revelado);
    }

    public static void SplashScreen()
    {
        // Only this scene creates GameManager, yet Program finds it in the hub and the mazes, so
        // it lives on across scene loads. Program destroys it itself before starting over on
        // another save folder.
        GameObject manager = Objeto("GameManager", null, typeof(StateManager), typeof(GameData), typeof(SocialLogros), typeof(Publicidad), typeof(Purchaser), typeof(NativeShare), typeof(Fading));
        Fading fading = manager.GetComponent<Fading>();
        fading.fadeOutTexture = Resources.Load<Texture2D>("Images/fondo");
        fading._logo = Resources.Load<Texture2D>("Images/logo");

        // The two sources are indexed in the order they were added, and each gets its own group on
        // one shared mixer.
        GameObject audio = Objeto("AudioEngine", manager, typeof(AudioSource), typeof(AudioSource), typeof(AudioEngine));
        AudioMixer mezclador = new AudioMixer();
        AudioSource[] fuentes = audio.GetComponents<AudioSource>();
        fuentes[0].outputAudioMixerGroup = new AudioMixerGroup(mezclador);
        fuentes[1].outputAudioMixerGroup = new AudioMixerGroup(mezclador);

        Objeto("GameController", null, typeof(SplashScreen));
        Objeto("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        // A cloud record merged at sign-in refreshes the maze buttons through the Canvas's UIManager.
        Canvas().AddComponent<UIManager>();
    }

    /// <summary>
    /// The box is 1 unit tall and centred at y = -0.5, so its top face lies at y = 0, the height
    /// every trigger and the player stand on. It is 100 by 100, spanning -50 to 50 on x and z.
    /// </summary>
    static GameObject Suelo()
    {
        GameObject suelo = Objeto("Suelo", null, typeof(BoxCollider));
        BoxCollider caja = suelo.GetComponent<BoxCollider>();
        caja.center = new Vector3(0f, -0.5f, 0f);
        caja.size = new Vector3(100f, 1f, 100f);
        return suelo;
    }

    /// <summary>
    /// The four AudioSources are added before Sonidos so all of them get clips. The kinematic
    /// Rigidbody keeps forces from moving the player, and the capsule, centred at y = 1 with height
    /// 2, spans the feet at 0 up to 2.
    /// </summary>
    static GameObject Player(Vector3 posicion)
    {
        GameObject player = Objeto("Player", null, typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(CapsuleCollider),
            typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(PlayerController));
        player.tag = "Player";
        player.transform.position = posicion;
        CapsuleCollider capsula = player.GetComponent<CapsuleCollider>();
        capsula.center = new Vector3(0f, 1f, 0f);
        capsula.radius = 0.5f;
        capsula.height = 2f;
        player.GetComponent<Rigidbody>().isKinematic = true;
        Sonidos(player);
        // The walk cycle: a footstep as each foot lands.
        player.GetComponent<Animator>().AddClip("MoveState", (int)PlayerController.MoveState.Walking,
            new AnimationClip(2.8f, true).Event(0.7f, "SonidosPisadas").Event(2.1f, "SonidosPisadas"));
        return player;
    }

    /// <summary>
    /// The camera is pitched 60 degrees and backed off 20 units along its own forward. For the hub
    /// start (19,0,-6), forward is (0,-0.866,0.5), so the camera sits at about (19,17.32,-16)
    /// looking at the start.
    /// </summary>
    static GameObject Camara(Vector3 objetivo)
    {
        GameObject camara = Objeto("Main Camera", null, typeof(Camera), typeof(CamaraController));
        camara.tag = "MainCamera";
        camara.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
        camara.transform.position = objetivo - camara.transform.forward * 20f;
        return camara;
    }

    static Animator Animado(string nombre, GameObject padre)
    {
        return UI(nombre, padre, typeof(Animator)).GetComponent<Animator>();
    }

    static Text Texto(string nombre, GameObject padre)
    {
        return UI(nombre, padre, typeof(Text)).GetComponent<Text>();
    }

    /// <summary>
    /// The canvas is centred on the screen. That centre is also place 0 of every scrolling list.
    /// </summary>
    static GameObject Canvas()
    {
        GameObject canvas = UI("Canvas", null, typeof(Canvas));
        canvas.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        return canvas;
    }

    /// <summary>
    /// The hub and both mazes share this HUD with its UICoins counter. The mazes hang more children
    /// on the returned object.
    /// </summary>
    static GameObject HUD(GameObject canvas)
    {
        GameObject hud = UI("HUD", canvas, typeof(HUDManager));
        UI("UICoins", hud, typeof(Text), typeof(Animator));
        return hud;
    }

    /// <summary>
    /// The hub: where the player starts, where the tutorial hand first stands, the latch that ends
    /// the tutorial, the platform's edge, the point where a player who has reached the platform
    /// starts, and the options switch beside it.
    /// </summary>
    public static readonly Vector3 InicioPrincipal = new Vector3(19f, 0f, -6f);
    public static readonly Vector3 PosicionMano = new Vector3(19f, 0f, -3f);
    public static readonly Vector3 PosicionPestillo = new Vector3(-1.176f, 0f, 11f);
    /// <summary>
    /// All three points lie on x = -1.176: the latch at z = 11, the platform trigger 2 further at z
    /// = 13, and the arrival point 3 beyond it at z = 16. The options switch stands 3.176 units
    /// east of that arrival point.
    /// </summary>
    public static readonly Vector3 PosicionColliderPlataforma = new Vector3(-1.176f, 0f, 13f);
    public static readonly Vector3 PosicionPlataforma = new Vector3(-1.176f, 0f, 16f);
    public static readonly Vector3 PosicionInterruptorOpciones = new Vector3(2f, 0f, 16f);

    public static void Principal()
    {
        Suelo();
        Player(InicioPrincipal);
        Objeto("EventSystem", null, typeof(EventSystem));
        Camara(InicioPrincipal);

        // The hand is a 1x1x1 trigger. Its source is added before Sonidos, which clips it.
        GameObject mano = Disparador("ManoTutorial", null, PosicionMano, new Vector3(1f, 1f, 1f));
        mano.AddComponent<SpriteRenderer>();
        mano.AddComponent<AudioSource>();
        Sonidos(mano);
        // The hand's tapping loop sounds once each round.
        mano.AddComponent<Animator>().AddClip(Defecto, 0, new AnimationClip(1.5f, true).Event(0.5f, "ReproducirAudio"));
        // The particle child has its own source, clipped separately by Sonidos.
        GameObject particula = Sonidos(Objeto("Particula", mano, typeof(ParticleSystem), typeof(AudioSource)));
        mano.AddComponent<ManoTutorial>()._particulaDesaparecer = particula.GetComponent<ParticleSystem>();
        // The latch trigger is handed the hand object itself.
        Disparador("ManoTutorialPestillo", null, PosicionPestillo, new Vector3(2f, 0.2f, 1f)).AddComponent<ManoTutorialPestillo>()._mano = mano;

        Disparador("ColliderPlataforma", null, PosicionColliderPlataforma, new Vector3(2f, 0.2f, 1f)).AddComponent<ColliderPlataforma>();
        // This object holds only a tag and the arrival position.
        GameObject posicion = Objeto("PosicionPlataforma", null);
        posicion.tag = "PosicionPlataforma";
        posicion.transform.position = PosicionPlataforma;
        // Obs_Cofres sits at the origin, and Disparador sets the position after parenting, so the
        // hub chest stands at world (10,0,0). It uses the hub's Cofre script, not the mazes'
        // CofreCoins.
        GameObject cofre = Disparador("Cofre", Objeto("Obs_Cofres", null), new Vector3(10f, 0f, 0f), new Vector3(1f, 1f, 1f));
        cofre.AddComponent<AudioSource>();
        Sonidos(cofre);
        Cofre abrible = cofre.AddComponent<Cofre>();
        abrible._nodoAnimator = Objeto("Modelo", cofre, typeof(Animator));
        abrible._spriteCoin = Objeto("SpriteCoin", cofre, typeof(Animator));

        // UIManager must be on the canvas before HUDInformador, PanelOpciones and
        // HUDGuardarPartida run, because each reads it.
        GameObject canvas = Canvas();
        canvas.AddComponent<UIManager>();
        // The window spans the screen's width and 100 pixels either side of the centre. A 150 tall
        // item at place 0 fits inside it, while place 1, centred 300 lower, lies fully below it
        // until Deslizar moves the list up by 300.
        BoxCollider2D ventana = canvas.AddComponent<BoxCollider2D>();
        ventana.size = new Vector2(Screen.width, 200f);
        ventana.isTrigger = true;

        // Program taps this one button both for reward videos and for buying mundo0nivel1.
        GameObject botonPrecio = UI("BotonPrecio", canvas, typeof(Image), typeof(Button), typeof(BotonPrecioManager), typeof(BotonSeleccionar));
        Texto("Text", botonPrecio);
        UI("ImageCoin", botonPrecio, typeof(Image));

        GameObject contenido = UI("ContenidoLaberintos", canvas);
        // Places 0 and 1, so mundo0nivel1 starts below the window.
        BotonLaberinto("mundo0nivel0", contenido, 0);
        BotonLaberinto("mundo0nivel1", contenido, 1);

        // The order follows the data: PanelOpciones needs the informador, and HUDGuardarPartida
        // needs the save button PanelOpciones returns.
        HUDInformadorManager informador = HUDInformador(canvas);
        OpcionesGuardarPartidaBoton botonGuardar = PanelOpciones(canvas, informador);
        HUDGuardarPartida(canvas, botonGuardar);
        HUD(canvas);
        Objeto("NivelManager", null, typeof(NivelManager));
    }

    /// <summary>
    /// An item of the scrolling lists; place 0 sits in the Canvas's selection window, each next
    /// place 300 pixels lower.
    /// </summary>
    static GameObject EnLista(string nombre, GameObject contenido, int lugar, params Type[] componentes)
    {
        // The position is set in screen coordinates after parenting. For example, place 3 is
        // centred at Screen.height * 0.5 - 900.
        GameObject item = UI(nombre, contenido, componentes);
        item.AddComponent<BoxCollider2D>().size = new Vector2(300f, 150f);
        item.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f - 300f * lugar, 0f);
        return item;
    }

    static GameObject BotonLaberinto(string nombre, GameObject contenido, int lugar)
    {
        // The button starts non-interactable. Each of Reloj, Cofre and Llave gets a group with an
        // Icono image, so the button has three children both named Icono at depth two.
        GameObject boton = EnLista(nombre, contenido, lugar, typeof(Image), typeof(Button), typeof(BotonLaberintoManager));
        boton.GetComponent<Button>().interactable = false;
        foreach (string premio in new[] { "Reloj", "Cofre", "Llave" })
            UI("Icono", UI(premio, boton), typeof(Image));
        return boton;
    }

    static Button Boton(string nombre, GameObject padre, UnityEngine.Events.UnityAction alPulsar, params Type[] componentes)
    {
        // Image and Button go ahead of the extra types. Boton("X", p, f, typeof(A)) ends up,
        // through UI, as [RectTransform, Image, Button, A], with f bound to onClick.
        Type[] conBoton = new Type[componentes.Length + 2];
        conBoton[0] = typeof(Image);
        conBoton[1] = typeof(Button);
        componentes.CopyTo(conBoton, 2);
        Button boton = UI(nombre, padre, conBoton).GetComponent<Button>();
        boton.onClick.AddListener(alPulsar);
        return boton;
    }

    static HUDInformadorManager HUDInformador(GameObject canvas)
    {
        // The restore and earn-coins buttons are bound to this UIManager instance.
        UIManager ui = canvas.GetComponent<UIManager>();
        GameObject informador = UI("HUDInformador", canvas, typeof(HUDInformadorManager));
        // The informador starts at the top panel's hiding point given by Constantes.
        informador.GetComponent<RectTransform>().anchoredPosition = Constantes.GetPuntoMostrarPanel(Constantes.PuntosPaneles.PanelSuperiorEsconder, Screen.height);
        HUDInformadorManager hud = informador.GetComponent<HUDInformadorManager>();
        hud._animTextoDesbloqueado = Animado("TextoDesbloqueado", informador);
        hud._animTextoPulsaParaDesbloquear = Animado("TextoPulsaParaDesbloquear", informador);
        hud._animRestauraCompras = Animado("TextoRestaurarCompras", informador);
        Boton("BotonRestaurarCompras", hud._animRestauraCompras.gameObject, ui.RestaurarCompras);
        hud._textoGuardar = Animado("TextoGuardar", informador);
        hud._textoDesliza = Animado("TextoDesliza", informador);
        hud._textoCreditos = Animado("TextoCreditos", informador);
        hud._textoDescripcionGuardar = Texto("TextoDescripcionGuardar", informador);

        GameObject panel = UI("PanelBotonesComprarOCoins", informador, typeof(Animator));
        hud._animTextoPanelBotonesComprarCoins = panel.GetComponent<Animator>();
        Boton("BotonGanarCoins", panel, ui.CliquearParaGanarCoins, typeof(BotonGanarCoinsVideo));
        GameObject comprar = UI("BotonComprarReal", panel, typeof(Image), typeof(Button), typeof(Animator), typeof(BotonComprarCoins));
        BotonComprarCoins compra = comprar.GetComponent<BotonComprarCoins>();
        compra._texto = Texto("TextoCargando", comprar);
        comprar.GetComponent<Button>().onClick.AddListener(compra.ComprarCoins);
        // "Loading" steps on while a purchase is open, and clears once it has ended.
        Animator cargando = comprar.GetComponent<Animator>();
        // Key 1 loops for 1 s and fires Loading every 0.25 s, four times a second; key 0 fires it
        // once. Program's 45 frames at 1/30 s cover 1.5 s of this.
        cargando.AddClip("procesoDeCompra", 1, new AnimationClip(1f, true).Event(0f, "Loading").Event(0.25f, "Loading").Event(0.5f, "Loading").Event(0.75f, "Loading"));
        cargando.AddClip("procesoDeCompra", 0, new AnimationClip(0.1f).Event(0f, "Loading"));
        hud._textoPrecioDeCompra = Texto("TextoPrecio", comprar);
        return hud;
    }

    /// <summary>
    /// The options list, hidden below the screen until the player stands on the options switch.
    /// </summary>
    static OpcionesGuardarPartidaBoton PanelOpciones(GameObject canvas, HUDInformadorManager informador)
    {
        // The panel starts at the lower panel's hiding point given by Constantes.
        UIManager ui = canvas.GetComponent<UIManager>();
        GameObject panel = UI("PanelOpciones", canvas, typeof(PanelOpcionesManager));
        RectTransform rect = panel.GetComponent<RectTransform>();
        rect.anchoredPosition = Constantes.GetPuntoMostrarPanel(Constantes.PuntosPaneles.PanelInferiorEsconder, Screen.height);
        PanelOpcionesManager opciones = panel.GetComponent<PanelOpcionesManager>();

        // The options use places 2 to 6. NOADS is centred 600 below the screen centre and Creditos
        // 1800 below.
        GameObject noADS = EnLista("OpcionesNOADS", panel, 2, typeof(Image));
        opciones._botonCompraNoADS = Boton("Boton", noADS, ui.ComprarNoADS);
        opciones._textoPrecioDeCompraNoADS = Texto("Text", opciones._botonCompraNoADS.gameObject);
        GameObject guardar = EnLista("OpcionesGuardarPartida", panel, 3, typeof(Image), typeof(Button), typeof(OpcionesGuardarPartidaBoton));
        OpcionesGuardarPartidaBoton botonGuardar = guardar.GetComponent<OpcionesGuardarPartidaBoton>();
        botonGuardar._imagen = guardar.GetComponent<Image>();
        botonGuardar._texto = Texto("Text", guardar);
        // The save option's own image and text are wired to it, and the tap toggles syncing.
        guardar.GetComponent<Button>().onClick.AddListener(botonGuardar.ConmutarSincronizarPartida);
        GameObject musica = EnLista("OpcionesMusica", panel, 4, typeof(Image), typeof(Button));
        opciones._imagenBotonMusica = musica.GetComponent<Image>();
        musica.GetComponent<Button>().onClick.AddListener(opciones.MusicOffOn);
        GameObject sonido = EnLista("OpcionesSonido", panel, 5, typeof(Image), typeof(Button));
        opciones._imagenBotonEFX = sonido.GetComponent<Image>();
        sonido.GetComponent<Button>().onClick.AddListener(opciones.EFXOffOn);
        EnLista("OpcionesCreditos", panel, 6, typeof(Image));

        // The switch is a flat 1x0.2x1 trigger at the options point. It gets the panel, its
        // RectTransform and the informador, so it can move the panel and talk to the HUD.
        GameObject interruptor = Disparador("InterruptorOpciones", null, PosicionInterruptorOpciones, new Vector3(1f, 0.2f, 1f));
        interruptor.AddComponent<Animator>();
        interruptor.AddComponent<AudioSource>();
        Sonidos(interruptor);
        InterruptorOpciones script = interruptor.AddComponent<InterruptorOpciones>();
        script._panelOpciones = panel;
        script._rectPanelOpciones = rect;
        script._hudInformadorScript = informador;
        return botonGuardar;
    }

    /// <summary>
    /// The question whether to keep progress in the cloud, waiting above the screen.
    /// </summary>
    static void HUDGuardarPartida(GameObject canvas, OpcionesGuardarPartidaBoton botonGuardar)
    {
        // The panel is anchored at twice the screen height. Program counts the question as asked
        // once this anchoredPosition reaches Vector2.zero.
        HUDGuardarPartida guardar = UI("HUDGuardarPartida", canvas, typeof(HUDGuardarPartida)).GetComponent<HUDGuardarPartida>();
        GameObject panel = UI("Panel", guardar.gameObject);
        guardar._rectPanel = panel.GetComponent<RectTransform>();
        guardar._rectPanel.anchoredPosition = new Vector2(Screen.width * 0.5f, Screen.height * 2f);
        guardar._textoDescripcion = Texto("Descripcion", panel);
        guardar._uiManager = canvas.GetComponent<UIManager>();
        guardar._botonGuardarPartida = botonGuardar;
        // Program taps "HUDGuardarPartida/Panel/BotonSi", so these names form the path it relies
        // on.
        Boton("BotonSi", panel, guardar.GuardarSi);
        Boton("BotonNo", panel, guardar.GuardarNO);
    }

    /// <summary>
    /// The first maze: two coin chests, then the shared layout with key and exit.
    /// </summary>
    public static void Laberinto()
    {
        Cofre("CofreAzul", PosicionCofre);
        Cofre("CofreVerde", PosicionSegundoCofre);
        Laberinto(PosicionLlave, PosicionFinal);
    }

    /// <summary>
    /// mundo0nivel1: a fixed switch lowers the first fence, a timed one the second for a while and
    /// a third shows a coin panel while stood on; a two-way portal pair and a one-way portal; lava,
    /// a rising spike, a sliding spike and a falling-tile area; a ghost, a wolf and a skeleton
    /// watching to the west; a sign that faces the camera. Walls run across the floor on both
    /// sides of each fence, so what lies beyond a fence is reached only through it.
    /// </summary>
    public static void SegundoLaberinto()
    {
        // A sign raised 2 units above the floor, facing the camera.
        Objeto("Cartel", null, typeof(Billboard)).transform.position = new Vector3(0f, 2f, -2f);
        Cofre("CofreRojo", new Vector3(4f, 0f, 12f));

        // The fixed switch at z = 2 stands before the first fence at z = 5. Both switches at z = 8
        // lie between the fences at z = 5 and z = 11.
        Interruptor<InterruptorFijo>(new Vector3(-3f, 0f, 2f))._valla = Valla("VallaFija", new Vector3(0f, 0f, 5f));
        InterruptorTiempo tiempo = Interruptor<InterruptorTiempo>(new Vector3(3f, 0f, 8f));
        tiempo._valla = Valla("VallaTiempo", new Vector3(0f, 0f, 11f));
        // The timed switch holds its fence down for this many seconds.
        tiempo._tiempo = 5f;
        foreach (float z in new[] { 5f, 11f })
        {
            // Each wall is 48 wide, centred at x = ±26, spanning 2 to 50 and -50 to -2. That
            // leaves a 4 unit gap at x = 0, which the 4 wide fence fills, and the walls reach the
            // floor's edge at ±50.
            Muro(new Vector3(-26f, 0f, z), new Vector3(48f, 2f, 0.5f));
            Muro(new Vector3(26f, 0f, z), new Vector3(48f, 2f, 0.5f));
        }
        Interruptor<Interruptor>(new Vector3(-3f, 0f, 8f))._panelCoin = Objeto("PanelCoin", null, typeof(Animator));

        // Portal1 at (0,0,16) and Portal2 at (-12,0,16) share the PortalSistema parent. Program
        // steps on Portal1 and next walks to the key at (-12,0,20), 4 units from Portal2.
        GameObject pareja = Objeto("Portales", null, typeof(PortalSistema));
        Portal<Portal>("Portal1", pareja, new Vector3(0f, 0f, 16f));
        Portal<Portal>("Portal2", pareja, new Vector3(-12f, 0f, 16f));
        // The one-way pair runs from (-12,0,24) to (6,0,24), 4 units short of the exit at
        // (6,0,28).
        GameObject ida = Objeto("PortalIda", null, typeof(PortalSistemaUnaDireccion));
        Portal<PortalUnaDireccion>("Entrada", ida, new Vector3(-12f, 0f, 24f));
        Portal<PortalUnaDireccion>("Destino", ida, new Vector3(6f, 0f, 24f));

        // The tag is lowercase "lava", unlike the other tags.
        Disparador("Lava", null, new Vector3(6f, 0f, 2f), new Vector3(2f, 1f, 2f)).tag = "lava";
        Pincho(new Vector3(6f, 0f, 6f));
        PinchoDeslizador(new Vector3(12f, 0f, 16f), new Vector3(16f, 0f, 16f));
        // A named navmesh area, 2x1x2 at (6,0,9).
        NavMesh.AddArea("Caida", new Vector3(6f, 0f, 9f), new Vector3(2f, 1f, 2f));
        // The three enemies stand 4 apart along z at x = -8.
        Enemigo(typeof(iaFantasma), new Vector3(-8f, 0f, 0f));
        Enemigo(typeof(iaLobo), new Vector3(-8f, 0f, 4f));
        Enemigo(typeof(iaEsqueleto), new Vector3(-8f, 0f, 8f));

        Laberinto(new Vector3(-12f, 0f, 20f), new Vector3(6f, 0f, 28f));
    }

    /// <summary>
    /// This is shared by both mazes. The player always starts at InicioLaberinto, and only the key
    /// and exit move.
    /// </summary>
    static void Laberinto(Vector3 llave, Vector3 final)
    {
        Suelo();
        GameObject player = Player(InicioLaberinto);
        // The trigger is 1.2x2.4x1.2, centred at y = 1.2 so it spans 0 to 2.4. That makes it wider
        // and taller than the player's capsule, which is 1 wide and 2 tall.
        GameObject raycast = Objeto("ColliderRaycast", player, typeof(BoxCollider));
        raycast.tag = "ColliderRaycast";
        BoxCollider cuerpo = raycast.GetComponent<BoxCollider>();
        cuerpo.center = new Vector3(0f, 1.2f, 0f);
        cuerpo.size = new Vector3(1.2f, 2.4f, 1.2f);
        cuerpo.isTrigger = true;

        Objeto("EventSystem", null, typeof(EventSystem));
        // Only maze cameras carry ScreenCapture.
        Camara(InicioLaberinto).AddComponent<ScreenCapture>();

        Llave(llave);

        GameObject salida = Disparador("FinalDeNivel", null, final, new Vector3(1.5f, 2f, 1.5f));
        FinalNivel finalNivel = salida.AddComponent<FinalNivel>();
        // The exit is a 1.5x2x1.5 trigger with its two particle systems wired in.
        finalNivel._ParticulaDesdeArriba = Objeto("ParticulaDesdeArriba", salida, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        finalNivel._particulasBasica = Objeto("ParticulaBasica", salida, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        GameObject canvas = Canvas();
        // Program reads the Text on UIContador itself to see whether the clock stands during
        // pause.
        GameObject contador = UI("UIContador", canvas, typeof(Text), typeof(ContadorTiempo));
        Texto("TiempoNivel", contador);

        GameObject hud = HUD(canvas);
        GameObject cofre = UI("UICofre", hud);
        UI("UICofreNumero", cofre, typeof(Text), typeof(Animator));
        UI("UILlave", hud, typeof(Image), typeof(Animator));
        // Program taps "Canvas/HUD/UIPausa", so these names must stay.
        GameObject pausa = UI("UIPausa", hud, typeof(Image), typeof(Button));

        GameObject panelFinal = UI("PanelFinalNivel", canvas, typeof(Animator), typeof(PanelFinalNivelManager));
        Animado("Reloj", panelFinal);
        Animado("Cofre", panelFinal);
        Animado("Llave", panelFinal);
        UI("Boton", UI("BotonCompartir", panelFinal), typeof(Image), typeof(Button));
        // Program taps "Canvas/PanelFinalNivel/BotonHome/Boton". The home script sits on the inner
        // Boton, not on BotonHome.
        UI("Boton", UI("BotonHome", panelFinal), typeof(Image), typeof(Button), typeof(UIBotonHome));

        GameObject gameOver = UI("PanelGameOver", canvas, typeof(Animator), typeof(PanelFinalGameOver));
        UI("Boton", UI("BotonCompartir", gameOver), typeof(Image), typeof(Button));
        UI("Boton", UI("BotonPlay", gameOver), typeof(Image), typeof(Button), typeof(UIBotonHome));
        // The game over panel reuses UIBotonHome on Play and adds UIBotonRetry.
        UI("Boton", UI("BotonRetry", gameOver), typeof(Image), typeof(Button), typeof(UIBotonRetry));
        UI("BandaImagen", gameOver, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 338f);
        UI("BandaMarco", gameOver, typeof(Image));
        Animado("FlashFoto", canvas);

        GameObject panelPausa = UI("PanelPausa", canvas, typeof(Animator), typeof(PanelPausa));
        UI("Boton", UI("BotonContinuar", panelPausa), typeof(Image), typeof(Button));
        // PanelPausa is looked up at tap time, not when the listener is bound.
        pausa.GetComponent<Button>().onClick.AddListener(() => panelPausa.GetComponent<PanelPausa>().Pausar());
        // The panel's clips run on unscaled time: time stops once it has slid in, and starts again
        // as it leaves.
        Animator animPausa = panelPausa.GetComponent<Animator>();
        animPausa.updateMode = AnimatorUpdateMode.UnscaledTime;
        // Mostrar fires PausarJuego at its final 0.5 s mark, and Ocultar fires ReanudarJuego at 0.
        animPausa.AddClip("Mostrar", new AnimationClip(0.5f).Event(0.5f, "PausarJuego"));
        animPausa.AddClip("Ocultar", new AnimationClip(0.5f).Event(0f, "ReanudarJuego"));

        // After the HUD: NivelManager's Start hides the HUD's key, which needs HUDManager started.
        Objeto("NivelManager", null, typeof(NivelManager));
    }

    /// <summary>
    /// The object is named after the type, so Program finds "InterruptorFijo" and
    /// "InterruptorTiempo". The switch script is added last, after the Animator and the clipped
    /// source exist.
    /// </summary>
    static T Interruptor<T>(Vector3 posicion) where T : MonoBehaviour
    {
        GameObject go = Disparador(typeof(T).Name, null, posicion, new Vector3(1f, 0.2f, 1f));
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        return Sonidos(go).AddComponent<T>();
    }

    /// <summary>
    /// A fence across the way, which blocks the player until its "Bajar" clip sinks it into the
    /// ground; "Subir" raises it again.
    /// </summary>
    static GameObject Valla(string nombre, Vector3 posicion)
    {
        // The NavMeshObstacle copies the trigger's centre and size so agents are blocked exactly
        // where the box is. Program walks to 2 units past the fence's z.
        GameObject valla = Disparador(nombre, null, posicion, new Vector3(4f, 2f, 0.5f));
        valla.tag = "Valla";
        valla.AddComponent<AudioSource>();
        valla.AddComponent<AudioSource>();
        Sonidos(valla).AddComponent<Valla>();
        BoxCollider caja = valla.GetComponent<BoxCollider>();
        NavMeshObstacle obstaculo = valla.AddComponent<NavMeshObstacle>();
        obstaculo.center = caja.center;
        obstaculo.size = caja.size;
        // Sinking 2.2 puts the top of the 2 tall box at y = -0.2, below the floor's top at 0.
        Vector3 bajada = posicion - new Vector3(0f, 2.2f, 0f);
        Animator animator = valla.AddComponent<Animator>();
        animator.AddClip("Bajar", new AnimationClip(0.5f).Position(0f, posicion).Position(0.5f, bajada));
        animator.AddClip("Subir", new AnimationClip(0.5f).Position(0f, bajada).Position(0.5f, posicion));
        return valla;
    }

    /// <summary>
    /// A wall standing on the ground at the given point, which no one walks through.
    /// </summary>
    static void Muro(Vector3 posicion, Vector3 tamano)
    {
        GameObject muro = Objeto("Muro", null, typeof(NavMeshObstacle));
        muro.transform.position = posicion;
        NavMeshObstacle obstaculo = muro.GetComponent<NavMeshObstacle>();
        // The centre at half height makes the wall stand on y = 0. For a height of 2, the centre
        // is 1 and the wall spans 0 to 2.
        obstaculo.center = new Vector3(0f, tamano.y * 0.5f, 0f);
        obstaculo.size = tamano;
    }

    static void Portal<T>(string nombre, GameObject sistema, Vector3 posicion) where T : MonoBehaviour
    {
        // The position is set after parenting, so it is a world position. The script is added
        // after the particle children and the clipped source.
        GameObject portal = Disparador(nombre, sistema, posicion, new Vector3(1f, 2f, 1f));
        portal.AddComponent<AudioSource>();
        Objeto("Aura", portal, typeof(ParticleSystem));
        Objeto("ParticulaTeleport", portal, typeof(ParticleSystem));
        Sonidos(portal).AddComponent<T>();
    }

    /// <summary>
    /// A spike that rises out of the ground and sinks back every three seconds.
    /// </summary>
    static void Pincho(Vector3 posicion)
    {
        GameObject pincho = Disparador("Pincho", null, posicion, new Vector3(1f, 1f, 1f));
        pincho.tag = "Pincho";
        pincho.AddComponent<AudioSource>();
        pincho.AddComponent<AudioSource>();
        Sonidos(pincho).AddComponent<Pincho>();
        // Down is 1.2 lower, so the 1 tall box tops out at -0.2, under the floor.
        Vector3 abajo = posicion - new Vector3(0f, 1.2f, 0f);
        // In the 3 s loop the spike rises from 0 to 0.2 s, stays up until 1.5, sinks by 1.7 and
        // stays down until 3.0.
        pincho.AddComponent<Animator>().AddClip(Defecto, 0, new AnimationClip(3f, true)
            .Position(0f, abajo).Position(0.2f, posicion).Position(1.5f, posicion).Position(1.7f, abajo)
            .Event(0f, "ReproducirSubir").Event(1.5f, "ReproducirBajar"));
        // The spike starts down, matching the clip's first key.
        pincho.transform.position = abajo;
    }

    /// <summary>
    /// A spike that slides to and fro between two points, once its "Ejecutar" clip has started.
    /// </summary>
    static void PinchoDeslizador(Vector3 desde, Vector3 hasta)
    {
        // The spike's source loops.
        GameObject pincho = Disparador("PinchoDeslizador", null, desde, new Vector3(1f, 1f, 1f));
        pincho.AddComponent<NavMeshAgent>();
        AudioSource sonido = pincho.AddComponent<AudioSource>();
        sonido.loop = true;
        // The spike takes 2 s each way. Between x = 12 and x = 16 in this scene that is 2 units
        // per second.
        pincho.AddComponent<Animator>().AddClip("Ejecutar", new AnimationClip(4f, true).Position(0f, desde).Position(2f, hasta).Position(4f, desde));
        Sonidos(pincho).AddComponent<PinchoDeslizador>();
        // Its sliding sound loops from the start, as the source plays on awake.
        sonido.Play();
    }

    /// <summary>
    /// An enemy standing at the point and looking west.
    /// </summary>
    static void Enemigo(Type ia, Vector3 posicion)
    {
        // Enemies use the legacy Animation component, not Animator. The object is named after the
        // AI type.
        GameObject enemigo = Sonidos(Objeto(ia.Name, null, typeof(Animation), typeof(NavMeshAgent), typeof(AudioSource), typeof(BoxCollider), ia));
        enemigo.transform.position = posicion;
        // A yaw of 270 degrees turns forward from +z to -x, west.
        enemigo.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
        BoxCollider cuerpo = enemigo.GetComponent<BoxCollider>();
        // The body box is a solid 1x2x1 spanning y 0 to 2; it is not a trigger.
        cuerpo.center = new Vector3(0f, 1f, 0f);
        cuerpo.size = new Vector3(1f, 2f, 1f);
    }

    /// <summary>
    /// An object with a trigger box standing on the ground at the given point.
    /// </summary>
    static GameObject Disparador(string nombre, GameObject padre, Vector3 posicion, Vector3 tamano)
    {
        // The centre at half height puts the box's bottom at posicion.y. For example, a height of
        // 2 gives a centre of 1 and a span of 0 to 2.
        GameObject go = Objeto(nombre, padre, typeof(BoxCollider));
        go.transform.position = posicion;
        BoxCollider caja = go.GetComponent<BoxCollider>();
        caja.center = new Vector3(0f, tamano.y * 0.5f, 0f);
        caja.size = tamano;
        caja.isTrigger = true;
        return go;
    }

    /// <summary>
    /// Both mazes use this builder. Each chest is tagged "Cofre", has two clipped sources and gets
    /// a coin sprite with a TextMesh, plus a particle system.
    /// </summary>
    public static GameObject Cofre(string nombre, Vector3 posicion)
    {
        GameObject cofre = Disparador(nombre, null, posicion, new Vector3(1f, 1f, 1f));
        cofre.tag = "Cofre";
        cofre.AddComponent<AudioSource>();
        cofre.AddComponent<AudioSource>();
        Sonidos(cofre);
        CofreCoins script = cofre.AddComponent<CofreCoins>();
        script._nodoAnimator = Objeto("Modelo", cofre, typeof(Animator));
        GameObject moneda = Objeto("SpriteCoin", cofre, typeof(Animator), typeof(CoinSpriteCofre));
        moneda.GetComponent<CoinSpriteCofre>()._texto = Objeto("Texto", moneda, typeof(TextMesh)).GetComponent<TextMesh>();
        script._spriteCoin = moneda;
        script._particulaDeCoin = Objeto("ParticulaCoin", cofre, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        return cofre;
    }

    static void Llave(Vector3 posicion)
    {
        // Deteccion is placed with a world position equal to the parent's, so it sits on the
        // parent rather than offset from it.
        GameObject padre = Objeto("Llave", null);
        padre.transform.position = posicion;
        GameObject deteccion = Disparador("Deteccion", padre, posicion, new Vector3(1f, 2f, 1f));
        ItemsDetection items = deteccion.AddComponent<ItemsDetection>();
        items._padre = padre;
        items._llave = Objeto("Modelo", padre);
        items._particulaCogerLlave = Objeto("ParticulaCogerLlave", padre, typeof(ParticleSystem));
        // The pickup particle starts inactive.
        items._particulaCogerLlave.SetActive(false);
        items._particulaNormalGameObject = Objeto("ParticulaNormal", padre, typeof(ParticleSystem));
        items._lightGameObject = Objeto("Luz", padre, typeof(Light));
    }

    /// <summary>
    /// A finger sliding a list up by the given number of places, as the list's ScrollRect moves
    /// its content.
    /// </summary>
    public static void Deslizar(string lista, int lugares)
    {
        // GameObject.Find returns null for an unknown name, and reading .transform then throws.
        // The 300 per place matches EnLista's spacing: one place brings place 1 from centre - 300
        // to the centre.
        Transform contenido = GameObject.Find(lista).transform;
        contenido.position = contenido.position + new Vector3(0f, 300f * lugares, 0f);
        EngineLoop.Step();
    }

    /// <summary>
    /// A finger on the screen over the given point of the world, as the main camera sees it.
    /// </summary>
    public static void Tocar(Vector3 puntoDelMundo)
    {
        // Camera.main needs the MainCamera tag each builder sets. The screen depth is dropped, and
        // one step lets the touch be handled.
        Vector3 pantalla = Camera.main.WorldToScreenPoint(puntoDelMundo);
        Input.AddTouch(new Vector2(pantalla.x, pantalla.y));
        EngineLoop.Step();
    }
}
