using UnityEngine;
using System.Collections;

/// <summary>
/// The persistent object of the boot scene (scene 0): holds what every scene shares and moves
/// between scenes. Scene 1 is the main menu and level n is scene n + 1.
/// </summary>
public class Shared : MonoBehaviour
{
	public static Shared Instance;
	public static Level Level;
	/// <summary>
	/// The level being played, or 0 in the menu.
	/// </summary>
	public static int CurrentLevel;
	public static bool ForcePause;
	public static bool InputEnabled = true;

	public Julia Julia;
	public HauntedHouse HauntedHouse;
	public GameObject GameUI;
	public GameObject Options;
	public GameObject OptionsBtn;
	public GameObject BlockParts;
	public AudioManager AudioManager;
	public AudioSource SmashClip;
	public AudioSource HitBlockClip;
	public AudioSource BreakBlockClip;
	public AudioSource DieClip;
	public AudioSource ThunderClip;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		// Sweeps leave out the colliders they start in, so characters skip their own.
		Physics2D.queriesStartInColliders = false;
		SetMusic(PlayerPrefs.GetFloat("Music", 1));
		SetSound(PlayerPrefs.GetFloat("Sound", 1));
	}

	private void Start()
	{
		Application.LoadLevel(CurrentLevel + 1);
	}

	/// <summary>
	/// Starts the level at the menu's index: index 0 is level 1.
	/// </summary>
	public void LoadLevel(int index)
	{
		CurrentLevel = index + 1;
		Application.LoadLevel(CurrentLevel + 1);
	}

	public void Restart()
	{
		LeaveLevel(CurrentLevel + 1);
	}

	public void Quit()
	{
		Julia.gameObject.SetActive(false);
		GameUI.SetActive(false);
		CurrentLevel = 0;
		LeaveLevel(1);
	}

	private void LeaveLevel(int scene)
	{
		HideOptions();
		if (Level != null)
			Level.PreUnload();
		Application.LoadLevel(scene);
	}

	public void ShowOptions()
	{
		Options.SetActive(true);
		OptionsBtn.SetActive(false);
		Time.timeScale = 0;
		InputEnabled = false;
	}

	public void HideOptions()
	{
		Options.SetActive(false);
		OptionsBtn.SetActive(true);
		Time.timeScale = 1;
		InputEnabled = true;
	}

	public void SetMusic(float volume)
	{
		AudioManager.Intro.volume = volume;
		AudioManager.Idle1A.volume = volume;
		AudioManager.Idle1B.volume = volume;
	}

	public void SetSound(float volume)
	{
		SmashClip.volume = volume;
		HitBlockClip.volume = volume;
		BreakBlockClip.volume = volume;
		DieClip.volume = volume;
		ThunderClip.volume = volume;
	}

	public void PlaySmashClip()
	{
		SmashClip.Play();
	}

	public void PlayHitBlockClip()
	{
		HitBlockClip.Play();
	}

	public void PlayBreakBlockClip()
	{
		BreakBlockClip.Play();
	}

	public void PlayDieClip()
	{
		DieClip.Play();
	}

	public void Thunderclap()
	{
		ThunderClip.Play();
	}

	/// <summary>
	/// Marks the level complete once, keeps a beaten high score and returns to the menu.
	/// </summary>
	public void OnLevelComplete()
	{
		if (Level.Complete)
			return;
		Level.Complete = true;
		var key = "HighScoreLevel" + Level.LevelNumber;
		if (Julia.Score > SecurePlayerPrefs.GetInt(key, 0)) {
			SecurePlayerPrefs.SetInt(key, Julia.Score);
			SecurePlayerPrefs.Save();
		}
		StartCoroutine(BackToMenu());
	}

	public void GameOver()
	{
		StartCoroutine(BackToMenu());
	}

	private IEnumerator BackToMenu()
	{
		yield return new WaitForSeconds(2);
		Quit();
	}
}
