/*
 * Each press of the chosen key gives the attached rigidbody an instant velocity change along a set
 * direction.
 */
using UnityEngine;

namespace EVP
{
    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyImpulse : MonoBehaviour {

        Rigidbody m_rigidbody;

        public float velocity = 6f;
        public Vector3 direction = Vector3.up;
        public KeyCode key = KeyCode.E;


        void OnEnable()
        {
            m_rigidbody = GetComponent<Rigidbody>();
        }

        void Update()
        {
            if (Input.GetKeyDown(key))
            {
                // Normalizing makes velocity the exact speed added whatever the length of
                // direction, and VelocityChange ignores mass.
                m_rigidbody.AddForce(direction.normalized * velocity, ForceMode.VelocityChange);
            }
        }
    }
}
