using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Logro = Constantes.IdsLogrosGooglePlay;

public class LaberintoTests
{
    static GameObject Player
    {
        get { return GameObject.Find("Player"); }
    }

    static AudioSource[] ConSonido(GameObject go)
    {
        AudioSource[] fuentes = go.GetComponents<AudioSource>();
        foreach (AudioSource fuente in fuentes)
            fuente.clip = Resources.Load<AudioClip>("Audio/Foto");
        return fuentes;
    }

    static void Pisar(Vector3 punto)
    {
        Player.transform.position = punto;
        EngineLoop.Step();
    }

    static void Cerca(Vector3 esperado, Vector3 real)
    {
        Assert.True(Vector3.Distance(esperado, real) < 0.01f, esperado + " / " + real);
    }

    static void ConCofre(string color, Vector3 posicion)
    {
        SceneManager.AddScene("mundo0nivel0", () =>
        {
            Escenas.Laberinto();
            Escenas.Cofre(color, posicion);
        });
    }

    static void JugarHasta(Func<bool> condicion)
    {
        for (int i = 0; i < 300 && !condicion(); i++)
            EngineLoop.Step();
        Assert.True(condicion());
    }

    static string[] Logros()
    {
        string[] ids = null;
        Social.LoadAchievements(logros => ids = logros.Where(l => l.completed).Select(l => l.id).ToArray());
        return ids;
    }

    static string Id(Logro logro)
    {
        return Constantes.GetIdLogroGooglePlay(logro);
    }

    static bool Disparado(string ruta, string disparador)
    {
        return Juego.Componente<Animator>(ruta).GetBool(disparador);
    }

    [Fact]
    public void TocarElSueloLlevaAlPlayerCaminandoYLaCamaraLoSigueSalvoBloqueada()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        Animator animador = Player.GetComponent<Animator>();
        Camera camara = Camera.main;
        Vector3 destino = new Vector3(3f, 0f, 2f);

