/*
 * Holds whether a level can be bought and the name of the level to unlock, with no logic of its
 * own.
 */
using UnityEngine;

public class BotonPrecioManager : MonoBehaviour
{
	bool _sePuedeComprar;
	string _nombreNivelADesbloquear;

	//Getters y setters
	public bool SePuedeComprar
	{
		get
		{
			return _sePuedeComprar;
		}
		set
		{
			_sePuedeComprar = value;
		}
	}

	public string NombreNivelADesbloquear
	{
		get
		{
			return _nombreNivelADesbloquear;
		}
		set
		{
			_nombreNivelADesbloquear = value;
		}
	}
}
