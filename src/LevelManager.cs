/*
 * Sets up the gameplay scene once, in Awake, from values the menu saved in PlayerPrefs. It applies
 * the saved volume to the music, then uses the saved level number (1 to 13) to turn on one vehicle
 * object and one level object, to place the shared RCCCarControllerV2 instance at that level's
 * position and rotation, and to load that level's minutes and seconds into the scene's Timer. It
 * then applies the saved control scheme and gearbox to the same controller and switches it to
 * mobile control.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// One entry per level: level n turns on Levels[n-1].
	/// </summary>
	public GameObject[] Levels;

	/// <summary>
	/// Spawn positions indexed like Levels, so level n uses Pos[n-1] in world space and Rot[n-1] as
	/// local Euler angles in degrees.
	/// </summary>
	public Vector3[] Pos;
	public Vector3[] Rot;
	/// <summary>
	/// Picked by a fixed map rather than by level index: levels 1 and 2 use 0; levels 3, 5, 8 and
	/// 11 use 1; levels 4, 6, 7, 9 and 12 use 2; levels 10 and 13 use 3. The array therefore needs
	/// at least four entries.
	/// </summary>
	public GameObject[]		Vehicles;

	public GameObject	Cameramain;

	/// <summary>
	/// Per-level countdown start, with x as minutes and y as seconds; for example, timer[2] = (3,
	/// 30) starts level 3 at 3:30.
	/// </summary>
	public Vector2[] timer;

	public AudioSource Music;

	void Awake(){

		// Falls back to 0.5 when no volume is saved; the menu writes this key when its settings
		// panel closes.
		Music.volume = PlayerPrefs.GetFloat ("Volume" , 0.5f);

		// Replaces any Inspector value with the GameObject of whichever Camera FindObjectOfType
		// returns.
		Cameramain = FindObjectOfType<Camera> ().gameObject;

		// GetInt returns 0 for a missing key, so 0 or any number outside 1 to 13 matches no
		// branch, and no vehicle, level, spawn point or timer is set up.
		if (PlayerPrefs.GetInt ("Level") == 1) {
			Vehicles [0].SetActive (true);
			Levels [0].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [0];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [0];
			// Needs a Timer in the scene; each branch looks it up twice, once for minutes and once
			// for seconds.
			FindObjectOfType<Timer> ().minutes = timer [0].x;
			FindObjectOfType<Timer> ().seconds = timer [0].y;
		} else if (PlayerPrefs.GetInt ("Level") == 2) {
			Vehicles [0].SetActive (true);
			Levels [1].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [1];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [1];
			FindObjectOfType<Timer> ().minutes = timer [1].x;
			FindObjectOfType<Timer> ().seconds = timer [1].y;
		} else if (PlayerPrefs.GetInt ("Level") == 3) {
			Vehicles [1].SetActive (true);
			Levels [2].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [2];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [2];
			FindObjectOfType<Timer> ().minutes = timer [2].x;
			FindObjectOfType<Timer> ().seconds = timer [2].y;
		} else if (PlayerPrefs.GetInt ("Level") == 4) {
			Vehicles [2].SetActive (true);
			Levels [3].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [3];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [3];
			FindObjectOfType<Timer> ().minutes = timer [3].x;
			FindObjectOfType<Timer> ().seconds = timer [3].y;
		} else if (PlayerPrefs.GetInt ("Level") == 5) {
			Vehicles [1].SetActive (true);
			Levels [4].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [4];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [4];
			FindObjectOfType<Timer> ().minutes = timer [4].x;
			FindObjectOfType<Timer> ().seconds = timer [4].y;
		} else if (PlayerPrefs.GetInt ("Level") == 6) {
			Vehicles [2].SetActive (true);
			Levels [5].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [5];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [5];
			FindObjectOfType<Timer> ().minutes = timer [5].x;
			FindObjectOfType<Timer> ().seconds = timer [5].y;
		} else if (PlayerPrefs.GetInt ("Level") == 7) {
			Vehicles [2].SetActive (true);
			Levels [6].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [6];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [6];
			FindObjectOfType<Timer> ().minutes = timer [6].x;
			FindObjectOfType<Timer> ().seconds = timer [6].y;
		} else if (PlayerPrefs.GetInt ("Level") == 8) {
			Vehicles [1].SetActive (true);
			Levels [7].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [7];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [7];
			FindObjectOfType<Timer> ().minutes = timer [7].x;
			FindObjectOfType<Timer> ().seconds = timer [7].y;
		} else if (PlayerPrefs.GetInt ("Level") == 9) {
			Vehicles [2].SetActive (true);
			Levels [8].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [8];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [8];
			FindObjectOfType<Timer> ().minutes = timer [8].x;
			FindObjectOfType<Timer> ().seconds = timer [8].y;
		} else if (PlayerPrefs.GetInt ("Level") == 10) {
			// Levels 10 and 13 are the only ones that use Vehicles[3].
			Vehicles [3].SetActive (true);
			Levels [9].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [9];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [9];
			FindObjectOfType<Timer> ().minutes = timer [9].x;
			FindObjectOfType<Timer> ().seconds = timer [9].y;
		} else if (PlayerPrefs.GetInt ("Level") == 11) {
			Vehicles [1].SetActive (true);
			Levels [10].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [10];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [10];
			FindObjectOfType<Timer> ().minutes = timer [10].x;
			FindObjectOfType<Timer> ().seconds = timer [10].y;
		} else if (PlayerPrefs.GetInt ("Level") == 12) {
			Vehicles [2].SetActive (true);
			Levels [11].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [11];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [11];
			FindObjectOfType<Timer> ().minutes = timer [11].x;
			FindObjectOfType<Timer> ().seconds = timer [11].y;
		} else if (PlayerPrefs.GetInt ("Level") == 13) {
			Vehicles [3].SetActive (true);
			Levels [12].gameObject.SetActive (true);
			RCCCarControllerV2.Instance.transform.position = Pos [12];
			RCCCarControllerV2.Instance.transform.localEulerAngles = Rot [12];
			FindObjectOfType<Timer> ().minutes = timer [12].x;
			FindObjectOfType<Timer> ().seconds = timer [12].y;
		}
		


		// Arrows clears both steering flags, Steering turns on wheel control only, and Tilt turns
		// on accelerometer steering only; any other value leaves the controller as it was. The
		// menu saves Arrows on its first start, so the key is normally set.
		if (PlayerPrefs.GetString ("Controls") == "Arrows") {
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl =false;
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;

		}
		else if(PlayerPrefs.GetString ("Controls") == "Steering") {
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl =true;
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
		
		}else if(PlayerPrefs.GetString ("Controls") == "Tilt") {
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl =false;
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
		}

		// Automatic or Manual sets the bus's gearbox; an unset or unknown value leaves the bus's own.
		if (PlayerPrefs.GetString ("Gearbox") == "Automatic") {
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().automaticGear = true;
		}
		else if(PlayerPrefs.GetString ("Gearbox") == "Manual") {
			RCCCarControllerV2.Instance.gameObject.GetComponent<RCCCarControllerV2>().automaticGear = false;
		}
			
		// Set whatever level, controls or gearbox were chosen.
		RCCCarControllerV2.Instance.mobileController = true;

	}

	
	void Update () {
		
	}




}
