using UnityEngine;

public class ColliderPlataforma : MonoBehaviour
{
   StateManager _manager;

	// Start is called before the first frame update
	void Start()
    {
        _manager = GameObject.Find("GameManager").GetComponent<StateManager>();
        // Once the saved flag is set, the collider removes itself one second after load.
        if (_manager.gameDataRef._datosGuardadosRef.PosicionamientoPlataforma)
        {
            Destroy(this.gameObject, 1f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
		// Only the Player sets the saved flag; the object is destroyed after one second.
		if(other.gameObject.tag == "Player")
		{
            // The first time on the platform, the cloud-save question is asked.
            if (!_manager.gameDataRef._datosGuardadosRef.PosicionamientoPlataforma)
                FindObjectOfType<HUDGuardarPartida>().MostrarPanel();
            _manager.gameDataRef.PosicionamientoPlataformaATrue();
            Destroy(this.gameObject,1f);
		}
    }
}
