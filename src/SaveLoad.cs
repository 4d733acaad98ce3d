/*
 * Stores the saved game as the bytes from Constantes.ToBytes in one file under the persistent data
 * path; Load leaves savedGame null when that file does not exist yet.
 */
using UnityEngine;
using System.IO;

// Guarda y recupera la partida en el almacenamiento local
public static class SaveLoad {

	public static DatosGuardados savedGame;

	private static string RutaPartida(){
		return Application.persistentDataPath + "/savedGames.gd";
	}

	public static void Save(DatosGuardados datos){
		File.WriteAllBytes(RutaPartida(), Constantes.ToBytes(datos));
	}

	public static void Load(){
		savedGame = null;
		if(File.Exists(RutaPartida())){
			savedGame = Constantes.FromBytes<DatosGuardados>(File.ReadAllBytes(RutaPartida()));
		}
	}
}
