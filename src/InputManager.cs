/*
 * Gathers touch, mouse and keyboard input each frame into static flags that other scripts read,
 * such as Julia. Left, Right, Jump and Fire are held states rebuilt every frame. PressedJump and
 * PressedFire latch on a press and stay set until a reader clears them. Touches and clicks are
 * matched against colliders under the pointer by their object name. These drive the on-screen
 * buttons, the volume sliders and the menu actions. While Shared.ForcePause is set nothing is
 * polled, and every flag keeps its last value.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public static bool Left;
	public static bool Right;
	public static bool PressedJump;
	public static bool PressedFire;
	public static bool Jump;
	public static bool Fire;

	/// <summary>
	/// Shared hit buffer: at most 10 colliders under one point are seen per test.
	/// </summary>
	private Collider2D[] Hits = new Collider2D[10];
	private float LastSoundTime;

	private void Update()
	{
		if (Shared.ForcePause)
			return;

		// Only the held flags are cleared here; the Pressed flags persist until consumed.
		Left = false;
		Right = false;
		Jump = false;
		Fire = false;

		// Touches take precedence; the mouse is read only when no finger is down, with a fresh
		// click counting as a press.
		if (Input.touchCount > 0) {
			for (var i = 0; i < Input.touchCount; ++i)
				HitTest(Input.GetTouch(i).position, Input.touches[i].phase == TouchPhase.Began);
		} else if (Input.GetMouseButtonDown(0))
			HitTest(Input.mousePosition, true);
		else if (Input.GetMouseButton(0))
			HitTest(Input.mousePosition, false);

		if (Input.GetKey("left") || Input.GetKey("a"))
			Left = true;
		if (Input.GetKey("right") || Input.GetKey("d"))
			Right = true;

		if (Input.GetButton("Fire1")) {
			Fire = true;
			if (Input.GetButtonDown("Fire1")) {
				PressedFire = true;
				// On the main menu the Fire button starts the selected level whenever the Play
				// button is visible.
				if (MainMenu.Instance != null && MainMenu.Instance.PlayBtn.activeInHierarchy)
					MainMenu.Instance.PlayBtnClicked();
			}
		}

		if (Input.GetButton("Jump")) {
			Jump = true;
			if (Input.GetButtonDown("Jump"))
				PressedJump = true;
		}

		// Escape or P closes the options panel if it is open, otherwise opens it when its button
		// is shown.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
			if (Shared.Instance.Options.activeInHierarchy)
				Shared.Instance.HideOptions();
			else if (Shared.Instance.OptionsBtn.activeInHierarchy)
				Shared.Instance.ShowOptions();
	}

	private void HitTest(Vector3 pos, bool began)
	{
		var worldPos = (Vector2)Camera.main.ScreenToWorldPoint(pos);
		var count = Physics2D.OverlapPointNonAlloc(worldPos, Hits);
		for (var j = 0; j < count; ++j) {
			var other = Hits[j];
			if (other.name == "Music" || other.name == "Sound") {
				// Slider position is the touch x relative to the camera centre, shifted by 4 and
				// clamped to 0..8, then scaled to 0..1. For example, 2 units right of centre gives
				// v = 6 and a volume of 0.75.
				var v = worldPos.x + 4 - Camera.main.transform.position.x;
				if (v < 0)
					v = 0;
				else 
				if (v > 8)
					v = 8;
				var pct = v / 8;
				if (other.name == "Music") {
					PlayerPrefs.SetFloat("Music", pct);
					Shared.Instance.SetMusic(pct);
				} else {
					PlayerPrefs.SetFloat("Sound", pct);
					Shared.Instance.SetSound(pct);
					// Limits the preview sound to once per half second of real time while
					// dragging, independent of timeScale.
					if (LastSoundTime + 0.5f < Time.realtimeSinceStartup) {
						LastSoundTime = Time.realtimeSinceStartup;
						Shared.Instance.PlaySmashClip();
					}
				}
			} else if (other.name == "Right") {
				Right = true;
			} else if (other.name == "Left") {
				Left = true;
			} else if (other.name == "Fire") {
				Fire = true;
				if (began)
					PressedFire = true;
			} else if (other.name == "Jump") {
				Jump = true;
				if (began)
					PressedJump = true;
			} else if (began) {
				// One-shot buttons react only on a touch begin or mouse-down, so holding does not
				// retrigger them.
				if (other.name == "OK") {
					Shared.Instance.HideOptions();
				} else if (other.name == "Restart") {
					Shared.Instance.Restart();
				} else if (other.name == "Quit") {
					Shared.Instance.Quit();
				} else if (other.name == "PlayBtn") {
					MainMenu.Instance.PlayBtnClicked();
				} else if (other.name == "Options") {
					Shared.Instance.ShowOptions();
				} else if (other.name == "FPS") {
					other.gameObject.GetComponent<MeshRenderer>().enabled = !other.gameObject.GetComponent<MeshRenderer>().enabled;
				} else if (other.name == "Facebook") {
					GoogleAnalyticsHelper.LogEvent("JuliasWorld", "ANDROID", "facebook", string.Empty, 0);
					Application.OpenURL("http://link.example/game-page");
				}
			}
		}
	}
}
