using UnityEngine;

public  static class DeviceInfo {

	// High end settings are disabled on every device
	public static bool IsHighEnd {
		get {
			return false;
		}
	}

	// Returns true if this is a tablet resolution
	public static bool IsTablet {
		get {
			// Any screen at least 768 pixels tall counts as a tablet, whatever its width.
			return Screen.height >= 768;
		}
	}
}
