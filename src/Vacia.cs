/*
 * Waits three seconds after Start, then loads the splash logo scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Vacia : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
        Invoke("nextScene", 3f);
        
	}

    void nextScene()
    { 
        SceneManager.LoadScene("EscenaSplashScreenLogo");
    }
}
