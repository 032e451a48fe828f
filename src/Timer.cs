/*
 * Counts down the minutes and seconds that LevelManager sets, shows them as mm:ss in this object's
 * Text, and calls GameOverFunc once, when minutes drop below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	public Text CounterText;
	public float seconds;
	public float minutes;

	public bool timeOver;

	bool Once;

	void Start () {
		CounterText = GetComponent<Text> ();
	Once = true;
	}
	
	void Update () {
		if (timeOver == false) {
			seconds -= Time.deltaTime;
			if (seconds <= 0) {
				minutes -= 1;
				seconds = 59;
			}
			if (minutes < 0)
				timeOver = true;
		} else {
			if (timeOver == true) {
				minutes = 0;
				seconds = 0;
				if (Once) {
					GameManagerScript.Instance.GameOverFunc ();
					Once = false;
				}
				print ("Game Over");
			}
		}

		CounterText.text = minutes.ToString ("00") + ":" + seconds.ToString ("00");
		
	}


}
