// The start: loads the first scene as Unity would and plays frames, touching the screen the way a
// player does: into the first maze from the hub, to both chests, the key and the exit, and home again.
// Usage: dotnet run --project example [save folder]
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    static string _escenaMostrada = string.Empty;

    public static int Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "partida");
        Escenas.Registrar();
        SceneManager.LoadScene("Vacia");

        if (!Jugar("EscenaPrincipal", 20f))
            return Fallo("the hub did not load");
        GameData datos = GameObject.Find("GameManager").GetComponent<GameData>();
        Console.WriteLine("Coins at start: " + datos._datorGuardadosRef.Coins);
        int coinsAlEntrar = datos._datorGuardadosRef.Coins;

        Jugar(null, 1f);
        EventSystem.current.Tap(GameObject.Find("mundo0nivel0"));
        if (!Jugar("mundo0nivel0", 10f))
            return Fallo("the first maze did not load");
        Jugar(null, 0.5f);

        Caminar(Escenas.PosicionCofre + new Vector3(0f, 0.5f, 0f));
        Caminar(Escenas.PosicionSegundoCofre + new Vector3(0f, 0.5f, 0f));
        Caminar(new Vector3(Escenas.PosicionLlave.x, 0f, Escenas.PosicionLlave.z - 0.6f));
        Caminar(new Vector3(Escenas.PosicionFinal.x, 0f, Escenas.PosicionFinal.z - 1f));
        Jugar(null, 3f);

        PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
        Nivel nivel = datos.NombreNivelToNivel("mundo0nivel0");
        Console.WriteLine("Maze mundo0nivel0 finished: coins gained " + (datos._datorGuardadosRef.Coins - coinsAlEntrar)
            + ", chests " + player._cofresAbiertos + "/" + Constantes.GetCofresDeNivel("mundo0nivel0")
            + ", time " + nivel.TiempoEnTerminarlo.ToString("0.0") + " s");
        SaveLoad.Load();
        Nivel guardado = SaveLoad.savedGame.Mundos[0].Niveles[0];
        Console.WriteLine("Saved record: coins " + SaveLoad.savedGame.Coins + ", mundo0nivel0 finished " + guardado.Terminado
            + ", best time " + guardado.TiempoEnTerminarlo.ToString("0.0") + " s, chests " + guardado.CofresAbiertos);
        if (!guardado.Terminado)
            return Fallo("the maze was not saved as finished");

        EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonHome/Boton"));
        if (!Jugar("EscenaPrincipal", 10f))
            return Fallo("the hub did not load again");
        return 0;
    }

    /// <summary>
    /// Plays frames for at most the given seconds, printing each scene as it loads; with a scene
    /// name, stops once it is active.
    /// </summary>
    public static bool Jugar(string escena, float segundos)
    {
        for (float t = 0f; t < segundos; t += 1f / 30f)
        {
            EngineLoop.Step();
            string activa = SceneManager.GetActiveScene().name;
            if (activa != _escenaMostrada)
            {
                _escenaMostrada = activa;
                Console.WriteLine("Scene: " + activa);
            }
            if (escena != null && activa == escena)
                return true;
        }
        return escena == null;
    }

    static void Caminar(Vector3 destino)
    {
        Escenas.Tocar(destino);
        Jugar(null, 3f);
    }

    static int Fallo(string motivo)
    {
        Console.WriteLine("Failed: " + motivo);
        return 1;
    }
}
