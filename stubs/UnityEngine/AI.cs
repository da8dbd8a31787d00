// Plain stand-in for Unity's navigation agent: no navmesh, the agent walks in a straight line to its destination.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        [NonSerialized] private Vector3 target;

        public Vector3 velocity { get; private set; }
        public bool hasPath { get; private set; }
        public float remainingDistance { get; private set; }
        public Vector3 destination { get => this.target; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            this.hasPath = true;
            this.remainingDistance = Vector3.Distance(this.transform.position, target);
            return true;
        }

        public void ResetPath()
        {
            this.hasPath = false;
            this.remainingDistance = 0;
            this.velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            this.transform.position = newPosition;
            ResetPath();
            return true;
        }


        private void Update()
        {
            float dt = Time.deltaTime;
            if (!this.hasPath || this.isStopped || dt <= 0)
            {
                this.velocity = Vector3.zero;
                return;
            }
            Vector3 from = this.transform.position;
            float left = Vector3.Distance(from, this.target);
            // Full speed from the first frame and no turning here; Unity's agent speeds up by its
            // acceleration setting and turns the transform by its angular speed.
            Vector3 to = Vector3.MoveTowards(from, this.target, Mathf.Min(this.speed * dt, Mathf.Max(0, left - this.stoppingDistance)));
            this.transform.position = to;
            this.velocity = (to - from) / dt;
            this.remainingDistance = Vector3.Distance(to, this.target);
            if (this.remainingDistance <= this.stoppingDistance || to == this.target) this.hasPath = false;
        }
    }
}
