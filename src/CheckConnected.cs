using UnityEngine;

public static class CheckConnected {

	public static bool isConnected () {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
