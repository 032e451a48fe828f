using UnityEngine;

/// <summary>
/// Level scene's end panels: level complete at the final stop, game over when the countdown runs out.
/// </summary>
public class GameManagerScript : MonoBehaviour {

	public static GameManagerScript Instance;

	public GameObject	LevelCompletePanel;
	public GameObject	GameOverPanel;

	void Awake () {
		Instance = this;
	}

	public void LevelCompleteFunc () {
		LevelCompletePanel.SetActive (true);
	}

	public void GameOverFunc () {
		GameOverPanel.SetActive (true);
		// Time stops so the bus cannot finish after time ran out.
		Time.timeScale = 0;
	}
}
