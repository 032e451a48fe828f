// Stand-in for the vehicle-controller asset, which is not on this machine: plain fields, and a bus that moves forward by its speed and halts while braked.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {

	public static RCCCarControllerV2 Instance;

	public bool steeringWheelControl;
	public bool useAccelerometerForSteer;
	public bool mobileController;
	public bool automaticGear = true;
	public float handbrakeInput;
	public bool Brake;
	// km/h
	public float speed;

	void Awake () {
		Instance = this;
	}

	void Update () {
		if (Brake)
			speed = System.Math.Max (0, speed - 30 * Time.deltaTime);
		transform.Translate (Vector3.forward * (speed / 3.6f * Time.deltaTime));
	}
}
