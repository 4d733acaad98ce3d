using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DerrotaTests
{
    static PlayerController Jugador
    {
        get { return Juego.Componente<PlayerController>("Player"); }
    }

    static AudioSource Sonido(StateManager manager, string clip)
    {
        foreach (AudioSource fuente in manager._audioEngine.GetComponents<AudioSource>())
            if (fuente.clip != null && fuente.clip.name == clip)
                return fuente;
        return null;
    }

    static GameObject Trampa(string etiqueta, Vector3 posicion)
    {
        GameObject trampa = Escenas.Disparador(etiqueta, null, posicion, new Vector3(1f, 1f, 1f));
        trampa.tag = etiqueta;
        return trampa;
    }

    static GameObject Enemigo(Type ia, Vector3 posicion, float rumbo)
    {
        GameObject enemigo = Escenas.Objeto(ia.Name, null, typeof(Animation), typeof(NavMeshAgent), typeof(AudioSource), typeof(BoxCollider), ia);
        enemigo.transform.position = posicion;
        enemigo.transform.rotation = Quaternion.Euler(0f, rumbo, 0f);
        enemigo.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/Gameover2");
        return enemigo;
    }

    static int[] TamanoPng(string ruta)
    {
        byte[] b = File.ReadAllBytes(ruta);
        return new[] { b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
    }

    static void AssertMuertoPorMirada(StateManager manager, GameObject enemigo, string animacion)
    {
        NavMeshAgent agente = enemigo.GetComponent<NavMeshAgent>();
        Assert.Equal(StateManager.EstadoDeJuego.MorirPorMirada, manager._estado);
        Assert.Equal(0f, agente.speed);
        Assert.Equal(0f, agente.angularSpeed);
        Assert.True(enemigo.GetComponent<Animation>().IsPlaying(animacion));
        Assert.True(enemigo.GetComponent<AudioSource>().isPlaying);
        EngineLoop.Step();
        Assert.Equal(PlayerController.MoveState.DieForLook, Jugador._moveState);
        Assert.True(manager._gameOver);
    }

    [Fact]
    public void LaLavaMataAlJugadorYTerminaLaPartida()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        Trampa("lava", Escenas.InicioLaberinto);
        EngineLoop.Step();

        Assert.Equal(StateManager.EstadoDeJuego.Morir, manager._estado);
        Assert.Equal(PlayerController.MoveState.Die, Jugador._moveState);
        Assert.True(manager._gameOver);
    }

    [Fact]
    public void LosPinchosMatanYUnDisparadorSinEtiquetaNo()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        Escenas.Disparador("Adorno", null, Escenas.InicioLaberinto, new Vector3(1f, 1f, 1f));
        EngineLoop.Run(0.2f);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.False(manager._gameOver);

        Trampa("Pincho", Escenas.InicioLaberinto);
        EngineLoop.Step();
        Assert.Equal(PlayerController.MoveState.Die, Jugador._moveState);
        Assert.True(manager._gameOver);
    }

    [Fact]
    public void ElPinchoDeslizadorMataAlJugadorYSeCongelaUnaSolaVez()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        GameObject pincho = Escenas.Objeto("PinchoDeslizador", null, typeof(Animator), typeof(NavMeshAgent), typeof(AudioSource), typeof(BoxCollider), typeof(PinchoDeslizador));
        pincho.GetComponent<BoxCollider>().isTrigger = true;
        pincho.transform.position = new Vector3(0f, 0f, 6f);
        NavMeshAgent agente = pincho.GetComponent<NavMeshAgent>();
        AudioSource sonido = pincho.GetComponent<AudioSource>();
        sonido.clip = Resources.Load<AudioClip>("Audio/TimerLoop2");
        sonido.loop = true;
        sonido.Play();
        EngineLoop.Step();
        Assert.True(pincho.GetComponent<Animator>().GetBool("Ejecutar"));

        agente.destination = Escenas.InicioLaberinto;
        EngineLoop.Run(1.5f);
        Assert.Equal(StateManager.EstadoDeJuego.Morir, manager._estado);
        Assert.Equal(PlayerController.MoveState.Die, Jugador._moveState);
        Assert.True(manager._gameOver);
        Assert.False(agente.hasPath);
        Assert.Equal(0f, agente.speed);
        Assert.Equal(0f, agente.angularSpeed);
        Assert.False(sonido.isPlaying);
        Assert.True(pincho.transform.position.z > 0.5f);

        pincho.transform.position = new Vector3(0f, 0f, 6f);
        EngineLoop.Step();
        agente.speed = 2f;
        sonido.Play();
        pincho.transform.position = Escenas.InicioLaberinto;
        EngineLoop.Step();
        Assert.Equal(2f, agente.speed);
        Assert.True(sonido.isPlaying);
    }

    [Fact]
    public void LaLosaCaidaEntregaElCuerpoALaFisicaYOtraZonaNo()
    {
        Juego.Reiniciar();
        NavMesh.AddArea("Hierba", new Vector3(0f, 0f, 1f), new Vector3(2f, 1f, 1f));
        NavMesh.AddArea("Caida", new Vector3(0f, 0f, 3f), new Vector3(2f, 1f, 2f));
        StateManager manager = Juego.Entrar("mundo0nivel0");
        PlayerController jugador = Jugador;
        jugador._rigidbody.useGravity = false;

        Escenas.Tocar(new Vector3(0f, 0f, 6f));
        EngineLoop.Run(0.3f);
        Assert.InRange(jugador.transform.position.z, 0.5f, 1.5f);
        Assert.True(jugador._navAgent.enabled);
        Assert.False(manager._gameOver);

        EngineLoop.Run(0.5f);
        Assert.False(jugador._navAgent.enabled);
        Assert.False(jugador._rigidbody.isKinematic);
        Assert.True(jugador._rigidbody.useGravity);
        Assert.False(jugador._capsuleCollider.enabled);
        Assert.True(manager._gameOver);
        Assert.InRange(jugador.transform.position.z, 2f, 2.2f);
    }

    [Fact]
    public void ElFantasmaQueVeAlJugadorTerminaLaPartida()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        GameObject fantasma = Enemigo(typeof(iaFantasma), new Vector3(0f, 0f, 2f), 180f);
        EngineLoop.Step();

        AssertMuertoPorMirada(manager, fantasma, "ghost_wake_up_startled");
    }

    [Fact]
    public void LaMiradaAlcanzaDosUnidadesAlFrenteSinObstaculos()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        Enemigo(typeof(iaEsqueleto), new Vector3(0f, 0f, -3f), 0f);
        Enemigo(typeof(iaLobo), new Vector3(1.5f, 0f, 0f), 90f);
        GameObject muro = Escenas.Objeto("Muro", null, typeof(BoxCollider));
        muro.transform.position = new Vector3(0f, 1f, 1.2f);
        muro.GetComponent<BoxCollider>().size = new Vector3(1f, 4f, 0.2f);
        GameObject esqueleto = Enemigo(typeof(iaEsqueleto), new Vector3(0f, 0f, 2.4f), 180f);
        EngineLoop.Run(0.5f);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.False(manager._gameOver);

        UnityEngine.Object.Destroy(muro);
        EngineLoop.Step();
        EngineLoop.Step();
        AssertMuertoPorMirada(manager, esqueleto, "skeleton_panic");
    }

    [Fact]
    public void ElLoboQueTocaAlJugadorTerminaLaPartida()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        GameObject lobo = Enemigo(typeof(iaLobo), new Vector3(0f, 0f, 0.9f), 0f);
        lobo.GetComponent<BoxCollider>().isTrigger = true;
        EngineLoop.Step();

        AssertMuertoPorMirada(manager, lobo, "wolf_panic");
    }

    [Fact]
    public void LosEnemigosGiranHaciaSuCaminoSoloMientrasSeJuega()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        Type[] tipos = { typeof(iaFantasma), typeof(iaEsqueleto), typeof(iaLobo) };
        GameObject[] enemigos = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            enemigos[i] = Enemigo(tipos[i], new Vector3(10f, 0f, 10f * i), 0f);
            enemigos[i].GetComponent<NavMeshAgent>().destination = new Vector3(30f, 0f, 10f * i);
        }
        EngineLoop.Step();
        EngineLoop.Step();
        foreach (GameObject enemigo in enemigos)
        {
            Vector3 frente = enemigo.transform.forward;
            Assert.InRange(Math.Atan2(frente.x, frente.z) * 180.0 / Math.PI, 7.0, 9.0);
        }
        EngineLoop.Run(1f);
        foreach (GameObject enemigo in enemigos)
            Assert.True(enemigo.transform.forward.x > 0.99f);

        Trampa("lava", Escenas.InicioLaberinto);
        EngineLoop.Step();
        foreach (GameObject enemigo in enemigos)
            enemigo.GetComponent<NavMeshAgent>().destination = enemigo.transform.position + new Vector3(0f, 0f, -5f);
        EngineLoop.Run(0.5f);
        foreach (GameObject enemigo in enemigos)
            Assert.True(enemigo.transform.forward.x > 0.99f);
    }

    [Fact]
    public void ElGameOverSuenaBloqueaLaCamaraYMuestraLaCaptura()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        string ruta = Application.persistentDataPath + "/SavedScreen.png";
        Assert.Equal(new[] { 64, 64 }, TamanoPng(ruta));
        RectTransform marco = Juego.Componente<RectTransform>("Canvas/PanelGameOver/BandaMarco");
        float alturaMarco = marco.position.y;
        Animator panel = Juego.Componente<Animator>("Canvas/PanelGameOver");
        Trampa("lava", Escenas.InicioLaberinto);
        EngineLoop.Step();

        Assert.True(manager._gameOver);
        Assert.True(Sonido(manager, "Gameover2").isPlaying);
        Assert.True(Camera.main.GetComponent<CamaraController>().GetBloquearPosicion());
        Assert.True(manager._mostrarPublicidad);
        Assert.False(Sonido(manager, "Foto").isPlaying);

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

    [Fact]
    public void ElGameOverOcurreUnaSolaVezPorMuchasCausasQueLleguen()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        string ruta = Application.persistentDataPath + "/SavedScreen.png";
        Trampa("lava", Escenas.InicioLaberinto);
        EngineLoop.Run(0.5f);
        Sonido(manager, "Gameover2").Stop();
        Sonido(manager, "Foto").Stop();
        Camera.main.GetComponent<CamaraController>().SetBloquearPosicion(false);
        manager._mostrarPublicidad = false;
        File.Delete(ruta);

        Trampa("Pincho", Escenas.InicioLaberinto);
        Enemigo(typeof(iaFantasma), new Vector3(0f, 0f, 0.9f), 0f).GetComponent<BoxCollider>().isTrigger = true;
        EngineLoop.Run(0.5f);
        Assert.False(Sonido(manager, "Gameover2").isPlaying);
        Assert.False(Sonido(manager, "Foto").isPlaying);
        Assert.False(Camera.main.GetComponent<CamaraController>().GetBloquearPosicion());
        Assert.False(manager._mostrarPublicidad);
        Assert.False(File.Exists(ruta));
    }

    [Fact]
    public void ReintentarVuelveAlMismoLaberintoPorLaSplashConPublicidad()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        Trampa("lava", Escenas.InicioLaberinto);
        EngineLoop.Run(0.5f);
        EventSystem eventos = EventSystem.current;
        eventos.Tap(GameObject.Find("Canvas/PanelGameOver/BotonRetry/Boton"));

        Assert.False(eventos.enabled);
        Assert.True(manager._mostrarPublicidad);
        Assert.Equal("mundo0nivel0", manager.EscenaDestino);
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        EngineLoop.Step();
        Assert.False(manager._mostrarPublicidad);
        Assert.True(Program.Jugar("mundo0nivel0", 3f));
        EngineLoop.Step();
        Assert.False(manager._gameOver);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);
        Assert.True(EventSystem.current.enabled);
    }

    [Fact]
    public void InicioVuelveAlHubPorLaSplashConPublicidadYTiempoEnMarcha()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("mundo0nivel0");
        EventSystem eventos = EventSystem.current;
        eventos.Tap(GameObject.Find("Canvas/HUD/UIPausa"));
        GameObject.Find("PanelPausa").SendMessage("PausarJuego");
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

    [Fact]
    public void CompartirEntregaLaImagenGuardadaConElMensajeDelIdioma()
    {
        string idioma = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Juego.Reiniciar();
            Juego.Entrar("mundo0nivel0");
            string ruta = Application.persistentDataPath + "/SavedScreen.png";
            Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
            EventSystem.current.Tap(GameObject.Find("Canvas/PanelGameOver/BotonCompartir/Boton"));
            Assert.Equal("Consigue salir de #outthelabyrinth", NativeShare.LastText);
            Assert.Equal(ruta, NativeShare.LastImagePath);
            Assert.Equal(Resources.Load<Texture2D>("Images/CompartirDefecto").EncodeToPNG(), File.ReadAllBytes(ruta));

            Trampa("lava", Escenas.InicioLaberinto);
            EngineLoop.Run(0.5f);
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonCompartir/Boton"));
            Assert.Equal("Get out of #outthelabyrinth", NativeShare.LastText);
            Assert.Equal(ruta, NativeShare.LastImagePath);
            Assert.Equal(new[] { Screen.width, Screen.height }, TamanoPng(ruta));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", idioma);
        }
    }
}
