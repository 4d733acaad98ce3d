using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test starts from: a fresh stand-in world with its own save folder and the example's
/// scenes registered.
/// </summary>
public static class Juego
{
    public static string Reiniciar(string carpeta = null)
    {
        EngineLoop.Reset();
        carpeta = carpeta ?? Path.Combine(Path.GetTempPath(), "laberinto-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = carpeta;
        Escenas.Registrar();
        return carpeta;
    }

    public static StateManager Manager
    {
        get { return GameObject.Find("GameManager").GetComponent<StateManager>(); }
    }

    /// <summary>
    /// Starts the game at the splash scene, as the logo scene leaves it, and plays on until the
    /// given scene is active.
    /// </summary>
    public static StateManager Entrar(string escena)
    {
        SceneManager.LoadScene("EscenaSplashScreen");
        EngineLoop.Step();
        Manager.EscenaDestino = escena;
        Assert.True(Program.Jugar(escena, 10f));
        EngineLoop.Step();
        return Manager;
    }

    public static T Componente<T>(string ruta)
    {
        return GameObject.Find(ruta).GetComponent<T>();
    }

    public static Vector3 Lugar(string ruta)
    {
        return GameObject.Find(ruta).transform.position;
    }

    /// <summary>
    /// Puts the player on the given point and plays a frame.
    /// </summary>
    public static void Pisar(Vector3 punto)
    {
        GameObject.Find("Player").transform.position = punto;
        EngineLoop.Step();
    }

    /// <summary>
    /// Plays frames until the condition holds, for at most ten seconds.
    /// </summary>
    public static void JugarHasta(Func<bool> condicion)
    {
        for (int i = 0; i < 300 && !condicion(); i++)
            EngineLoop.Step();
        Assert.True(condicion());
    }

    /// <summary>
    /// Walks the player from the hub's tutorial latch onto the platform, until something stops it.
    /// </summary>
    public static void SubirALaPlataforma()
    {
        Pisar(Escenas.PosicionPestillo);
        Escenas.Tocar(Escenas.PosicionPlataforma);
        JugarHasta(() => !GameObject.Find("Player").GetComponent<NavMeshAgent>().hasPath);
    }
}
