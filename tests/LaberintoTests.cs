/*
 * Covers ordinary play in the hub and the first maze: touch movement and when it is ignored,
 * camera following and sprites turned to face it, and footsteps. It also covers chests and their
 * payouts, the key and the exit with the end-of-level panel, saved progress, the level clock,
 * switches and fences, and portals. Each test follows the same pattern: Juego.Reiniciar and
 * Juego.Entrar, then touches or direct placements of the player, then frames through EngineLoop.
 * Achievements are read back through Social.LoadAchievements and analytics through
 * Analytics.SentEvents. The helpers near the top and before the switch test are shared by the
 * tests that follow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using L = Constantes.IdsLogrosGooglePlay;

public class LaberintoTests
{
    static GameObject Player
    {
        get { return GameObject.Find("Player"); }
    }

    static PlayerController Controlador
    {
        get { return Player.GetComponent<PlayerController>(); }
    }

    /// <summary>
    /// Vectors count as equal within 0.01 units, and the failure message shows both.
    /// </summary>
    static void Cerca(Vector3 esperado, Vector3 real)
    {
        Assert.True(Vector3.Distance(esperado, real) < 0.01f, esperado + " / " + real);
    }

    /// <summary>
    /// The callback sets the flag, and its value is read as soon as LoadAchievements returns. So
    /// only a callback that has already run can make this true, and it needs an entry that is both
    /// completed and has the achievement's id.
    /// </summary>
    static bool Logro(L logro)
    {
        bool hecho = false;
        Social.LoadAchievements(l => hecho = l.Any(a => a.completed && a.id == Constantes.GetIdLogroGooglePlay(logro)));
        return hecho;
    }

    static bool Disparado(string ruta, string disparador)
    {
        return Juego.Componente<Animator>(ruta).GetBool(disparador);
    }

    /// <summary>
    /// Drops the first character of the chest's TextMesh text and parses the rest; one leading
    /// symbol followed by 15 gives 15.
    /// </summary>
    static int Pago(GameObject cofre)
    {
        return int.Parse(cofre.GetComponentInChildren<TextMesh>().text.Substring(1));
    }

    /// <summary>
    /// Fails unless exactly one NivelCompletado event was sent, then returns that event's data.
    /// </summary>
    static Dictionary<string, object> Evento()
    {
        return Assert.Single(Analytics.SentEvents, e => e.name == "NivelCompletado").data;
    }

    /// <summary>
    /// A touch that only reports its end phase, followed by a touch one unit above the floor,
    /// leaves the agent without a path. The floor touch at (3, 0, 2) sets one, with MoveState 1
    /// while walking and 0 on arrival. Clearing _movimientoActivo makes later touches ignored.
    /// </summary>
    [Fact]
    public void TocarElSueloLlevaAlPlayerSalvoElToqueQueAcabaElDelColliderRaycastOSinMovimiento()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        Animator animador = Player.GetComponent<Animator>();
        Vector3 destino = new Vector3(3f, 0f, 2f);
        Input.AddTouch(Camera.main.WorldToScreenPoint(destino), TouchPhase.Ended);
        EngineLoop.Step();
        Escenas.Tocar(new Vector3(0f, 1f, 0f));
        Assert.False(Controlador._navAgent.hasPath);

        Escenas.Tocar(destino);
        Cerca(destino, Controlador._navAgent.destination);
        Assert.Equal(1, animador.GetInteger("MoveState"));
        Program.Jugar(null, 3f);
        Cerca(destino, Player.transform.position);
        Assert.Equal(0, animador.GetInteger("MoveState"));

        Controlador._movimientoActivo = false;
        Escenas.Tocar(Vector3.zero);
        Assert.False(Controlador._navAgent.hasPath);
    }

    /// <summary>
    /// At the start the chest's coin faces the camera. After walking, the view centre 20 units
    /// ahead lands on the player's point, and the sign faces the camera. A locked camera keeps its
    /// position while the player moves, and the coin no longer follows its rotation.
    /// </summary>
    [Fact]
    public void LaCamaraSigueAlPlayerSalvoBloqueadaElCartelLaMiraYLaMonedaDelCofreSoloAlEmpezar()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel1");
        Transform camara = Camera.main.transform;
        Transform moneda = GameObject.Find("CofreRojo/SpriteCoin").transform;
        Cerca(camara.forward, moneda.forward);
        Transform cartel = GameObject.Find("Cartel").transform;
        Vector3 destino = new Vector3(3f, 0f, 2f);
        Escenas.Tocar(destino);
        Program.Jugar(null, 3f);
        Cerca(destino, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 20f)));
        // The sign's forward must equal the unit direction from the sign to the camera.
        Cerca((camara.position - cartel.position).normalized, cartel.forward);

        camara.GetComponent<CamaraController>().SetBloquearPosicion(true);
        camara.rotation = Quaternion.Euler(30f, 45f, 0f);
        Vector3 quieta = camara.position;
        Escenas.Tocar(Vector3.zero);
        Program.Jugar(null, 3f);
        Cerca(Vector3.zero, Player.transform.position);
        Assert.Equal(quieta, camara.position);
        Assert.True(Vector3.Distance(camara.forward, moneda.forward) > 0.1f);
    }

    /// <summary>
    /// Walks three legs toward (-8, 0, 19), (-16, 0, 38) and (-24, 0, 57). Every playing footstep
    /// source must have a pitch in 0.7–1.1 and a volume in 0.2–0.8. By the end all four sources
    /// have played, with over 20 distinct pitches, and none plays half a second after stopping.
    /// </summary>
    [Fact]
    public void AlCaminarSuenanLasPisadasEnLasCuatroFuentesConTonoYVolumenAlAzar()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        AudioSource[] pisadas = Player.GetComponents<AudioSource>();
        HashSet<AudioSource> usadas = new HashSet<AudioSource>();
        HashSet<float> tonos = new HashSet<float>();
        for (int tramo = 1; tramo <= 3; tramo++)
        {
            Escenas.Tocar(new Vector3(-8f, 0f, 19f) * tramo);
            // The frame step sits in the loop's increment, so sources are read before each frame,
            // and a leg ends as soon as the path is gone or after 300 frames.
            for (int i = 0; i < 300 && Controlador._navAgent.hasPath; i++, EngineLoop.Step())
                foreach (AudioSource pisada in pisadas.Where(p => p.isPlaying))
                {
                    Assert.InRange(pisada.pitch, 0.7f, 1.1f);
                    Assert.InRange(pisada.volume, 0.2f, 0.8f);
                    usadas.Add(pisada);
                    tonos.Add(pisada.pitch);
                }
        }
        Assert.True(usadas.Count == 4 && tonos.Count > 20);
        EngineLoop.Run(0.5f);
        Assert.DoesNotContain(pisadas, p => p.isPlaying);
    }

    /// <summary>
    /// Opening a chest stops the player short of it and pays the shown amount once. The payout
    /// shows in the HUD as coins and as the opened count out of the hub's two chests.
    /// </summary>
    [Fact]
    public void ElCofreDetieneAlPlayerYPagaUnaVezLoQueMuestraContandoloEnElHUD()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        DatosGuardados datos = manager.gameDataRef._datosGuardadosRef;
        GameObject cofre = GameObject.Find("CofreAzul");
        AudioSource[] sonidos = cofre.GetComponents<AudioSource>();
        // A chest showing 3 would set the coins to 497, so opening it lands exactly on 500, the
        // threshold for kGanar500Coins but not kGanar1000Coins.
        datos.Coins = 500 - Pago(cofre);

        Escenas.Tocar(Escenas.PosicionCofre + new Vector3(0f, 1f, 0f));
        Juego.JugarHasta(() => Controlador._cofresAbiertos == 1);
        Assert.Equal(0f, Player.transform.position.y);
        Assert.Equal(500, datos.Coins);
        Assert.True(Disparado("CofreAzul/Modelo", "Abrir") && Disparado("CofreAzul/SpriteCoin", "Ejecutar"));
        Assert.True(sonidos[0].isPlaying && sonidos[1].isPlaying);
        Assert.True(cofre.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal("500", Juego.Componente<Text>("HUD/UICoins").text);
        Assert.Equal("1/2", Juego.Componente<Text>("UICofre/UICofreNumero").text);
        Assert.True(Logro(L.kGanar500Coins));
        Assert.False(Logro(L.kGanar1000Coins));
        Program.Jugar(null, 3f);
        Assert.False(Controlador._navAgent.hasPath);
        Assert.True(Player.transform.position.z < Escenas.PosicionCofre.z);

        Juego.Pisar(Vector3.zero);
        // Stepping away and back onto the opened chest pays nothing more and counts nothing more.
        Juego.Pisar(Escenas.PosicionCofre);
        Assert.Equal(500, datos.Coins);
        Assert.Equal(1, Controlador._cofresAbiertos);

        // Registers the hub again with its chest counter removed; the chest must still open and
        // count once without that UI.
        SceneManager.AddScene("mundo0nivel0", () => { Escenas.Laberinto(); UnityEngine.Object.DestroyImmediate(GameObject.Find("Canvas/HUD/UICofre")); });
        Juego.Entrar("mundo0nivel0");
        Juego.Pisar(Escenas.PosicionCofre);
        Assert.Equal(1, Controlador._cofresAbiertos);
    }

    /// <summary>
    /// Builds 900 chests, 150 of each kind, in a grid of 30 columns three units apart. Each kind's
    /// lowest and highest payout must match its range, and plain Cofre always pays 1.
    /// </summary>
    [Fact]
    public void CadaColorDeCofrePagaSuRangoYLlegarAMilMonedasEsUnLogro()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        string[] colores = { "CofreAzul", "CofreAzulCian", "CofreVerde", "CofreRojo", "CofreMorado", "Cofre" };
        int[] minimos = { 1, 6, 10, 15, 20, 1 };
        int[] maximos = { 5, 10, 15, 20, 30, 1 };
        GameObject[] cofres = new GameObject[colores.Length * 150];
        SceneManager.AddScene("mundo0nivel0", () =>
        {
            Escenas.Laberinto();
            for (int i = 0; i < cofres.Length; i++)
                cofres[i] = Escenas.Cofre(colores[i / 150], new Vector3(-45f + 3f * (i % 30), 5f, 20f + 3f * (i / 30)));
        });
        SceneManager.LoadScene("mundo0nivel0");
        EngineLoop.Step();
        EngineLoop.Step();
        for (int c = 0; c < colores.Length; c++)
        {
            int[] pagos = cofres.Skip(150 * c).Take(150).Select(Pago).ToArray();
            Assert.Equal(minimos[c], pagos.Min());
            Assert.Equal(maximos[c], pagos.Max());
        }

        GameObject morado = cofres[600];
        // The coins are set so the purple chest's payout reaches exactly 1000, the kGanar1000Coins
        // threshold.
        manager.gameDataRef._datosGuardadosRef.Coins = 1000 - Pago(morado);
        Juego.Pisar(morado.transform.position);
        Assert.Equal(1000, manager.gameDataRef._datosGuardadosRef.Coins);
        Assert.True(Logro(L.kGanar1000Coins));
    }

    /// <summary>
    /// Without the key the player waits one unit before the exit, with the clock still running and
    /// no event sent. With the key, reaching the exit stops the clock and movement and plays
    /// Congrats. It also sends one NivelCompletado event, grants the prizes and achievements, and
    /// saves the level.
    /// </summary>
    [Fact]
    public void LaSalidaEsperaALaLlaveYLuegoTerminaElLaberintoConSuPanel()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        // The save already records one opened chest, to check that a run opening none keeps that
        // count.
        manager.gameDataRef._datosGuardadosRef.Mundos[0].Niveles[0].CofresAbiertos = 1;
        ContadorTiempo contador = Juego.Componente<ContadorTiempo>("UIContador");
        Vector3 anteSalida = Escenas.PosicionFinal - new Vector3(0f, 0f, 1f);
        Escenas.Tocar(anteSalida);
        Program.Jugar(null, 4f);
        Cerca(anteSalida, Player.transform.position);
        Assert.True(contador._partidaActiva && Controlador._movimientoActivo);
        Assert.Empty(Analytics.SentEvents);

        GameObject llave = GameObject.Find("Deteccion").transform.parent.gameObject;
        Escenas.Tocar(Escenas.PosicionLlave - new Vector3(0f, 0f, 0.6f));
        Juego.JugarHasta(() => manager.gameDataRef._datosGuardadosRef.LlaveConseguida);
        Assert.Equal(1f, Juego.Componente<Image>("HUD/UILlave").color.a);
        Assert.True(Disparado("HUD/UILlave", "Activar"));
        Assert.True(Juego.Componente<ParticleSystem>("FinalDeNivel/ParticulaBasica").isPlaying);
        // The picked-up key object still exists at 1.4 s and is gone by 1.6 s.
        EngineLoop.Run(1.4f);
        Assert.False(llave == null);
        EngineLoop.Run(0.2f);
        Assert.True(llave == null);

        Escenas.Tocar(anteSalida);
        Juego.JugarHasta(() => !contador._partidaActiva);
        float tiempo = Time.timeSinceLevelLoad;
        Assert.False(Controlador._movimientoActivo);
        Assert.True(manager._audioEngine.GetComponents<AudioSource>().Single(s => s.clip.name == "Congrats").isPlaying);
        Dictionary<string, object> evento = Evento();
        Assert.Equal("mundo0nivel0", evento["level_id"]);
        Assert.Equal(manager.gameDataRef._datosGuardadosRef.Coins, evento["coins"]);
        Assert.Equal(0, evento["cofres_Abiertos"]);
        Assert.Equal(tiempo, evento["tiempo_terminarlo"]);
        Assert.True((bool)evento["Premio_Tiempo"] && !(bool)evento["Premio_Cofres"]);
        Assert.True(Disparado("PanelFinalNivel/Reloj", "Premio") && Disparado("PanelFinalNivel/Llave", "Premio"));
        Assert.True(Disparado("PanelFinalNivel/Cofre", "NoPremio") && !Disparado("PanelFinalNivel/Cofre", "Premio"));
        Assert.True(Logro(L.kNivel1Tiempo) && Logro(L.kNivel1Completado) && !Logro(L.kNivel1Cofres));
        SaveLoad.Load();
        Nivel guardado = SaveLoad.savedGame.Mundos[0].Niveles[0];
        // The saved opened-chest count stays at the earlier 1, although the event reports 0 for
        // this run.
        Assert.True(guardado.Terminado && guardado.TiempoEnTerminarlo == tiempo && guardado.CofresAbiertos == 1);

        Text reloj = Juego.Componente<Text>("UIContador");
        // Whole seconds as m:ss; for example, 7.3 s gives "0:07". The clock text must stay frozen
        // at this value while the panel appears.
        string alSalir = string.Format("0:{0:00}", (int)tiempo);
        Assert.Equal(alSalir, reloj.text);
        EngineLoop.Run(1.9f);
        // The end panel starts centring between 1.9 s and 2.1 s after the exit.
        Assert.False(Disparado("PanelFinalNivel", "Centrar"));
        EngineLoop.Run(0.2f);
        Assert.True(Disparado("PanelFinalNivel", "Centrar"));
        Assert.Equal(alSalir, reloj.text);
        Cerca(Escenas.PosicionFinal, Player.transform.position);

        EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonCompartir/Boton"));
        Assert.Contains("#outthelabyrinth", NativeShare.LastText);
        Assert.EndsWith("SavedScreen.png", NativeShare.LastImagePath);
    }

    /// <summary>
    /// A run that opens both hub chests but takes over 15 s wins the chest prize without the time
    /// prize. It keeps the earlier 5 s best time and grants the five-levels achievement, with
    /// levels 0–5 finished.
    /// </summary>
    [Fact]
    public void ElPanelFinalDaSoloLosPremiosGanadosYLosLogrosDeSusLaberintos()
    {
        Juego.Reiniciar();
        List<Mundo> mundos = Juego.Entrar("mundo0nivel0").gameDataRef._datosGuardadosRef.Mundos;
        for (int i = 1; i <= 5; i++)
            mundos[0].Niveles[i].Terminado = true;
        mundos[0].Niveles[0].TiempoEnTerminarlo = 5f;
        Juego.Pisar(Escenas.PosicionCofre);
        Juego.Pisar(Escenas.PosicionSegundoCofre);
        Juego.Pisar(Escenas.PosicionLlave);
        EngineLoop.Run(15f);
        Juego.Pisar(Escenas.PosicionFinal);
        Assert.True(!(bool)Evento()["Premio_Tiempo"] && (bool)Evento()["Premio_Cofres"]);
        Assert.True(Disparado("PanelFinalNivel/Reloj", "NoPremio") && !Disparado("PanelFinalNivel/Reloj", "Premio"));
        Assert.True(Disparado("PanelFinalNivel/Cofre", "Premio") && Logro(L.kNivel1Cofres) && Logro(L.k5NivelesCompletados));
        Assert.False(Logro(L.kNivel1Tiempo) || Logro(L.kMundo0Completado));
        Assert.True(mundos[0].Niveles[0].TiempoEnTerminarlo == 5f && mundos[0].Niveles[0].CofresAbiertos == 2);

        // After a reset, earlier achievements are gone. With 15 levels finished in the saved data,
        // the run grants the 15-level and world-0 achievements but not the five-level one.
        Juego.Reiniciar();
        mundos = Juego.Entrar("mundo0nivel1").gameDataRef._datosGuardadosRef.Mundos;
        // i / 10 picks the world and i % 10 the level, so i = 0–9 fills world 0 and i = 10–14 the
        // first five levels of world 1.
        for (int i = 0; i < 15; i++)
            mundos[i / 10].Niveles[i % 10].Terminado = true;
        Juego.Pisar(Juego.Lugar("CofreRojo"));
        Juego.Pisar(Juego.Lugar("Deteccion"));
        Juego.Pisar(Juego.Lugar("FinalDeNivel"));
        Assert.True((bool)Evento()["Premio_Tiempo"] && (bool)Evento()["Premio_Cofres"]);
        Assert.True(Logro(L.kNivel2Cofres) && Logro(L.kNivel2Completado));
        Assert.True(Logro(L.k15NivelesCompletados) && Logro(L.kMundo0Completado));
        Assert.False(Logro(L.k5NivelesCompletados) || Logro(L.kMundo1Completado) || Logro(L.kNivel1Completado));
    }

    /// <summary>
    /// Reloading the hub clears the key, the game-over flag and the Morir state, and hides the HUD
    /// key. The clock then counts m:ss against the 14-second limit shown beside it.
    /// </summary>
    [Fact]
    public void ElRelojCuentaContraElLimiteYCadaLaberintoEmpiezaSinLlaveNiGameOver()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        manager.gameDataRef.LlaveConseguidaATrue();
        manager._gameOver = true;
        manager._estado = StateManager.EstadoDeJuego.Morir;
        SceneManager.LoadScene("mundo0nivel0");
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.False(manager.gameDataRef._datosGuardadosRef.LlaveConseguida || manager._gameOver);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.Equal(0f, Juego.Componente<Image>("HUD/UILlave").color.a);

        Text reloj = Juego.Componente<Text>("UIContador");
        Assert.Equal("/ 0:14", Juego.Componente<Text>("UIContador/TiempoNivel").text);
        EngineLoop.Run(65f);
        Assert.Equal("1:05", reloj.text);
        // At a time scale of 100, 35 s of frames add 3500 game seconds: 65 + 3500 + 35.5 = 3600.5
        // shows "60:00". One more second passes 3601 and shows "--:--".
        Time.timeScale = 100f;
        EngineLoop.Run(35f);
        Time.timeScale = 1f;
        EngineLoop.Run(35.5f);
        Assert.Equal("60:00", reloj.text);
        EngineLoop.Run(1f);
        Assert.Equal("--:--", reloj.text);
    }

    /// <summary>
    /// Reads the source at the given index on the object, the first one by default.
    /// </summary>
    static bool Suena(string objeto, int fuente = 0)
    {
        return GameObject.Find(objeto).GetComponents<AudioSource>()[fuente].isPlaying;
    }

    /// <summary>
    /// Stops every source on the given objects, so any later playing sound must have been started
    /// again.
    /// </summary>
    static void Callar(params string[] objetos)
    {
        foreach (string objeto in objetos)
            foreach (AudioSource fuente in GameObject.Find(objeto).GetComponents<AudioSource>())
                fuente.Stop();
    }

    /// <summary>
    /// Touches the point and waits until the player's agent has no path left, either on arrival or
    /// when blocked.
    /// </summary>
    static void Caminar(Vector3 destino)
    {
        Escenas.Tocar(destino);
        Juego.JugarHasta(() => !Controlador._navAgent.hasPath);
    }

    /// <summary>
    /// A closed fence stops the player: the first walk ends at z 4–4.4, and a second only creeps to
    /// 4.7–4.75. The fixed switch lowers its fence below -2 within half a second, and pressing it
    /// again replays no sound. The timed switch lowers its fence with the looping timer sound
    /// playing, raises it again when time runs out, and stops the timer.
    /// </summary>
    [Fact]
    public void LosInterruptoresBajanSusVallasParaPasarYElDeTiempoLasVuelveASubir()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel1");
        AudioSource timer = manager._audioEngine.GetComponents<AudioSource>().Single(s => s.clip.name == "TimerLoop2");
        Caminar(new Vector3(0f, 0f, 8f));
        Assert.InRange(Player.transform.position.z, 4f, 4.4f);
        Caminar(new Vector3(0f, 0f, 8f));
        Assert.InRange(Player.transform.position.z, 4.7f, 4.75f);
        Caminar(new Vector3(6f, 0f, 4f));
        Caminar(new Vector3(6f, 0f, 8f));
        Cerca(new Vector3(6f, 0f, 4.74f), Player.transform.position);

        Escenas.Tocar(Juego.Lugar("InterruptorFijo"));
        Juego.JugarHasta(() => Disparado("InterruptorFijo", "Abajo"));
        Assert.True(Disparado("InterruptorFijo", "Abajo") && Suena("InterruptorFijo") && Suena("VallaFija", 0));
        EngineLoop.Run(0.5f);
        Assert.True(Juego.Lugar("VallaFija").y < -2f);
        Callar("InterruptorFijo", "VallaFija");
        Juego.Pisar(Vector3.zero);
        Juego.Pisar(Juego.Lugar("InterruptorFijo"));
        Assert.False(Suena("InterruptorFijo") || Suena("VallaFija", 0));
        Caminar(new Vector3(0f, 0f, 8f));
        Cerca(new Vector3(0f, 0f, 8f), Player.transform.position);

        Caminar(new Vector3(0f, 0f, 14f));
        Assert.InRange(Player.transform.position.z, 10f, 10.4f);
        Caminar(new Vector3(0f, 0f, 14f));
        Assert.InRange(Player.transform.position.z, 10.7f, 10.75f);
        Escenas.Tocar(Juego.Lugar("InterruptorTiempo"));
        Juego.JugarHasta(() => Disparado("InterruptorTiempo", "Abajo"));
        Assert.True(Disparado("VallaTiempo", "Bajar"));
        Assert.True(timer.isPlaying && timer.loop && Suena("VallaTiempo", 0) && !Suena("VallaTiempo", 1));
        Callar("InterruptorTiempo");
        Juego.Pisar(new Vector3(0f, 0f, 8f));
        Juego.Pisar(Juego.Lugar("InterruptorTiempo"));
        Assert.False(Suena("InterruptorTiempo"));
        Caminar(new Vector3(0f, 0f, 13f));
        Cerca(new Vector3(0f, 0f, 13f), Player.transform.position);
        Juego.JugarHasta(() => Disparado("InterruptorTiempo", "Arriba"));
        Assert.True(Disparado("VallaTiempo", "Subir") && Suena("VallaTiempo", 1) && !timer.isPlaying);
        EngineLoop.Run(0.5f);
        Caminar(new Vector3(0f, 0f, 8f));
        // Once the timed fence is back up, walking back from z 13 is held at 11.6–11.75 and then
        // at 11.25–11.3.
        Assert.InRange(Player.transform.position.z, 11.6f, 11.75f);
        Caminar(new Vector3(0f, 0f, 8f));
        Assert.InRange(Player.transform.position.z, 11.25f, 11.3f);

        // Standing on the third switch shows the coin panel, and leaving it hides the panel.
        Juego.Pisar(Juego.Lugar("Interruptor"));
        Assert.True(Disparado("PanelCoin", "Mostrar") && !Disparado("PanelCoin", "Ocultar"));
        Juego.Pisar(Vector3.zero);
        Assert.True(Disparado("PanelCoin", "Ocultar"));
    }

    /// <summary>
    /// Entering a portal cuts movement and plays its aura and sound. The player stays near it for
    /// 0.1 s, then appears at the other portal by 0.2 s and is not sent back during the next
    /// second. The Entrada portal sends the player to Destino, which has no active aura and plays
    /// no sound.
    /// </summary>
    [Fact]
    public void LosPortalesLlevanAlOtroExtremoSinDevolverEnseguidaYElDeIdaSoloAlDestino()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel1");
        GameObject portal = GameObject.Find("Portal1");
        Vector3 uno = portal.transform.position, dos = Juego.Lugar("Portal2");
        Vector3 entrada = Juego.Lugar("Entrada"), destino = Juego.Lugar("Destino");
        Juego.Pisar(uno - new Vector3(0f, 0f, 3f));

        Escenas.Tocar(uno + new Vector3(0f, 0f, 2f));
        Juego.JugarHasta(() => !Controlador._movimientoActivo);
        Assert.True(portal.transform.Find("Aura").GetComponent<ParticleSystem>().isPlaying && Suena("Portal1"));
        EngineLoop.Run(0.1f);
        Assert.True(Vector3.Distance(uno, Player.transform.position) < 2f);
        EngineLoop.Run(0.1f);
        Cerca(dos, Player.transform.position);
        EngineLoop.Run(1f);
        Cerca(dos, Player.transform.position);
        Assert.True(Controlador._movimientoActivo);
        Caminar(dos - new Vector3(0f, 0f, 3f));
        Escenas.Tocar(dos);
        Program.Jugar(null, 2f);
        // Two-way pair: touching Portal2 after stepping three units away from it brings the player
        // back to Portal1 within two seconds.
        Cerca(uno, Player.transform.position);

        Juego.Pisar(entrada);
        Assert.False(Controlador._movimientoActivo);
        EngineLoop.Run(0.1f);
        Cerca(entrada, Player.transform.position);
        EngineLoop.Run(0.1f);
        Cerca(destino, Player.transform.position);
        EngineLoop.Run(1f);
        Cerca(destino, Player.transform.position);
        Assert.True(Controlador._movimientoActivo);
        Assert.False(GameObject.Find("Destino").transform.Find("Aura").gameObject.activeSelf || Suena("Destino"));
    }
}
