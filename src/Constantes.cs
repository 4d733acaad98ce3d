/*
 * Maps level names of the form "mundoWnivelN" (worlds 0 and 1, levels 0 to 9) to fixed per-level
 * data, namely time limit, chest count, price and achievement keys, through parallel if/else
 * chains. It also maps the enums declared here to achievement ids, purchase ids, panel positions
 * and localized texts. Every lookup compares exact strings or enum values and falls back to 0, an
 * empty string or a placeholder when nothing matches, so adding a level means adding its name to
 * each chain. The save data class is turned into bytes with ToBytes and back with FromBytes, whose
 * nested binder decides type by type which names in the byte stream may be materialized.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;



// Constantes y clases utilidades del proyecto
public static class Constantes
{
	/// <summary>
	/// Each member is turned into an achievement id by GetIdLogroGooglePlay; a new member needs its
	/// own case there, otherwise it falls into that method's default branch.
	/// </summary>
	public enum IdsLogrosGooglePlay
	{
		kNivel1Completado,
		kNivel1Cofres,
		kNivel1Tiempo,
		kNivel2Completado,
		kNivel2Cofres,
		k5NivelesCompletados,
		k15NivelesCompletados,
		kMundo0Completado,
		kMundo1Completado,
		kGanar500Coins,
		kGanar1000Coins,
		kComprarNOADS,
		kSalvarJuegoEnNuve
	};

	/// <summary>
	/// Selects which sentence GetTexto builds; each member has its own branch there, and a value
	/// outside these yields an empty string.
	/// </summary>
	public enum LugaresLocalizacion
	{
		DescripcionGuardarPartida,
		DescripcionGuardarPartidaOpciones
	};



	// Ids de compras
	public enum IdsDeCompras
	{
		CompraCoins,
		CompraNoADS
	};


	// Causas de perder la partida
	public enum CausaDeGameOver
	{
		LosaCaida,
		EnemigoMirada,
		TodosLosDemas
	};


	// Puntos de los paneles
	public enum PuntosPaneles
	{
		PanelSuperiorMostrar,
		PanelSuperiorEsconder,
		PanelInferiorMostrar,
		PanelInferiorEsconder		
	};

	public static float GetTiempoDeNivel(string nombreNivel)
	{
		// 0 is what a name outside the table returns, including null, since == on strings yields
		// false for null against every literal; ContadorTiempo then shows this value as "/ 0:00".
		float _tiempoParaSuperarNivel = 0;

			// Values are seconds, as ContadorTiempo formats them with minutes = floor(t/60) and
			// the remainder as seconds: mundo1nivel6 gives 312, which is 5 minutes and 12 seconds,
			// shown as "5:12". The comparison is ordinal and case-sensitive, so "Mundo0Nivel0"
			// would not match.
			if( nombreNivel == "mundo0nivel0" )
	    		_tiempoParaSuperarNivel = 14;
	    	else if( nombreNivel == "mundo0nivel1" )
	    		_tiempoParaSuperarNivel = 23;
	    	else if( nombreNivel == "mundo0nivel2" )
	    		_tiempoParaSuperarNivel = 100;
	    	else if( nombreNivel == "mundo0nivel3" )
	    		_tiempoParaSuperarNivel = 40;
	    	else if( nombreNivel == "mundo0nivel4" )
	    		_tiempoParaSuperarNivel = 45;
	    	else if( nombreNivel == "mundo0nivel5" )
	    		_tiempoParaSuperarNivel = 35;
	    	else if( nombreNivel == "mundo0nivel6" )
	    		_tiempoParaSuperarNivel = 45;
	    	else if( nombreNivel == "mundo0nivel7" )
	    		_tiempoParaSuperarNivel = 60;
	    	else if( nombreNivel == "mundo0nivel8" )
	    		_tiempoParaSuperarNivel = 120;
	    	else if( nombreNivel == "mundo0nivel9" )
	    		_tiempoParaSuperarNivel = 110;
	    	else if( nombreNivel == "mundo1nivel0" )
	    		_tiempoParaSuperarNivel = 130;
	    	else if( nombreNivel == "mundo1nivel1" )
	    		_tiempoParaSuperarNivel = 200;
	    	else if( nombreNivel == "mundo1nivel2" )
	    		_tiempoParaSuperarNivel = 120;
	    	else if( nombreNivel == "mundo1nivel3" )
	    		_tiempoParaSuperarNivel = 230;
	    	else if( nombreNivel == "mundo1nivel4" )
	    		_tiempoParaSuperarNivel = 153;
	    	else if( nombreNivel == "mundo1nivel5" )
	    		_tiempoParaSuperarNivel = 175;
	    	else if( nombreNivel == "mundo1nivel6" )
	    		_tiempoParaSuperarNivel = 312;
	    	else if( nombreNivel == "mundo1nivel7" )
	    		_tiempoParaSuperarNivel = 40;
	    	else if( nombreNivel == "mundo1nivel8" )
	    		_tiempoParaSuperarNivel = 70;
	    	else if( nombreNivel == "mundo1nivel9" )
	    		_tiempoParaSuperarNivel = 270;

    	return _tiempoParaSuperarNivel;
	}


	public static int GetCofresDeNivel( string nombreNivel )
	{
		// Unknown or null names give 0 chests; the chain covers the same twenty names as
		// GetTiempoDeNivel and has to be kept in step with it when levels are added.
		int cofresDelNivel = 0;

		if( nombreNivel == "mundo0nivel0" )
    		cofresDelNivel = 2;
    	else if( nombreNivel == "mundo0nivel1" )
    		cofresDelNivel = 1;
    	else if( nombreNivel == "mundo0nivel2" )
    		cofresDelNivel = 3;
    	else if( nombreNivel == "mundo0nivel3" )
    		cofresDelNivel = 1;
    	else if( nombreNivel == "mundo0nivel4" )
    		cofresDelNivel = 2;
    	else if( nombreNivel == "mundo0nivel5" )
    		cofresDelNivel = 2;
    	else if( nombreNivel == "mundo0nivel6" )
    		cofresDelNivel = 3;
    	else if( nombreNivel == "mundo0nivel7" )
    		cofresDelNivel = 4;
    	else if( nombreNivel == "mundo0nivel8" )
    		cofresDelNivel = 4;
    	else if( nombreNivel == "mundo0nivel9" )
    		cofresDelNivel = 7;
    	else if( nombreNivel == "mundo1nivel0" )
    		cofresDelNivel = 7;
    	else if( nombreNivel == "mundo1nivel1" )
    		cofresDelNivel = 4;
    	else if( nombreNivel == "mundo1nivel2" )
    		cofresDelNivel = 7;
    	else if( nombreNivel == "mundo1nivel3" )
    		cofresDelNivel = 7;
    	else if( nombreNivel == "mundo1nivel4" )
    		cofresDelNivel = 3;
    	else if( nombreNivel == "mundo1nivel5" )
    		cofresDelNivel = 10;
    	else if( nombreNivel == "mundo1nivel6" )
    		cofresDelNivel = 12;
    	else if( nombreNivel == "mundo1nivel7" )
    		cofresDelNivel = 10;
    	else if( nombreNivel == "mundo1nivel8" )
    		cofresDelNivel = 12;
    	else if( nombreNivel == "mundo1nivel9" )
    		cofresDelNivel = 11;

    	return cofresDelNivel;
	}


	// Retorna el precio del nivel
	public static int GetPrecioNivel( string nombreNivel )
	{
		// Defaults to 0, which is also the explicit price of mundo0nivel0, so this result alone
		// cannot tell the first level from a name missing from the table. Prices rise or stay
		// equal along the level order, from 25 for mundo0nivel1 to 250 for the last three.
		int precioNivel = 0;

		if( nombreNivel == "mundo0nivel0" )
    		precioNivel = 0;
    	else if( nombreNivel == "mundo0nivel1" )
    		precioNivel = 25;
    	else if( nombreNivel == "mundo0nivel2" )
    		precioNivel = 25;
    	else if( nombreNivel == "mundo0nivel3" )
    		precioNivel = 50;
    	else if( nombreNivel == "mundo0nivel4" )
    		precioNivel = 50;
    	else if( nombreNivel == "mundo0nivel5" )
    		precioNivel = 50;
    	else if( nombreNivel == "mundo0nivel6" )
    		precioNivel = 50;
    	else if( nombreNivel == "mundo0nivel7" )
    		precioNivel = 100;
    	else if( nombreNivel == "mundo0nivel8" )
    		precioNivel = 100;
    	else if( nombreNivel == "mundo0nivel9" )
    		precioNivel = 150;
    	else if( nombreNivel == "mundo1nivel0" )
    		precioNivel = 150;
    	else if( nombreNivel == "mundo1nivel1" )
    		precioNivel = 150;
    	else if( nombreNivel == "mundo1nivel2" )
    		precioNivel = 150;
    	else if( nombreNivel == "mundo1nivel3" )
    		precioNivel = 150;
    	else if( nombreNivel == "mundo1nivel4" )
    		precioNivel = 175;
    	else if( nombreNivel == "mundo1nivel5" )
    		precioNivel = 200;
    	else if( nombreNivel == "mundo1nivel6" )
    		precioNivel = 225;
    	else if( nombreNivel == "mundo1nivel7" )
    		precioNivel = 250;
    	else if( nombreNivel == "mundo1nivel8" )
    		precioNivel = 250;
    	else if( nombreNivel == "mundo1nivel9" )
    		precioNivel = 250;

    	return precioNivel;
	}

	public static string GetLogroLaberintoComprado( string nombreNivel )
	{
		return string.Empty;
	}


	public static string GetLogroNivelCompletado( string nombreNivel )
	{
		// An empty result marks a name outside the table; otherwise the key follows the pattern
		// MundoW_NivelN_Completado, e.g. "mundo1nivel3" gives "Mundo1_Nivel3_Completado".
		string logroAObtener = string.Empty;

    	if( nombreNivel == "mundo0nivel0" )
    		logroAObtener = "Mundo0_Nivel0_Completado";
    	else if( nombreNivel == "mundo0nivel1" )
    		logroAObtener = "Mundo0_Nivel1_Completado";
    	else if( nombreNivel == "mundo0nivel2" )
    		logroAObtener = "Mundo0_Nivel2_Completado";
    	else if( nombreNivel == "mundo0nivel3" )
    		logroAObtener = "Mundo0_Nivel3_Completado";
    	else if( nombreNivel == "mundo0nivel4" )
    		logroAObtener = "Mundo0_Nivel4_Completado";
    	else if( nombreNivel == "mundo0nivel5" )
    		logroAObtener = "Mundo0_Nivel5_Completado";
    	else if( nombreNivel == "mundo0nivel6" )
    		logroAObtener = "Mundo0_Nivel6_Completado";
    	else if( nombreNivel == "mundo0nivel7" )
    		logroAObtener = "Mundo0_Nivel7_Completado";
    	else if( nombreNivel == "mundo0nivel8" )
    		logroAObtener = "Mundo0_Nivel8_Completado";
    	else if( nombreNivel == "mundo0nivel9" )
    		logroAObtener = "Mundo0_Nivel9_Completado";
    	else if( nombreNivel == "mundo1nivel0" )
    		logroAObtener = "Mundo1_Nivel0_Completado";
    	else if( nombreNivel == "mundo1nivel1" )
    		logroAObtener = "Mundo1_Nivel1_Completado";
    	else if( nombreNivel == "mundo1nivel2" )
    		logroAObtener = "Mundo1_Nivel2_Completado";
    	else if( nombreNivel == "mundo1nivel3" )
    		logroAObtener = "Mundo1_Nivel3_Completado";
    	else if( nombreNivel == "mundo1nivel4" )
    		logroAObtener = "Mundo1_Nivel4_Completado";
    	else if( nombreNivel == "mundo1nivel5" )
    		logroAObtener = "Mundo1_Nivel5_Completado";
    	else if( nombreNivel == "mundo1nivel6" )
    		logroAObtener = "Mundo1_Nivel6_Completado";
    	else if( nombreNivel == "mundo1nivel7" )
    		logroAObtener = "Mundo1_Nivel7_Completado";
    	else if( nombreNivel == "mundo1nivel8" )
    		logroAObtener = "Mundo1_Nivel8_Completado";
    	else if( nombreNivel == "mundo1nivel9" )
    		logroAObtener = "Mundo1_Nivel9_Completado";

    	return logroAObtener;
	}


	public static string GetLogroNivelCofres( string nombreNivel )
	{
		// Same name list and empty fallback as GetLogroNivelCompletado, with the suffix _Cofre
		// instead: "mundo0nivel5" gives "Mundo0_Nivel5_Cofre".
		string logroAObtener = string.Empty;

    	if( nombreNivel == "mundo0nivel0" )
    		logroAObtener = "Mundo0_Nivel0_Cofre";
    	else if( nombreNivel == "mundo0nivel1" )
    		logroAObtener = "Mundo0_Nivel1_Cofre";
    	else if( nombreNivel == "mundo0nivel2" )
    		logroAObtener = "Mundo0_Nivel2_Cofre";
    	else if( nombreNivel == "mundo0nivel3" )
    		logroAObtener = "Mundo0_Nivel3_Cofre";
    	else if( nombreNivel == "mundo0nivel4" )
    		logroAObtener = "Mundo0_Nivel4_Cofre";
    	else if( nombreNivel == "mundo0nivel5" )
    		logroAObtener = "Mundo0_Nivel5_Cofre";
    	else if( nombreNivel == "mundo0nivel6" )
    		logroAObtener = "Mundo0_Nivel6_Cofre";
    	else if( nombreNivel == "mundo0nivel7" )
    		logroAObtener = "Mundo0_Nivel7_Cofre";
    	else if( nombreNivel == "mundo0nivel8" )
    		logroAObtener = "Mundo0_Nivel8_Cofre";
    	else if( nombreNivel == "mundo0nivel9" )
    		logroAObtener = "Mundo0_Nivel9_Cofre";
    	else if( nombreNivel == "mundo1nivel0" )
    		logroAObtener = "Mundo1_Nivel0_Cofre";
    	else if( nombreNivel == "mundo1nivel1" )
    		logroAObtener = "Mundo1_Nivel1_Cofre";
    	else if( nombreNivel == "mundo1nivel2" )
    		logroAObtener = "Mundo1_Nivel2_Cofre";
    	else if( nombreNivel == "mundo1nivel3" )
    		logroAObtener = "Mundo1_Nivel3_Cofre";
    	else if( nombreNivel == "mundo1nivel4" )
    		logroAObtener = "Mundo1_Nivel4_Cofre";
    	else if( nombreNivel == "mundo1nivel5" )
    		logroAObtener = "Mundo1_Nivel5_Cofre";
    	else if( nombreNivel == "mundo1nivel6" )
    		logroAObtener = "Mundo1_Nivel6_Cofre";
    	else if( nombreNivel == "mundo1nivel7" )
    		logroAObtener = "Mundo1_Nivel7_Cofre";
    	else if( nombreNivel == "mundo1nivel8" )
    		logroAObtener = "Mundo1_Nivel8_Cofre";
    	else if( nombreNivel == "mundo1nivel9" )
    		logroAObtener = "Mundo1_Nivel9_Cofre";

    	return logroAObtener;
	}


	public static string GetLogroNivelTiempo( string nombreNivel )
	{
		// Same pattern with the suffix _Tiempo, e.g. "mundo1nivel9" gives "Mundo1_Nivel9_Tiempo";
		// unmatched or null names return an empty string.
		string logroAObtener = string.Empty;

			if( nombreNivel == "mundo0nivel0" )
    			logroAObtener = "Mundo0_Nivel0_Tiempo";
	    	else if( nombreNivel == "mundo0nivel1" )
	    		logroAObtener = "Mundo0_Nivel1_Tiempo";
	    	else if( nombreNivel == "mundo0nivel2" )
	    		logroAObtener = "Mundo0_Nivel2_Tiempo";
	    	else if( nombreNivel == "mundo0nivel3" )
	    		logroAObtener = "Mundo0_Nivel3_Tiempo";
	    	else if( nombreNivel == "mundo0nivel4" )
	    		logroAObtener = "Mundo0_Nivel4_Tiempo";
	    	else if( nombreNivel == "mundo0nivel5" )
	    		logroAObtener = "Mundo0_Nivel5_Tiempo";
	    	else if( nombreNivel == "mundo0nivel6" )
	    		logroAObtener = "Mundo0_Nivel6_Tiempo";
	    	else if( nombreNivel == "mundo0nivel7" )
	    		logroAObtener = "Mundo0_Nivel7_Tiempo";
	    	else if( nombreNivel == "mundo0nivel8" )
	    		logroAObtener = "Mundo0_Nivel8_Tiempo";
	    	else if( nombreNivel == "mundo0nivel9" )
	    		logroAObtener = "Mundo0_Nivel9_Tiempo";
	    	else if( nombreNivel == "mundo1nivel0" )
	    		logroAObtener = "Mundo1_Nivel0_Tiempo";
	    	else if( nombreNivel == "mundo1nivel1" )
	    		logroAObtener = "Mundo1_Nivel1_Tiempo";
	    	else if( nombreNivel == "mundo1nivel2" )
	    		logroAObtener = "Mundo1_Nivel2_Tiempo";
	    	else if( nombreNivel == "mundo1nivel3" )
	    		logroAObtener = "Mundo1_Nivel3_Tiempo";
	    	else if( nombreNivel == "mundo1nivel4" )
	    		logroAObtener = "Mundo1_Nivel4_Tiempo";
	    	else if( nombreNivel == "mundo1nivel5" )
	    		logroAObtener = "Mundo1_Nivel5_Tiempo";
	    	else if( nombreNivel == "mundo1nivel6" )
	    		logroAObtener = "Mundo1_Nivel6_Tiempo";
	    	else if( nombreNivel == "mundo1nivel7" )
	    		logroAObtener = "Mundo1_Nivel7_Tiempo";
	    	else if( nombreNivel == "mundo1nivel8" )
	    		logroAObtener = "Mundo1_Nivel8_Tiempo";
	    	else if( nombreNivel == "mundo1nivel9" )
	    		logroAObtener = "Mundo1_Nivel9_Tiempo";

    	return logroAObtener;
	}


   	// Retorna el id de los logros de Google...
   	public static string GetIdLogroGooglePlay( Constantes.IdsLogrosGooglePlay logro )
   	{
   		string idLogro = string.Empty;

		// Each enum member has exactly one case, so the default branch is reached only by an
		// integer cast to IdsLogrosGooglePlay that is not a declared member, e.g.
		// (IdsLogrosGooglePlay)99.
		switch( logro )
		{
		case Constantes.IdsLogrosGooglePlay.kNivel1Completado:
			idLogro = "ID_LOGRO_NIVEL1_COMPLETADO";
			break;

		case Constantes.IdsLogrosGooglePlay.kNivel1Cofres:
			idLogro = "ID_LOGRO_NIVEL1_COFRES";
			break;

		case Constantes.IdsLogrosGooglePlay.kNivel1Tiempo:
			idLogro = "ID_LOGRO_NIVEL1_TIEMPO";
			break;

		case Constantes.IdsLogrosGooglePlay.kNivel2Completado:
			idLogro = "ID_LOGRO_NIVEL2_COMPLETADO";
			break;

		case Constantes.IdsLogrosGooglePlay.kNivel2Cofres:
			idLogro = "ID_LOGRO_NIVEL2_COFRES";
			break;

		case Constantes.IdsLogrosGooglePlay.k5NivelesCompletados:
			idLogro = "ID_LOGRO_5_NIVELES_COMPLETADOS";
			break;

		case Constantes.IdsLogrosGooglePlay.k15NivelesCompletados:
			idLogro = "ID_LOGRO_15_NIVELES_COMPLETADOS";
			break;

		case Constantes.IdsLogrosGooglePlay.kMundo0Completado:
			idLogro = "ID_LOGRO_MUNDO0_COMPLETADO";
			break;

		case Constantes.IdsLogrosGooglePlay.kMundo1Completado:
			idLogro = "ID_LOGRO_MUNDO1_COMPLETADO";
			break;

		case Constantes.IdsLogrosGooglePlay.kGanar500Coins:
			idLogro = "ID_LOGRO_GANAR_500_COINS";
			break;

		case Constantes.IdsLogrosGooglePlay.kGanar1000Coins:
			idLogro = "ID_LOGRO_GANAR_1000_COINS";
			break;

		case Constantes.IdsLogrosGooglePlay.kComprarNOADS:
			idLogro = "ID_LOGRO_COMPRAR_NOADS";
			break;

		case Constantes.IdsLogrosGooglePlay.kSalvarJuegoEnNuve:
			idLogro = "ID_LOGRO_SALVAR_JUEGO_EN_NUVE";
			break;

		// The fallback is the literal "nada" rather than an empty string, so a caller testing for
		// emptiness will not catch an unmapped value.
		default:
			idLogro = "nada";

			break;
		}
			
   		return idLogro;
   	}


   	// Obtiene un punto de mostrar el panel
   	public static Vector2 GetPuntoMostrarPanel( Constantes.PuntosPaneles punto, float altoPantalla = 0f, float escalar = 0f, float altoPanel = 0f )
   	{
   		// Starts at the origin; every branch sets x to 0, so only y varies, and a value outside
   		// the four members returns (0, 0).
   		Vector2 puntoMostrar = new Vector2( 0f, 0f );

   		if( punto == Constantes.PuntosPaneles.PanelSuperiorMostrar )
   		{
   			float posicionY = 0f;

			puntoMostrar.x = 0f;
			puntoMostrar.y = posicionY;
   		}

   		else if( punto == Constantes.PuntosPaneles.PanelSuperiorEsconder )
   		{
			puntoMostrar.x = 0f;
			// Hide points sit one screen height plus a 200 margin past the edge: with altoPantalla
			// 1920 the upper panel goes to y = 2120 and the lower one to y = -2120. With the
			// default altoPantalla of 0 the panel moves only 200 units.
			puntoMostrar.y = ( altoPantalla ) + 200f;
		}

		else if( punto == Constantes.PuntosPaneles.PanelInferiorMostrar )
		{
   			float posicionY = 0f;

			puntoMostrar.x = 0f;
			puntoMostrar.y = -posicionY;			
		}

		else if( punto == Constantes.PuntosPaneles.PanelInferiorEsconder )
		{
			puntoMostrar.x = 0f;
			puntoMostrar.y = -( altoPantalla ) - 200f;				// Desde arriba hasta abajo...
		}

   		return puntoMostrar;
   	}



   	// Obtiene los textos a mostrar en los botones de la pantalla inicial...
   	public static string GetTexto( Constantes.LugaresLocalizacion lugar )
   	{
   		// Stays empty for a LugaresLocalizacion value with no branch below.
   		string textoARetornar = string.Empty;
   		string plataforma = "Google Play";

   		if( lugar == Constantes.LugaresLocalizacion.DescripcionGuardarPartida )
   		{
   			// Only Spanish selects the Spanish sentence; every other system language, including
   			// unknown ones, gets English. The platform name from the local variable above is
   			// inserted in both languages.
   			if( Application.systemLanguage == SystemLanguage.Spanish )
    			textoARetornar = "¿Quieres sincronizar tus laberintos en " + plataforma + "?";
    		else
    			textoARetornar = "Do you want to sync your labyrinths in " + plataforma + "?";
   		}

   		else if( lugar == Constantes.LugaresLocalizacion.DescripcionGuardarPartidaOpciones )
   		{
   			if( Application.systemLanguage == SystemLanguage.Spanish )
    			textoARetornar = "¿Sincronizar tus laberintos con " + plataforma + "?";
    		else
    			textoARetornar = "Your labyrinths are synchronized with " + plataforma;
   		}

   		return textoARetornar;
   	}


   	// Retorna el ID de los artículos de consumo/no consumibles
   	public static string GetIDsDeCompras( Constantes.IdsDeCompras id )
   	{
   		// An IdsDeCompras value without a branch returns an empty string.
   		string idAComprar = string.Empty;

		if( id == Constantes.IdsDeCompras.CompraCoins )
			idAComprar = "com.velviro.labyrinth.comprar500coins";
		else if( id == Constantes.IdsDeCompras.CompraNoADS )
			idAComprar = "com.velviro.labyrinth.comprarnoads";

		return idAComprar;
   	}





	// Casteos facilitos...
	public static int StringAInt( string cadena )
	{
		// int.Parse uses the current culture and throws on null, non-numeric text or values
		// outside the int range; no default value is returned.
		return int.Parse( cadena );
	}



	// Codifica los datos a un array de bytes
	public static byte[] ToBytes(DatosGuardados data)
	{
		// BinaryFormatter writes the whole object graph reachable from data, including private
		// fields with or without SerializeField, unless they are marked NonSerialized.
		BinaryFormatter binForm = new BinaryFormatter();
	 	MemoryStream memStream = new MemoryStream();

	 	binForm.Serialize(memStream, data);
	 	memStream.Flush();

	 	// ToArray returns all bytes written regardless of the stream position, so no rewind is
	 	// needed after Serialize.
	 	return memStream.ToArray();
    }


    // Recupera los datos de un array de bytes y lo transforma en un objeto de la clase DatosGuardados
	public static T FromBytes<T>(byte[] data){
 	
 		BinaryFormatter binForm = new BinaryFormatter();
 		// The binder has to be assigned before Deserialize so that every type name read from the
 		// bytes goes through BindToType; a rejected type aborts the whole load with
 		// SerializationException.
 		binForm.Binder = new BinderDatosGuardados();
 		MemoryStream memStream = new MemoryStream(data);
		
		// The cast throws InvalidCastException if the root object in the bytes is not a T, even
		// when every type in it passed the binder.
		return (T)binForm.Deserialize( memStream );
	}


	// Limita los tipos que se pueden recuperar de los datos guardados
	sealed class BinderDatosGuardados : SerializationBinder
	{
		public override Type BindToType( string assemblyName, string typeName )
		{
			// Builds an assembly-qualified name from the two parts written in the stream;
			// Type.GetType returns null when either part cannot be resolved, and that case is
			// rejected as well.
			Type tipo = Type.GetType( typeName + ", " + assemblyName );

			if( tipo == null || !TipoPermitido( tipo ) )
				throw new SerializationException( "Tipo no permitido: " + typeName );

			return tipo;
		}

		/// <summary>
		/// Accepts arrays and generics only when all their element or argument types are accepted,
		/// and rejects every delegate type. It accepts any type of the assembly that defines
		/// DatosGuardados, but from the core library only primitives, enums, string, TimeSpan,
		/// DateTime and System.Collections.Generic types. Example: List&lt;int&gt; passes, since
		/// int is primitive and List is in that namespace; Dictionary&lt;string, Action&gt; fails
		/// on Action as a delegate; a type from any third assembly fails.
		/// </summary>
		static bool TipoPermitido( Type tipo )
		{
			if( tipo.IsArray )
				return TipoPermitido( tipo.GetElementType() );

			if( typeof( Delegate ).IsAssignableFrom( tipo ) )
				return false;

			// A generic whose arguments all pass still falls through to the assembly checks below,
			// so the generic type itself must also come from an accepted place.
			if( tipo.IsGenericType )
			{
				foreach( Type argumento in tipo.GetGenericArguments() )
				{
					if( !TipoPermitido( argumento ) )
						return false;
				}
			}

			if( tipo.Assembly == typeof( DatosGuardados ).Assembly )
				return true;

			// The namespace test admits any type in System.Collections.Generic of the core
			// library, not only List and Dictionary.
			return tipo.Assembly == typeof( object ).Assembly &&
				( tipo.IsPrimitive || tipo.IsEnum || tipo == typeof( string ) || tipo == typeof( TimeSpan ) || tipo == typeof( DateTime ) || tipo.Namespace == "System.Collections.Generic" );
		}
	}
}
