/*
 * Drives the main menu panels and stores the player's choices in PlayerPrefs, which LevelManager
 * reads in the gameplay scene. On Start it fills in a default control scheme, turns on the toggles
 * that match the saved controls, gearbox and quality, applies the saved quality level, and opens
 * on the level panel when the static LevelPanelOn is set. Toggle callbacks each save one setting
 * when their toggle turns on. StartLevelNo saves the chosen level and shows the loading panel. The
 * slider sets the music volume every frame, and that volume is saved when the settings panel
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour {

	public GameObject	SettingPanel;
	public GameObject	LevelPanel;
	public GameObject   MainMenuPanel;
	public GameObject 	loadingPanel;

	public Slider Music;
	public AudioSource MusicMain;


	public Toggle			Steering_Toggle;
	public Toggle			Tilt_Toggle;
	public Toggle			Arrow_Toggle;
	public Toggle			Automatic_Toggle;
	public Toggle			manual_Toggle;

	public Toggle			Fasest_Toogle;
	public Toggle			Fast_Toogle;
	public Toggle			Good_Toogle;
	public Toggle			Beautiful_Toogle;
	public Toggle			Fantastic_Toogle;

	/// <summary>
	/// Static, so it keeps its value across scene loads; when true, Start shows the level panel
	/// instead of the main menu.
	/// </summary>
	public static bool LevelPanelOn;
	

	void Start () {

		Music.maxValue = 1;
		// maxValue is set first so that a saved volume between 0 and 1 is not clamped by a smaller
		// slider maximum.
		Music.value  =  PlayerPrefs.GetFloat ("Volume" , 0.5f);


		// GetString returns an empty string for a missing key; on the first run Arrows is saved,
		// so the check below turns on the arrow toggle.
		if (PlayerPrefs.GetString ("Controls") == string.Empty) {
			PlayerPrefs.SetString ("Controls", "Arrows");
		}
		// An unset gearbox shows Automatic here, but nothing is written to the key at this point.
		if (PlayerPrefs.GetString ("Gearbox") == string.Empty) {
			Automatic_Toggle.isOn = true;
		} else if (PlayerPrefs.GetString ("Gearbox") == "Automatic") {
			Automatic_Toggle.isOn = true;
		} else if (PlayerPrefs.GetString ("Gearbox") == "Manual") {
			manual_Toggle.isOn = true;
		}


		if (PlayerPrefs.GetString ("Controls") == "Arrows") {
			Arrow_Toggle.isOn = true;
		}else if(PlayerPrefs.GetString ("Controls") == "Steering"){
			Steering_Toggle.isOn = true;
		} else if (PlayerPrefs.GetString ("Controls") == "Tilt") {
			Tilt_Toggle.isOn = true;
		}


		// Fastest, Fast, Beautiful and Fantastic map to quality levels 0, 1, 4 and 5. Any other
		// value, including Good or an unset key, falls to Good at level 3. Level 2 is never
		// chosen.
		if (PlayerPrefs.GetString ("Quality") == "Fastest") {
			Fasest_Toogle.isOn=true;
			QualitySettings.SetQualityLevel ( 0,true);
		} else if  (PlayerPrefs.GetString ("Quality") == "Fast") {
			Fast_Toogle.isOn=true;
			QualitySettings.SetQualityLevel ( 1,true);
		} else if  (PlayerPrefs.GetString ("Quality") == "Beautiful") {
			Beautiful_Toogle.isOn=true;
			QualitySettings.SetQualityLevel ( 4,true);
		}else if  (PlayerPrefs.GetString ("Quality") == "Fantastic") {
			Fantastic_Toogle.isOn=true;
			QualitySettings.SetQualityLevel ( 5,true);
		} else {
			Good_Toogle.isOn=true;
			QualitySettings.SetQualityLevel ( 3,true);

		}
			
		if (LevelPanelOn) {
			LevelPanel.SetActive (true);
			MainMenuPanel.SetActive (false);
		}

		AdmobAd.Instance ().LoadInterstitialAd (true);
	}




	void Update () {
		// The volume follows the slider live but is saved only in CloseSettingPanel.
		MusicMain.volume = Music.value;
	}


	public void Play(){
		LevelPanel.gameObject.SetActive (true);
		MainMenuPanel.gameObject.SetActive (false);
	}
	public void Settings(){
		SettingPanel.gameObject.SetActive (true);
		MainMenuPanel.gameObject.SetActive (false);
	}
	public void Quit(){
		Application.Quit ();
	}

	public void CloseSettingPanel(){
		SettingPanel.gameObject.SetActive (false);
		MainMenuPanel.gameObject.SetActive (true);
		PlayerPrefs.SetFloat ("Volume" , MusicMain.volume);
	}

	/// <summary>
	/// Each callback receives the toggle's new state, and only true writes a value, so an off event
	/// from the toggle being left never overwrites the new choice.
	/// </summary>
	public void TiltA(bool value){
		
		if (value) {
			PlayerPrefs.SetString ("Controls", "Tilt");
		}
	}
	public void Steering(bool value){

		if (value) {
			PlayerPrefs.SetString ("Controls", "Steering");
		}
	}
	public void Arrows(bool value){

		if (value) {
			PlayerPrefs.SetString ("Controls", "Arrows");
		}
	}

	public void AutomaticGear(bool value){

		if (value) {
			PlayerPrefs.SetString ("Gearbox", "Automatic");
		}
	}
	public void ManualGear(bool value){

		if (value) {
			PlayerPrefs.SetString ("Gearbox", "Manual");
		}
	}


	/// <summary>
	/// Saves the quality name that Start reads back and applies the same level number that Start
	/// uses for it.
	/// </summary>
	public void fastet(bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality" , "Fastest");
			QualitySettings.SetQualityLevel ( 0,true);
		}
	}
	public void  Fast(bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality" , "Fast");
			QualitySettings.SetQualityLevel ( 1,true);
		}
	}
	public void Good(bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality" , "Good");
			QualitySettings.SetQualityLevel ( 3,true);
		}
	}
	public void Beautiful(bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality" , "Beautiful");
			QualitySettings.SetQualityLevel ( 4,true);
		}
	}
	public void Fantastic(bool value){
		if (value) {
			PlayerPrefs.SetString ("Quality" , "Fantastic");
			QualitySettings.SetQualityLevel ( 5,true);
		}
	}

	/// <summary>
	/// Saves the level number that LevelManager reads in Awake; this method swaps panels only and
	/// loads no scene.
	/// </summary>
	public void StartLevelNo(int n){

		PlayerPrefs.SetInt ("Level" , n);
		LevelPanel.SetActive (false);
		loadingPanel.SetActive (true);
	}
}
