// Stand-in for Unity's Standard Assets waypoint scripts, written from their callers in src/: a circuit
// is a closed route through its children, and a tracker follows a car's progress along it.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour
    {
        public struct RoutePoint
        {
            public Vector3 position;
            public Vector3 direction;
        }

        Vector3[] Waypoints()
        {
            var points = new List<Vector3>();
            foreach (Transform child in transform)
                points.Add(child.position);
            return points.ToArray();
        }

        static float RouteLength(Vector3[] points)
        {
            float length = 0;
            for (int i = 0; i < points.Length; i++)
                length += Vector3.Distance(points[i], points[(i + 1) % points.Length]);
            return length;
        }

        public float Length => RouteLength(Waypoints());

        // The route turns smoothly through its corners: its direction at a point runs from the route
        // this far behind to this far ahead.
        const float Rounding = 10;

        // The point at a distance along the route, which goes round and round, and its direction there.
        public RoutePoint GetRoutePoint(float distance)
        {
            Vector3[] points = Waypoints();
            return new RoutePoint { position = Position(points, distance), direction = (Position(points, distance + Rounding) - Position(points, distance - Rounding)).normalized };
        }

        static Vector3 Position(Vector3[] points, float distance)
        {
            float length = RouteLength(points);
            distance = (distance % length + length) % length;
            for (int i = 0; ; i++)
            {
                Vector3 from = points[i], to = points[(i + 1) % points.Length];
                float leg = Vector3.Distance(from, to);
                if (distance <= leg || i == points.Length - 1)
                    return from + (to - from) * (distance / leg);
                distance -= leg;
            }
        }
    }

    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;
        public float lookAhead = 10;

        // Grows as the car goes forward along the route and does not wrap.
        public float progressDistance;
        public WaypointCircuit.RoutePoint progressPoint;
        // A point ahead on the route, facing along it.
        public Transform target;

        void Start()
        {
            target = new GameObject(name + " Waypoint Target").transform;
            Update();
        }

        void Update()
        {
            for (int i = 0; i < 100; i++)
            {
                progressPoint = circuit.GetRoutePoint(progressDistance);
                float passed = Vector3.Dot(transform.position - progressPoint.position, progressPoint.direction);
                if (passed < 0.01f)
                    break;
                progressDistance += passed;
            }
            WaypointCircuit.RoutePoint ahead = circuit.GetRoutePoint(progressDistance + lookAhead);
            target.position = ahead.position;
            target.rotation = Quaternion.LookRotation(ahead.direction, Vector3.up);
        }
    }
}
