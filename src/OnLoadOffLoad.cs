/*
 * Serves as a bus-stop trigger zone, with StartingPoint choosing pick-up or drop-off behaviour.
 * Entering the zone engages the handbrake and sets the static BusIsOnStop, which passengers read.
 * While the bus stays inside with EnableBrake set and speed below 2, a starting point shows
 * luggage and P1D and hides P1S's first child, while an end point hides luggage, calls
 * LevelCompleteFunc and sets Time.timeScale to 0. Both clear EnableBrake through a 0.1 second
 * Invoke, after which staying inside releases the brake. Leaving a starting point disables P1S's
 * BoxCollider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class OnLoadOffLoad : MonoBehaviour {

	/// <summary>
	/// Shared by every stop zone in the scene; each zone's Start resets it to false.
	/// </summary>
	public static bool BusIsOnStop;
	public static int Counter;
	public GameObject luggage;

	private int levelNo;

	public bool EnableBrake;

	public bool StartingPoint;

	public GameObject P1S;	public GameObject P1D;

	void Start ()
	{
		BusIsOnStop = false;
		levelNo = PlayerPrefs.GetInt ("Level");
	}

	void Update ()
	{
		
	}
			
	void OnTriggerEnter(Collider col){

		if (StartingPoint) {
			#region Bus_Stop_Brake
			if (col.GetComponent<RCCCarControllerV2> ()) {
				
				{
					
					RCCCarControllerV2.Instance.handbrakeInput = 1;
					RCCCarControllerV2.Instance.Brake=true;
					BusIsOnStop = true;
					EnableBrake = true;}
		
			}
			#endregion
		} else {
			{
				// Unlike the starting-point branch, this one does not check what entered.
				RCCCarControllerV2.Instance.handbrakeInput = 1;
				RCCCarControllerV2.Instance.Brake=true;
				BusIsOnStop = true;
				EnableBrake = true;}


		}
	}

	void OnTriggerStay(Collider col){

	

		if (StartingPoint) {
			#region Bus_Stop_Brake
			if (col.GetComponent<RCCCarControllerV2> () && EnableBrake) {
				print ("Start Point");

				{
					
					RCCCarControllerV2.Instance.handbrakeInput = 1;
					RCCCarControllerV2.Instance.Brake=true;
					BusIsOnStop = true;
					if (RCCCarControllerV2.Instance.speed < 2) {
						luggage.SetActive (true);
						P1D.SetActive (true);

						// The short delay lets this branch run on later frames before the brake is
						// released.
						Invoke ("DisableBrakeFunc" ,0.1f);

						P1S.transform.GetChild (0).gameObject.SetActive (false);
			
					}
				}
		
			} else if (!EnableBrake) {
				print ("Endpoint");
				RCCCarControllerV2.Instance.handbrakeInput = 0;
				RCCCarControllerV2.Instance.Brake=false;

			}
			#endregion
		} else {
			{
				if (col.GetComponent<RCCCarControllerV2> () && EnableBrake) {
			
					{
					
						RCCCarControllerV2.Instance.handbrakeInput = 1;
						RCCCarControllerV2.Instance.Brake=true;
						BusIsOnStop = true;
						if (RCCCarControllerV2.Instance.speed < 2) {
							{
								luggage.SetActive (false);
							
								GameManagerScript.Instance.LevelCompleteFunc ();
								Time.timeScale = 0;
								// Invoke runs on scaled time, so with timeScale at 0
								// DisableBrakeFunc waits until time resumes.
								Invoke ("DisableBrakeFunc" ,0.1f);
								
							}
						}
					}
		
				} else if (!EnableBrake) {

					RCCCarControllerV2.Instance.handbrakeInput = 0;
					RCCCarControllerV2.Instance.Brake=false;
				
				}
			}


		}
	}
		
	void OnTriggerExit(Collider col){


		if (StartingPoint) {
			P1S.GetComponent<BoxCollider> ().enabled = false;
			 {
				if (col.GetComponent<RCCCarControllerV2> ()) {
				
					{
					
						RCCCarControllerV2.Instance.handbrakeInput = 1;
						RCCCarControllerV2.Instance.Brake=false;
						BusIsOnStop = false;}
		
				}
			}
		}
		
	}
	 		
	void DisableBrakeFunc()
	{
		EnableBrake = false;
	}


}
