// Stand-in for Edy's Vehicle Physics (EVP): the vehicle, a plain input drive and the camera.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public GameObject HeadLight, brakeLights, Cam;
        public AudioSource Horn;
        public Transform centerOfMass;
        public GameObject[] PassengersPaths;
    }

    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;
        public float forwardInput, reverseInput, steerInput, handbrakeInput;
        public float maxSpeed = 12f, turnRate = 60f;

        void FixedUpdate()
        {
            Rigidbody rb = target.GetComponent<Rigidbody>();
            if (rb.isKinematic) return;
            Transform t = target.transform;
            float throttle = forwardInput - Mathf.Abs(reverseInput);
            Vector3 v = rb.velocity;
            Vector3 want = handbrakeInput > 0f ? Vector3.zero : t.forward * (throttle * maxSpeed);
            rb.velocity = Vector3.MoveTowards(v, want, maxSpeed * Time.fixedDeltaTime);
            if (throttle != 0f)
            {
                t.Rotate(new Vector3(0f, steerInput * turnRate * Time.fixedDeltaTime * Mathf.Sign(throttle), 0f));
            }
        }
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }

    public class TireMarksRenderer : MonoBehaviour
    {
    }

    public class TireParticleEmitter : MonoBehaviour
    {
    }
}
