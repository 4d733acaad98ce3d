/*
 * Serializable per-level record of name, unlock flag, completion time and chests opened, each
 * exposed through a plain get/set property.
 */
using UnityEngine;

[System.Serializable]
public class Nivel 
{
	[SerializeField]
	private string _nombre;
	[SerializeField]
	private bool _desbloqueado;
	[SerializeField]
	private float _tiempoEnTerminarlo;
	[SerializeField]
	private int _cofresAbiertos;

	/// <summary>
	/// Without SerializeField this private field is skipped by Unity's serializer, so Terminado is
	/// not saved with the other fields.
	/// </summary>
	private bool _terminado;
	
	public Nivel()
	{
		_nombre = "-";
		_desbloqueado = false;
		_tiempoEnTerminarlo = 0;
		_cofresAbiertos = 0;
		_terminado = false;
	}

	/// <summary>
	/// Sets every field, including the unserialized completion flag.
	/// </summary>
	public Nivel(string nombre, bool desbloqueado, float tiempoEnTerminarlo, int cofresAbiertos,bool terminado)
	{
		_nombre = nombre;
		_desbloqueado = desbloqueado;
		_tiempoEnTerminarlo = tiempoEnTerminarlo;
		_cofresAbiertos = cofresAbiertos;
		_terminado = terminado;
	}


	public string Nombre
	{
		get { return _nombre; }
		set { _nombre = value; }
	}

	public bool Desbloqueado
	{
		get { return _desbloqueado; }
		set { _desbloqueado = value; }
	}

	public float TiempoEnTerminarlo
	{
		get { return _tiempoEnTerminarlo; }
		set { _tiempoEnTerminarlo = value; }
	}

	public int CofresAbiertos
	{
		get { return _cofresAbiertos; }
		set { _cofresAbiertos = value; }
	}

	public bool Terminado
	{
		get { return _terminado; }
		set { _terminado = value; }
	}

}
