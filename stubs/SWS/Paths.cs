// Stand-in for Simple Waypoint System (SWS): waypoint paths and walkers.
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed;
        public bool reverse, moveToPath;
        public UnityEvent movementEndEvent = new UnityEvent();
        int next;
        bool moving, paused;

        public void StartMove()
        {
            Transform[] w = pathContainer.waypoints;
            // The walker stays with its path from here on, and moves with it (a seat path with its vehicle).
            transform.parent = pathContainer.transform;
            next = reverse ? w.Length - 1 : 0;
            if (!moveToPath) transform.position = w[next].position;
            moving = true;
            paused = false;
        }

        public void Pause(float seconds = 0f)
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        void Update()
        {
            if (!moving || paused) return;
            Transform[] w = pathContainer.waypoints;
            float step = speed * Time.deltaTime;
            while (moving)
            {
                Vector3 to = w[next].position - transform.position;
                if (to.magnitude > step)
                {
                    transform.position += to.normalized * step;
                    return;
                }
                transform.position = w[next].position;
                step -= to.magnitude;
                if (next == (reverse ? 0 : w.Length - 1))
                {
                    moving = false;
                    movementEndEvent.Invoke();
                }
                else
                {
                    next += reverse ? -1 : 1;
                }
            }
        }
    }

    public class navMove : MonoBehaviour
    {
        public void Stop()
        {
            UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            if (agent != null) agent.enabled = false;
        }
    }
}
