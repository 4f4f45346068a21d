using UnityEngine;

/// <summary>
/// Needs at least four entries in wheelMesh, and only the first four spin.
/// </summary>
public class RotatWheel : MonoBehaviour
{
    public Transform[] wheelMesh;
    public float speed;
    public bool stopRotation;

    private void FixedUpdate()
    {
        if (!stopRotation)
        {
            // The spin is per physics step, so speed 6 at a 50 Hz fixed step is roughly 300
            // degrees per second.
            wheelMesh[0].transform.Rotate(new Vector3(wheelMesh[0].transform.localRotation.x + speed, wheelMesh[0].transform.localRotation.y, wheelMesh[0].transform.localRotation.z));
            wheelMesh[1].transform.Rotate(new Vector3(wheelMesh[1].transform.localRotation.x + speed, wheelMesh[1].transform.localRotation.y, wheelMesh[1].transform.localRotation.z));          
            wheelMesh[2].transform.Rotate(new Vector3(wheelMesh[2].transform.localRotation.x + speed, wheelMesh[2].transform.localRotation.y, wheelMesh[2].transform.localRotation.z));
            wheelMesh[3].transform.Rotate(new Vector3(wheelMesh[3].transform.localRotation.x + speed, wheelMesh[3].transform.localRotation.y , wheelMesh[3].transform.localRotation.z));
        }
    }
}
