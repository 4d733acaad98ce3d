using System.Collections.Generic;
using System.Linq;
using Assets.Code.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using AlpacaSound;
using Xunit;

public class ArranqueTests
{
    [Fact]
    public void ElProgresoGuardadoSeLeeTrasReiniciar()
    {
        // Keep the folder so the second restart below can reuse it. Reusing it is what lets the
        // progress saved here be read back.
        string carpeta = Juego.Reiniciar();
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        GameData datos = Juego.Manager.gameDataRef;
        datos.SumarCoins(40);
        SceneManager.LoadScene("mundo0nivel2");
        EngineLoop.Step();
        datos.GuardarDatosDeNivel(9.5f, 3);

        // Restarting with the same folder must keep the coins and the level result saved above.
        Juego.Reiniciar(carpeta);
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        datos = Juego.Manager.gameDataRef;
        Nivel nivel = datos.NombreNivelToNivel("mundo0nivel2");
        Assert.Equal(40, datos._datosGuardadosRef.Coins);
        Assert.True(nivel.Terminado);
        Assert.Equal(9.5f, nivel.TiempoEnTerminarlo);
        Assert.Equal(3, nivel.CofresAbiertos);
    }

    [Fact]
    public void LaCadenaDeInicioLlegaAlHubConUnSoloGameManager()
    {
        Juego.Reiniciar();
        DatosGuardados guardados = new DatosGuardados();
        guardados.Coins = 77;
        SaveLoad.Save(guardados);

        SceneManager.LoadScene("Vacia");
        // Nothing may leave the empty scene on its own, even after almost three seconds.
        EngineLoop.Run(2.9f);
        Assert.Equal("Vacia", SceneManager.GetActiveScene().name);
        Assert.True(Program.Jugar("EscenaSplashScreenLogo", 0.3f));
        Animator logo = Juego.Componente<Animator>("Logo");
        // The logo's animation flag must switch on between 1.9 and 2.1 seconds from here, not
        // before.
        EngineLoop.Run(1.9f);
        Assert.False(logo.GetBool("Animacion"));
        EngineLoop.Run(0.2f);
        Assert.True(logo.GetBool("Animacion"));
        EngineLoop.Run(3.8f);
        Assert.Equal("EscenaSplashScreenLogo", SceneManager.GetActiveScene().name);
        Assert.True(Program.Jugar("EscenaSplashScreen", 0.4f));
        Assert.True(Program.Jugar("EscenaPrincipal", 3f));

        StateManager manager = Juego.Manager;
        Assert.Equal(77, manager.gameDataRef._datosGuardadosRef.Coins);
        AudioSource musica = manager.GetComponentInChildren<AudioEngine>().GetComponents<AudioSource>()[0];
        Assert.Contains(musica.clip.name, new[] { "EnterTheVoid", "DanceOfGhosts", "MagicBox" });
        bool sono = false;
        // Wait up to 60 frames for the chosen track to start playing.
        for (int i = 0; i < 60 && !sono; i++, EngineLoop.Step())
            sono = musica.isPlaying;
        Assert.True(sono);

        // Going back to the hub passes through the splash. The same GameManager object must
        // survive both loads, with no second copy.
        manager.IrAEscenaPrincipal();
        Assert.True(Program.Jugar("EscenaSplashScreen", 3f));
        EngineLoop.Step();
        Assert.Same(manager, Object.FindObjectOfType<StateManager>());
        Assert.Same(manager.gameObject, GameObject.Find("GameManager"));
        Assert.True(Program.Jugar("EscenaPrincipal", 3f));
        Assert.Same(manager.gameObject, GameObject.Find("GameManager"));
    }

