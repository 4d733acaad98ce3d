/*
 * Loads the scene-transition background and logo from Resources and works out a full-screen
 * rectangle plus one that centres the logo at its own pixel size.
 */
using UnityEngine;

public class ImagenEntreEscenas{
	public Texture2D _fondoEntreEscenas;
	public Texture2D _fondoLogoEntreEscenas;
	public Vector2 _dimensionesPantalla;
	public Vector2 _centroPantalla;
	public Rect _rectanguloPantalla;
	public Rect _rectanguloLogo;

	public ImagenEntreEscenas(){
		_fondoEntreEscenas = Resources.Load<Texture2D> ("Images/fondo");
		_fondoLogoEntreEscenas = Resources.Load<Texture2D> ("Images/logo");
		_dimensionesPantalla.x = Screen.width;
		_dimensionesPantalla.y = Screen.height;
		_centroPantalla.x = Screen.width * 0.5f;
		_centroPantalla.y = Screen.height * 0.5f;
		_rectanguloPantalla = new Rect (0, 0, _dimensionesPantalla.x, _dimensionesPantalla.y);
		// Screen size is read once here; a 1920x1080 screen with a 400x200 logo puts the logo
		// rectangle at 760, 440.
		float posX = (Screen.width - _fondoLogoEntreEscenas.width) / 2f;
		float posY = (Screen.height - _fondoLogoEntreEscenas.height) / 2f;
		_rectanguloLogo = new Rect (posX, posY, _fondoLogoEntreEscenas.width, _fondoLogoEntreEscenas.height);
	}
}
