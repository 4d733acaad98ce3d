// The example plays Unity's part: these builders stand for the game's scene files. Each one makes
// the objects, names, tags and components that the scripts in src/ look up, and nothing else.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AlpacaSound;

public static class Escenas
{
    public static readonly Vector3 InicioLaberinto = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 PosicionCofre = new Vector3(2f, 0f, 4f);
    public static readonly Vector3 PosicionLlave = new Vector3(-2f, 0f, 8f);
    public static readonly Vector3 PosicionFinal = new Vector3(0f, 0f, 12f);

    public static void Registrar()
    {
        SceneManager.AddScene("Vacia", Vacia);
        SceneManager.AddScene("EscenaSplashScreenLogo", SplashScreenLogo);
        SceneManager.AddScene("EscenaSplashScreen", SplashScreen);
        SceneManager.AddScene("EscenaPrincipal", Principal);
        SceneManager.AddScene("mundo0nivel0", Laberinto);
    }

    public static GameObject Objeto(string nombre, GameObject padre, params Type[] componentes)
    {
        GameObject go = new GameObject(nombre, componentes);
        if (padre != null)
            go.transform.SetParent(padre.transform, false);
        return go;
    }

    public static GameObject UI(string nombre, GameObject padre, params Type[] componentes)
    {
        Type[] conRect = new Type[componentes.Length + 1];
        conRect[0] = typeof(RectTransform);
        componentes.CopyTo(conRect, 1);
        return Objeto(nombre, padre, conRect);
    }

    public static void Vacia()
    {
        Objeto("Vacia", null, typeof(Vacia));
    }

    public static void SplashScreenLogo()
    {
        GameObject logo = Objeto("Logo", null, typeof(Animator), typeof(Logo), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        Objeto("SplashScreenLogo", null, typeof(SplashScreenLogo)).GetComponent<SplashScreenLogo>()._animLogo = logo.GetComponent<Animator>();
        GameObject camara = Objeto("Main Camera", null, typeof(Camera), typeof(RetroPixel), typeof(AudioSource), typeof(CamaraSplashScreen));
        camara.tag = "MainCamera";
    }

    public static void SplashScreen()
    {
        GameObject manager = Objeto("GameManager", null, typeof(StateManager), typeof(GameData), typeof(SocialLogros), typeof(Publicidad), typeof(Purchaser), typeof(NativeShare), typeof(Fading));
        Fading fading = manager.GetComponent<Fading>();
        fading.fadeOutTexture = Resources.Load<Texture2D>("Images/fondo");
        fading._logo = Resources.Load<Texture2D>("Images/logo");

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

    static GameObject Suelo()
    {
        GameObject suelo = Objeto("Suelo", null, typeof(BoxCollider));
        BoxCollider caja = suelo.GetComponent<BoxCollider>();
        caja.center = new Vector3(0f, -0.5f, 0f);
        caja.size = new Vector3(100f, 1f, 100f);
        return suelo;
    }

    public static GameObject Player(Vector3 posicion)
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
        return player;
    }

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

    static GameObject Canvas()
    {
        GameObject canvas = UI("Canvas", null, typeof(Canvas));
        canvas.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        return canvas;
    }

    static GameObject HUD(GameObject canvas)
    {
        GameObject hud = UI("HUD", canvas, typeof(HUDManager));
        UI("UICoins", hud, typeof(Text), typeof(Animator));
        return hud;
    }

    public static void Principal()
    {
        Suelo();
        Vector3 inicio = new Vector3(19f, 0f, -6f);
        Player(inicio);
        Objeto("EventSystem", null, typeof(EventSystem));
        Camara(inicio);

        GameObject canvas = Canvas();
        canvas.AddComponent<UIManager>();
        BoxCollider2D ventana = canvas.AddComponent<BoxCollider2D>();
        ventana.size = new Vector2(Screen.width, 200f);
        ventana.isTrigger = true;

        GameObject botonPrecio = UI("BotonPrecio", canvas, typeof(Image), typeof(Button), typeof(BotonPrecioManager));
        Texto("Text", botonPrecio);
        UI("ImageCoin", botonPrecio, typeof(Image));

        GameObject contenido = UI("ContenidoLaberintos", canvas);
        BotonLaberinto("mundo0nivel0", contenido, 0);
        BotonLaberinto("mundo0nivel1", contenido, 1);

        HUDInformador(canvas);
        HUD(canvas);
        Objeto("NivelManager", null, typeof(NivelManager));
    }

    /// <summary>
    /// A maze button in the list; place 0 sits in the Canvas's selection window, each next place
    /// 300 pixels lower.
    /// </summary>
    public static GameObject BotonLaberinto(string nombre, GameObject contenido, int lugar)
    {
        GameObject boton = UI(nombre, contenido, typeof(Image), typeof(Button), typeof(BoxCollider2D), typeof(BotonLaberintoManager));
        boton.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f - 300f * lugar, 0f);
        boton.GetComponent<BoxCollider2D>().size = new Vector2(300f, 150f);
        boton.GetComponent<Button>().interactable = false;
        foreach (string premio in new[] { "Reloj", "Cofre", "Llave" })
            UI("Icono", UI(premio, boton), typeof(Image));
        return boton;
    }

