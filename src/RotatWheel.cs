/*
 * Unless stopped, spins the first four wheel meshes about local X by speed degrees each physics
 * step: speed 5 at a 0.02 s step is 250 degrees a second.
 */
using UnityEngine;

public class RotatWheel : MonoBehaviour
{
    public Transform[] wheelMesh;
    public float speed;
    public bool stopRotation;

    private void FixedUpdate()
    {
        if (!stopRotation)
        {
            wheelMesh[0].transform.Rotate(new Vector3(speed, 0, 0));
            wheelMesh[1].transform.Rotate(new Vector3(speed, 0, 0));          
            wheelMesh[2].transform.Rotate(new Vector3(speed, 0, 0));
            wheelMesh[3].transform.Rotate(new Vector3(speed, 0, 0));
        }
    }
}
