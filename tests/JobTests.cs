/*
 * Each test drives the menu or level scene through Program.Command and Engine.Frame, then checks
 * panels, toggles, PlayerPrefs, QualitySettings, the bus and the countdown. The constructor wipes
 * saved choices and the time scale, registers the scenes and shows the menu with Start already
 * run, so every test begins at the menu. A level is reached by saving its number under "Level" and
 * loading forest_scene2. Static fields such as OnLoadOffLoad.Counter and Time.time carry over
 * between tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's jobs, played through the example's scenes and commands; one class, so the tests run one at a time.
public class JobTests {

	public JobTests () {
		// The prefs file outlives the process, and game over and level complete leave the time
		// scale at 0, so both are reset here.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Program.Register ();
		Load ("MainMenu");
	}

	static void Load (string scene) {
		Engine.Load (scene);
		// One frame after loading, so Start has run before a test looks.
		Engine.Frame ();
	}

	static void Run (params string[] commands) {
		foreach (var command in commands)
			Program.Command (command);
	}

	static T Find<T> () where T : Component {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	static MainMenuScript Menu {
		get { return Find<MainMenuScript> (); }
	}

	/// <summary>
	/// Judging by the checks below, level n uses index n - 1 of Levels, Pos, Rot and timer.
	/// </summary>
	static LevelManager Level (int n) {
		PlayerPrefs.SetInt ("Level", n);
		Load ("forest_scene2");
		return Find<LevelManager> ();
	}

	[Fact]
	public void MenuStartShowsTheSavedChoices () {
		PlayerPrefs.SetString ("Controls", "Tilt");
		PlayerPrefs.SetString ("Gearbox", "Manual");
		PlayerPrefs.SetString ("Quality", "Beautiful");
		PlayerPrefs.SetFloat ("Volume", 0.2f);
		Load ("MainMenu");
		Assert.True (Menu.Tilt_Toggle.isOn && Menu.manual_Toggle.isOn && Menu.Beautiful_Toogle.isOn);
		Assert.False (Menu.Arrow_Toggle.isOn || Menu.Automatic_Toggle.isOn || Menu.Good_Toogle.isOn);
		Assert.Equal (4, QualitySettings.GetQualityLevel ());
		Assert.Equal (0.2f, Menu.Music.value);
	}

	[Fact]
	public void FirstRunAndUnknownChoicesFallBack () {
		// With no saved choices, the menu's Start writes "Arrows" back and turns on the default
		// toggles, with volume 0.5.
		Assert.Equal ("Arrows", PlayerPrefs.GetString ("Controls"));
		Assert.True (Menu.Arrow_Toggle.isOn && Menu.Automatic_Toggle.isOn && Menu.Good_Toogle.isOn);
		Assert.Equal (0.5f, Menu.Music.value);
		// An unknown quality name falls back to the Good toggle and level 3.
		PlayerPrefs.SetString ("Quality", "Ugly");
		QualitySettings.SetQualityLevel (0, true);
		Load ("MainMenu");
		Assert.True (Menu.Good_Toogle.isOn);
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void MenuButtonsAndVolume () {
		Run ("Settings", "slider 0.8");
		Assert.True (Menu.SettingPanel.activeSelf);
		Assert.False (Menu.MainMenuPanel.activeSelf);
		Assert.Equal (0.8f, Menu.MusicMain.volume);
		// The slider changes the music at once, but Volume is saved only on closing the panel; the
		// -1 default shows that nothing is stored yet.
		Assert.Equal (-1, PlayerPrefs.GetFloat ("Volume", -1));
		Run ("CloseSettingPanel");
		Assert.True (Menu.MainMenuPanel.activeSelf);
		Assert.False (Menu.SettingPanel.activeSelf);
		Assert.Equal (0.8f, PlayerPrefs.GetFloat ("Volume"));
		Run ("Play");
		Assert.True (Menu.LevelPanel.activeSelf);
		Assert.False (Menu.MainMenuPanel.activeSelf);
		Run ("Quit");
		Assert.True (Application.quit);
	}

	[Theory]
	[InlineData ("TiltA", "Controls", "Tilt", 3)]
	[InlineData ("Steering", "Controls", "Steering", 3)]
	[InlineData ("Arrows", "Controls", "Arrows", 3)]
	[InlineData ("AutomaticGear", "Gearbox", "Automatic", 3)]
	[InlineData ("ManualGear", "Gearbox", "Manual", 3)]
	[InlineData ("fastet", "Quality", "Fastest", 0)]
	[InlineData ("Fast", "Quality", "Fast", 1)]
	[InlineData ("Good", "Quality", "Good", 3)]
	[InlineData ("Beautiful", "Quality", "Beautiful", 4)]
	[InlineData ("Fantastic", "Quality", "Fantastic", 5)]
	public void ChoicesAreStoredOnlyWhenTrue (string handler, string key, string value, int quality) {
		// Seeding "none" and quality 2 shows that a false argument changes neither; only the
		// quality handlers change the level.
		PlayerPrefs.SetString (key, "none");
		QualitySettings.SetQualityLevel (2, true);
		Run (handler + " false");
		Assert.Equal ("none", PlayerPrefs.GetString (key));
		Assert.Equal (2, QualitySettings.GetQualityLevel ());
		Run (handler + " true");
		Assert.Equal (value, PlayerPrefs.GetString (key));
		Assert.Equal (key == "Quality" ? quality : 2, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void StartingALevelLoadsItAfterTheAd () {
		var output = new StringWriter ();
		// Console output is captured to count the ad lines.
		Console.SetOut (output);
		Run ("Play", "StartLevelNo 4");
		Assert.Equal (4, PlayerPrefs.GetInt ("Level"));
		Assert.False (Menu.LevelPanel.activeSelf);
		Assert.True (Menu.loadingPanel.activeSelf);
		Run ("wait 1");
		Assert.Equal (0.5f, Find<Slider> ().value, 1);
		Assert.DoesNotContain ("show interstitial", output.ToString ());
		// Counting frames, the scene is still the menu after 111 frames (about 1.85 s) and has
		// changed by 124 frames (about 2.07 s), with the ad shown exactly once.
		Run ("wait 0.8");
		Assert.Equal ("MainMenu", Engine.scene);
		Run ("wait 0.2");
		Assert.Equal ("forest_scene2", Engine.scene);
		Assert.Single (output.ToString ().Split ('\n'), l => l.Contains ("show interstitial"));
	}

	[Fact]
	public void LevelSetUpAppliesTheSavedChoices () {
		PlayerPrefs.SetString ("Controls", "Steering");
		PlayerPrefs.SetString ("Gearbox", "Manual");
		PlayerPrefs.SetFloat ("Volume", 0.3f);
		var level = Level (5);
		var bus = Find<RCCCarControllerV2> ();
		var timer = Find<Timer> ();
		Assert.Same (level.Vehicles [1], bus.gameObject);
		Assert.Equal (new[] { 4 }, Enumerable.Range (0, 13).Where (i => level.Levels [i].activeSelf));
		Assert.Equal (level.Pos [4], bus.transform.position);
		Assert.Equal (level.Rot [4], bus.transform.localEulerAngles);
		Assert.Equal (level.timer [4].x, timer.minutes);
		Assert.Equal (level.timer [4].y, timer.seconds, 1);
		// Steering gives the wheel and not tilt, though the second bus was built with both on;
		// Manual turns automaticGear off.
		Assert.True (bus.steeringWheelControl && bus.mobileController);
		Assert.False (bus.useAccelerometerForSteer || bus.automaticGear);
		Assert.Equal (0.3f, level.Music.volume);
	}

	[Theory]
	[InlineData (1, 0, "Tilt", false, true)]
	[InlineData (3, 1, "Arrows", false, false)]
	[InlineData (4, 2, "Steering", true, false)]
	[InlineData (13, 3, "Unknown", true, true)]
	public void EachLevelUsesItsBusAndControls (int n, int vehicle, string controls, bool wheel, bool tilt) {
		PlayerPrefs.SetString ("Controls", controls);
		var level = Level (n);
		var bus = Find<RCCCarControllerV2> ();
		Assert.Same (level.Vehicles [vehicle], bus.gameObject);
		// An unknown controls value leaves the flags as Program built them: both on for Bus4,
		// while Tilt turns tilt on for Bus1 and Arrows turns both off for Bus2.
		Assert.Equal ((wheel, tilt), (bus.steeringWheelControl, bus.useAccelerometerForSteer));
		Assert.True (bus.automaticGear);
		// With no saved volume the music plays at 0.5.
		Assert.Equal (0.5f, level.Music.volume);
	}

	[Fact]
	public void CountdownRollsOverAndEndsTheGameOnce () {
		Level (1);
		var timer = Find<Timer> ();
		Assert.Equal ("01:10", timer.CounterText.text);
		Run ("wait 10.2");
		Assert.Equal ("00:59", timer.CounterText.text);
		// After 60 more seconds the countdown reaches zero, shows game over and stops time; with
		// time back at 1, a further wait must not stop it again.
		Run ("wait 60");
		Assert.Equal ("00:00", timer.CounterText.text);
		Assert.True (GameManagerScript.Instance.GameOverPanel.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Time.timeScale = 1;
		Run ("wait 1");
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void BoardingStopHaltsTheBusThenLetsItGo () {
		Level (2);
		var stop = Find<OnLoadOffLoad> ();
		// 36 km/h is 10 units per second and the stop overlaps from about 18.5 units ahead, so the
		// bus reaches it in under 2 s and the brake stops it within the 4 s.
		Run ("drive 36", "wait 4");
		Assert.Equal (0, RCCCarControllerV2.Instance.speed);
		Assert.False (RCCCarControllerV2.Instance.Brake);
		Assert.True (stop.luggage.activeSelf && stop.P1D.activeSelf && OnLoadOffLoad.BusIsOnStop);
		// Child 0 of the boarding stop is its StopSign.
		Assert.False (stop.P1S.transform.GetChild (0).gameObject.activeSelf);
		// Driving on for 3 s leaves the stop, which disables its box and clears BusIsOnStop.
		Run ("drive 36", "wait 3");
		Assert.False (stop.P1S.GetComponent<BoxCollider> ().enabled);
		Assert.False (OnLoadOffLoad.BusIsOnStop);
	}

	[Fact]
	public void BoardingStopReleasesTheBrakeAfterAHaltAndNotOnceLeft () {
		Level (2);
		var stop = Find<OnLoadOffLoad> ();
		var bus = RCCCarControllerV2.Instance;
		Run ("drive 36");
		// Frames run until the luggage appears, which is the moment the stop reacts to the bus.
		while (!stop.luggage.activeSelf)
			Engine.Frame ();
		Run ("wait 0.05");
		Assert.True (bus.Brake);
		Run ("wait 0.1");
		Assert.False (bus.Brake);
		// Backing through the stop again must not brake, so the reverse speed stays -36.
		Run ("drive 36", "wait 3", "drive -36", "wait 3");
		Assert.False (bus.Brake);
		Assert.Equal (-36, bus.speed);
	}

	[Fact]
	public void PassengersBoardAtTheStopAndLeaveOnward () {
		// Counter is static and survives earlier tests, so the check is relative to its value
		// before loading.
		var boarded = OnLoadOffLoad.Counter;
		Level (2);
		var passenger = Find<Passenger> ();
		Run ("drive 36", "wait 4");
		Assert.Equal (boarded + 1, OnLoadOffLoad.Counter);
		// The boarding passenger is gone from the scene, and the leaving passenger under the now
		// visible destination stop is the only active Passenger; it walks about 10 units in one
		// second.
		Assert.DoesNotContain (passenger.gameObject, Engine.objects);
		var leaving = Engine.Behaviours ().OfType<Passenger> ().Single ().transform;
		var from = leaving.position;
		Run ("wait 1");
		Assert.Equal (10, Vector3.Distance (from, leaving.position), 0);
	}

	[Fact]
	public void BoardingPassengerWaitsForAHaltedBusAtTheStop () {
		Level (2);
		var passenger = Find<Passenger> ().transform;
		var from = passenger.position;
		// BusIsOnStop set by hand, and a halt short of the stop at about 13.5 units, must not
		// start the passenger.
		OnLoadOffLoad.BusIsOnStop = true;
		Run ("wait 0.5");
		OnLoadOffLoad.BusIsOnStop = false;
		Run ("drive 36", "wait 1.3", "drive 0", "wait 0.5", "drive 36", "wait 0.6");
		// Even with the bus on the stop, the passenger is still in place 0.6 s later and moves
		// within 2 more seconds.
		Assert.True (OnLoadOffLoad.BusIsOnStop);
		Assert.Equal (from, passenger.position);
		Run ("wait 2");
		Assert.NotEqual (from, passenger.position);
	}

	[Fact]
	public void FinalStopCompletesTheLevel () {
		Level (2);
		var stop = Find<OnLoadOffLoad> ();
		// After boarding, 8 s at 10 units per second carries the bus past the destination stop 100
		// units ahead.
		Run ("drive 36", "wait 4", "drive 36", "wait 8");
		Assert.True (GameManagerScript.Instance.LevelCompletePanel.activeSelf);
		Assert.False (stop.luggage.activeSelf);
		Assert.True (RCCCarControllerV2.Instance.speed < 2);
		Assert.Equal (0, Time.timeScale);
	}
}
