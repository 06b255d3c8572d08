// Stand-in for Unity's Standard Assets car scripts, written from their callers in src/: the car
// controller drives the car's Rigidbody along its forward direction, the AI control steers it toward
// a target, and the car audio is the engine sound component, of which nothing is called.
using UnityEngine;
using UnityStandardAssets.Utility;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float topSpeed = 150;    // km/h
        public float acceleration = 8;  // m/s² at full throttle
        public float braking = 20;      // m/s² at full footbrake
        public float reverseSpeed = 5;  // m/s
        public float turnRate = 60;     // degrees a second at full lock and speed
        public float rolling = 2;       // m/s² lost when neither throttle nor brake is on

        public float MaxSpeed => topSpeed;
        public float CurrentSpeed => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        public float BrakeInput { get; private set; }

        // Positive accel drives forward, negative footbrake brakes and then reverses slowly, with
        // neither the car rolls to a stop, a handbrake above 0 holds it; steering turns it by its speed.
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            BrakeInput = -Mathf.Clamp(footbrake, -1, 0);
            handbrake = Mathf.Clamp(handbrake, 0, 1);

            var body = GetComponent<Rigidbody>();
            float dt = Time.deltaTime;
            float speed = Vector3.Dot(body.velocity, transform.forward);
            if (handbrake > 0)
                speed = 0;
            else if (BrakeInput > 0)
                speed = speed > 0 ? Mathf.Max(0, speed - BrakeInput * braking * dt) : Mathf.Max(-reverseSpeed, speed - BrakeInput * acceleration * dt);
            else if (accel > 0)
                speed = Mathf.Min(topSpeed / 3.6f, speed + accel * acceleration * dt);
            else
                speed -= Mathf.Clamp(speed, -rolling * dt, rolling * dt);

            transform.Rotate(0, steering * turnRate * Mathf.Clamp(speed / 10, -1, 1) * dt, 0);
            body.velocity = transform.forward * speed + Vector3.up * body.velocity.y;
        }
    }

    public class CarAIControl : MonoBehaviour
    {
        public bool handControl;   // set while something else drives the car
        public float steerAngle = 30;   // angle to the target that gives full lock
        public float cautiousness = 0.7f;   // share of the top speed given up at full lock

        private Transform m_Target;

        public void SetTarget(Transform target)
        {
            m_Target = target;
        }

        void FixedUpdate()
        {
            if (handControl)
                return;
            Transform target = m_Target ? m_Target : GetComponent<WaypointProgressTracker>().target;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (target.position - transform.position);
            float steer = Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / steerAngle, -1, 1);
            // Slows down into turns.
            var car = GetComponent<CarController>();
            bool tooFast = car.CurrentSpeed > car.MaxSpeed * (1 - Mathf.Abs(steer) * cautiousness);
            car.Move(steer, tooFast ? 0 : 1, tooFast ? -1 : 0, 0);
        }
    }

    public class CarAudio : MonoBehaviour { }
}
