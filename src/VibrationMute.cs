/*
 * Keeps the vibration_mute preference. Unset or 0 means vibration is available; OnClick flips the
 * value between 0 and 1 and saves each time.
 */
using UnityEngine;

public class VibrationMute : MonoBehaviour {
	private static VibrationMute Instance;

	void Awake(){
		Instance = this;
	}

	public static VibrationMute GetInstance(){
		return Instance;
	}

	public bool VibrationAvailable(){
		return MyPlayerPrefs.GetInt("vibration_mute", 0) == 0;
	}

	public void OnClick(){
		MyPlayerPrefs.SetInt("vibration_mute", VibrationAvailable() ? 1 : 0);
	}
}
