using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class BrakeLight : MonoBehaviour
    {
        public CarController car;  // car for which to show brake lights

        private Light m_Light; // The light component

        void Start()
        {
            m_Light = GetComponent<Light>();
        }

        // Update is called once per frame
        private void Update()
        {
            // The light is lit only while the car controller reports a positive brake input, and
            // this is re-read every frame.
            m_Light.enabled = car.BrakeInput > 0f;
        }
    }
}
