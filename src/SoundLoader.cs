/*
 * Loads the named sound-effect clips from Resources into static fields when the component awakes,
 * so other code can read them without holding a reference to the loader. Each clip path is the
 * folder prefix plus the clip's name, and a missing asset leaves its field null and prints a
 * console message.
 */
using UnityEngine;

public class SoundLoader : MonoBehaviour
{ 
	// BACKGROUND MUSIC
	public static AudioClip ButtonClickSound;



	/*
	 * SFXs
	 */
	public static AudioClip SFX_ButtonClicked;
	public static AudioClip SFX_Failed;
	public static AudioClip SFX_JewelHit;
	public static AudioClip SFX_PickupA;
	public static AudioClip SFX_PickupB;
	public static AudioClip SFX_StartDiggingA;
	public static AudioClip SFX_StartDiggingB;
	public static AudioClip SFX_Success;
	public static AudioClip SFX_TimeOut;
	public static AudioClip SFX_WrongPickup;


	// Use this for initialization
	void Awake () {
		LoadSFXs ();
	}

	void LoadSFXs () {
		// Resources paths are relative to a Resources folder and carry no file extension, for
		// example MusicAndSFXs/SFXs/SFX_Success.
		string path = "MusicAndSFXs/SFXs/";

        SFX_ButtonClicked = LoadAudioClip (path, "SFX_ButtonClicked");
		SFX_JewelHit = LoadAudioClip (path, "SFX_JewelHit");
		SFX_Failed = LoadAudioClip (path, "SFX_Failed");
		SFX_PickupA = LoadAudioClip (path, "SFX_PickupA");
		SFX_PickupB = LoadAudioClip (path, "SFX_PickupB");
		SFX_StartDiggingA = LoadAudioClip (path, "SFX_StartDiggingA");
		SFX_StartDiggingB = LoadAudioClip (path, "SFX_StartDiggingB");
		SFX_Success = LoadAudioClip (path, "SFX_Success");
		SFX_TimeOut = LoadAudioClip (path, "SFX_TimeOut");
		SFX_WrongPickup = LoadAudioClip (path, "SFX_WrongPickup");
	}

	/// <summary>
	/// The !audioClip test uses Unity's object truth check, which is true for a null reference; a
	/// miss is logged and null is returned.
	/// </summary>
	public static AudioClip LoadAudioClip (string path, string name) {
		var audioClip = (AudioClip)Resources.Load (path + name);

		if ( !audioClip ) {
			print (name + " : Not Loaded");
			return null;
		} else {
			return audioClip;
		}
	}

	/// <summary>
	/// Only logs a missing object; the caller gets no result back and must do its own null check.
	/// </summary>
	public static void CheckAudioObject (AudioClip obj, string Name) {
		if ( !obj ) {
			print (Name + " : Not Loaded");
		}
	}
}
