/*
 * xUnit tests that drive the game through the helpers Juego, Escenas, EngineLoop and Program,
 * acting on it with taps, swipes and loop steps and then checking UI state, audio, the mixer and
 * the saved game. Most tests begin with Juego.Reiniciar and enter a scene. Tests about persistence
 * keep the folder that Reiniciar returns and pass it back, so the game restarts over the same
 * saved data. Those restarts usually load the splash scene, whose first steps read the save. The
 * last few tests call the static rules in Constantes, the byte serialization and CLib directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Colorful;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Constantes;

public class PrincipalTests
{
    /// <summary>
    /// Reads the saved-data object through the current manager on every access, so after a restart
    /// it shows the freshly loaded game rather than the earlier one.
    /// </summary>
    static DatosGuardados Datos { get { return Juego.Manager.gameDataRef._datosGuardadosRef; } }

    /// <summary>
    /// Reads the "animacion" bool of the named object's Animator; GameObject.Find returns null for
    /// a missing or inactive object, so the chained call then throws.
    /// </summary>
    static bool Muestra(string texto)
    {
        return GameObject.Find(texto).GetComponent<Animator>().GetBool("animacion");
    }

    static AudioSource Sonido(string clip)
    {
        // Finds the sound effect source by clip name among the AudioEngine's sources, skipping
        // sources with no clip; First throws if no source has that clip.
        return Juego.Manager.GetComponentInChildren<AudioEngine>().GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == clip);
    }

    static float Volumen(string grupo)
    {
        float valor;
        // The mixer is reached through the output group of the AudioEngine's own source, which the
        // music test treats as the music player.
        var mezclador = Juego.Manager.GetComponentInChildren<AudioEngine>().GetComponent<AudioSource>().outputAudioMixerGroup.audioMixer;
        // NaN means GetFloat returned false; the settings test expects that for the effects group
        // after a restart.
        return mezclador.GetFloat(grupo, out valor) ? valor : float.NaN;
    }

    static bool Tocable(string boton)
    {
        return GameObject.Find(boton).GetComponent<Button>().interactable;
    }

    static bool Disparado(string ruta, string disparador)
    {
        return Juego.Componente<Animator>(ruta).GetBool(disparador);
    }

    /// <summary>
    /// Coins: 30 added, minus 25 for the second level, leaves 5 after the restart, while every flag
    /// except the key is restored from disk.
    /// </summary>
    [Fact]
    public void ElProgresoSobreviveAlReinicioSalvoLaLlave()
    {
        string carpeta = Juego.Reiniciar();
        GameData datos = Juego.Entrar("EscenaPrincipal").gameDataRef;
        datos.LlaveConseguidaATrue();
        datos.SumarCoins(30);
        datos.DesbloquearNivelPorCompra("mundo0nivel1", 25);
        datos.ManoDesaparecidaATrue();
        datos.PosicionamientoPlataformaATrue();
        datos.SetGuardarPartidaEnNuve(true);
        datos.NoADSCompradosATrue();

        // Restarting over the same folder and stepping the splash once reloads the save written by
        // the calls above.
        Juego.Reiniciar(carpeta);
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        Assert.Equal(5, Datos.Coins);
        Assert.True(Datos.Mundos[0].Niveles[0].Desbloqueado && Datos.Mundos[0].Niveles[1].Desbloqueado);
        Assert.True(Datos.ManoDesaparecida && Datos.PosicionamientoPlataforma && Datos.GuardarPartidaEnNuve && Datos.NoADSComprado);
        Assert.False(Datos.LlaveConseguida);
    }

    /// <summary>
    /// Traces the price button for the second level: red and refused with no coins, yellow and
    /// accepted with enough, hidden when the level leaves the window.
    /// </summary>
    [Fact]
    public void ElegirUnLaberintoPideSuPrecioYLoDesbloquea()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        // The price button is looked up once and reused, so its position and colour can be read
        // while it is off screen.
        GameObject segundo = GameObject.Find("mundo0nivel1"), precio = GameObject.Find("BotonPrecio");
        Assert.True(Tocable("mundo0nivel0") && Muestra("TextoDesbloqueado"));
        // After a swipe of two the first level is no longer tappable, so tappability here depends
        // on which level sits in the window.
        Escenas.Deslizar("ContenidoLaberintos", 2);
        Assert.False(Tocable("mundo0nivel0"));
        // An inactive object carrying Publicidad replaces the manager's ad component, so this test
        // never reaches a working reward video.
        GameObject sinVideo = new GameObject("SinVideo");
        sinVideo.SetActive(false);
        manager._publicidad = sinVideo.AddComponent<Publicidad>();
        // Waits 0.6 seconds so any sound from the earlier swipe has ended before the next swipe is
        // checked.
        EngineLoop.Run(0.6f);
        Assert.False(Sonido("JapaneseButton1").isPlaying);

        // Stepping back one slot puts the locked second level in the window, which plays the
        // button sound and raises its price panel.
        Escenas.Deslizar("ContenidoLaberintos", -1);
        Assert.True(Sonido("JapaneseButton1").isPlaying);
        Assert.Equal(new Color(1f, 0f, 0f), precio.GetComponent<Image>().color);
        Assert.Equal("25", precio.GetComponentInChildren<Text>().text);
        // The price button is lined up vertically with the level button it sells.
        Assert.Equal(segundo.transform.position.y, precio.transform.position.y);
        Assert.True(Muestra("PanelBotonesComprarOCoins"));
        Assert.Null(GameObject.Find("BotonGanarCoins"));
        // With 0 coins the tap only plays the notification sound and spends nothing.
        EventSystem.current.Tap(precio);
        Assert.True(Sonido("GameNotification81").isPlaying);
        Assert.Equal(0, Datos.Coins);
        Escenas.Deslizar("ContenidoLaberintos", 1);
        // Moving away from a locked level parks the price button one screen height below the
        // origin.
        Assert.Equal(-Screen.height, precio.transform.position.y);

        Escenas.Deslizar("ContenidoLaberintos", -1);
        // 30 coins cover the price of 25; one step is enough for the button to turn yellow and for
        // the prompt to replace the buy-or-coins panel.
        manager.gameDataRef.SumarCoins(30);
        EngineLoop.Step();
        Assert.Equal(new Color(1f, 0.97f, 0f), precio.GetComponent<Image>().color);
        Assert.True(Muestra("TextoPulsaParaDesbloquear") && !Muestra("PanelBotonesComprarOCoins"));
        EventSystem.current.Tap(precio);
        // 30 − 25 = 5 coins remain, and the unlock is already written to disk.
        Assert.Equal(5, Datos.Coins);
        SaveLoad.Load();
        Assert.True(SaveLoad.savedGame.Mundos[0].Niveles[1].Desbloqueado);
        Assert.Equal(-Screen.height, precio.transform.position.y);
        Assert.True(Muestra("TextoDesbloqueado"));
        // The level button becomes tappable only after one more step.
        EngineLoop.Step();
        Assert.True(Tocable("mundo0nivel1"));
    }

    [Fact]
    public void LosIconosDePremioSeAclaranAlGanarlos()
    {
        Juego.Reiniciar();
        // The first level is saved with every prize earned, so its key, clock and chest icons all
        // have a red channel of 1.
        DatosGuardados guardados = new DatosGuardados();
        guardados.Mundos[0].Niveles[0] = new Nivel("nivel0", true, 14f, 2, true);
        SaveLoad.Save(guardados);
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        // Joins the red channel of the three prize icons into a string, giving "1 1 1" when all
        // three are lit.
        Func<string, string> iconos = boton => string.Join(" ", new[] { "Llave", "Reloj", "Cofre" }.Select(premio =>
            GameObject.Find(boton + "/" + premio + "/Icono").GetComponent<Image>().color.r));
        Assert.Equal("1 1 1", iconos("mundo0nivel0"));
        Assert.Equal("0 0 0", iconos("mundo0nivel1"));

        // Level one is replaced in place with a time of 23.5 and one chest, and the refresh is
        // then called by hand; key and chest light up but the clock stays dark.
        manager.gameDataRef._datosGuardadosRef.Mundos[0].Niveles[1] = new Nivel("nivel1", true, 23.5f, 1, true);
        Juego.Componente<UIManager>("Canvas").ActualizarPremiosDeBotonesDeLaberinto();
        Assert.Equal("1 0 1", iconos("mundo0nivel1"));
    }

    [Fact]
    public void TocarUnLaberintoAbiertoLlevaAEl()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        manager.gameDataRef.SumarCoins(25);
        // The second level is bought with exactly its price, so the taps below meet an open level.
        manager.gameDataRef.DesbloquearNivelPorCompra("mundo0nivel1", 25);
        // Tapped while still out of the window, the open level plays no sound, leaves input
        // enabled and keeps the main scene.
        EventSystem.current.Tap(GameObject.Find("mundo0nivel1"));
        Assert.False(Sonido("GameNotification81").isPlaying);
        Assert.True(Program.Jugar(null, 1.5f) && EventSystem.current.enabled);
        Assert.Equal("EscenaPrincipal", SceneManager.GetActiveScene().name);

        Escenas.Deslizar("ContenidoLaberintos", 1);
        // Once swiped into the window, the tap plays the notification sound and disables input,
        // then the game goes through the splash scene to the level.
        EventSystem.current.Tap(GameObject.Find("mundo0nivel1"));
        Assert.True(Sonido("GameNotification81").isPlaying);
        Assert.False(EventSystem.current.enabled);
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        Assert.True(Program.Jugar("mundo0nivel1", 3f));
        EngineLoop.Step();
        // The level's chest counter starts at 0 of 1.
        Assert.Equal("0/1", Juego.Componente<Text>("UICofre/UICofreNumero").text);
    }

    [Fact]
    public void LosBotonesDeMusicaYEfectosSilencianYSeRecuerdan()
    {
        string carpeta = Juego.Reiniciar();
        Juego.Entrar("EscenaPrincipal");
        PanelOpcionesManager opciones = Juego.Componente<PanelOpcionesManager>("PanelOpciones");
        // Red is built from 255-based components; Color equality compares exactly, so the button
        // colour must use those same values.
        Color rojo = new Color(255f, 0f, 0f, 255f), azul = new Color(0f, 1f, 192f / 255f, 1f);
        // Each music tap toggles between −80 and −18; anything below −20 counts as muted and shows
        // red.
        foreach (float volumen in new[] { -80f, -18f, -80f })
        {
            EventSystem.current.Tap(GameObject.Find("OpcionesMusica"));
            Assert.Equal(volumen, Volumen("VolBackground"));
            Assert.Equal(volumen < -20f ? rojo : azul, opciones._imagenBotonMusica.color);
        }
        // Effects toggle between −80 and 0, and only 0 shows blue.
        foreach (float volumen in new[] { -80f, 0f })
        {
            EventSystem.current.Tap(GameObject.Find("OpcionesSonido"));
            Assert.Equal(volumen, Volumen("VolEFX"));
            Assert.Equal(volumen < 0f ? rojo : azul, opciones._imagenBotonEFX.color);
        }

        // After the restart the muted music level is back at −80, while the effects parameter is
        // not readable and gives NaN.
        Juego.Reiniciar(carpeta);
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Run(0.1f);
        Assert.Equal(-80f, Volumen("VolBackground"));
        Assert.Equal(float.NaN, Volumen("VolEFX"));
    }

    [Fact]
    public void LaMusicaAlternaSusTresPistasConUnSegundoEntreEllas()
    {
        Juego.Reiniciar();
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Run(0.1f);
        AudioSource musica = Juego.Manager.GetComponentInChildren<AudioEngine>().GetComponent<AudioSource>();
        // Each track plays, has stopped 1.5 seconds later, and 0.5 seconds after that the next
        // track is playing, cycling back to EnterTheVoid after MagicBox.
        foreach (string pista in new[] { "EnterTheVoid", "DanceOfGhosts", "MagicBox", "EnterTheVoid" })
        {
            Assert.Equal(pista, musica.clip.name);
            Assert.True(musica.isPlaying);
            EngineLoop.Run(1.5f);
            Assert.False(musica.isPlaying);
            EngineLoop.Run(0.5f);
        }
    }

    [Fact]
    public void PisarElInterruptorDeOpcionesMuestraLosPaneles()
    {
        Juego.Reiniciar();
        // The save marks the platform as reached, so the player starts on it and the options
        // switch can be stepped on.
        DatosGuardados guardados = new DatosGuardados();
        guardados.PosicionamientoPlataforma = true;
        SaveLoad.Save(guardados);
        Juego.Entrar("EscenaPrincipal");
        RectTransform opciones = Juego.Componente<RectTransform>("PanelOpciones");
        RectTransform informador = Juego.Componente<RectTransform>("HUDInformador");
        AudioSource sonido = Juego.Componente<AudioSource>("InterruptorOpciones");

        // Stepping on the switch fires "Abajo", plays the switch and panel sounds, and one second
        // later both panels sit at anchored zero.
        Escenas.Tocar(Escenas.PosicionInterruptorOpciones);
        Juego.JugarHasta(() => Disparado("InterruptorOpciones", "Abajo"));
        Assert.True(sonido.isPlaying && Sonido("Negativelowtonex2").isPlaying);
        EngineLoop.Run(1f);
        Assert.Equal(Vector2.zero, opciones.anchoredPosition);
        Assert.Equal(Vector2.zero, informador.anchoredPosition);
        Assert.True(Muestra("TextoDesbloqueado"));

        // Tapping the platform fires "Arriba", and half a second later the panels are pushed to
        // ±2120, the same points Constantes returns for a height of 1920.
        Escenas.Tocar(Escenas.PosicionPlataforma);
        Juego.JugarHasta(() => Disparado("InterruptorOpciones", "Arriba"));
        Assert.True(sonido.isPlaying && Sonido("RunCounterOneShot3").isPlaying);
        EngineLoop.Run(0.5f);
        Assert.Equal(new Vector2(0f, -2120f), opciones.anchoredPosition);
        Assert.Equal(new Vector2(0f, 2120f), informador.anchoredPosition);
        Assert.False(Muestra("TextoDesbloqueado"));
    }

    [Fact]
    public void CadaBotonDeOpcionesEnLaVentanaMuestraSuTexto()
    {
        Juego.Reiniciar();
        Juego.Entrar("EscenaPrincipal");
        Escenas.Deslizar("ContenidoLaberintos", 2);
        // Slot order in the options strip: each entry in lugares is the slot whose text should be
        // the only one shown; "TextoDesliza" appears for both slots 4 and 5.
        string[] textos = { "TextoRestaurarCompras", "TextoGuardar", "TextoDesliza", "TextoCreditos", "TextoDesliza" };
        int[] lugares = { 2, 3, 4, 6, 5 };
        // enVentana holds the slot now shown; the increment stores lugares[i] before advancing i,
        // so each pass swipes by the difference, for example 6 − 4 = 2 to reach the credits.
        for (int i = 0, enVentana = 0; i < lugares.Length; enVentana = lugares[i++])
        {
            Escenas.Deslizar("PanelOpciones", lugares[i] - enVentana);
            foreach (string texto in textos)
                Assert.Equal(texto == textos[i], Muestra(texto));
        }
    }

    [Fact]
    public void PausarDesdeElHUDParaElTiempoYElRelojYContinuarLosReanuda()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        GameObject pausa = GameObject.Find("Canvas/HUD/UIPausa");
        Animator panel = Juego.Componente<Animator>("PanelPausa");
        PlayerController player = Juego.Componente<PlayerController>("Player");
        // Tapping the ground first gives the player a path, so the pause can be seen to clear it.
        Escenas.Tocar(new Vector3(3f, 0f, 6f));
        EventSystem.current.Tap(pausa);
        Assert.False(pausa.activeSelf || panel.GetBool("Ocultar"));
        Assert.True(panel.GetBool("Mostrar"));
        EngineLoop.Run(0.6f);
        // An OS pause and resume while the game is already paused must leave the time scale at 0.
        EngineLoop.ApplicationPause(true);
        EngineLoop.ApplicationPause(false);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(player._navAgent.hasPath);
        // Level time and the on-screen counter must both stay frozen across two seconds of paused
        // loop.
        float parado = Time.timeSinceLevelLoad;
        string reloj = Juego.Componente<Text>("UIContador").text;
        EngineLoop.Run(2f);
        Assert.Equal(parado, Time.timeSinceLevelLoad);
        Assert.Equal(reloj, Juego.Componente<Text>("UIContador").text);

        // Continue shows the pause button again and hides the panel; two seconds later time runs
        // and the counter has moved.
        EventSystem.current.Tap(GameObject.Find("Canvas/PanelPausa/BotonContinuar/Boton"));
        Assert.True(pausa.activeSelf && panel.GetBool("Ocultar"));
        EngineLoop.Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(reloj, Juego.Componente<Text>("UIContador").text);

        Escenas.Tocar(new Vector3(0f, 0f, 3f));
        Assert.True(player._navAgent.hasPath);
        // An OS pause in normal play also drops the path and stops time, so the player does not
        // move, and resuming restores a scale of 1.
        EngineLoop.ApplicationPause(true);
        Assert.False(player._navAgent.hasPath);
        Assert.Equal(0f, Time.timeScale);
        Vector3 quieto = player.transform.position;
        EngineLoop.Run(0.5f);
        Assert.Equal(quieto, player.transform.position);
        EngineLoop.ApplicationPause(false);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LaManoDelTutorialAvanzaConCadaToqueYElPestilloLaRetiraParaSiempre()
    {
        string carpeta = Juego.Reiniciar();
        Juego.Entrar("EscenaPrincipal");
        // On a first run the camera starts within 2 units of this point.
        Assert.True(Vector3.Distance(new Vector3(18.8516f, 16.33707f, -15.99484f), Camera.main.transform.position) < 2f);
        GameObject mano = GameObject.Find("ManoTutorial");
        // The three spots the hand moves to, in order, after each of the first three taps.
        Vector3[] lugares = { new Vector3(1.153f, 0f, 1.793f), new Vector3(1.575f, 0f, 3.899f), new Vector3(-1.176f, 0.322f, 9.168f) };
        foreach (Vector3 lugar in lugares)
        {
            Escenas.Tocar(mano.transform.position);
            // Each tap disables the collider, hides the sprite and plays particles and sound; at
            // 0.9 seconds it is still hidden, and by 1.1 seconds it has moved and can be tapped
            // again.
            Juego.JugarHasta(() => !mano.GetComponent<BoxCollider>().enabled);
            Assert.False(mano.GetComponent<SpriteRenderer>().enabled);
            Assert.True(mano.GetComponentInChildren<ParticleSystem>().isPlaying);
            Assert.True(mano.transform.Find("Particula").GetComponent<AudioSource>().isPlaying);
            EngineLoop.Run(0.9f);
            Assert.False(mano.GetComponent<SpriteRenderer>().enabled);
            EngineLoop.Run(0.2f);
            Assert.Equal(lugar, mano.transform.position);
            Assert.True(mano.GetComponent<SpriteRenderer>().enabled && mano.GetComponent<BoxCollider>().enabled);
        }
        Escenas.Tocar(mano.transform.position);
        // The fourth tap destroys the hand; Unity's overloaded == treats the destroyed object as
        // null.
        Juego.JugarHasta(() => mano == null);
        // One "Tutorial" analytics event is sent for each of the four taps, with steps 1 to 4 in
        // order.
        Assert.Equal(new object[] { 1, 2, 3, 4 }, Analytics.SentEvents.Where(e => e.name == "Tutorial").Select(e => e.data["Paso"]));
        Assert.True(Disparado("Obs_Cofres/Cofre/Modelo", "Abrir") && Disparado("Obs_Cofres/Cofre/SpriteCoin", "Ejecutar"));
        Assert.True(Disparado("Obs_Cofres/Cofre/Modelo", "Cerrar"));
        // Tapping the latch sets ManoDesaparecida, and it is saved to disk.
        Escenas.Tocar(Escenas.PosicionPestillo);
        Juego.JugarHasta(() => Datos.ManoDesaparecida);
        SaveLoad.Load();
        Assert.True(SaveLoad.savedGame.ManoDesaparecida);

        Juego.Reiniciar(carpeta);
        Juego.Entrar("EscenaPrincipal");
        Assert.Null(GameObject.Find("ManoTutorial"));
        // After the restart there is no hand, and the camera starts near a different point.
        Assert.True(Vector3.Distance(new Vector3(29.66364f, 26.49f, 7.6f), Camera.main.transform.position) < 2f);
    }

    [Fact]
    public void LaPlataformaPreguntaUnaVezPorLaNubeYGuardaDondeEmpiezaElJugador()
    {
        string carpeta = Juego.Reiniciar();
        Juego.Entrar("EscenaPrincipal");
        PlayerController player = Juego.Componente<PlayerController>("Player");
        RectTransform pregunta = Juego.Componente<HUDGuardarPartida>("HUDGuardarPartida")._rectPanel;
        // The player is stopped short of the platform collider with movement disabled, and
        // reaching the platform is saved at once.
        Juego.SubirALaPlataforma();
        Assert.True(player.transform.position.z < Escenas.PosicionColliderPlataforma.z);
        Assert.False(player._movimientoActivo);
        SaveLoad.Load();
        Assert.True(SaveLoad.savedGame.PosicionamientoPlataforma);
        EngineLoop.Run(0.3f);
        Assert.Equal(Vector2.zero, pregunta.anchoredPosition);
        // While the cloud question is open, tapping the platform gives the player no path.
        Escenas.Tocar(Escenas.PosicionPlataforma);
        Assert.False(player._navAgent.hasPath);

        // Answering No plays the notification sound, restores movement, saves the cloud option as
        // off and removes the platform collider within a second.
        EventSystem.current.Tap(GameObject.Find("HUDGuardarPartida/Panel/BotonNo"));
        Assert.True(Sonido("GameNotification81").isPlaying);
        Assert.True(player._movimientoActivo);
        SaveLoad.Load();
        Assert.False(SaveLoad.savedGame.GuardarPartidaEnNuve);
        EngineLoop.Run(1f);
        Assert.Null(GameObject.Find("ColliderPlataforma"));

        // After the restart the player starts on the platform with no chests and no question
        // panel; the collider exists at first and is gone after a second.
        Juego.Reiniciar(carpeta);
        Juego.Entrar("EscenaPrincipal");
        Assert.Equal(Escenas.PosicionPlataforma, GameObject.Find("Player").transform.position);
        Assert.Equal(0, GameObject.Find("Obs_Cofres").transform.childCount);
        Assert.Null(GameObject.Find("HUDGuardarPartida"));
        Assert.NotNull(GameObject.Find("ColliderPlataforma"));
        EngineLoop.Run(1f);
        Assert.Null(GameObject.Find("ColliderPlataforma"));
    }

    [Fact]
    public void LasConstantesSiguenSusReglas()
    {
        Assert.Equal(312f, GetTiempoDeNivel("mundo1nivel6"));
        Assert.Equal(7, GetCofresDeNivel("mundo0nivel9"));
        Assert.Equal(25, GetPrecioNivel("mundo0nivel1"));
        Assert.Equal("Mundo1_Nivel3_Completado", GetLogroNivelCompletado("mundo1nivel3"));
        // Names that are not lowercase or not in the tables give 0 and an empty string; here the
        // capitalized "Mundo0Nivel0" gives no chests.
        Assert.Equal(0f, GetTiempoDeNivel("mundo2nivel0") + GetCofresDeNivel("Mundo0Nivel0") + GetPrecioNivel("mundo2nivel0"));
        Assert.Equal("", GetLogroNivelCompletado("Mundo0Nivel0") + GetLogroNivelTiempo("mundo2nivel0") + GetLogroLaberintoComprado("mundo0nivel0"));
        // An enum value outside the defined members maps to "nada".
        Assert.Equal("nada", GetIdLogroGooglePlay((IdsLogrosGooglePlay)99));
        Assert.Equal("com.velviro.labyrinth.comprarnoads", GetIDsDeCompras(IdsDeCompras.CompraNoADS));
        // Both hide points for a height of 1920 lie 2120 above or below the centre.
        Assert.Equal(new Vector2(0f, 2120f), GetPuntoMostrarPanel(PuntosPaneles.PanelSuperiorEsconder, 1920f));
        Assert.Equal(new Vector2(0f, -2120f), GetPuntoMostrarPanel(PuntosPaneles.PanelInferiorEsconder, 1920f));

        string idioma = Environment.GetEnvironmentVariable("LANG");
        Func<string> textos = () => GetTexto(LugaresLocalizacion.DescripcionGuardarPartida) + " " + GetTexto(LugaresLocalizacion.DescripcionGuardarPartidaOpciones);
        // LANG is process-wide, so the old value is restored in finally even when an assertion
        // fails.
        try
        {
            Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
            Assert.Equal("¿Quieres sincronizar tus laberintos en Google Play? ¿Sincronizar tus laberintos con Google Play?", textos());
            // A French locale falls back to the English texts.
            Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
            Assert.Equal("Do you want to sync your labyrinths in Google Play? Your labyrinths are synchronized with Google Play", textos());
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", idioma);
        }
    }

    [Fact]
    public void LosBytesDeLaPartidaVanYVuelvenYRechazanTiposAjenos()
    {
        DatosGuardados datos = new DatosGuardados();
        datos.Coins = 12;
        datos.Mundos[1].Niveles[3] = new Nivel("nivel3", true, 8.5f, 2, true);
        // A round trip keeps the coins and the finished level with its time of 8.5.
        DatosGuardados vuelta = FromBytes<DatosGuardados>(ToBytes(datos));
        Assert.Equal(12, vuelta.Coins);
        Assert.True(vuelta.Mundos[1].Niveles[3].Terminado);
        Assert.Equal(8.5f, vuelta.Mundos[1].Niveles[3].TiempoEnTerminarlo);

#pragma warning disable SYSLIB0011
        foreach (object ajeno in new object[] { new ArrayList(), new List<Version> { new Version(1, 0) } })
        {
            MemoryStream bytes = new MemoryStream();
            new BinaryFormatter().Serialize(bytes, ajeno);
            // FromBytes throws SerializationException when the payload holds anything but
            // DatosGuardados, even common types such as ArrayList or a list of Version.
            Assert.Throws<SerializationException>(() => FromBytes<DatosGuardados>(bytes.ToArray()));
        }
#pragma warning restore SYSLIB0011
    }

    [Fact]
    public void ElNombreDaSuLaberintoYLaCompraPideLasMonedas()
    {
        Juego.Reiniciar();
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        GameData datos = Juego.Manager.gameDataRef;
        // Assert.Same shows the lookup returns the stored Nivel object itself, and both the
        // lowercase and capitalized forms of a name are accepted.
        Assert.Same(Datos.Mundos[1].Niveles[6], datos.NombreNivelToNivel("mundo1nivel6"));
        Assert.Same(Datos.Mundos[3].Niveles[0], datos.NombreNivelToNivel("Mundo3Nivel0"));

        // With 24 coins a price of 25 is refused and the coins are kept; with 25 the level opens
        // and the coins reach 0.
        datos.SumarCoins(24);
        datos.DesbloquearNivelPorCompra("mundo0nivel1", 25);
        Assert.False(datos.NombreNivelToNivel("mundo0nivel1").Desbloqueado);
        Assert.Equal(24, Datos.Coins);
        datos.SumarCoins(1);
        datos.DesbloquearNivelPorCompra("mundo0nivel1", 25);
        Assert.True(datos.NombreNivelToNivel("mundo0nivel1").Desbloqueado);
        Assert.Equal(0, Datos.Coins);
    }

    [Fact]
    public void ColorfulYLaImagenEntreEscenasCalculanBien()
    {
        Juego.Reiniciar();
        // Frac(-1.25) = -1.25 − floor(-1.25) = -1.25 + 2 = 0.75.
        Assert.Equal(0.75f, CLib.Frac(-1.25f));
        Assert.True(CLib.Approximately(1f, 1.00005f));
        // A difference of exactly 0.5 with a tolerance of 0.5 is not approximate, and the colour
        // space in use is not linear.
        Assert.False(CLib.Approximately(1f, 1.5f, 0.5f) || CLib.IsLinearColorSpace());
        Assert.Equal(new Rect(340f, 760f, 400f, 400f), new ImagenEntreEscenas()._rectanguloLogo);
    }
}
