/*
 * xUnit tests for the game's services: store purchases, ads and interstitials, Google Play Games
 * sign-in, cloud saves, achievements and leaderboards. Static helpers reach the Play Games
 * platform directly, so the cloud slot and achievement progress can be read or seeded apart from
 * the game's own code. EnElServicio runs each such access signed in and then restores the earlier
 * sign-in state. Console capture lets tests check service calls that show up only as log lines.
 * Static switches on UnityPurchasing and RewardBasedVideoAd choose whether payments are approved,
 * what price is shown and how large a reward is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class ServiciosTests
{
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so Rojo equals an opaque red.
    /// </summary>
    static readonly Color Blanco = new Color(1f, 1f, 1f, 1f), Negro = new Color(0f, 0f, 0f, 1f), Rojo = new Color(1f, 0f, 0f);

    /// <summary>
    /// Sends console output to a buffer while the action runs and restores the previous writer in
    /// finally, so an assertion failing inside the action still leaves the console as it was.
    /// </summary>
    static string Registro(Action accion)
    {
        TextWriter antes = Console.Out;
        StringWriter consola = new StringWriter();
        Console.SetOut(consola);
        try { accion(); }
        finally { Console.SetOut(antes); }
        return consola.ToString();
    }

    /// <summary>
    /// Purchase result fed to the ad purchase handler; Terminada counts FinishPurchase calls, and
    /// the product id is the one the handler accepts.
    /// </summary>
    sealed class CompraDeAnuncio : IInAppPurchaseResult
    {
        public int Terminada;
        public string ProductId { get { return "android.test.purchased"; } }
        public void FinishPurchase() { Terminada++; }
    }

    /// <summary>
    /// Remembers whether the user was signed in, signs in for the action, and signs out afterwards
    /// only if the user was not signed in before.
    /// </summary>
    static void EnElServicio(Action<PlayGamesPlatform> accion)
    {
        PlayGamesPlatform servicio = PlayGamesPlatform.Instance;
        bool conectado = servicio.localUser.authenticated;
        servicio.localUser.Authenticate(null);
        accion(servicio);
        if (!conectado)
            servicio.SignOut();
    }

    /// <summary>
    /// Opens the "Autosaved" slot, resolving conflicts by longest playtime, and passes only the
    /// metadata on, ignoring the status.
    /// </summary>
    static void AbrirNube(PlayGamesPlatform servicio, Action<ISavedGameMetadata> alAbrir)
    {
        servicio.SavedGame.OpenWithAutomaticConflictResolution("Autosaved", DataSource.ReadCacheOrNetwork,
            SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, (estado, partida) => alAbrir(partida));
    }

    /// <summary>
    /// Reads the cloud slot, runs the loop until the read callback has fired, and decodes the
    /// bytes; no data gives null.
    /// </summary>
    static DatosGuardados Nube()
    {
        byte[] datos = null;
        bool leida = false;
        EnElServicio(s =>
        {
            AbrirNube(s, p => s.SavedGame.ReadBinaryData(p, (estado, leidos) => { datos = leidos; leida = true; }));
            Juego.JugarHasta(() => leida);
        });
        return datos == null ? null : Constantes.FromBytes<DatosGuardados>(datos);
    }

    /// <summary>
    /// Overwrites the cloud slot with the encoded game and an empty metadata update, running the
    /// loop until the commit callback fires.
    /// </summary>
    static void SubirALaNube(DatosGuardados partida)
    {
        bool subida = false;
        EnElServicio(s =>
        {
            AbrirNube(s, p => s.SavedGame.CommitUpdate(p, new SavedGameMetadataUpdate.Builder().Build(),
                Constantes.ToBytes(partida), (estado, guardada) => subida = true));
            Juego.JugarHasta(() => subida);
        });
    }

    /// <summary>
    /// Returns the percent complete of the achievement with that id, or 0 if it is absent; the
    /// value is read as soon as LoadAchievements returns, so it is only the loaded one if the
    /// callback has run by then.
    /// </summary>
    static double Logro(string id)
    {
        double progreso = 0;
        EnElServicio(s => s.LoadAchievements(logros => progreso = Array.Find(logros, l => l.id == id)?.percentCompleted ?? 0));
        return progreso;
    }

    /// <summary>
    /// Two steps of the splash scene before SocialLogros is read from the manager.
    /// </summary>
    static SocialLogros EnLaSplash()
    {
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        EngineLoop.Step();
        return Juego.Manager.GetComponent<SocialLogros>();
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so the panel's children are reached through
    /// Transform.Find, which also finds inactive ones and lets tests check activeSelf.
    /// </summary>
    static GameObject BotonDelPanelComprarOCoins(string nombre)
    {
        return GameObject.Find("Canvas/HUDInformador").transform.Find("PanelBotonesComprarOCoins/" + nombre).gameObject;
    }

    [Fact]
    public void LosPreciosDeLaTiendaSoloSeMuestranMientrasEstaDisponible()
    {
        Juego.Reiniciar();
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        // With the purchaser disabled before the main scene loads, only the earn-coins button is
        // active and the no-ads button is absent.
        Purchaser tienda = Juego.Manager.GetComponent<Purchaser>();
        tienda.enabled = false;
        Assert.True(Program.Jugar("EscenaPrincipal", 5f));
        EngineLoop.Step();
        Escenas.Deslizar("ContenidoLaberintos", 1);
        GameObject comprarReal = BotonDelPanelComprarOCoins("BotonComprarReal");
        Assert.True(BotonDelPanelComprarOCoins("BotonGanarCoins").activeSelf);
        Assert.False(comprarReal.activeSelf);
        Assert.Null(GameObject.Find("OpcionesNOADS/Boton"));

        // The price string set here must appear on the buy button and on the no-ads button once
        // the store is enabled and the scenes are reloaded.
        UnityPurchasing.StandInLocalizedPrice = "1,99 €";
        tienda.enabled = true;
        Juego.Manager.IrAEscena("EscenaPrincipal");
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        Assert.True(Program.Jugar("EscenaPrincipal", 3f));
        EngineLoop.Step();
        Escenas.Deslizar("ContenidoLaberintos", 1);
        Assert.True(BotonDelPanelComprarOCoins("BotonComprarReal").activeSelf);
        Assert.Equal("1,99 €", Juego.Componente<HUDInformadorManager>("HUDInformador")._textoPrecioDeCompra.text);
        Assert.Equal("1,99 €", Juego.Componente<Text>("OpcionesNOADS/Boton/Text").text);
    }

    [Fact]
    public void ComprarCoinsAnimaElBotonMientrasDuraYSoloPagadaDaQuinientas()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        Escenas.Deslizar("ContenidoLaberintos", 1);
        GameObject boton = BotonDelPanelComprarOCoins("BotonComprarReal");
        Animator animador = boton.GetComponent<Animator>();
        Text texto = boton.GetComponent<BotonComprarCoins>()._texto;
        AudioSource caja = Array.Find(manager._audioEngine.GetComponents<AudioSource>(),
            fuente => fuente.clip != null && fuente.clip.name == "CajaRegistradora");

        // The button text changes as the loop steps; pasos records a value only when it differs
        // from the last one, giving the run of loading dots.
        EventSystem.current.Tap(boton);
        List<string> pasos = new List<string>();
        // The step runs in the increment, so the first sample is the text right after the tap.
        for (int i = 0; i < 36; i++, EngineLoop.Step())
            if (pasos.Count == 0 || pasos[pasos.Count - 1] != texto.text)
                pasos.Add(texto.text);
        Assert.Equal(new[] { "", "Loading", "Loading.", "Loading..", "Loading...", "" }, pasos);
        // Without approval the purchase ends with the state back at 0, no coins and the register
        // sound silent.
        Assert.Equal(0, manager._procesoDeCompra);
        Assert.Equal(0, animador.GetInteger("procesoDeCompra"));
        Assert.Equal(0, manager.gameDataRef._datosGuardadosRef.Coins);
        Assert.False(caja.isPlaying);

        UnityPurchasing.StandInApprovesPayments = true;
        EventSystem.current.Tap(boton);
        // With approval the state is 1 straight after the tap; within a second it pays 500 coins,
        // plays the register sound and returns to 0.
        Assert.Equal(1, manager._procesoDeCompra);
        EngineLoop.Run(1f);
        Assert.Equal(500, manager.gameDataRef._datosGuardadosRef.Coins);
        Assert.True(caja.isPlaying);
        Assert.Equal(0, manager._procesoDeCompra);
    }

    [Fact]
    public void ComprarNoADSQuitaLosIntersticialesYRestaurarLoDevuelve()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        DatosGuardados datos = manager.gameDataRef._datosGuardadosRef;
        GameObject comprar = GameObject.Find("OpcionesNOADS/Boton");
        EventSystem.current.Tap(comprar);
        EngineLoop.Run(1f);
        // Without approval the tap leaves the no-ads flag unset.
        Assert.False(datos.NoADSComprado);

        UnityPurchasing.StandInApprovesPayments = true;
        EventSystem.current.Tap(comprar);
        EngineLoop.Run(1f);
        SaveLoad.Load();
        Assert.True(SaveLoad.savedGame.NoADSComprado);
        // The approved purchase is saved and completes the no-ads achievement.
        Assert.Equal(100, Logro("ID_LOGRO_COMPRAR_NOADS"));

        UnityPurchasing.StandInApprovesPayments = false;
        // The flag is cleared and saved, so restoring purchases alone must set it again, and it
        // does so at once.
        datos.NoADSComprado = false;
        manager.gameDataRef.GuardarProgreso();
        EventSystem.current.Tap(GameObject.Find("BotonRestaurarCompras"));
        Assert.True(datos.NoADSComprado);

        manager.IrAEscenaPrincipal();
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        EngineLoop.Step();
        SplashScreen splash = Juego.Componente<SplashScreen>("GameController");
        // With no-ads owned, the splash holds back its change until between 0.1 and 0.25 seconds,
        // and the manager's ad flag stays set.
        Assert.False(splash._cambio);
        EngineLoop.Run(0.1f);
        Assert.False(splash._cambio);
        EngineLoop.Run(0.15f);
        Assert.True(splash._cambio);
        Assert.True(manager._mostrarPublicidad);
    }

    [Fact]
    public void ElProcesadorDeComprasDeLosAnunciosSoloAceptaSuSkuYTerminaLaCompra()
    {
        Juego.Reiniciar();
        // The message is cleared first, so the assertion sees only the text written by this
        // purchase.
        Publicidad.OutputMessage = null;
        GoogleMobileAdsDemoHandler procesador = new GoogleMobileAdsDemoHandler();
        Assert.True(procesador.IsValidPurchase("android.test.purchased"));
        // Only the fixed test SKU counts as valid; the store's own no-ads id is refused.
        Assert.False(procesador.IsValidPurchase(Constantes.GetIDsDeCompras(Constantes.IdsDeCompras.CompraNoADS)));
        CompraDeAnuncio compra = new CompraDeAnuncio();
        procesador.ProcessCompletedInAppPurchase(compra);
        Assert.Equal(1, compra.Terminada);
        Assert.Equal("Purchase Succeeded! Credit user here.", Publicidad.OutputMessage);
    }

    [Fact]
    public void LaSplashMuestraElIntersticialDebidoUnaVezYSinoSigueTrasUnasDecimas()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        // Two passes through IrAEscenaPrincipal, where an interstitial is due, then one through
        // IrAEscena; a due ad makes _cambio true at the first step, otherwise it turns true
        // between 0.1 and 0.25 seconds.
        foreach (bool debida in new[] { true, true, false })
        {
            if (debida)
                manager.IrAEscenaPrincipal();
            else
                manager.IrAEscena("EscenaPrincipal");
            Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
            EngineLoop.Step();
            SplashScreen splash = Juego.Componente<SplashScreen>("GameController");
            Assert.Equal(debida, splash._cambio);
            EngineLoop.Run(0.1f);
            Assert.Equal(debida, splash._cambio);
            EngineLoop.Run(0.15f);
            Assert.True(splash._cambio);
            // In every pass the manager's ad flag ends cleared.
            Assert.False(manager._mostrarPublicidad);
            Assert.True(Program.Jugar("EscenaPrincipal", 3f));
        }
    }

    [Fact]
    public void ElVideoDeRecompensaSumaCoinsYVuelveAJuzgarElLaberintoDeLaVentana()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        // Each reward adds 15 coins.
        RewardBasedVideoAd.StandInRewardAmount = 15;
        Escenas.Deslizar("ContenidoLaberintos", 1);
        GameObject precio = GameObject.Find("Canvas/BotonPrecio");
        HUDInformadorManager hud = Juego.Componente<HUDInformadorManager>("HUDInformador");
        Assert.Equal(Rojo, precio.GetComponent<Image>().color);

        // Tapping the red price button with no coins plays a reward: 15 coins, still short of 25,
        // so it stays red.
        EventSystem.current.Tap(precio);
        EngineLoop.Step();
        Assert.Equal(15, manager.gameDataRef._datosGuardadosRef.Coins);
        Assert.Equal(Rojo, precio.GetComponent<Image>().color);

        // The second reward makes 30, which turns the button yellow and swaps the buy-or-coins
        // panel for the tap-to-unlock prompt.
        EventSystem.current.Tap(BotonDelPanelComprarOCoins("BotonGanarCoins"));
        EngineLoop.Step();
        Assert.Equal(30, manager.gameDataRef._datosGuardadosRef.Coins);
        Assert.Equal(new Color(1f, 0.97f, 0f), precio.GetComponent<Image>().color);
        Assert.True(hud._animTextoPulsaParaDesbloquear.GetBool("animacion"));
        Assert.False(hud._animTextoPanelBotonesComprarCoins.GetBool("animacion"));
    }

    [Fact]
    public void AlArrancarSeConectaYUneLaPartidaDeLaNubeALaLocal()
    {
        Juego.Reiniciar();
        // Cloud copy: 40 coins and a finished level one. Local copy: 5 coins, cloud on and level
        // two opened but not finished.
        DatosGuardados nube = new DatosGuardados();
        nube.Coins = 40;
        nube.Mundos[0].Niveles[1] = new Nivel("nivel1", true, 12.5f, 1, true);
        SubirALaNube(nube);
        DatosGuardados local = new DatosGuardados();
        local.Coins = 5;
        local.GuardarPartidaEnNuve = true;
        local.Mundos[0].Niveles[2] = new Nivel("nivel2", true, 8f, 0, false);
        SaveLoad.Save(local);

        SceneManager.LoadScene("EscenaSplashScreen");
        // Within 0.2 seconds of the splash the user is signed in and the merged game is saved
        // locally.
        EngineLoop.Run(0.2f);
        Assert.True(Social.localUser.authenticated);
        SaveLoad.Load();
        DatosGuardados unida = SaveLoad.savedGame;
        // The merged game has 40 coins, level one's data from the cloud and level two's from the
        // local copy; the merge is also pushed back to the cloud.
        Assert.Equal(40, unida.Coins);
        Nivel uno = unida.Mundos[0].Niveles[1];
        Assert.True(uno.Desbloqueado && uno.Terminado);
        Assert.Equal(1, uno.CofresAbiertos);
        Assert.Equal(12.5f, uno.TiempoEnTerminarlo);
        Assert.True(unida.Mundos[0].Niveles[2].Desbloqueado);
        Assert.Equal(8f, unida.Mundos[0].Niveles[2].TiempoEnTerminarlo);
        Assert.True(Nube().Mundos[0].Niveles[2].Desbloqueado);

        // Merging with a blank game keeps the 40 coins and leaves the earlier level-one reference
        // finished.
        unida.UnirPartidaCon(new DatosGuardados());
        Assert.Equal(40, unida.Coins);
        Assert.True(uno.Terminado);
    }

    [Fact]
    public void SubirALaPlataformaPreguntaPorLaNubeYSiLaActivaYElBotonDeOpcionesLaConmuta()
    {
        Juego.Reiniciar();
        DatosGuardados nube = new DatosGuardados();
        // The cloud holds a finished first level that the local game lacks, so accepting the cloud
        // shows a merge.
        nube.Mundos[0].Niveles[0] = new Nivel("nivel0", true, 0f, 0, true);
        SubirALaNube(nube);
        GameData datos = Juego.Entrar("EscenaPrincipal").gameDataRef;
        HUDGuardarPartida panel = Juego.Componente<HUDGuardarPartida>("HUDGuardarPartida");
        Text textoBoton = panel._botonGuardarPartida._texto;
        PlayerController player = Juego.Componente<PlayerController>("Player");
        Assert.Equal("Off", textoBoton.text);

        Juego.SubirALaPlataforma();
        EngineLoop.Run(0.3f);
        Assert.Equal(Vector2.zero, panel._rectPanel.anchoredPosition);
        Nivel nivel = datos.NombreNivelToNivel("mundo0nivel0");
        // Answering Yes merges asynchronously: the level is not finished at once but is 0.2
        // seconds later.
        EventSystem.current.Tap(GameObject.Find("HUDGuardarPartida/Panel/BotonSi"));
        Assert.False(nivel.Terminado);
        EngineLoop.Run(0.2f);
        Assert.True(nivel.Terminado);
        DatosGuardados unida = Nube();
        // The cloud now holds the merged game with both flags set, and the cloud achievement is
        // complete.
        Assert.True(unida.Mundos[0].Niveles[0].Terminado && unida.PosicionamientoPlataforma && unida.GuardarPartidaEnNuve);
        Assert.Equal(Blanco, GameObject.Find("mundo0nivel0/Llave/Icono").GetComponent<Image>().color);
        Assert.Equal(100, Logro("ID_LOGRO_SALVAR_JUEGO_EN_NUVE"));
        Assert.Equal("On", textoBoton.text);
        // After the time is set to 1, the clock icon is still black at 1.5 seconds and white by
        // 1.8.
        nivel.TiempoEnTerminarlo = 1f;
        Image reloj = GameObject.Find("mundo0nivel0/Reloj/Icono").GetComponent<Image>();
        EngineLoop.Run(1.5f);
        Assert.Equal(Negro, reloj.color);
        EngineLoop.Run(0.3f);
        Assert.Equal(Blanco, reloj.color);
        // The question panel ends off screen at half the width and twice the height, and the
        // platform again takes taps.
        Assert.Equal(new Vector2(Screen.width * 0.5f, Screen.height * 2f), panel._rectPanel.anchoredPosition);
        Escenas.Tocar(Escenas.PosicionPlataforma);
        Assert.True(player._navAgent.hasPath);

        GameObject conmutar = GameObject.Find("OpcionesGuardarPartida");
        // The options button flips the cloud setting, showing Off in red and then On again.
        EventSystem.current.Tap(conmutar);
        Assert.False(datos.GetGuardarPartidaEnNuve());
        Assert.Equal("Off", textoBoton.text);
        Assert.Equal(new Color(255f, 0f, 0f, 255f), panel._botonGuardarPartida._imagen.color);
        EventSystem.current.Tap(conmutar);
        Assert.True(datos.GetGuardarPartidaEnNuve());
        Assert.Equal("On", textoBoton.text);
    }

    [Fact]
    public void ConLaNubeActivaCadaProgresoSubeSalvoLasMonedasYSinConexionNada()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        GameData datos = manager.gameDataRef;
        SocialLogros social = manager.GetComponent<SocialLogros>();
        datos.SetGuardarPartidaEnNuve(true);
        // With the cloud on, buying a level for 0 coins reaches the cloud within 0.1 seconds.
        datos.DesbloquearNivelPorCompra("mundo0nivel1", 0);
        EngineLoop.Run(0.1f);
        Assert.True(Nube().Mundos[0].Niveles[1].Desbloqueado);
        Assert.True(datos._datosGuardadosRef.TotalPlayingTime < TimeSpan.FromHours(1));
        // Coins are saved locally but not uploaded, so the cloud still shows 0.
        datos.SumarCoins(7);
        Assert.Equal(0, Nube().Coins);
        SaveLoad.Load();
        Assert.Equal(7, SaveLoad.savedGame.Coins);
        // While connected, SaveToCloud logs the saved-game chooser call.
        Assert.Contains("ShowSelectSavedGameUI", Registro(() => social.SaveToCloud(null)));

        // After sign-out a new unlock is neither logged nor uploaded.
        social.signOut();
        datos.DesbloquearNivelPorCompra("mundo0nivel2", 0);
        Assert.DoesNotContain("ShowSelectSavedGameUI", Registro(() => social.SaveToCloud(null)));
        Assert.False(Nube().Mundos[0].Niveles[2].Desbloqueado);
        // Saying Yes on the platform signs in again, stores the user's e-mail as the user id and
        // uploads the pending level.
        Juego.SubirALaPlataforma();
        EventSystem.current.Tap(GameObject.Find("HUDGuardarPartida/Panel/BotonSi"));
        Assert.True(social.EstaConectado());
        Assert.Equal(((PlayGamesLocalUser)Social.localUser).Email, datos.GetIDUsuario());
        EngineLoop.Run(0.2f);
        Assert.True(Nube().Mundos[0].Niveles[2].Desbloqueado);
    }

    [Fact]
    public void LogrosYMarcadoresSoloSeReportanConectadoYSusPantallasSeAbren()
    {
        Juego.Reiniciar();
        SocialLogros social = EnLaSplash();
        // While connected every report returns true, and each show call logs its Play Games UI
        // line, with a board id when one is given.
        string registro = Registro(() =>
        {
            Assert.True(social.unlockAchievement(100, "L_Desbloqueado"));
            Assert.True(social.incrementalAchievement(30, "L_Pasos"));
            social.ReportarLogro("L_Reportado");
            Assert.True(social.postScoreToSpecificLeaderboard(120, "M_Tiempo"));
            social.showAchievements();
            social.showAllLeaderboards();
            social.showSpecificLeaderboard("M_Cofres");
        });
        // String.Split with a string separator needs the .NET Core overload; Assert.Contains then
        // matches whole lines.
        string[] lineas = registro.Split(Environment.NewLine);
        Assert.Contains("PlayGamesPlatform: ShowLeaderboardUI M_Tiempo", lineas);
        Assert.Contains("PlayGamesPlatform: ShowAchievementsUI", lineas);
        Assert.Contains("PlayGamesPlatform: ShowLeaderboardUI", lineas);
        Assert.Contains("PlayGamesPlatform: ShowLeaderboardUI M_Cofres", lineas);

        social.signOut();
        // Signed out, every report returns false, a failure is logged and no leaderboard UI opens.
        registro = Registro(() =>
        {
            Assert.False(social.unlockAchievement(100, "L_Fuera"));
            Assert.False(social.incrementalAchievement(30, "L_Pasos"));
            social.ReportarLogro("L_Fuera");
            Assert.False(social.postScoreToSpecificLeaderboard(90, "M_Tiempo"));
        });
        Assert.Contains("Fallo a reportar logro", registro);
        Assert.DoesNotContain("ShowLeaderboardUI", registro);
        // The progress from the connected phase is still there: 100, 30 and 100.
        Assert.Equal(100, Logro("L_Desbloqueado"));
        Assert.Equal(30, Logro("L_Pasos"));
        Assert.Equal(100, Logro("L_Reportado"));
    }

    [Fact]
    public void ConectarGameCenterAdoptaElIdYReconstruyeElProgresoConLosLogros()
    {
        Juego.Reiniciar();
        SocialLogros social = EnLaSplash();
        GameData datos = Juego.Manager.gameDataRef;
        // Seeds achievements that mark level three as completed with its chest, level four by
        // time, and a half-done level five, then signs out.
        foreach (string logro in new[] { "Mundo0_Nivel3_Completado", "Mundo0_Nivel3_Cofre", "Mundo0_Nivel4_Tiempo" })
            social.unlockAchievement(100, logro);
        social.incrementalAchievement(50, "Mundo0_Nivel5_Completado");
        social.signOut();

        // Connecting adopts the local user's id, but with the cloud off nothing is rebuilt.
        social.ConectarGameCenter();
        Assert.True(social.EstaConectado());
        Assert.Equal(Social.localUser.id, datos.GetIDUsuario());
        Nivel tres = datos.NombreNivelToNivel("mundo0nivel3");
        Assert.False(tres.Terminado);
        datos.SetGuardarPartidaEnNuve(true);
        // With the cloud on but a different stored id, still nothing is rebuilt.
        datos.SetIDUsuario("otro");
        social.ConectarGameCenter();
        Assert.False(tres.Terminado);

        // With the cloud on and a matching id, the achievements rebuild the levels and the result
        // is saved.
        datos.SetIDUsuario(Social.localUser.id);
        social.ConectarGameCenter();
        Assert.True(tres.Terminado && tres.Desbloqueado);
        // The chest achievement sets the level's full chest count, and the time achievement sets a
        // time one below the level's limit.
        Assert.Equal(Constantes.GetCofresDeNivel("mundo0nivel3"), tres.CofresAbiertos);
        Assert.Equal(Constantes.GetTiempoDeNivel("mundo0nivel4") - 1, datos.NombreNivelToNivel("mundo0nivel4").TiempoEnTerminarlo);
        // A 50% incremental achievement does not mark level five as finished.
        Assert.False(datos.NombreNivelToNivel("mundo0nivel5").Terminado);
        SaveLoad.Load();
        Assert.True(SaveLoad.savedGame.Mundos[0].Niveles[3].Terminado);
    }
}
