/*
 * Main-menu scene controller, kept in a static Instance for InputManager. Without Shared it loads
 * scene 0 instead. Otherwise it centres the camera, hides the ambient effects, starts the idle
 * animations and fills each entry's high score from SecurePlayerPrefs under "HighScoreLevel" plus
 * its number. The Play button shows only for items with a LevelSelectItem, and PlayBtnClicked
 * loads by the scroller's selected index.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public static MainMenu Instance;

	public GameObject Julia, Spider, Mantis;
	public Scroller LevelSelect;
	public GameObject PlayBtn;

	private void Awake()
	{
		if (Shared.Instance == null) {
			Application.LoadLevel(0);
			return;
		}
		// Set only after the Shared check and cleared in OnDestroy, so InputManager's null check
		// reflects a live menu.
		Instance = this;
		Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
		Camera.main.backgroundColor = new Color(23f / 255, 23f / 255, 23f / 255, 1);
		Shared.Instance.HauntedHouse.gameObject.SetActive(false);

		Julia.GetComponent<Animation>()["Blink"].layer = 1;	
		Julia.GetComponent<Animation>().Play("Blink");
		Julia.GetComponent<Animation>()["Breathe"].layer = 2;
		Julia.GetComponent<Animation>().Play("Breathe");
		Julia.GetComponent<Animation>()["FlapWings"].layer = 3;
		Julia.GetComponent<Animation>()["FlapWings"].speed = 0.5f;
		Julia.GetComponent<Animation>().Play("FlapWings");

		Spider.GetComponent<Animation>()["Spider"].layer = 1;
		Spider.GetComponent<Animation>()["Spider"].speed = 0.5f;
		Spider.GetComponent<Animation>().Play("Spider");

		Mantis.GetComponent<Animation>()["Fly"].speed = 0.5f;
		
		foreach (Transform t in LevelSelect.Items) {
			var lvlSelectItem = t.gameObject.GetComponent<LevelSelectItem>();
			// Items without a LevelSelectItem get no score label.
			if (lvlSelectItem == null)
				continue;
			var score = SecurePlayerPrefs.GetInt("HighScoreLevel" + lvlSelectItem.LevelNumber, 0);
			lvlSelectItem.HighScoresText.text = "High Score: " + score.ToString("n0");
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void SelectionChanged()
	{
		PlayBtn.SetActive(LevelSelect.Items[LevelSelect.SelectedIndex].GetComponent<LevelSelectItem>() != null);
	}

	public void PlayBtnClicked()
	{
		// Passes the scroller position, not the item's LevelNumber.
		Shared.Instance.LoadLevel(LevelSelect.SelectedIndex);
	}
}
