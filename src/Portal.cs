/*
 * Handles one end of a two-way portal pair whose parent holds a PortalSistema. When the Player
 * enters the trigger, the portal replays its "Aura" particles and walks the player to its centre
 * with touch input off. It plays the entry sound and, 0.2 seconds later, asks the parent to move
 * the player to the other end. Leaving a trigger allows teleporting again after 0.6 seconds, so
 * arriving inside the other portal does not send the player straight back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour {

    PortalSistema _scriptSistema;
    ParticleSystem _particulasAction;
    AudioSource _sonidoEntrada;
    // Use this for initialization
    void Start()
    {
        this._scriptSistema = this.gameObject.transform.parent.gameObject.GetComponent<PortalSistema>();
        this._particulasAction = this.gameObject.transform.Find("Aura").gameObject.GetComponent<ParticleSystem>();

        this._particulasAction.gameObject.SetActive(false);

        _sonidoEntrada = this.gameObject.GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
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

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        { 
            Invoke("SePuedeTransportarATrue", 0.6f);
        }
    }

    IEnumerator Transportar(GameObject objeto, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        this._scriptSistema.Transportar(this.gameObject.name, objeto);

        // Clears the gate even when the parent did not teleport, so only a trigger exit reopens
        // it.
        this._scriptSistema._sePuedeTransportar = false;

        objeto.GetComponent<PlayerController>()._movimientoActivo = true;

    }


    void SePuedeTransportarATrue()
    {
        this._scriptSistema._sePuedeTransportar = true;
    }
}
