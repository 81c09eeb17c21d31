/*
 * Per-scene level settings. If the level scene starts without Shared, Awake records the level
 * number and loads scene 0. Otherwise it registers as Shared.Level and sets the ambient effects
 * and background colour. It resets Julia and shows the game UI, attaches the background to the
 * camera, and gives every enemy a distinct depth. Each FixedUpdate, LevelParts near the visible
 * area are activated and the rest are deactivated.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	public int LevelNumber = 1;
	public float MaxCameraX = 1000;
	public Transform Background;
	public bool Raining;
	public bool Haunted;
	public bool HasVermin;
	public LevelPart[] Parts;
	public Color BackgroundColor;
	public bool UnlimitedY;
	public bool UseCheckpoints;

	public bool Complete { get; set; }

	private void Awake()
	{
		if (Shared.Instance == null) {
			Shared.CurrentLevel = LevelNumber;
			Application.LoadLevel(0);
			return;
		}

		Shared.Level = this;

		Shared.Instance.HauntedHouse.gameObject.SetActive(Raining || Haunted || HasVermin);
		// Rain drives both rain and thunder; haunting and vermin each switch their own channel
		// fully on or off.
		Shared.Instance.HauntedHouse.rain = Raining ? 0.2f : 0;
		Shared.Instance.HauntedHouse.thunder = Raining ? 0.7f : 0;
		Shared.Instance.HauntedHouse.abnormalPresence = Haunted ? 1 : 0;
		Shared.Instance.HauntedHouse.vermin = HasVermin ? 1 : 0;

		Shared.Instance.Julia.Score = 0;

		Camera.main.backgroundColor = BackgroundColor;

		if (Background != null) {
			// Parented to the camera at local z -1000, so the background moves with the view.
			Background.parent = Camera.main.transform;
			Background.localPosition = new Vector3(0, 0, -1000);
		}

		Shared.Instance.Julia.gameObject.SetActive(true);
		Shared.Instance.Julia.ResetForStartLevel();
		Shared.Instance.GameUI.SetActive(true);

		// Depths start at -699 and rise by 2 across spiders, mantises, Venus, planted Venus and
		// miners in that order; inactive ones are included.
		var z = -699f;
		foreach (var sp in GetComponentsInChildren<Spider>(true)) {
			var pos = sp.transform.position;
			pos.z = z;
			z += 2;
			sp.transform.position = pos;
		}
		foreach (var sp in GetComponentsInChildren<Mantis>(true)) {
			var pos = sp.transform.position;
			pos.z = z;
			z += 2;
			sp.transform.position = pos;
		}
		foreach (var sp in GetComponentsInChildren<Venus>(true)) {
			var pos = sp.transform.position;
			pos.z = z;
			z += 2;
			sp.transform.position = pos;
		}
		foreach (var sp in GetComponentsInChildren<VenusPlanted>(true)) {
			var pos = sp.transform.position;
			pos.z = z;
			z += 2;
			sp.transform.position = pos;
		}
		foreach (var sp in GetComponentsInChildren<Miner>(true)) {
			var pos = sp.transform.position;
			pos.z = z;
			z += 2;
			sp.transform.position = pos;
		}		
	}

	private void FixedUpdate()
	{
		var minX = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		var maxX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

		// A part stays active while its span lies within 35 units of the view. For example, with a
		// view of 10..30, a part spanning 40..60 is active because 40 - 35 ≤ 30.
		foreach (LevelPart part in Parts)
			part.gameObject.SetActive(part.EndX + 35 >= minX && part.StartX  - 35 <= maxX);
	}

	/// <summary>
	/// Detaches the background from the camera it was parented to in Awake.
	/// </summary>
	public void PreUnload()
	{
		if (Background != null)
			Background.parent = null;
	}
}
