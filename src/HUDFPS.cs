/*
 * Shows a frames-per-second readout on a TextMesh, or on a GUIText when one is present, refreshed
 * every updateInterval seconds. Each frame adds timeScale / deltaTime to a running sum. At each
 * refresh the sum is divided by the frame count, so the value is a mean of the per-frame rates.
 * For example, 25 frames at 0.02 s with timeScale 1 sum to 1250, giving 50.00 FPS. Below 10 the
 * text is red, below 30 yellow, otherwise green.
 */
using UnityEngine;
 
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum;
	private int frames;
	private float timeleft;
	private TextMesh textMesh;
	
	// Use this for initialization
	private void Start()
	{
		// When a GUIText exists, textMesh stays null and Update writes to the GUIText instead;
		// with neither component the script disables itself.
		if(!GetComponent<GUIText>()) {
			textMesh = GetComponent<TextMesh>();
			if (!textMesh) {
				Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
				enabled = false;
				return;
			}
		}
		timeleft = updateInterval;
	}
 
	// Update is called once per frame
	private void Update()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 ) {
			float fps = accum / frames;
			string format = string.Format("{0:F2} FPS",fps);
			if (textMesh) {
				textMesh.text = format;
				if (fps < 10)
					textMesh.color = Color.red;
				else 
				if (fps < 30)
					textMesh.color = Color.yellow;
				else
					textMesh.color = Color.green;
			} else {
				GetComponent<GUIText>().text = format;
				if (fps < 10)
					GetComponent<GUIText>().material.color = Color.red;
				else 
				if (fps < 30)
					GetComponent<GUIText>().material.color = Color.yellow;
				else
					GetComponent<GUIText>().material.color = Color.green;
			}
			// The sum, the frame count and the countdown restart together, so each readout covers
			// only its own interval.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
