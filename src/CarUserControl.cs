using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;

[RequireComponent(typeof (CarController))]
public class CarUserControl : MonoBehaviour
{
    private CarController m_Car; // the car controller we want to use


    private void Awake()
    {
        // get the car controller
        m_Car = GetComponent<CarController>();
    }


    /// <summary>
    /// Input is read in FixedUpdate so that it matches the physics steps.
    /// </summary>
    private void FixedUpdate()
    {
        // pass the input to the car!
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");
        float handbrake = Input.GetAxis("Jump");
        // The vertical axis feeds both the accelerator and the footbrake. The controller uses
        // positive values as throttle and negative values as braking.
        m_Car.Move(h, v, v, handbrake);
    }
}
