using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenLogo : MonoBehaviour {

    #region ATRIBUTOS

    public Animator _animLogo;

    #endregion

    #region FUNCIONES
    // Use this for initialization
    void Start () {
        // The logo animation starts 2 s after load and the next scene loads 4 s later, 6 s in all.
        Invoke("EjecutarAnimacion", 2f);
    }

    // Los siguientes metodos son invocados en la velocidad indicada en el metodo Start
    void EjecutarAnimacion () {
        _animLogo.SetTrigger("Animacion");
        Invoke("nextScene", 4f);
    }

    void nextScene () {
        SceneManager.LoadScene("EscenaSplashScreen");
    }
    #endregion
}
