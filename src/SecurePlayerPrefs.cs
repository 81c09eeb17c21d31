/*
 * Stores ints and floats in PlayerPrefs under hashed keys, each with a companion MD5 check string.
 * Reads return the default when the check does not match.
 */
using UnityEngine;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

public static class SecurePlayerPrefs
{
  public const string Secret = "YOUR_SECRET_HERE";

  public static string CalculateMD5Hash(string input)
  {
      byte[] inputBytes = Encoding.UTF8.GetBytes(input);
      byte[] hash = MD5.HashData(inputBytes);
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < hash.Length; i++) 
      { 
          // Each byte becomes two uppercase hex digits, so the result is always 32 characters
          // long.
          sb.Append(hash[i].ToString("X2")); 
      } 
      return sb.ToString(); 
  }

   public static void SetInt (string key, int value)
    {
        PlayerPrefs.SetInt(CalculateMD5Hash(key),value);
        // The check string is stored under the hash of key plus "Hash", separate from the value's
        // slot.
        PlayerPrefs.SetString(CalculateMD5Hash(key+"Hash"),CalculateMD5Hash(key+value+Secret));
    }

    public static int GetInt (string key, int defaultValue)
    {
        int value = PlayerPrefs.GetInt(CalculateMD5Hash(key),defaultValue);
        // An unset key fails this comparison against the empty default, so defaultValue is
        // returned.
        if (PlayerPrefs.GetString(CalculateMD5Hash(key+"Hash"),string.Empty)!=CalculateMD5Hash(key+value+Secret)) return defaultValue;
        return value;
    }

    public static void SetFloat (string key, float value)
    {
        PlayerPrefs.SetFloat(CalculateMD5Hash(key),value);
        // Invariant culture keeps the hashed text the same under any locale, so a value written
        // with a decimal comma still verifies.
        PlayerPrefs.SetString(CalculateMD5Hash(key+"Hash"),CalculateMD5Hash(key+value.ToString(CultureInfo.InvariantCulture)+Secret));
    }

    public static float GetFloat (string key, float defaultValue)
    {
        float value = PlayerPrefs.GetFloat(CalculateMD5Hash(key),defaultValue);
        if (PlayerPrefs.GetString(CalculateMD5Hash(key+"Hash"),string.Empty)!=CalculateMD5Hash(key+value.ToString(CultureInfo.InvariantCulture)+Secret)) return defaultValue;
        return value;
    }

	public static void Save ()
	{
		// Writes pending PlayerPrefs changes to storage.
		PlayerPrefs.Save ();
	}
}
