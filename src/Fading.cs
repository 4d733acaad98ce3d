/*
 * Draws a full-screen texture with a centred logo on each OnGUI call, moving alpha toward 0 or 1
 * by fadeSpeed per second. It starts opaque with alpha falling, and BeginFade(-1) restarts that
 * fall after each level load.
 */
using UnityEngine;

public class Fading : MonoBehaviour
{
	public Texture2D fadeOutTexture;

    public Texture2D _logo;

    public float fadeSpeed = 0.8f;

    private int drawDepth = -1000;

    private float alpha = 1.0f;
    private int fadeDir = -1;

    void OnGUI()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;

        alpha = Mathf.Clamp01(alpha);
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;

        // Pintamos la textura negra...
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);

        float logoX = (Screen.width - _logo.width) * 0.5f;
        float logoY = (Screen.height - _logo.height) * 0.5f;

        // Pintamos el logo de la compañía...
        GUI.DrawTexture( new Rect( logoX, logoY, _logo.width, _logo.height ), _logo, ScaleMode.ScaleToFit, true );
    }

    /// <summary>
    /// Returns fadeSpeed so a caller can wait about 1/fadeSpeed seconds, which is 1.25 at 0.8.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }

    void OnLevelWasLoaded()
    {
        BeginFade(-1);
    }
}
