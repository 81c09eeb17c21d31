// Stand-in for HauntedHouse, a third-party ambience sound generator: it prints the mix it would play
// whenever the mix changes.
using UnityEngine;

public class HauntedHouse : MonoBehaviour
{
	public float rain;
	public float thunder;
	public float abnormalPresence;
	public float vermin;

	private string playing;

	void Update()
	{
		string mix = string.Format("ambience rain {0} thunder {1} presence {2} vermin {3}", rain, thunder, abnormalPresence, vermin);
		if (mix != playing) {
			playing = mix;
			Debug.Log(mix);
		}
	}
}
