// Stand-in for Edy's Vehicle Physics (EVP): the vehicle, a plain input drive with the grip and drag of
// the ground's material, and the camera.
using System.Linq;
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
            GroundMaterial ground = Ground(rb);
            float grip = ground != null ? ground.grip : 1f, drag = ground != null ? ground.drag : 0f;
            Vector3 want = handbrakeInput > 0f ? Vector3.zero : t.forward * (throttle * maxSpeed * grip);
            rb.velocity = Vector3.MoveTowards(rb.velocity, want, maxSpeed * Time.fixedDeltaTime) * (1f - drag * Time.fixedDeltaTime);
            if (throttle != 0f)
            {
                t.Rotate(new Vector3(0f, steerInput * turnRate * Time.fixedDeltaTime * Mathf.Sign(throttle), 0f));
            }
        }

        /// <summary>
        /// The scene's entry for the ground under the vehicle: the first solid collider, not the
        /// vehicle's own, that a line 3 m down from its centre meets. Null off the ground.
        /// </summary>
        static GroundMaterial Ground(Rigidbody rb)
        {
            GroundMaterialManager manager = Object.FindObjectOfType<GroundMaterialManager>();
            Bounds below = new Bounds { center = rb.transform.position + Vector3.up * -1.5f, extents = new Vector3(0f, 1.5f, 0f) };
            Collider ground = Physics.OverlapSphere(rb.transform.position, 3f).FirstOrDefault(c => !c.isTrigger && c.attachedRigidbody != rb && c.bounds.Intersects(below));
            return manager != null && ground != null ? manager.GetGroundMaterial(ground.sharedMaterial) : null;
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