    [Fact]
    public void CambioDeEscenaFundeANegroAntesDeCargarYVuelveTrasLaCarga()
    {
        Juego.Reiniciar();
        StateManager manager = Juego.Entrar("EscenaPrincipal");
        EngineLoop.Run(1.5f);
        Assert.Equal(0f, GUI.color.a);

        // A scene change must restore normal time even when the game was paused at scale 0.
        Time.timeScale = 0f;
        manager.IrAEscena("mundo0nivel0");
        Assert.Equal(1f, Time.timeScale);
        EngineLoop.Run(0.7f);
        // The fade to black is still rising more than a second after the request, while the old
        // scene is still active.
        float antes = GUI.color.a;
        EngineLoop.Run(0.5f);
        Assert.True(GUI.color.a > antes);
        Assert.Equal("EscenaPrincipal", SceneManager.GetActiveScene().name);
        Assert.True(Program.Jugar("EscenaSplashScreen", 1f));
        EngineLoop.Step();
        // Once the splash has loaded, the overlay fades back out.
        float alCargar = GUI.color.a;
        EngineLoop.Run(0.3f);
        Assert.True(GUI.color.a < alCargar);
        Assert.True(Program.Jugar("mundo0nivel0", 3f));
    }

    [Fact]
    public void LosEstadosMuevenAlManagerEntreSplashYJugar()
    {
        Juego.Reiniciar();
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        EngineLoop.Step();
        StateManager manager = Juego.Manager;

        manager.SwitchState(new EstadoSplashScreen(manager));
        Assert.Equal(StateManager.EstadoDeJuego.SplashScreem, manager._estado);
        EngineLoop.Step();
        Assert.Equal(StateManager.EstadoDeJuego.SplashScreem, manager._estado);
        EngineLoop.Run(0.3f);
        Assert.True(Juego.Componente<SplashScreen>("GameController")._cambio);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);

        // Building a play state sets the manager back to Jugar, whatever state it held before.
        manager._estado = StateManager.EstadoDeJuego.Morir;
        new EstadoJugar(manager);
        Assert.Equal(StateManager.EstadoDeJuego.Jugar, manager._estado);

        Juego.JugarHasta(() => SceneManager.GetActiveScene().name == "EscenaPrincipal");
        manager.SwitchState(new EstadoSplashScreen(manager));
        Juego.JugarHasta(() => manager._estado == StateManager.EstadoDeJuego.Jugar);
    }

    [Fact]
    public void LaEscenaDelLogoAfinaElPixeladoYSuenaTrasLaAnimacion()
    {
        Juego.Reiniciar();
        SceneManager.LoadScene("EscenaSplashScreenLogo");
        EngineLoop.Step();
        GameObject camara = GameObject.Find("Main Camera");
        RetroPixel pixel = camara.GetComponent<RetroPixel>();
        AudioSource[] logo = GameObject.Find("Logo").GetComponents<AudioSource>();
        List<int> pasos = new List<int>();
        float[] sonaron = new float[3];
        bool revelado = false;
        for (float t = 0f; t < 5.5f; t += EngineLoop.FrameTime, EngineLoop.Step())
        {
            // Record a resolution only when it is square and differs from the last one recorded,
            // so each step of the sharpening shows once.
            if (pixel.horizontalResolution == pixel.verticalResolution && (pasos.Count == 0 || pasos[pasos.Count - 1] != pixel.horizontalResolution))
                pasos.Add(pixel.horizontalResolution);
            // The camera's sound must play while the image is at its coarsest step of 3.
            revelado |= pixel.horizontalResolution == 3 && camara.GetComponent<AudioSource>().isPlaying;
            for (int i = 0; i < 3; i++)
                if (logo[i].isPlaying && sonaron[i] == 0f)
                    sonaron[i] = t;
        }
        Assert.Equal(new[] { 3, 7, 15, 60, 200, 2000 }, pasos);
        Assert.True(revelado);
        // All three logo sources start after 2 seconds, in order 0, 1, 2.
        Assert.True(sonaron[0] > 2f && sonaron[0] < sonaron[1] && sonaron[1] < sonaron[2]);
        Assert.Equal("EscenaSplashScreenLogo", SceneManager.GetActiveScene().name);
    }
}
