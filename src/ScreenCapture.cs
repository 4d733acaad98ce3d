using UnityEngine;
using System.Collections;

// Captura la pantalla al perder la partida y la muestra en el panel de GameOver
public class ScreenCapture : MonoBehaviour {

	public void TomarScreenShot(){
		StartCoroutine(Capturar());
	}

	IEnumerator Capturar(){
		// Se espera un frame para que la escena este pintada
		yield return null;

		Texture2D imagen = new Texture2D(Screen.width, Screen.height);
		imagen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		imagen.Apply();

		//Imagen que se comparte desde StateManager.Compartir
		System.IO.File.WriteAllBytes(Application.persistentDataPath + "/SavedScreen.png", imagen.EncodeToPNG());

		StateManager manager = FindObjectOfType<StateManager>();
		manager._audioEngine.ReproducirSonidoFoto();

		PanelFinalGameOver panel = GameObject.Find("Canvas/PanelGameOver").GetComponent<PanelFinalGameOver>();
		panel.AsignarScreenShot(imagen);
		panel.FaseFinalNivel();
	}
}
