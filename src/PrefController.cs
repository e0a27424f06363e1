using UnityEngine;

public static class PrefController {

	public static int tutorial { get { return PlayerPrefs.GetInt("tutorial"); } }
	public static bool vibrate { get { return PlayerPrefs.GetInt("vibrate", 1) != 0; } }
}
