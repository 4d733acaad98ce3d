using UnityEngine;

/// <summary>
/// Smoothly follows the object tagged Player while the position is not locked.
/// </summary>
public class CamaraController : MonoBehaviour
{
    public float dampTime = 0.3f;                // Tiempo que tarda la camera en alcanzar el target con velocidad velocity 

    GameObject _player;
    Transform target;
    bool _bloquearPosicion;

    Vector3 velocity = Vector3.zero;             // velocity aumentan cada frame, tambien suelo reibir el valor de la velocidad del jugador, para el punto de transicion no es necesario

    private void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        target = _player.transform;
        _bloquearPosicion = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (target && !_bloquearPosicion)
        {
            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);

            // Offset from the world point at viewport centre 20 units ahead to the target. Moving
            // by it centres the target at that depth.
            Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 20));

            Vector3 destination = transform.position + delta;

            // Velocity carries between frames. dampTime 0.3 means the camera catches up in roughly
            // 0.3 s.
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }

    public bool GetBloquearPosicion()
    {
        return _bloquearPosicion;
    }

    public void SetBloquearPosicion(bool bloquear)
    {
        _bloquearPosicion = bloquear;
    }
}
