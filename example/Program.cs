// The engine's part for the example: builds the objects that the scripts expect, runs frames and reads the player's typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Scenes must be registered before the first Load. "wait 0" runs no frame in its loop but
	/// still runs the one at the end of Command, so Start has run and the menu is printed before
	/// the first typed line. The loop ends at the end of input or once a handler calls
	/// Application.Quit.
	/// </summary>
	public static void Main () {
		Register ();
		Engine.Load ("MainMenu");
		Command ("wait 0");
		for (string line; !Application.quit && (line = Console.ReadLine ()) != null; )
			Command (line);
	}

	/// <summary>
	/// Engine.Load looks a builder up by this name and calls it after clearing every object; the
	/// tests call this too, so both use the same scenes.
	/// </summary>
	public static void Register () {
		Engine.scenes ["MainMenu"] = Menu;
		Engine.scenes ["forest_scene2"] = Level;
	}

	/// <summary>
	/// A handler's name and arguments calls that public method on the active behaviour that has it;
	/// `slider V` moves the active slider, `drive KMH` sets the bus's speed, `wait S` runs S seconds.
	/// </summary>
	public static void Command (string line) {
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line returns here, so it runs no frame and prints nothing.
		if (words.Length == 0)
			return;
		if (words [0] == "wait") {
			// The bound is parsed again on each pass; "wait 0.5" gives 30 frames here plus the one
			// after the branch, 31 in all.
			for (int i = 0; i < float.Parse (words [1], CultureInfo.InvariantCulture) * 60; i++)
				Engine.Frame ();
		} else if (words [0] == "slider") {
			UnityEngine.Object.FindObjectOfType<Slider> ().value = float.Parse (words [1], CultureInfo.InvariantCulture);
		} else if (words [0] == "drive") {
			UnityEngine.Object.FindObjectOfType<RCCCarControllerV2> ().speed = float.Parse (words [1], CultureInfo.InvariantCulture);
		} else {
			// DeclaredOnly limits the search to methods the behaviour's own class declares, so
			// inherited ones such as Invoke or print never match; the first active behaviour with
			// such a method wins.
			var behaviour = Engine.Behaviours ().FirstOrDefault (b => b.GetType ().GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
			if (behaviour == null) {
				Console.WriteLine ("Unknown command: " + words [0]);
				return;
			}
			var method = behaviour.GetType ().GetMethod (words [0]);
			// The words after the name fill the parameters in order, converted with the invariant
			// culture, so "StartLevelNo 4" passes the int 4 and "TiltA true" passes the bool true;
			// extra words are ignored.
			method.Invoke (behaviour, method.GetParameters ().Select ((p, i) => Convert.ChangeType (words [i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ());
		}
		// Unknown names returned above, so only known commands add this frame and the printed
		// screen.
		Engine.Frame ();
		Console.WriteLine (Screen ());
	}

	/// <summary>The scene, its active panels, the toggles that are on, the active slider, the Timer and the bus.</summary>
	static string Screen () {
		var slider = UnityEngine.Object.FindObjectOfType<Slider> ();
		var timer = UnityEngine.Object.FindObjectOfType<Text> ();
		var bus = UnityEngine.Object.FindObjectOfType<RCCCarControllerV2> ();
		// Panels come only from active objects, but toggles come from every object, so a toggle
		// under a hidden SettingPanel is still listed while on.
		return "[" + Engine.scene + "] panels: " + string.Join (", ", Engine.Active ().Where (o => o.name.EndsWith ("Panel")).Select (o => o.name))
			+ " | on: " + string.Join (", ", Engine.objects.Select (o => o.GetComponent<Toggle> ()).Where (t => t && t.isOn).Select (t => t.name))
			+ (slider ? string.Format (CultureInfo.InvariantCulture, " | slider {0:0.00}", slider.value) : "")
			+ (timer ? " | time " + timer.text : "")
			+ (bus ? string.Format (CultureInfo.InvariantCulture, " | {0} at {1}, {2:0.0} km/h, boarded {3}", bus.name, bus.transform.position, bus.speed, OnLoadOffLoad.Counter) : "");
	}

	/// <summary>
	/// Engine.Load wakes only active objects, so a hidden object's behaviours get Awake when it or
	/// its parent is activated.
	/// </summary>
	static GameObject Hidden (string name, GameObject parent = null) {
		var obj = new GameObject (name, parent);
		obj.SetActive (false);
		return obj;
	}

	/// <summary>An object with a box, side and ahead units from a level's start, as the bus faces there.</summary>
	static GameObject Place (string name, GameObject parent, Vector3 pos, Vector3 rot, float side, float ahead, float box) {
		var obj = new GameObject (name, parent);
		obj.transform.position = pos;
		obj.transform.localEulerAngles = rot;
		// The offset follows the start's y angle: for index 1, with pos (100, 0, 50) and 30
		// degrees, ahead 30 gives x = 100 + 30·sin 30° = 115 and z = 50 + 30·cos 30° ≈ 76.0.
		obj.transform.Translate (new Vector3 (side, 0, ahead));
		// The bus's 3-unit box overlaps a 20-unit stop once the centres are less than 11.5 apart
		// on x and z.
		obj.AddComponent<BoxCollider> ().size = new Vector3 (box, 4, box);
		return obj;
	}

	static void Menu () {
		var menu = new GameObject ("Menu").AddComponent<MainMenuScript> ();
		menu.MusicMain = menu.gameObject.AddComponent<AudioSource> ();
		menu.MainMenuPanel = new GameObject ("MainMenuPanel");
		menu.SettingPanel = Hidden ("SettingPanel");
		menu.LevelPanel = Hidden ("LevelPanel");
		menu.loadingPanel = Hidden ("loadingPanel");
		menu.Music = new GameObject ("VolumeSlider", menu.SettingPanel).AddComponent<Slider> ();
		// Each public Toggle field of MainMenuScript gets its own object under SettingPanel, named
		// after the field.
		foreach (var field in typeof (MainMenuScript).GetFields ().Where (f => f.FieldType == typeof (Toggle)))
			field.SetValue (menu, new GameObject (field.Name, menu.SettingPanel).AddComponent<Toggle> ());
		var loading = menu.loadingPanel.AddComponent<loadingGamePlay> ();
		loading.loadSlider = new GameObject ("LoadingSlider", menu.loadingPanel).AddComponent<Slider> ();
		loading.loadTime = 0.5f;
	}

	static void Level () {
		new GameObject ("Camera").AddComponent<Camera> ();
		new GameObject ("Timer").AddComponent<Text> ().gameObject.AddComponent<Timer> ();
		var game = new GameObject ("GameManager").AddComponent<GameManagerScript> ();
		game.LevelCompletePanel = Hidden ("LevelCompletePanel");
		game.GameOverPanel = Hidden ("GameOverPanel");
		var manager = new GameObject ("LevelManager").AddComponent<LevelManager> ();
		manager.Music = manager.gameObject.AddComponent<AudioSource> ();
		manager.Vehicles = new GameObject [4];
		for (int i = 0; i < 4; i++) {
			var bus = manager.Vehicles [i] = Hidden ("Bus" + (i + 1));
			// The second and fourth buses come with both steering flags on.
			var car = bus.AddComponent<RCCCarControllerV2> ();
			car.steeringWheelControl = car.useAccelerometerForSteer = i % 2 == 1;
			bus.AddComponent<Rigidbody> ();
			// The Rigidbody on the bus is what lets its box exchange trigger messages with the
			// stops, whose boxes have none.
			bus.AddComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
		}
		manager.Levels = new GameObject [13];
		manager.Pos = new Vector3 [13];
		manager.Rot = new Vector3 [13];
		manager.timer = new Vector2 [13];
		for (int n = 0; n < 13; n++) {
			var pos = manager.Pos [n] = new Vector3 (100 * n, 0, 50);
			var rot = manager.Rot [n] = new Vector3 (0, 30 * n, 0);
			// Minutes and seconds of the countdown: index 0 gives 1 and 10, the 01:10 the tests
			// read for level 1.
			manager.timer [n] = new Vector2 (1 + n % 3, 10 + n);
			var root = manager.Levels [n] = Hidden ("Level" + (n + 1));
			var luggage = Hidden ("Luggage", root);
			var start = Place ("BoardingStop", root, pos, rot, 0, 30, 20).AddComponent<OnLoadOffLoad> ();
			new GameObject ("StopSign", start.gameObject);
			var end = Place ("DestinationStop", root, pos, rot, 0, 100, 20).AddComponent<OnLoadOffLoad> ();
			// The destination stop starts hidden, and with it the leaving passenger placed under
			// it.
			end.gameObject.SetActive (false);
			var leaving = Place ("LeavingPassenger", end.gameObject, pos, rot, 3, 100, 1);
			leaving.AddComponent<Passenger> ();
			leaving.AddComponent<Animator> ();
			var boarding = Place ("Passenger", root, pos, rot, 6, 30, 1);
			boarding.AddComponent<Passenger> ().In = true;
			boarding.AddComponent<Animator> ();
			start.StartingPoint = true;
			start.P1S = start.gameObject;
			start.P1D = end.gameObject;
			// Both stops share one Luggage object, hidden under the level root.
			start.luggage = end.luggage = luggage;
		}
	}
}
