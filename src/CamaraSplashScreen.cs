/*
 * Sharpens a pixelated splash image in six steps: each call to CambioDePixelado raises the
 * RetroPixel resolution one stage, and the first call also starts the object's sound.
 */
using UnityEngine;
using AlpacaSound;

public class CamaraSplashScreen : MonoBehaviour
{
    RetroPixel _retroPixel;
    int _contador;
    AudioSource _audio;

    // Start is called before the first frame update
    void Start()
    {
        _retroPixel = GetComponent<RetroPixel>();
        _contador = 0;
        _audio = GetComponent<AudioSource>();
    }

    public void CambioDePixelado()
    {
        // _contador values 0 to 5 map to resolutions of 3, 7, 15, 60, 200 and 2000 on both axes. A
        // seventh call reaches the default branch and changes nothing.
        switch (_contador)
        {
            case 0:
                // The sound plays only on the first stage.
                _audio.Play();
                _retroPixel.horizontalResolution = 3;
                _retroPixel.verticalResolution = 3;
                _contador++;
                break;
            case 1:
                _retroPixel.horizontalResolution = 7;
                _retroPixel.verticalResolution = 7;
                _contador++;
                break;
            case 2:
                _retroPixel.horizontalResolution = 15;
                _retroPixel.verticalResolution = 15;
                _contador++;
                break;
            case 3:
                _retroPixel.horizontalResolution = 60;
                _retroPixel.verticalResolution = 60;
                _contador++;
                break;
            case 4:
                _retroPixel.horizontalResolution = 200;
                _retroPixel.verticalResolution = 200;
                _contador++;
                break;
            case 5:
                _retroPixel.horizontalResolution = 2000;
                _retroPixel.verticalResolution = 2000;
                _contador++;
                break;
            default:
                break;
        }
    }
}
