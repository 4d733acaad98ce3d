/*
 * Checks each way the first maze can end the game: lava, the spike, the sliding spike, the falling
 * tile, and enemies that see or touch the player. It also checks what follows a game over: the
 * sound, the camera lock, the screenshot panel, and the retry, home and share buttons. Every test
 * resets the world with Juego.Reiniciar and enters a scene through the splash screen. It then
 * moves the player with Juego.Pisar or Escenas.Tocar and advances frames through EngineLoop before
 * asserting on StateManager and PlayerController fields. The helpers at the top are shared by the
 * tests below them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DerrotaTests
{
    /// <summary>
    /// Looked up again on every access, so after a scene reload it returns the player of the scene
    /// that is loaded now.
    /// </summary>
    static PlayerController Jugador
    {
        get { return Juego.Componente<PlayerController>("Player"); }
    }

    /// <summary>
    /// Returns the first AudioSource on the manager's audio engine whose clip has the given name,
    /// skipping sources with no clip, and null when none matches.
    /// </summary>
    static AudioSource Sonido(StateManager manager, string clip)
    {
        foreach (AudioSource fuente in manager._audioEngine.GetComponents<AudioSource>())
            if (fuente.clip != null && fuente.clip.name == clip)
                return fuente;
        return null;
    }

    /// <summary>
    /// Drops the player straight onto the lava and plays one frame, which is the quickest way these
    /// tests have to force a game over.
    /// </summary>
    static void Lava()
    {
        Juego.Pisar(Juego.Lugar("Lava"));
    }

    /// <summary>
    /// Reads the width and height from a PNG header. After the 8-byte signature come the IHDR
    /// chunk's 4-byte length and 4-byte type, so bytes 16–19 hold the width and 20–23 the height,
    /// both big-endian. For example, 00 00 00 40 at bytes 16–19 gives a width of 64.
    /// </summary>
    static int[] TamanoPng(string ruta)
    {
        byte[] b = File.ReadAllBytes(ruta);
        return new[] { b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
    }

    /// <summary>
    /// Shared checks for a death by sight or touch. In the same frame the manager switches to
    /// MorirPorMirada, the enemy's agent stops moving and turning, and the enemy's given animation
    /// and sound play.
    /// </summary>
    static void AssertMuertoPorMirada(StateManager manager, GameObject enemigo, string animacion)
    {
        NavMeshAgent agente = enemigo.GetComponent<NavMeshAgent>();
        Assert.Equal(StateManager.EstadoDeJuego.MorirPorMirada, manager._estado);
        Assert.Equal(0f, agente.speed);
        Assert.Equal(0f, agente.angularSpeed);
        Assert.True(enemigo.GetComponent<Animation>().IsPlaying(animacion));
        Assert.True(enemigo.GetComponent<AudioSource>().isPlaying);
        // The player's move state and the _gameOver flag lag the manager's state by one frame, so
        // they are checked only after this step.
        EngineLoop.Step();
        Assert.Equal(PlayerController.MoveState.DieForLook, Jugador._moveState);
        Assert.True(manager._gameOver);
    }

    [Fact]
    public void TocarLaLavaLlevaAlJugadorAElloYTerminaLaPartida()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        // Touches a point one unit above the lava; the first assert then shows the player still
        // ends on the floor at height zero.
        Escenas.Tocar(Juego.Lugar("Lava") + new Vector3(0f, 1f, 0f));
        Juego.JugarHasta(() => manager._gameOver);

        Assert.Equal(0f, Jugador.transform.position.y);
        Assert.Equal(StateManager.EstadoDeJuego.Morir, manager._estado);
        Assert.Equal(PlayerController.MoveState.Die, Jugador._moveState);
    }

    /// <summary>
    /// The spike's two sources mark the two phases of its cycle. Standing on it 0.3 s after source
    /// 1 starts, while source 0 is silent, leaves the player alive for a full second. Death follows
    /// within 0.1 s of source 0 starting.
    /// </summary>
    [Fact]
    public void ElPinchoSuenaAlSubirYBajarYSoloMataAlzado()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        GameObject pincho = GameObject.Find("Pincho");
        AudioSource[] sonidos = pincho.GetComponents<AudioSource>();
        Juego.JugarHasta(() => sonidos[1].isPlaying);
        Assert.False(sonidos[0].isPlaying);
        EngineLoop.Run(0.3f);
        // Uses the spike's x and z at floor height, so only the spike's phase decides whether the
        // player dies.
        Juego.Pisar(new Vector3(pincho.transform.position.x, 0f, pincho.transform.position.z));
        EngineLoop.Run(1f);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.False(manager._gameOver);

        Juego.JugarHasta(() => sonidos[0].isPlaying);
        EngineLoop.Run(0.1f);
        Assert.Equal(PlayerController.MoveState.Die, Jugador._moveState);
        Assert.True(manager._gameOver);
    }

    /// <summary>
    /// The player waits two units short of the point (14, 0, 16); within 2 s the sliding spike
    /// comes within two units with its sound on, without killing. Stepping onto the point kills the
    /// player. The spike then goes silent, loses its path, and keeps zero speed and turn rate for a
    /// whole second.
    /// </summary>
    [Fact]
    public void ElPinchoDeslizadorMataAlJugadorYSeCongelaUnaSolaVez()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        GameObject pincho = GameObject.Find("PinchoDeslizador");
        NavMeshAgent agente = pincho.GetComponent<NavMeshAgent>();
        Vector3 camino = new Vector3(14f, 0f, 16f);
        Juego.Pisar(camino - new Vector3(0f, 0f, 2f));
        EngineLoop.Run(2f);
        Assert.True(Vector3.Distance(camino, pincho.transform.position) < 2f);
        Assert.False(manager._gameOver);
        AudioSource sonido = pincho.GetComponent<AudioSource>();
        Assert.True(sonido.isPlaying);

        Juego.Pisar(camino);
        Juego.JugarHasta(() => manager._gameOver);
        Assert.False(sonido.isPlaying);
        Assert.Equal(StateManager.EstadoDeJuego.Morir, manager._estado);
        Assert.Equal(PlayerController.MoveState.Die, Jugador._moveState);
        Assert.False(agente.hasPath);
        Assert.Equal(0f, agente.speed);
        Assert.Equal(0f, agente.angularSpeed);
        Vector3 quieto = pincho.transform.position;
        EngineLoop.Run(1f);
        Assert.Equal(quieto, pincho.transform.position);

        // Restores the speed and touches the spike again; if the freeze ran on every touch, the
        // speed would drop back to zero.
        agente.speed = 2f;
        Juego.Pisar(Vector3.zero);
        Juego.Pisar(quieto);
        Assert.Equal(2f, agente.speed);
    }

    /// <summary>
    /// The player walks from (2, 0, 9.5) toward (10, 0, 9). At 0.7 s they are still on the nav
    /// agent at x between 3.5 and 5. By 1.2 s the agent and collider are off, the rigidbody falls
    /// under gravity, and the game is over. x then stays between 5 and 5.2, because the fall keeps
    /// no forward drive.
    /// </summary>
    [Fact]
    public void LaLosaCaidaEntregaElCuerpoALaFisica()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        PlayerController jugador = Jugador;
        // Gravity is switched off first, so the later assert that it is on shows the tile turned
        // it back on itself.
        jugador._rigidbody.useGravity = false;
        Juego.Pisar(new Vector3(2f, 0f, 9.5f));

        Escenas.Tocar(new Vector3(10f, 0f, 9f));
        EngineLoop.Run(0.7f);
        Assert.InRange(jugador.transform.position.x, 3.5f, 5f);
        Assert.True(jugador._navAgent.enabled);
        Assert.False(manager._gameOver);

        EngineLoop.Run(0.5f);
        Assert.False(jugador._navAgent.enabled);
        Assert.False(jugador._rigidbody.isKinematic);
        Assert.True(jugador._rigidbody.useGravity);
        Assert.False(jugador._capsuleCollider.enabled);
        Assert.True(manager._gameOver);
        Assert.InRange(jugador.transform.position.x, 5f, 5.2f);
    }

    /// <summary>
    /// Standing 1.5 units to the ghost's -x side is enough for it to wake up and end the game.
    /// </summary>
    [Fact]
    public void ElFantasmaQueVeAlJugadorTerminaLaPartida()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        GameObject fantasma = GameObject.Find("iaFantasma");
        Juego.Pisar(fantasma.transform.position - new Vector3(1.5f, 0f, 0f));

        AssertMuertoPorMirada(manager, fantasma, "ghost_wake_up_startled");
    }

    /// <summary>
    /// Standing 2.8 units on the skeleton's -x side, or 1.2 units on its +x side, leaves the game
    /// running for half a second. Standing 2.4 units on the -x side kills the player.
    /// </summary>
    [Fact]
    public void LaMiradaAlcanzaDosUnidadesAlFrente()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        GameObject esqueleto = GameObject.Find("iaEsqueleto");
        Vector3 lugar = esqueleto.transform.position;
        Juego.Pisar(lugar - new Vector3(2.8f, 0f, 0f));
        Juego.Pisar(lugar + new Vector3(1.2f, 0f, 0f));
        EngineLoop.Run(0.5f);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.False(manager._gameOver);

        Juego.Pisar(lugar - new Vector3(2.4f, 0f, 0f));
        AssertMuertoPorMirada(manager, esqueleto, "skeleton_panic");
    }

    /// <summary>
    /// Standing 0.8 units on the wolf's +x side counts as a touch and ends the game.
    /// </summary>
    [Fact]
    public void ElLoboQueTocaAlJugadorTerminaLaPartida()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        GameObject lobo = GameObject.Find("iaLobo");
        Juego.Pisar(lobo.transform.position + new Vector3(0.8f, 0f, 0f));

        AssertMuertoPorMirada(manager, lobo, "wolf_panic");
    }

    /// <summary>
    /// A heading of -45° is reached after a second of play. Once the game is over, a new
    /// destination no longer turns the enemies.
    /// </summary>
    [Fact]
    public void LosEnemigosGiranHaciaSuCaminoSoloMientrasSeJuega()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        GameObject[] enemigos = { GameObject.Find("iaFantasma"), GameObject.Find("iaEsqueleto"), GameObject.Find("iaLobo") };
        // Heading in degrees from atan2(forward.z, -forward.x). A forward of (-0.707, 0, -0.707),
        // toward the offset (-30, 0, -30), gives atan2(-0.707, 0.707) = -45°. Facing +x would give
        // 180°.
        Func<GameObject, double> rumbo = enemigo => Math.Atan2(enemigo.transform.forward.z, -enemigo.transform.forward.x) * 180.0 / Math.PI;
        foreach (GameObject enemigo in enemigos)
            enemigo.GetComponent<NavMeshAgent>().destination = enemigo.transform.position + new Vector3(-30f, 0f, -30f);
        // After two frames every enemy sits between -9° and -7°, partway through its turn rather
        // than snapped to the path.
        EngineLoop.Step();
        EngineLoop.Step();
        foreach (GameObject enemigo in enemigos)
            Assert.InRange(rumbo(enemigo), -9.0, -7.0);
        EngineLoop.Run(1f);
        foreach (GameObject enemigo in enemigos)
            Assert.InRange(rumbo(enemigo), -45.1, -44.9);

        Lava();
        foreach (GameObject enemigo in enemigos)
            enemigo.GetComponent<NavMeshAgent>().destination = enemigo.transform.position + new Vector3(5f, 0f, 0f);
        EngineLoop.Run(0.5f);
        foreach (GameObject enemigo in enemigos)
            Assert.InRange(rumbo(enemigo), -45.1, -44.9);
    }

    /// <summary>
    /// One frame after the game over, the screen is captured to SavedScreen.png, the Foto sound
    /// plays, and the panel shows the capture at screen size. The frame is resized to 700 by 538
    /// and lowered by 600/14 ≈ 42.857. The flash is triggered, and the panel starts centring within
    /// 0.15 s.
    /// </summary>
    [Fact]
    public void ElGameOverSuenaBloqueaLaCamaraYMuestraLaCaptura()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        string ruta = Application.persistentDataPath + "/SavedScreen.png";
        // The file already exists at 64 by 64 after entering the level, so finding it at screen
        // size later shows the capture overwrote it.
        Assert.Equal(new[] { 64, 64 }, TamanoPng(ruta));
        RectTransform marco = Juego.Componente<RectTransform>("Canvas/PanelGameOver/BandaMarco");
        float alturaMarco = marco.position.y;
        Animator panel = Juego.Componente<Animator>("Canvas/PanelGameOver");
        Lava();

        Assert.True(manager._gameOver);
        Assert.True(Sonido(manager, "Gameover2").isPlaying);
        Assert.True(Camera.main.GetComponent<CamaraController>().GetBloquearPosicion());
        Assert.True(manager._mostrarPublicidad);
        Assert.False(Sonido(manager, "Foto").isPlaying);

        // The capture happens one frame after the game over, which is why Foto is silent right
        // before this step.
        EngineLoop.Step();
        Assert.Equal(new[] { Screen.width, Screen.height }, TamanoPng(ruta));
        Assert.True(Sonido(manager, "Foto").isPlaying);
        Sprite foto = Juego.Componente<Image>("Canvas/PanelGameOver/BandaImagen").overrideSprite;
        Assert.Equal(Screen.width, foto.texture.width);
        Assert.Equal(Screen.height, foto.texture.height);
        Assert.Equal(new Vector2(700f, 538f), marco.sizeDelta);
        Assert.Equal(alturaMarco - 600.0 / 14.0, marco.position.y, 3);
        Assert.True(Juego.Componente<Animator>("Canvas/FlashFoto").GetBool("Foto"));
        Assert.False(panel.GetBool("Centrar"));
        EngineLoop.Run(0.15f);
        Assert.True(panel.GetBool("Centrar"));
    }

    /// <summary>
    /// Every visible effect of the first game over is undone by hand. Reaching the ghost and then
    /// the wolf must bring none of them back, and must not rewrite the deleted screenshot.
    /// </summary>
    [Fact]
    public void ElGameOverOcurreUnaSolaVezPorMuchasCausasQueLleguen()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        string ruta = Application.persistentDataPath + "/SavedScreen.png";
        Lava();
        EngineLoop.Run(0.5f);
        Sonido(manager, "Gameover2").Stop();
        Sonido(manager, "Foto").Stop();
        Camera.main.GetComponent<CamaraController>().SetBloquearPosicion(false);
        manager._mostrarPublicidad = false;
        File.Delete(ruta);

        Juego.Pisar(Juego.Lugar("iaFantasma") - new Vector3(1.5f, 0f, 0f));
        Juego.Pisar(Juego.Lugar("iaLobo") + new Vector3(0.8f, 0f, 0f));
        EngineLoop.Run(0.5f);
        Assert.False(Sonido(manager, "Gameover2").isPlaying);
        Assert.False(Sonido(manager, "Foto").isPlaying);
        Assert.False(Camera.main.GetComponent<CamaraController>().GetBloquearPosicion());
        Assert.False(manager._mostrarPublicidad);
        Assert.False(File.Exists(ruta));
    }

    /// <summary>
    /// Retry disables the event system so no further taps land, sets the ad flag, and targets the
    /// same maze. The splash screen clears the flag within a frame. Then the maze reloads in play
    /// state with input enabled again.
    /// </summary>
    [Fact]
    public void ReintentarVuelveAlMismoLaberintoPorLaSplashConPublicidad()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        Lava();
        EngineLoop.Run(0.5f);
        EventSystem eventos = EventSystem.current;
        eventos.Tap(GameObject.Find("Canvas/PanelGameOver/BotonRetry/Boton"));

        Assert.False(eventos.enabled);
        Assert.True(manager._mostrarPublicidad);
        Assert.Equal("mundo0nivel1", manager.EscenaDestino);
        // Program.Jugar is asserted true once the splash scene is active, with up to three seconds
        // allowed.
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        EngineLoop.Step();
        Assert.False(manager._mostrarPublicidad);
        Assert.True(Program.Jugar("mundo0nivel1", 3f));
        EngineLoop.Step();
        Assert.False(manager._gameOver);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.True(EventSystem.current.enabled);
    }

    /// <summary>
    /// Pauses the hub through UIPausa, which leaves Time.timeScale at 0 after 0.6 s. The game-over
    /// panel's Play button must then restore the time scale to 1 by itself, and route to
    /// EscenaPrincipal through the splash screen with the ad flag set.
    /// </summary>
    [Fact]
    public void InicioVuelveAlHubPorLaSplashConPublicidadYTiempoEnMarcha()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        EventSystem eventos = EventSystem.current;
        eventos.Tap(GameObject.Find("Canvas/HUD/UIPausa"));
        EngineLoop.Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        eventos.Tap(GameObject.Find("Canvas/PanelGameOver/BotonPlay/Boton"));

        Assert.False(eventos.enabled);
        Assert.True(manager._mostrarPublicidad);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("EscenaPrincipal", manager.EscenaDestino);
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        EngineLoop.Step();
        Assert.False(manager._mostrarPublicidad);
        Assert.True(Program.Jugar("EscenaPrincipal", 3f));
    }

    /// <summary>
    /// The share text follows the LANG variable, which is saved first and restored in finally so
    /// later tests see the original value.
    /// </summary>
    [Fact]
    public void CompartirEntregaLaImagenGuardadaConElMensajeDelIdioma()
    {
        string idioma = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Juego.Reiniciar();
            Juego.Entrar("mundo0nivel1");
            string ruta = Application.persistentDataPath + "/SavedScreen.png";
            Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
            EventSystem.current.Tap(GameObject.Find("Canvas/PanelGameOver/BotonCompartir/Boton"));
            Assert.Equal("Consigue salir de #outthelabyrinth", NativeShare.LastText);
            Assert.Equal(ruta, NativeShare.LastImagePath);
            // Before any capture, sharing writes the default Resources image encoded as PNG to the
            // shared path.
            Assert.Equal(Resources.Load<Texture2D>("Images/CompartirDefecto").EncodeToPNG(), File.ReadAllBytes(ruta));

            Lava();
            EngineLoop.Run(0.5f);
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonCompartir/Boton"));
            Assert.Equal("Get out of #outthelabyrinth", NativeShare.LastText);
            Assert.Equal(ruta, NativeShare.LastImagePath);
            // After a game over, the shared file is the screen-size capture rather than the
            // default image.
            Assert.Equal(new[] { Screen.width, Screen.height }, TamanoPng(ruta));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", idioma);
        }
    }
}
