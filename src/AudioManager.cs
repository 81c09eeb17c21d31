using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	private const float bpm = 150f;
	private const int beatsPerMeasure = 4;
	/// <summary>
	/// 60 / 150 * 4 = 1.6 seconds per measure. The division runs in float before widening to
	/// double.
	/// </summary>
	private const double secondsPerMeasure = 60f / bpm * beatsPerMeasure;
	private const int measuresPerClip = 8;
	/// <summary>
	/// 1.6 * 8 = 12.8 seconds, the exact spacing between scheduled loop clips.
	/// </summary>
	private const double secondsPerClip = secondsPerMeasure * measuresPerClip;
	private double nextClipTime = 0.0;

	public AudioSource Intro;
	public AudioSource Idle1A;
	public AudioSource Idle1B;
	int NextClip;

	void Start()
	{
		// Delay the clip start slightly to give time for any level loading to occur, before making any timing assumptions
		nextClipTime = AudioSettings.dspTime + 7;

		Intro.Play();
		StartCoroutine(Play());
	}

	private IEnumerator Play()
	{
		while (true)
		{
			yield return null;

			// We schedule ahead 1 second.  This should be extremely safe, configureable down to about 50ms or so
			if (AudioSettings.dspTime + 1 > nextClipTime)
			{
				AudioSource s;

				// Alternating two sources lets the next clip be queued while the other is still
				// playing.
				if (NextClip == 0)
				{
					s = Idle1A;
					NextClip = 1;
				}
				else
				{
					s = Idle1B;
					NextClip = 0;
				}

				s.PlayScheduled(nextClipTime);

				// Advancing from the scheduled time rather than the current dspTime keeps the
				// clips gapless, with no drift.
				nextClipTime += secondsPerClip;
			}
		}
	}
}
