/*
 * Entry side of a one-way portal whose parent holds a PortalSistemaUnaDireccion. An object named
 * "Destino" with this component only hides its "ParticulaTeleport" effect and never starts a
 * teleport. On any other portal, when the Player enters, the "Aura" particles replay and the
 * player is walked toward the portal with touch input off. The entry sound plays, and 0.2 seconds
 * later the parent moves the player to Destino and touch input returns. There is no re-entry gate
 * because arriving at Destino triggers nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PortalUnaDireccion : MonoBehaviour
{

    PortalSistemaUnaDireccion _scriptSistema;
    ParticleSystem _particulasAction;
    AudioSource _sonidoEntrada;
    // Use this for initialization
    void Start()
    {
        this._scriptSistema = this.gameObject.transform.parent.gameObject.GetComponent<PortalSistemaUnaDireccion>();
        this._particulasAction = this.gameObject.transform.Find("Aura").gameObject.GetComponent<ParticleSystem>();
        this._particulasAction.gameObject.SetActive(false);

        if (this.gameObject.name == "Destino")
        {
            GameObject particulasDestino = this.gameObject.transform.Find("ParticulaTeleport").gameObject;
            particulasDestino.SetActive(false);
        }

        _sonidoEntrada = this.gameObject.GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && this.gameObject.name != "Destino")
        {
            // Stopping first restarts the effect from its beginning if an earlier play is still
            // running.
            if (this._particulasAction.isPlaying)
            {
                this._particulasAction.Stop();
            }

            this._particulasAction.gameObject.SetActive(true);

            this._particulasAction.Play();

            other.gameObject.GetComponent<PlayerController>().RecorridoFinalNivel(this.gameObject.transform);

            _sonidoEntrada.Play();

            StartCoroutine(Transportar(other.gameObject, 0.20f));
        }
    }

    IEnumerator Transportar(GameObject objeto, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        this._scriptSistema.Transportar(objeto);

        objeto.GetComponent<PlayerController>()._movimientoActivo = true;
    }
}
