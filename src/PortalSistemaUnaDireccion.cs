/*
 * Teleports the player to the child named "Destino", whose position is cached in Start and stays
 * at the world origin if no such child exists. The NavMeshAgent is disabled around the move, and
 * touch movement is turned back on.
 */
using UnityEngine;

public class PortalSistemaUnaDireccion : MonoBehaviour
{

    private Vector3 _posicionDestino;

    // Use this for initialization
    void Start()
    {
        foreach (Transform hijo in this.transform)
        {
            if (hijo.name == "Destino")
            {
                _posicionDestino = hijo.position;
            }
        }

    }

    public void Transportar(GameObject player)
    {
        PlayerController controlerPlayer = player.GetComponent<PlayerController>();
        controlerPlayer.ResetearRutaPlayer();
        controlerPlayer._navAgent.enabled = false;
        player.transform.position = _posicionDestino;

        controlerPlayer._movimientoActivo = true;
        controlerPlayer._navAgent.enabled = true;

    }
}
