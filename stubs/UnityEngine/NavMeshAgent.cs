// Stand-in for Unity's navigation agent. There is no nav mesh: the agent walks a straight line over
// the horizontal plane (its height stays as it is) toward its destination at its speed, and turns to
// face the way it moves. It does nothing while stopped or disabled.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, stoppingDistance;
        [NonSerialized] bool stopped, hasDestination;
        [NonSerialized] Vector3 target;

        public bool isStopped { get => stopped; set => stopped = value; }
        public Vector3 destination { get => hasDestination ? target : transform.position; set => SetDestination(value); }

        public bool SetDestination(Vector3 point)
        {
            target = point;
            hasDestination = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasDestination = false;
            return true;
        }

        void Update()
        {
            if (stopped || !hasDestination) return;
            var t = transform;
            var pos = t.position;
            var d = new Vector3(target.x - pos.x, 0f, target.z - pos.z);
            float dist = d.magnitude, left = dist - stoppingDistance;
            if (left <= 1e-4f) return;
            t.position = pos + d / dist * Mathf.Min(speed * Time.deltaTime, left);
            t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(d), angularSpeed * Time.deltaTime);
        }
    }
}