    static void HUDInformador(GameObject canvas)
    {
        GameObject informador = UI("HUDInformador", canvas, typeof(HUDInformadorManager));
        HUDInformadorManager hud = informador.GetComponent<HUDInformadorManager>();
        hud._animTextoDesbloqueado = Animado("TextoDesbloqueado", informador);
        hud._animTextoPulsaParaDesbloquear = Animado("TextoPulsaParaDesbloquear", informador);
        hud._animRestauraCompras = Animado("TextoRestaurarCompras", informador);
        hud._textoGuardar = Animado("TextoGuardar", informador);
        hud._textoDesliza = Animado("TextoDesliza", informador);
        hud._textoCreditos = Animado("TextoCreditos", informador);
        hud._textoDescripcionGuardar = Texto("TextoDescripcionGuardar", informador);

        GameObject panel = UI("PanelBotonesComprarOCoins", informador, typeof(Animator));
        hud._animTextoPanelBotonesComprarCoins = panel.GetComponent<Animator>();
        GameObject video = UI("BotonGanarCoins", panel, typeof(Image), typeof(Button), typeof(BotonGanarCoinsVideo));
        video.GetComponent<Button>().onClick.AddListener(() => canvas.GetComponent<UIManager>().CliquearParaGanarCoins());
        GameObject comprar = UI("BotonComprarReal", panel, typeof(Image), typeof(Button), typeof(Animator), typeof(BotonComprarCoins));
        BotonComprarCoins compra = comprar.GetComponent<BotonComprarCoins>();
        compra._texto = Texto("TextoCargando", comprar);
        comprar.GetComponent<Button>().onClick.AddListener(compra.ComprarCoins);
        hud._textoPrecioDeCompra = Texto("TextoPrecio", comprar);
    }

