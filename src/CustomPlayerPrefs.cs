/*
 * Static pass-throughs to Unity PlayerPrefs for int, float and string values, keeping storage
 * calls in one place; each method forwards its arguments unchanged.
 */
using UnityEngine;

public class CustomPlayerPrefs {
	public static void SetInt (string key, int value) {
	    PlayerPrefs.SetInt (key, value);
	}



	public static int GetInt (string key, int defaultValue) {
	    return PlayerPrefs.GetInt (key, defaultValue);
	}


	/// <summary>
	/// Without a default argument, a missing key yields PlayerPrefs' own default for the type.
	/// </summary>
	public static int GetInt (string key) {
		return PlayerPrefs.GetInt (key);
	}

	public static void SetFloat (string key, float value) {
	    PlayerPrefs.SetFloat (key, value);
	}



	public static float GetFloat (string key, float defaultValue) {
	    return PlayerPrefs.GetFloat (key, defaultValue);
	}

	public static float GetFloat (string key) {
		return PlayerPrefs.GetFloat (key);
	}

	public static void SetString (string key, string value) {
	    PlayerPrefs.SetString (key, value);
	}



	public static string GetString (string key, string defaultValue) {
	    return PlayerPrefs.GetString (key, defaultValue);
	}

	public static string GetString (string key) {
		return PlayerPrefs.GetString (key);
	}


	/// <summary>
	/// Removes every stored preference, not only keys written through this class.
	/// </summary>
	public static void DeleteAll () {
	    PlayerPrefs.DeleteAll ();
	}

	public static void DeleteKey (string key) {
	    PlayerPrefs.DeleteKey (key);
	}
}