        Escenas.Tocar(destino);
        Cerca(destino, player._navAgent.destination);
        Assert.Equal(PlayerController.MoveState.Walking, player._moveState);
        Assert.Equal(1, animador.GetInteger("MoveState"));
        Program.Jugar(null, 3f);
        Cerca(destino, Player.transform.position);
        Assert.Equal(PlayerController.MoveState.Idle, player._moveState);
        Assert.Equal(0, animador.GetInteger("MoveState"));
        Vector3 centro = camara.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 20f));
        Assert.True(Vector3.Distance(destino, centro) < 0.05f);

        camara.GetComponent<CamaraController>().SetBloquearPosicion(true);
        Vector3 quieta = camara.transform.position;
        Escenas.Tocar(Vector3.zero);
        Program.Jugar(null, 3f);
        Cerca(Vector3.zero, Player.transform.position);
        Assert.Equal(quieta, camara.transform.position);
    }

    [Fact]
    public void NoMuevenAlPlayerElToqueQueAcabaNiElDelColliderRaycastNiConElMovimientoApagado()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        Vector3 suelo = new Vector3(3f, 0f, 2f);

        Input.AddTouch(Camera.main.WorldToScreenPoint(suelo), TouchPhase.Ended);
        EngineLoop.Step();
        Assert.False(player._navAgent.hasPath);

        GameObject.FindWithTag("ColliderRaycast").GetComponent<BoxCollider>().size = new Vector3(1.2f, 2.2f, 1.2f);
        Escenas.Tocar(new Vector3(0f, 1f, 0f));
        Assert.False(player._navAgent.hasPath);

        player._movimientoActivo = false;
        Escenas.Tocar(suelo);
        Assert.False(player._navAgent.hasPath);
        Assert.Equal(PlayerController.MoveState.Idle, player._moveState);
    }

    [Fact]
    public void LasPisadasSuenanEnUnaDeLasCuatroFuentesConTonoYVolumenAlAzar()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        AudioSource[] pisadas = ConSonido(Player);
        HashSet<int> usadas = new HashSet<int>();
        HashSet<float> tonos = new HashSet<float>();
        for (int i = 0; i < 100; i++)
        {
            foreach (AudioSource pisada in pisadas)
                pisada.Stop();
            Player.SendMessage("SonidosPisadas");
            int sonando = Assert.Single(Enumerable.Range(0, 4), f => pisadas[f].isPlaying);
            Assert.InRange(pisadas[sonando].pitch, 0.7f, 1.1f);
            Assert.InRange(pisadas[sonando].volume, 0.2f, 0.8f);
            usadas.Add(sonando);
            tonos.Add(pisadas[sonando].pitch);
        }
        Assert.Equal(4, usadas.Count);
        Assert.True(tonos.Count > 50);
    }

    [Fact]
    public void ElCartelMiraSiempreALaCamaraYLaMonedaDelCofreSoloAlEmpezar()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        Transform camara = Camera.main.transform;
        Transform moneda = GameObject.Find("CofreAzul/SpriteCoin").transform;
        Assert.True(Vector3.Distance(camara.forward, moneda.forward) < 0.001f);
        Transform cartel = Escenas.Objeto("Cartel", null, typeof(Billboard)).transform;
        cartel.position = new Vector3(4f, 1f, 6f);

        for (int vuelta = 0; vuelta < 2; vuelta++)
        {
            EngineLoop.Step();
            Vector3 haciaCamara = (camara.position - cartel.position).normalized;
            Assert.True(Vector3.Distance(haciaCamara, cartel.forward) < 0.001f);
            camara.GetComponent<CamaraController>().SetBloquearPosicion(true);
            camara.rotation = Quaternion.Euler(30f, 45f, 0f);
            camara.position = new Vector3(-10f, 12f, -10f);
        }
        Assert.True(Vector3.Distance(camara.forward, moneda.forward) > 0.1f);
    }

    [Fact]
    public void ElCofreDelCaminoDetieneAlPlayerYPagaUnaSolaVezLoQueMuestra()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        GameObject cofre = GameObject.Find("CofreAzul");
        AudioSource[] sonidos = ConSonido(cofre);

        Escenas.Tocar(Escenas.PosicionCofre * 2f);
        JugarHasta(() => player._cofresAbiertos == 1);
        int coins = manager.gameDataRef._datorGuardadosRef.Coins;
        Assert.InRange(coins, 1, 5);
        Assert.Equal("+" + coins, cofre.GetComponentInChildren<TextMesh>().text);
        Assert.True(cofre.transform.Find("Modelo").GetComponent<Animator>().GetBool("Abrir"));
        Assert.True(cofre.transform.Find("SpriteCoin").GetComponent<Animator>().GetBool("Ejecutar"));
        Assert.True(sonidos[0].isPlaying && sonidos[1].isPlaying);
        Assert.True(cofre.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(coins.ToString(), Juego.Componente<Text>("HUD/UICoins").text);
        Assert.Equal("1/2", Juego.Componente<Text>("UICofre/UICofreNumero").text);
        Program.Jugar(null, 3f);
        Assert.False(player._navAgent.hasPath);
        Assert.True(Player.transform.position.z < Escenas.PosicionCofre.z);

        Pisar(Vector3.zero);
        Pisar(Escenas.PosicionCofre);
        Assert.Equal(coins, manager.gameDataRef._datorGuardadosRef.Coins);
        Assert.Equal(1, player._cofresAbiertos);
    }

    [Fact]
    public void CadaColorDeCofrePagaSuRangoYCualquierOtroUnaMoneda()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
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
            int[] pagos = cofres.Skip(150 * c).Take(150).Select(g => int.Parse(g.GetComponentInChildren<TextMesh>().text.Substring(1))).ToArray();
            Assert.Equal(minimos[c], pagos.Min());
            Assert.Equal(maximos[c], pagos.Max());
        }
    }

    [Fact]
    public void LlegarA500Y1000MonedasReportaSusLogros()
    {
        Juego.Reiniciar();
        ConCofre("CofreMorado", new Vector3(-6f, 0f, 0f));
        StateManager manager = Juego.Entrar("mundo0nivel0");
        DatosGuardados datos = manager.gameDataRef._datorGuardadosRef;
        datos.Coins = 499;
        Pisar(Escenas.PosicionCofre);
        Assert.Contains(Id(Logro.kGanar500Coins), Logros());
        Assert.DoesNotContain(Id(Logro.kGanar1000Coins), Logros());

        datos.Coins = 980;
        Pisar(new Vector3(-6f, 0f, 0f));
        Assert.Contains(Id(Logro.kGanar1000Coins), Logros());
    }

    [Fact]
    public void LaVallaDetieneAlPlayerYElCofreSinMonedasSeAbreAlEntrarYSeCierraAlSalir()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        Escenas.Disparador("Valla", null, new Vector3(-4f, 0f, 0f), new Vector3(1f, 2f, 3f)).tag = "Valla";
        Escenas.Tocar(new Vector3(-8f, 0f, 0f));
        Program.Jugar(null, 3f);
        Assert.False(player._navAgent.hasPath);
        Assert.InRange(Player.transform.position.x, -3.5f, -2.5f);

        GameObject cofre = Escenas.Disparador("CofreCerrado", null, new Vector3(-2f, 0f, -4f), new Vector3(1f, 1f, 1f));
        AudioSource sonido = cofre.AddComponent<AudioSource>();
        sonido.clip = Resources.Load<AudioClip>("Audio/Foto");
        Cofre script = cofre.AddComponent<Cofre>();
        script._nodoAnimator = Escenas.Objeto("Modelo", cofre, typeof(Animator));
        script._spriteCoin = Escenas.Objeto("SpriteCoin", cofre, typeof(Animator));
        Animator tapa = script._nodoAnimator.GetComponent<Animator>();
        EngineLoop.Step();
        Pisar(new Vector3(-2f, 0f, -4f));
        Assert.True(tapa.GetBool("Abrir") && sonido.isPlaying);
        Assert.True(script._spriteCoin.GetComponent<Animator>().GetBool("Ejecutar"));
        Assert.False(tapa.GetBool("Cerrar"));
        Pisar(Vector3.zero);
        Assert.True(tapa.GetBool("Cerrar"));
    }

    [Fact]
    public void LaSalidaEsperaALaLlaveYLuegoTerminaElLaberintoConSuPanel()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        ContadorTiempo contador = Juego.Componente<ContadorTiempo>("UIContador");
        Vector3 anteSalida = Escenas.PosicionFinal - new Vector3(0f, 0f, 1f);
        Escenas.Tocar(anteSalida);
        Program.Jugar(null, 4f);
        Cerca(anteSalida, Player.transform.position);
        Assert.True(contador._partidaActiva && player._movimientoActivo);
        Assert.Empty(Analytics.SentEvents);

        GameObject llave = GameObject.Find("Deteccion").transform.parent.gameObject;
        Escenas.Tocar(Escenas.PosicionLlave - new Vector3(0f, 0f, 0.6f));
        JugarHasta(() => manager.gameDataRef._datorGuardadosRef.LlaveConseguida);
        Assert.Equal(1f, Juego.Componente<Image>("HUD/UILlave").color.a);
        Assert.True(Disparado("HUD/UILlave", "Activar"));
        Assert.True(Juego.Componente<ParticleSystem>("FinalDeNivel/ParticulaBasica").isPlaying);
        Assert.False(llave.transform.Find("Modelo").gameObject.activeSelf);
        Assert.True(llave.transform.Find("ParticulaCogerLlave").GetComponent<ParticleSystem>().isPlaying);
        EngineLoop.Run(1.4f);
        Assert.False(llave == null);
        EngineLoop.Run(0.2f);
        Assert.True(llave == null);

        Escenas.Tocar(anteSalida);
        JugarHasta(() => !contador._partidaActiva);
        float tiempo = Time.timeSinceLevelLoad;
        Assert.False(player._movimientoActivo);
        Cerca(Escenas.PosicionFinal, player._navAgent.destination);
        Assert.True(manager._audioEngine.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "Congrats").isPlaying);
        Dictionary<string, object> evento = Assert.Single(Analytics.SentEvents, e => e.name == "NivelCompletado").data;
        Assert.Equal("mundo0nivel0", evento["level_id"]);
        Assert.Equal(manager.gameDataRef._datorGuardadosRef.Coins, evento["coins"]);
        Assert.Equal(0, evento["cofres_Abiertos"]);
        Assert.Equal(tiempo, evento["tiempo_terminarlo"]);
        Assert.True((bool)evento["Premio_Tiempo"]);
        Assert.False((bool)evento["Premio_Cofres"]);
        Assert.True(Disparado("PanelFinalNivel/Reloj", "Premio") && Disparado("PanelFinalNivel/Llave", "Premio"));
        Assert.True(Disparado("PanelFinalNivel/Cofre", "NoPremio"));
        Assert.False(Disparado("PanelFinalNivel/Cofre", "Premio"));
        Assert.Contains(Id(Logro.kNivel1Tiempo), Logros());
        Assert.Contains(Id(Logro.kNivel1Completado), Logros());
        Assert.DoesNotContain(Id(Logro.kNivel1Cofres), Logros());
        SaveLoad.Load();
        Nivel guardado = SaveLoad.savedGame.Mundos[0].Niveles[0];
        Assert.True(guardado.Terminado);
        Assert.Equal(tiempo, guardado.TiempoEnTerminarlo);

        string reloj = Juego.Componente<Text>("UIContador").text;
        Assert.Equal("0:0" + (int)tiempo, reloj);
        EngineLoop.Run(1.9f);
        Assert.False(Disparado("PanelFinalNivel", "Centrar"));
        EngineLoop.Run(0.2f);
        Assert.True(Disparado("PanelFinalNivel", "Centrar"));
        Assert.Equal(reloj, Juego.Componente<Text>("UIContador").text);
        Cerca(Escenas.PosicionFinal, Player.transform.position);

        EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonCompartir/Boton"));
        Assert.Contains("#outthelabyrinth", NativeShare.LastText);
        Assert.EndsWith("SavedScreen.png", NativeShare.LastImagePath);
    }

    [Fact]
    public void ElPanelFinalDaSoloLosPremiosGanadosYLosLogrosDeSusLaberintos()
    {
        Juego.Reiniciar();
        ConCofre("CofreVerde", new Vector3(-6f, 0f, 0f));
        StateManager manager = Juego.Entrar("mundo0nivel0");
        List<Mundo> mundos = manager.gameDataRef._datorGuardadosRef.Mundos;
        for (int i = 1; i <= 5; i++)
            mundos[0].Niveles[i].Terminado = true;
        mundos[0].Niveles[0].TiempoEnTerminarlo = 5f;
        Pisar(Escenas.PosicionCofre);
        Pisar(new Vector3(-6f, 0f, 0f));
        Pisar(Escenas.PosicionLlave);
        EngineLoop.Run(15f);
        Pisar(Escenas.PosicionFinal);
        Dictionary<string, object> evento = Analytics.SentEvents.Single().data;
        Assert.False((bool)evento["Premio_Tiempo"]);
        Assert.True((bool)evento["Premio_Cofres"]);
        Assert.True(Disparado("PanelFinalNivel/Reloj", "NoPremio") && Disparado("PanelFinalNivel/Cofre", "Premio"));
        Assert.False(Disparado("PanelFinalNivel/Reloj", "Premio"));
        string[] logros = Logros();
        Assert.Contains(Id(Logro.kNivel1Cofres), logros);
        Assert.Contains(Id(Logro.k5NivelesCompletados), logros);
        Assert.DoesNotContain(Id(Logro.kNivel1Tiempo), logros);
        Assert.DoesNotContain(Id(Logro.kMundo0Completado), logros);
        Assert.Equal(5f, mundos[0].Niveles[0].TiempoEnTerminarlo);
        Assert.Equal(2, mundos[0].Niveles[0].CofresAbiertos);

        Juego.Reiniciar();
        SceneManager.AddScene("mundo0nivel1", Escenas.Laberinto);
        manager = Juego.Entrar("mundo0nivel1");
        mundos = manager.gameDataRef._datorGuardadosRef.Mundos;
        for (int i = 0; i < 15; i++)
            mundos[i / 10].Niveles[i % 10].Terminado = true;
        mundos[0].Niveles[1].CofresAbiertos = 1;
        Pisar(Escenas.PosicionCofre);
        Pisar(Escenas.PosicionLlave);
        Pisar(Escenas.PosicionFinal);
        evento = Analytics.SentEvents.Single().data;
        Assert.True((bool)evento["Premio_Tiempo"] && (bool)evento["Premio_Cofres"]);
        logros = Logros();
        Assert.Contains(Id(Logro.kNivel2Cofres), logros);
        Assert.Contains(Id(Logro.kNivel2Completado), logros);
        Assert.Contains(Id(Logro.k15NivelesCompletados), logros);
        Assert.Contains(Id(Logro.kMundo0Completado), logros);
        Assert.DoesNotContain(Id(Logro.k5NivelesCompletados), logros);
        Assert.DoesNotContain(Id(Logro.kMundo1Completado), logros);
        Assert.DoesNotContain(Id(Logro.kNivel1Completado), logros);
    }

    [Fact]
    public void ElRelojCuentaContraElLimiteYCadaLaberintoEmpiezaLimpio()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        manager.gameDataRef.LlaveConseguidaATrue();
        manager._gameOver = true;
        manager._estado = StateManager.EstadoDeJuego.Morir;
        GameObject.Find("HUD").GetComponent<HUDManager>().MostrarLlave();
        Camera.main.GetComponent<CamaraController>().SetBloquearPosicion(true);
        SceneManager.LoadScene("mundo0nivel0");
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.False(manager.gameDataRef._datorGuardadosRef.LlaveConseguida);
        Assert.False(manager._gameOver);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.False(Camera.main.GetComponent<CamaraController>().GetBloquearPosicion());
        Assert.Equal(0f, Juego.Componente<Image>("HUD/UILlave").color.a);

        Text reloj = Juego.Componente<Text>("UIContador");
        Assert.Equal("/ 0:14", Juego.Componente<Text>("UIContador/TiempoNivel").text);
        EngineLoop.Run(65f);
        Assert.Equal("1:05", reloj.text);
        Time.timeScale = 100f;
        EngineLoop.Run(35f);
        Time.timeScale = 1f;
        EngineLoop.Run(35.5f);
        Assert.Equal("60:00", reloj.text);
        EngineLoop.Run(1f);
        Assert.Equal("--:--", reloj.text);
    }

    static T Interruptor<T>(Vector3 posicion) where T : MonoBehaviour
    {
        GameObject go = Escenas.Disparador(typeof(T).Name, null, posicion, new Vector3(1f, 0.2f, 1f));
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/Foto");
        return go.AddComponent<T>();
    }

    static GameObject Valla()
    {
        GameObject valla = Escenas.Objeto("Valla", null, typeof(Animator), typeof(AudioSource), typeof(AudioSource), typeof(Valla));
        ConSonido(valla);
        return valla;
    }

    [Fact]
    public void LosInterruptoresBajanSusVallasYElDeTiempoLasVuelveASubir()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        InterruptorFijo fijo = Interruptor<InterruptorFijo>(new Vector3(5f, 0f, 0f));
        GameObject vallaFija = fijo._valla = Valla();
        InterruptorTiempo tiempo = Interruptor<InterruptorTiempo>(new Vector3(-5f, 0f, 0f));
        GameObject vallaTiempo = tiempo._valla = Valla();
        tiempo._tiempo = 2f;
        GameObject panel = Interruptor<Interruptor>(new Vector3(0f, 0f, -5f))._panelCoin = Escenas.Objeto("PanelCoin", null, typeof(Animator));
        AudioSource timer = manager._audioEngine.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "TimerLoop2");
        EngineLoop.Step();

        Pisar(new Vector3(5f, 0f, 0f));
        Assert.True(fijo.GetComponent<Animator>().GetBool("Abajo") && fijo.GetComponent<AudioSource>().isPlaying);
        Assert.True(vallaFija.GetComponent<Animator>().GetBool("Bajar") && vallaFija.GetComponents<AudioSource>()[0].isPlaying);
        fijo.GetComponent<AudioSource>().Stop();
        vallaFija.GetComponents<AudioSource>()[0].Stop();
        Pisar(Vector3.zero);
        Pisar(new Vector3(5f, 0f, 0f));
        Assert.False(fijo.GetComponent<AudioSource>().isPlaying || vallaFija.GetComponents<AudioSource>()[0].isPlaying);

        Pisar(new Vector3(-5f, 0f, 0f));
        Assert.True(tiempo.GetComponent<Animator>().GetBool("Abajo") && vallaTiempo.GetComponent<Animator>().GetBool("Bajar"));
        Assert.True(timer.isPlaying && timer.loop);
        tiempo.GetComponent<AudioSource>().Stop();
        Pisar(Vector3.zero);
        Pisar(new Vector3(-5f, 0f, 0f));
        Assert.False(tiempo.GetComponent<AudioSource>().isPlaying);
        EngineLoop.Run(1.8f);
        Assert.False(tiempo.GetComponent<Animator>().GetBool("Arriba"));
        EngineLoop.Run(0.2f);
        Assert.True(tiempo.GetComponent<Animator>().GetBool("Arriba") && vallaTiempo.GetComponent<Animator>().GetBool("Subir"));
        Assert.True(vallaTiempo.GetComponents<AudioSource>()[1].isPlaying);
        Assert.False(timer.isPlaying);

        Pisar(new Vector3(0f, 0f, -5f));
        Assert.True(panel.GetComponent<Animator>().GetBool("Mostrar"));
        Assert.False(panel.GetComponent<Animator>().GetBool("Ocultar"));
        Pisar(Vector3.zero);
        Assert.True(panel.GetComponent<Animator>().GetBool("Ocultar"));
    }

    [Fact]
    public void PinchoYVallaSuenanSusDosSonidosPorEventos()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        GameObject pincho = Escenas.Objeto("Pincho", null, typeof(AudioSource), typeof(AudioSource), typeof(Pincho));
        AudioSource[] sonidosPincho = ConSonido(pincho);
        GameObject valla = Valla();
        AudioSource[] sonidosValla = valla.GetComponents<AudioSource>();
        EngineLoop.Step();
        pincho.SendMessage("ReproducirSubir");
        Assert.True(sonidosPincho[0].isPlaying && !sonidosPincho[1].isPlaying);
        pincho.SendMessage("ReproducirBajar");
        Assert.True(sonidosPincho[1].isPlaying);
        valla.SendMessage("ReproducirAudioBajar");
        Assert.True(sonidosValla[0].isPlaying && !sonidosValla[1].isPlaying);
        valla.SendMessage("ReproducirAudioSubir");
        Assert.True(sonidosValla[1].isPlaying);
    }

    static GameObject Portal<T>(string nombre, GameObject sistema, Vector3 posicion) where T : MonoBehaviour
    {
        GameObject portal = Escenas.Disparador(nombre, sistema, posicion, new Vector3(1f, 2f, 1f));
        portal.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/Foto");
        Escenas.Objeto("Aura", portal, typeof(ParticleSystem));
        Escenas.Objeto("ParticulaTeleport", portal, typeof(ParticleSystem));
        portal.AddComponent<T>();
        return portal;
    }

    [Fact]
    public void ElPortalDobleLlevaAlOtroExtremoSinDevolverEnseguida()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        GameObject sistema = Escenas.Objeto("Portales", null, typeof(PortalSistema));
        GameObject uno = Portal<Portal>("Portal1", sistema, new Vector3(5f, 0f, 0f));
        Vector3 otroExtremo = new Vector3(-5f, 0f, -5f);
        Portal<Portal>("Portal2", sistema, otroExtremo);
        EngineLoop.Step();

        Escenas.Tocar(new Vector3(7f, 0f, 0f));
        JugarHasta(() => !player._movimientoActivo);
        ParticleSystem aura = uno.transform.Find("Aura").GetComponent<ParticleSystem>();
        Assert.True(aura.gameObject.activeSelf && aura.isPlaying && uno.GetComponent<AudioSource>().isPlaying);
        EngineLoop.Run(0.2f);
        Cerca(otroExtremo, Player.transform.position);
        EngineLoop.Run(1f);
        Cerca(otroExtremo, Player.transform.position);
        Assert.True(player._movimientoActivo);

        Escenas.Tocar(new Vector3(-5f, 0f, -8f));
        Program.Jugar(null, 1.5f);
        Escenas.Tocar(otroExtremo);
        Program.Jugar(null, 2f);
        Cerca(new Vector3(5f, 0f, 0f), Player.transform.position);
        Assert.True(player._movimientoActivo);
    }

    [Fact]
    public void ElPortalDeUnaDireccionLlevaAlDestinoDondePisarNoHaceNada()
    {
        Juego.Reiniciar();
        Juego.Entrar("mundo0nivel0");
        PlayerController player = Player.GetComponent<PlayerController>();
        GameObject sistema = Escenas.Objeto("PortalUnico", null, typeof(PortalSistemaUnaDireccion));
        GameObject entrada = Portal<PortalUnaDireccion>("Entrada", sistema, new Vector3(5f, 0f, 0f));
        Vector3 destino = new Vector3(-5f, 0f, -5f);
        GameObject llegada = Portal<PortalUnaDireccion>("Destino", sistema, destino);
        EngineLoop.Step();

        Pisar(new Vector3(5f, 0f, 0f));
        Assert.True(entrada.transform.Find("Aura").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(player._movimientoActivo);
        EngineLoop.Run(0.2f);
        Cerca(destino, Player.transform.position);
        EngineLoop.Run(1f);
        Cerca(destino, Player.transform.position);
        Assert.True(player._movimientoActivo);
        Assert.False(llegada.transform.Find("Aura").gameObject.activeSelf);
        Assert.False(llegada.GetComponent<AudioSource>().isPlaying);
    }
}