    public static void Laberinto()
    {
        Suelo();
        GameObject player = Player(InicioLaberinto);
        GameObject raycast = Objeto("ColliderRaycast", player, typeof(BoxCollider));
        raycast.tag = "ColliderRaycast";
        BoxCollider cuerpo = raycast.GetComponent<BoxCollider>();
        cuerpo.center = new Vector3(0f, 1.2f, 0f);
        cuerpo.size = new Vector3(1.2f, 2.4f, 1.2f);
        cuerpo.isTrigger = true;

        Objeto("EventSystem", null, typeof(EventSystem));
        Camara(InicioLaberinto).AddComponent<ScreenCapture>();

        Cofre("CofreAzul", PosicionCofre);
        Llave(PosicionLlave);

        GameObject final = Disparador("FinalDeNivel", null, PosicionFinal, new Vector3(1.5f, 2f, 1.5f));
        FinalNivel finalNivel = final.AddComponent<FinalNivel>();
        finalNivel._ParticulaDesdeArriba = Objeto("ParticulaDesdeArriba", final, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        finalNivel._particulasBasica = Objeto("ParticulaBasica", final, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        GameObject canvas = Canvas();
        GameObject contador = UI("UIContador", canvas, typeof(Text), typeof(ContadorTiempo));
        Texto("TiempoNivel", contador);

        GameObject hud = HUD(canvas);
        GameObject cofre = UI("UICofre", hud);
        UI("UICofreNumero", cofre, typeof(Text), typeof(Animator));
        UI("UILlave", hud, typeof(Image), typeof(Animator));
        GameObject pausa = UI("UIPausa", hud, typeof(Image), typeof(Button));

        GameObject panelFinal = UI("PanelFinalNivel", canvas, typeof(Animator), typeof(PanelFinalNivelManager));
        Animado("Reloj", panelFinal);
        Animado("Cofre", panelFinal);
        Animado("Llave", panelFinal);
        UI("Boton", UI("BotonCompartir", panelFinal), typeof(Image), typeof(Button));
        UI("Boton", UI("BotonHome", panelFinal), typeof(Image), typeof(Button), typeof(UIBotonHome));

        GameObject gameOver = UI("PanelGameOver", canvas, typeof(Animator), typeof(PanelFinalGameOver));
        UI("Boton", UI("BotonCompartir", gameOver), typeof(Image), typeof(Button));
        UI("Boton", UI("BotonPlay", gameOver), typeof(Image), typeof(Button), typeof(UIBotonHome));
        UI("Boton", UI("BotonRetry", gameOver), typeof(Image), typeof(Button), typeof(UIBotonRetry));
        UI("BandaImagen", gameOver, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 338f);
        UI("BandaMarco", gameOver, typeof(Image));
        Animado("FlashFoto", canvas);

        GameObject panelPausa = UI("PanelPausa", canvas, typeof(Animator), typeof(PanelPausa));
        UI("Boton", UI("BotonContinuar", panelPausa), typeof(Image), typeof(Button));
        pausa.GetComponent<Button>().onClick.AddListener(() => panelPausa.GetComponent<PanelPausa>().Pausar());

        // After the HUD: NivelManager's Start hides the HUD's key, which needs HUDManager started.
        Objeto("NivelManager", null, typeof(NivelManager));
    }

    /// <summary>
    /// An object with a trigger box standing on the ground at the given point.
    /// </summary>
    public static GameObject Disparador(string nombre, GameObject padre, Vector3 posicion, Vector3 tamano)
    {
        GameObject go = Objeto(nombre, padre, typeof(BoxCollider));
        go.transform.position = posicion;
        BoxCollider caja = go.GetComponent<BoxCollider>();
        caja.center = new Vector3(0f, tamano.y * 0.5f, 0f);
        caja.size = tamano;
        caja.isTrigger = true;
        return go;
    }

    public static GameObject Cofre(string nombre, Vector3 posicion)
    {
        GameObject cofre = Disparador(nombre, null, posicion, new Vector3(1f, 1f, 1f));
        cofre.tag = "Cofre";
        cofre.AddComponent<AudioSource>();
        cofre.AddComponent<AudioSource>();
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
        GameObject padre = Objeto("Llave", null);
        padre.transform.position = posicion;
        GameObject deteccion = Disparador("Deteccion", padre, posicion, new Vector3(1f, 2f, 1f));
        ItemsDetection items = deteccion.AddComponent<ItemsDetection>();
        items._padre = padre;
        items._llave = Objeto("Modelo", padre);
        items._particulaCogerLlave = Objeto("ParticulaCogerLlave", padre, typeof(ParticleSystem));
        items._particulaCogerLlave.SetActive(false);
        items._particulaNormalGameObject = Objeto("ParticulaNormal", padre, typeof(ParticleSystem));
        items._lightGameObject = Objeto("Luz", padre, typeof(Light));
    }

    /// <summary>
    /// A finger on the screen over the given point of the world, as the main camera sees it.
    /// </summary>
    public static void Tocar(Vector3 puntoDelMundo)
    {
        Vector3 pantalla = Camera.main.WorldToScreenPoint(puntoDelMundo);
        Input.AddTouch(new Vector2(pantalla.x, pantalla.y));
        EngineLoop.Step();
    }
}
