/*
 * Moves the player between two child portals; the Portal component on each child calls Transportar
 * with its own name. The _sePuedeTransportar flag works as a one-shot gate: a teleport clears it,
 * and only Portal sets it again after the player leaves a trigger. While it is false, calls do
 * nothing.
 */
using UnityEngine;

public class PortalSistema : MonoBehaviour
{

    [HideInInspector]
    public bool _sePuedeTransportar;

    private Vector3 _posicionPortal1;
    private Vector3 _posicionPortal2;

    private void Awake()
    {
        _sePuedeTransportar = true;
    }

    // Use this for initialization
    void Start()
    {
        foreach (Transform hijo in this.transform)
        {
            if (hijo.name == "Portal1")
            {
                _posicionPortal1 = hijo.position;

            }
            else
            {
                // Any child not named Portal1 counts as the second portal; with more than two
                // children, the last one in order wins.
                _posicionPortal2 = hijo.position;
            }
        }

    }

    public void Transportar(string origen, GameObject player)
    {

        if (this._sePuedeTransportar)
        {
            this._sePuedeTransportar = false;

            PlayerController controlerPlayer = player.GetComponent<PlayerController>();

            controlerPlayer.ResetearRutaPlayer();

            if (origen == "Portal1")
            {
                // The agent is disabled while the transform is set, so it does not hold the old
                // position, and re-enabled at the destination.
                controlerPlayer._navAgent.enabled = false;
                player.transform.position = _posicionPortal2;
                controlerPlayer._movimientoActivo = true;
                controlerPlayer._navAgent.enabled = true;
            }
            else
            {
                controlerPlayer._navAgent.enabled = false;
                player.transform.position = _posicionPortal1;
                controlerPlayer._movimientoActivo = true;
                controlerPlayer._navAgent.enabled = true;
            }
        }
        
    }
}
