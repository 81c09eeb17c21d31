/*
 * Checks that secure prefs round-trip ints and floats through a saved file, that a value changed
 * under its hashed key reads back as the default, and that floats survive a change of culture.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class SecurePlayerPrefsTests
{
	[Fact]
	public void StoresIntsAndFloatsWithACheckAndRejectsATamperedValue()
	{
		World.ClearPrefs();
		SecurePlayerPrefs.SetInt("HighScoreLevel1", 1200);
		SecurePlayerPrefs.SetFloat("Volume", 0.3f);
		SecurePlayerPrefs.Save();
		PlayerPrefs.Open(World.Prefs);
		Assert.Equal(1200, SecurePlayerPrefs.GetInt("HighScoreLevel1", 0));
		Assert.Equal(0.3f, SecurePlayerPrefs.GetFloat("Volume", 0));

		// The value stored under the hashed key is overwritten without its check, so GetInt gives
		// the default 7.
		PlayerPrefs.SetInt(SecurePlayerPrefs.CalculateMD5Hash("HighScoreLevel1"), 999999);
		Assert.Equal(7, SecurePlayerPrefs.GetInt("HighScoreLevel1", 7));

		// A float saved under one culture reads back under another.
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		SecurePlayerPrefs.SetFloat("Volume", 0.5f);
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		float volume = SecurePlayerPrefs.GetFloat("Volume", 0);
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(0.5f, volume);
	}
}
