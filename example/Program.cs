// The start: loads the first scene as Unity would and plays frames, touching the screen the way a
// player does: through the hub's tutorial onto its platform, into the first maze (pausing once) to
// both chests, the key and the exit, home again to buy the second maze and through it to its exit;
// then as the same account on another phone, whose yes to cloud saving brings that progress in.
// Usage: dotnet run --project example [save folder]
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
        Console.WriteLine("Coins at start: " + datos._datosGuardadosRef.Coins);
        Jugar(null, 1f);
        if (GameObject.Find("ManoTutorial") != null && !Tutorial(datos))
            return Fallo("the platform did not ask about cloud saving");
        int coinsAlEntrar = datos._datosGuardadosRef.Coins;

        EventSystem.current.Tap(GameObject.Find("mundo0nivel0"));
        if (!Jugar("mundo0nivel0", 10f))
            return Fallo("the first maze did not load");
        Jugar(null, 0.5f);
        Pausar();

        Caminar(Escenas.PosicionCofre + new Vector3(0f, 0.5f, 0f));
        Caminar(Escenas.PosicionSegundoCofre + new Vector3(0f, 0.5f, 0f));
        Caminar(new Vector3(Escenas.PosicionLlave.x, 0f, Escenas.PosicionLlave.z - 0.6f));
        Caminar(new Vector3(Escenas.PosicionFinal.x, 0f, Escenas.PosicionFinal.z - 1f));
        Jugar(null, 3f);
        if (!Resultado(datos, 0, coinsAlEntrar))
            return Fallo("the maze was not saved as finished");

        EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonHome/Boton"));
        if (!Jugar("EscenaPrincipal", 10f))
            return Fallo("the hub did not load again");
        Jugar(null, 1f);
        Escenas.Deslizar("ContenidoLaberintos", 1);
        if (!datos.NombreNivelToNivel("mundo0nivel1").Desbloqueado && !Comprar(datos))
            return Fallo("mundo0nivel1 could not be bought");
        coinsAlEntrar = datos._datosGuardadosRef.Coins;

        EventSystem.current.Tap(GameObject.Find("mundo0nivel1"));
        if (!Jugar("mundo0nivel1", 10f))
            return Fallo("the bought maze did not load");
        Jugar(null, 0.5f);
        foreach (string lugar in new[] { "InterruptorFijo", "VallaFija", "InterruptorTiempo", "VallaTiempo", "CofreRojo", "Portal1", "Deteccion", "Entrada", "FinalDeNivel" })
        {
            Vector3 punto = GameObject.Find(lugar).transform.position;
            // Each fence is passed, to a point on the ground beyond it, once its switch has lowered it.
            if (lugar.StartsWith("Valla"))
                punto = new Vector3(punto.x, 0f, punto.z + 2f);
            Caminar(punto);
            if (lugar == "Portal1" || lugar == "Entrada")
                Jugar(null, 1.5f);
        }
        Jugar(null, 3f);
        if (!Resultado(datos, 1, coinsAlEntrar))
            return Fallo("the bought maze was not saved as finished");

        EventSystem.current.Tap(GameObject.Find("Canvas/PanelFinalNivel/BotonHome/Boton"));
        if (!Jugar("EscenaPrincipal", 10f))
            return Fallo("the hub did not load again");
        if (!OtroTelefono(Path.Combine(Application.persistentDataPath, "OtroTelefono")))
            return Fallo("the cloud record did not reach another phone");
        return 0;
    }

    /// <summary>
    /// The same account on another phone: the game starts again on an empty save folder, follows
    /// the tutorial and says yes to cloud saving, which brings in the account's progress.
    /// </summary>
    static bool OtroTelefono(string carpeta)
    {
        Jugar(null, 1f);
        if (Directory.Exists(carpeta))
            Directory.Delete(carpeta, true);
        GameObject.Destroy(GameObject.Find("GameManager"));
        Application.persistentDataPath = carpeta;
        SceneManager.LoadScene("Vacia");
        if (!Jugar("EscenaPrincipal", 20f))
            return false;
        GameData datos = GameObject.Find("GameManager").GetComponent<GameData>();
        Jugar(null, 1f);
        Tutorial(datos);
        bool terminado = datos.NombreNivelToNivel("mundo0nivel0").Terminado;
        Console.WriteLine("Another phone, same account: mundo0nivel0 finished " + terminado);
        return terminado;
    }

    /// <summary>
    /// Follows the tutorial hand, steps on its latch and onto the platform, and says yes to cloud
    /// saving when asked.
    /// </summary>
    static bool Tutorial(GameData datos)
    {
        GameObject mano = GameObject.Find("ManoTutorial");
        for (int paso = 0; paso < 4; paso++)
        {
            Caminar(mano.transform.position);
            Jugar(null, 1.2f);
        }
        Caminar(Escenas.PosicionPestillo);
        Console.WriteLine("Tutorial: the hand led 4 steps, dismissed for good " + datos._datosGuardadosRef.ManoDesaparecida);
        Caminar(Escenas.PosicionPlataforma);
        Jugar(null, 0.5f);
        bool preguntada = GameObject.Find("HUDGuardarPartida").GetComponent<HUDGuardarPartida>()._rectPanel.anchoredPosition == Vector2.zero;
        Console.WriteLine("On the platform: asked about cloud saving " + preguntada);
        EventSystem.current.Tap(GameObject.Find("HUDGuardarPartida/Panel/BotonSi"));
        Jugar(null, 2.5f);
        Console.WriteLine("Cloud saving on " + datos.GetGuardarPartidaEnNuve());
        return preguntada;
    }

    /// <summary>
    /// Pauses from the HUD, watches the clock stand, and goes on.
    /// </summary>
    static void Pausar()
    {
        EventSystem.current.Tap(GameObject.Find("Canvas/HUD/UIPausa"));
        Jugar(null, 1f);
        Text reloj = GameObject.Find("UIContador").GetComponent<Text>();
        string parado = reloj.text;
        Jugar(null, 2f);
        Console.WriteLine("Paused: time scale " + Time.timeScale + ", clock stands at " + parado + " " + (reloj.text == parado));
        EventSystem.current.Tap(GameObject.Find("Canvas/PanelPausa/BotonContinuar/Boton"));
        Jugar(null, 0.5f);
        Console.WriteLine("Resumed: time scale " + Time.timeScale);
    }

    /// <summary>
    /// Tries the coins panel's real-money purchase, which the store declines, watches reward videos
    /// through the red price button until the coins reach the price, then buys mundo0nivel1 with
    /// the yellow one.
    /// </summary>
    static bool Comprar(GameData datos)
    {
        GameObject precio = GameObject.Find("BotonPrecio");
        GameObject comprarReal = GameObject.Find("BotonComprarReal");
        Text cargando = comprarReal.GetComponent<BotonComprarCoins>()._texto;
        string pasos = string.Empty;
        EventSystem.current.Tap(comprarReal);
        for (int paso = 0; paso < 45; paso++)
        {
            string antes = cargando.text;
            Jugar(null, 1f / 30f);
            if (cargando.text != antes)
                pasos += " \"" + cargando.text + "\"";
        }
        Console.WriteLine("Store: BotonComprarReal read" + pasos + "; coins " + datos._datosGuardadosRef.Coins);
        for (int video = 0; video < 5 && datos._datosGuardadosRef.Coins < Constantes.GetPrecioNivel("mundo0nivel1"); video++)
        {
            EventSystem.current.Tap(precio);
            Jugar(null, 0.2f);
        }
        Console.WriteLine("Coins after reward videos: " + datos._datosGuardadosRef.Coins);
        EventSystem.current.Tap(precio);
        Jugar(null, 0.2f);
        bool comprado = datos.NombreNivelToNivel("mundo0nivel1").Desbloqueado;
        Console.WriteLine("Bought mundo0nivel1 " + comprado + ", coins left " + datos._datosGuardadosRef.Coins);
        return comprado;
    }

    /// <summary>
    /// Prints a finished maze's result and its saved record; true when it was saved as finished.
    /// </summary>
    static bool Resultado(GameData datos, int indice, int coinsAlEntrar)
    {
        string laberinto = "mundo0nivel" + indice;
        PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
        Nivel nivel = datos.NombreNivelToNivel(laberinto);
        Console.WriteLine("Maze " + laberinto + " finished: coins gained " + (datos._datosGuardadosRef.Coins - coinsAlEntrar)
            + ", chests " + player._cofresAbiertos + "/" + Constantes.GetCofresDeNivel(laberinto)
            + ", time " + nivel.TiempoEnTerminarlo.ToString("0.0") + " s");
        SaveLoad.Load();
        Nivel guardado = SaveLoad.savedGame.Mundos[0].Niveles[indice];
        Console.WriteLine("Saved record: coins " + SaveLoad.savedGame.Coins + ", " + laberinto + " finished " + guardado.Terminado
            + ", best time " + guardado.TiempoEnTerminarlo.ToString("0.0") + " s, chests " + guardado.CofresAbiertos);
        return guardado.Terminado;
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

    /// <summary>
    /// Taps the point and plays on until the player stops.
    /// </summary>
    static void Caminar(Vector3 destino)
    {
        Escenas.Tocar(destino);
        NavMeshAgent agente = GameObject.Find("Player").GetComponent<NavMeshAgent>();
        for (float t = 0f; t < 10f && agente.hasPath; t += 1f / 30f)
            Jugar(null, 1f / 30f);
        Jugar(null, 0.3f);
    }

    static int Fallo(string motivo)
    {
        Console.WriteLine("Failed: " + motivo);
        return 1;
    }
}
