/*
 * Starts the speed-hack, injection and obscured-type detectors when the object starts. When one
 * fires, its handler sets the matching flag, shows the cheating message box if one exists, and
 * logs a warning. A returned code of 1, in a game scene, leaves the room and loads the Menu scene.
 */
using UnityEngine;

public class CheatDetector : MonoBehaviour {
	/// <summary>
	/// The flags are hidden from the Inspector and only ever set to true here, never reset.
	/// </summary>
	[HideInInspector]
	public bool injectionDetected;
	[HideInInspector]
	public bool speedHackDetected;
	[HideInInspector]
	public bool obscuredTypeCheatDetected;

	void Start() {
		CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected, 2f, 5, 60);
		CodeStage.AntiCheat.Detectors.InjectionDetector.StartDetection(OnInjectionDetected);
		CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
		CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.Instance.autoDispose = true;
		CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.Instance.keepAlive = true;
	}

	private void OnSpeedHackDetected() {
		speedHackDetected = true;

		if (UI_MessageBox.instance != null) {
			UI_MessageBox.instance.Show(gameObject, "ID_CheatingDetected", "ID_CheatMessage");
		}

		Debug.LogWarning("Speed hack detected!");
	}

	private void OnInjectionDetected() {
		injectionDetected = true;

		if (UI_MessageBox.instance != null) {
			UI_MessageBox.instance.Show(gameObject, "ID_CheatingDetected", "ID_CheatMessage");
		}

		Debug.LogWarning("Injection detected!");
	}

	private void OnObscuredTypeCheatingDetected() {
		obscuredTypeCheatDetected = true;

		if (UI_MessageBox.instance != null) {
			UI_MessageBox.instance.Show(gameObject, "ID_CheatingDetected", "ID_CheatMessage");
		}

		Debug.LogWarning("Obscured type cheating detected!");
	}

	/// <summary>
	/// Acts only on code 1 with an in-game menu present: it leaves the Photon room, fades out, and
	/// after one second loads the Menu scene.
	/// </summary>
	private void onMessageBoxOKClicked(int returnedCode) {
		if (returnedCode == 1 && IngameMenuManager.instance != null) {
			PhotonNetwork.LeaveRoom();
			FadeManager.instance.FadeOut();
			Invoke("LoadMenu", 1.0f);
		}
	}

	private void LoadMenu() {
		Application.LoadLevel("Menu");
	}
}
