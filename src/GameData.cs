/*
 * Holds the player's saved progress in one DatosGuardados object, loads it through SaveLoad on
 * Awake and writes it back after most changes. Setters for coins, flags, level results and
 * purchases change that object and then call GuardarProgreso, which saves locally and, when cloud
 * saving is on, also through the SocialLogros component on the same GameObject. Level lookups turn
 * a level name into world and level indices, and the reward queries compare stored results with
 * per-level targets from Constantes.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

public class GameData : MonoBehaviour {

	public DatosGuardados _datosGuardadosRef;
	/// <summary>
	/// True only during the save inside SumarCoins, which makes GuardarProgreso skip the cloud copy
	/// for coin gains.
	/// </summary>
	private bool _sonCoins;

	void Awake () {
		_sonCoins = false;
		// A fresh object is created first, so the fields exist even when no saved game loads;
		// CargarProgreso then overwrites them.
		_datosGuardadosRef = new DatosGuardados ();
		CargarProgreso ();
	}


	public void GuardarProgreso(){	
		SaveLoad.Save(_datosGuardadosRef);
		// The local save above always runs; the cloud copy needs the stored opt-in and no
		// coin-only update in progress.
		if(_datosGuardadosRef.GuardarPartidaEnNuve && !_sonCoins)
			gameObject.GetComponent<SocialLogros>().SaveToCloud("Autosaved");
	}

	private void CargarProgreso(){
		SaveLoad.Load ();
		DatosGuardados dg = SaveLoad.savedGame;
		// With no saved game the fresh object's values stay. Fields are copied one by one, and
		// LlaveConseguida is not among them.
		if (dg != null) {
			_datosGuardadosRef.IDUsuario = dg.IDUsuario;
			_datosGuardadosRef.Mundos = dg.Mundos;
			_datosGuardadosRef.Coins = dg.Coins;
			_datosGuardadosRef.ManoDesaparecida = dg.ManoDesaparecida;
			_datosGuardadosRef.PosicionamientoPlataforma = dg.PosicionamientoPlataforma;
			_datosGuardadosRef.GuardarPartidaEnNuve = dg.GuardarPartidaEnNuve;
			_datosGuardadosRef.NoADSComprado = dg.NoADSComprado;
		}
	}

	public void NoADSCompradosATrue(){
		_datosGuardadosRef.NoADSComprado = true;
		GuardarProgreso ();
		string idLogroGP = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kComprarNOADS);
		gameObject.GetComponent<SocialLogros> ().unlockAchievement (100, idLogroGP);
	}

	//USUARIO QUE GUARDA PARTIDA EN CLOUD
	public void SetIDUsuario(string idUsuario){
		_datosGuardadosRef.IDUsuario = idUsuario;
		GuardarProgreso ();
	}

	public string GetIDUsuario(){
		return _datosGuardadosRef.IDUsuario;
	}

	public void SetGuardarPartidaEnNuve(bool guardar){
		_datosGuardadosRef.GuardarPartidaEnNuve = guardar;
		GuardarProgreso ();
	}

	public bool GetGuardarPartidaEnNuve(){
		return _datosGuardadosRef.GuardarPartidaEnNuve;
	}

	public void ComprobarIDParaSincronizacion(string idUsuario, UnityEngine.SocialPlatforms.IAchievement[] achievements){
		// A stored ID equal to the literal "nada" is replaced by the signed-in ID. Otherwise
		// progress is merged from achievements only for the same user with cloud saving on, and a
		// different user changes nothing.
		if (_datosGuardadosRef.IDUsuario == "nada") {
			SetIDUsuario (idUsuario);
		}else if(GetIDUsuario () == idUsuario && GetGuardarPartidaEnNuve()){
			SincronizarPartida (achievements);
		}

	}

	public void SincronizarPartida(UnityEngine.SocialPlatforms.IAchievement[] achievements){
		for (int i = 0; i < achievements.Length; i++) {
			if(achievements[i].completed){
				// Each completed ID is lowercased and split on "_" into world part, level part and
				// kind. The numbers are the split pieces at index 1 after splitting on "o" and on
				// "l", so parts "o1", "l2", "tiempo" pass "1" and "2" to Constantes.StringAInt.
				// Only four kinds change data.
				string nombreLogro = achievements[i].id.ToLower();
				string[] valorMLN = nombreLogro.Split(new string[]{"_"}, System.StringSplitOptions.None);
				string[] valorMundo = valorMLN[0].Split(new string[]{"o"}, System.StringSplitOptions.None);
				int valorMundoInt = Constantes.StringAInt(valorMundo[1]);
				string[] valorLaberinto = valorMLN[1].Split(new string[]{"l"}, System.StringSplitOptions.None);
				int valorLaberintoInt = Constantes.StringAInt(valorLaberinto[1]);
				if(valorMLN[2] == "comprado"){
					_datosGuardadosRef.Mundos[valorMundoInt].Niveles[valorLaberintoInt].Desbloqueado = true;
				}else if(valorMLN[2] == "completado"){
					_datosGuardadosRef.Mundos[valorMundoInt].Niveles[valorLaberintoInt].Terminado = true;
					_datosGuardadosRef.Mundos[valorMundoInt].Niveles[valorLaberintoInt].Desbloqueado = true;
				}else if(valorMLN[2] == "cofre"){
					// The key "mundo"+world+"nivel"+level has the shape NombreNivelToNivel parses;
					// storing the full chest count makes NombreNivelToPremioCofre return true.
					_datosGuardadosRef.Mundos[valorMundoInt].Niveles[valorLaberintoInt].CofresAbiertos = Constantes.GetCofresDeNivel("mundo"+valorMundoInt+"nivel"+valorLaberintoInt);
				}else if(valorMLN[2] == "tiempo"){
					// One second under the target keeps the time nonzero and within the target, so
					// NombreNivelToPremioTiempo reports the time reward.
					_datosGuardadosRef.Mundos[valorMundoInt].Niveles[valorLaberintoInt].TiempoEnTerminarlo = Constantes.GetTiempoDeNivel("mundo"+valorMundoInt+"nivel"+valorLaberintoInt) - 1;
				}
			}
		}

		GuardarProgreso ();
	}

	public void SumarCoins(int coins){
		int c = _datosGuardadosRef.Coins;
		c = coins + c;
		_datosGuardadosRef.Coins = c;
		_sonCoins = true;// para que no se guarde en la nuve
		GuardarProgreso ();
		// Reset right after the save so saves from the other setters reach the cloud again.
		_sonCoins = false;
		// Both thresholds are checked on every gain, so reaching 1200 coins requests both
		// achievements, and the requests repeat on later gains.
		if (c >= 500) {
			string idLogroGP = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kGanar500Coins);
			gameObject.GetComponent<SocialLogros> ().unlockAchievement (100, idLogroGP);
		}
		if (c >= 1000) {
			string idLogroGP = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kGanar1000Coins);
			gameObject.GetComponent<SocialLogros> ().unlockAchievement (100, idLogroGP);
		}
	}
	
	public void RestarCoins(int coins){
		// When the balance is short nothing is subtracted and no save happens.
		if (_datosGuardadosRef.Coins >= coins) {
			int c = _datosGuardadosRef.Coins;
			c = c - coins;
			_datosGuardadosRef.Coins = c;
			GuardarProgreso ();
		}
	}


	public void LlaveConseguidaATrue(){
		// Unlike most setters, the key flags change without a save.
		_datosGuardadosRef.LlaveConseguida = true;
	}
	
	public void LlaveConseguidaAFalse(){
		_datosGuardadosRef.LlaveConseguida = false;
	}
	
	public void ManoDesaparecidaATrue(){
		_datosGuardadosRef.ManoDesaparecida = true;
		GuardarProgreso ();
	}

	public void PosicionamientoPlataformaATrue(){
		_datosGuardadosRef.PosicionamientoPlataforma = true;
		GuardarProgreso ();
	}


	public void DesbloquearNivelPorCompra(string nombreNivel, int precioNivel){
		Nivel nivel = NombreNivelToNivel (nombreNivel);
		// The level is unlocked only when coins cover the price; otherwise nothing changes.
		int c = _datosGuardadosRef.Coins;
		if (c >= precioNivel) {
			nivel.Desbloqueado = true;
			c = c - precioNivel;
			_datosGuardadosRef.Coins = c;
		}
		// The save runs even when the purchase was refused.
		GuardarProgreso ();
	}

	public void GuardarDatosDeNivel(float tiempo, int cofresAbiertos){
		// The level comes from the active scene name, so the finished level's scene must still be
		// loaded.
		string nombreNivel = SceneManager.GetActiveScene ().name;
		Nivel nivel = NombreNivelToNivel (nombreNivel);
		float tiempoPV = nivel.TiempoEnTerminarlo;
		int cofresAbiertosPV = nivel.CofresAbiertos;
		// A stored time of 0 means no record: with 0 stored any time is taken, with 45 stored a
		// run of 50 leaves 45. Chests only ever increase.
		if(tiempo < tiempoPV || tiempoPV == 0){
			nivel.TiempoEnTerminarlo = tiempo;
		}
		if(cofresAbiertos > cofresAbiertosPV){
			nivel.CofresAbiertos = cofresAbiertos;
		}
		if(!nivel.Terminado){
			nivel.Terminado = true;
		}
		GuardarProgreso ();
	}

	public Nivel NombreNivelToNivel(string nombreNivel){
		// Each run of non-digits becomes "/", so "mundo1nivel2" becomes "/1/2" and splits into "",
		// "1", "2"; index 1 is the world and index 2 the level. A name starting with a digit
		// shifts these indices.
		string numberString = Regex.Replace(nombreNivel, @"\D+", "/");
		string [] cadenarray = Regex.Split(numberString,"/");
		int mundo = int.Parse(cadenarray[1]);
		int laberinto = int.Parse(cadenarray[2]);
		return _datosGuardadosRef.Mundos [mundo].Niveles [laberinto];
	}

	//retorna true si el nivel se ha ganado por completar
	public bool NombreNivelToPremioTerminado(string nombreNivel){
		return NombreNivelToNivel (nombreNivel).Terminado;
	}

	//retorna true si se ha ganado por tiempo
	public bool NombreNivelToPremioTiempo(string nombreNivel){
		bool ganado = false;
		Nivel nivel = NombreNivelToNivel (nombreNivel);
		float t = Constantes.GetTiempoDeNivel (nombreNivel);
		// A zero time is excluded because GuardarDatosDeNivel treats 0 as no recorded time.
		if (nivel.TiempoEnTerminarlo <= t && nivel.TiempoEnTerminarlo != 0) {
			ganado = true;
		}
		return ganado;
	}

	//retorna true si se ha ganado por cofre
	public bool NombreNivelToPremioCofre(string nombreNivel){
		bool ganado = false;
		Nivel nivel = NombreNivelToNivel (nombreNivel);
		int c = Constantes.GetCofresDeNivel (nombreNivel);
		if(nivel.CofresAbiertos >= c){
			ganado = true;
		}
		return ganado;
	}


	public int GetLaberintosDesbloqueados(){
		int total = 0;
		foreach(Mundo m in _datosGuardadosRef.Mundos){
			foreach(Nivel n in m.Niveles){
				// Counts finished levels across all worlds, not levels with Desbloqueado set.
				if(n.Terminado){
					total ++;
				}
			}
		}
		return total;
	}

	public bool GetMundoCompletado(int mundo){
		bool completado = true;
		// Returns true for a world with no levels, since the loop never clears the flag.
		foreach (Nivel n in _datosGuardadosRef.Mundos[mundo].Niveles) {
			if(n.Terminado == false){
				completado = false;
				break;
			}
		}
		return completado;
	}

}
