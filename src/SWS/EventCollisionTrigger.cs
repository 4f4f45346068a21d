/*
 * Invokes a UnityEvent when something enters this trigger or collides with it, each path
 * switchable, and offers ApplyForce as a handler that blasts nearby bodies outward.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class EventCollisionTrigger : MonoBehaviour
    {
        public UnityEvent myEvent;
        public bool onTrigger = true;
        public bool onCollision = true;

        void OnTriggerEnter(Collider other)
        {
            if (!onTrigger) return;

            myEvent.Invoke();
        }

        void OnCollisionEnter(Collision other)
        {
            if (!onCollision) return;

            myEvent.Invoke();
        }

        /// <summary>
        /// Stops navMove navigators within 5 units and turns off their NavMeshAgent so physics can
        /// move them, then pushes every rigidbody in range with an explosion of strength power.
        /// </summary>
        public void ApplyForce(int power)
        {
            Vector3 explosionPos = transform.position;
            float radius = 5f;

            Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
            foreach (Collider hit in colliders)
            {
                //stop navigators
                navMove navi =  hit.GetComponent<navMove>();
                if (navi != null)
                {
                    navi.Stop();
                    hit.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    // A non-trigger collider lets the pushed body collide rather than pass through
                    // things.
                    hit.isTrigger = false;
                }

                Rigidbody rb = hit.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // Force falls to zero at the 5-unit radius, and an upwards modifier of 100
                    // puts the apparent blast point far below, so bodies are thrown mostly upward.
                    rb.AddExplosionForce(power, explosionPos, radius, 100f);
                }
            }
        }
    }
}
