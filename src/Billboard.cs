/*
 * Each frame, turns the object so it faces the main camera's position, with world up kept as up.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(Camera.main.transform.position, Vector3.up);
    }

}
