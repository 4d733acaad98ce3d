/*
 * Serializable world record holding a name and a list of Nivel entries; the default constructor
 * builds StateManager.NumNiveles locked levels named by their index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Mundo 
{
	[SerializeField]
	private string _nombre;
	[SerializeField]
	private List<Nivel> _niveles;

	public Mundo()
	{
		_nombre = "-";
		_niveles = new List<Nivel>();

		for (int i = 0; i < TotalNiveles; i++)
		{
			Nivel nivel = new Nivel();

			if (i == 0) {
				nivel.Desbloqueado = false;
			} else {

				nivel.Desbloqueado = false;
			}
			// Names run from nivel0 upward; with three levels they are nivel0, nivel1 and nivel2.
			nivel.Nombre = "nivel" + i;
			_niveles.Add(nivel);
		}
	}

	public Mundo(string nombre, List<Nivel> niveles)
	{
		_nombre = nombre;
		_niveles = niveles;
	}


	public string Nombre
	{
		get { return _nombre; }
		set { _nombre = value; }
	}

	public List<Nivel> Niveles
	{
		get { return _niveles; }
		set { _niveles = value; }
	}

	public int TotalNiveles
	{
		get { return StateManager.NumNiveles; }
	}

}
