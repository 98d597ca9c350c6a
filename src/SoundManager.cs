/*
 * Scene-wide music and sound-effect player, reached through a lazily found static instance.
 * Background music runs on the AudioSource of the same object, whose mute and volume follow
 * PlayerProfile on Awake and on Messenger events registered only while the component is enabled.
 * One-shot effects spawn the soundClip prefab from the ObjectPool pool, set up its AudioSource,
 * and despawn it through a coroutine shortly after the clip ends.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager s_Instance = null;
	// This defines a static instance property that attempts to find the manager object in the scene and
	// returns it to the caller.
	public static SoundManager instance {
		get {
			if (s_Instance == null) {
				// FindObjectOfType(...) returns the first SoundManager object in the scene.
				s_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}			
			
			// If it is still null, log it
			if (s_Instance == null) {
				Debug.Log("Could not locate an SoundManager object. \n You have to have exactly one SoundManager in the scene.");
			}
			
			return s_Instance;
		}
	}

	void OnApplicationQuit ()
	{
		// Clears the cached reference at quit, so any later access searches the scene again.
		s_Instance = null;
	}

	public GameObject soundClip;

	public bool bMenu;

	private bool bMusicShouldChange;
	private bool bIntroShouldPlay;
	private AudioClip nextMusicTrack;
	private AudioSource curBackgroundMusic;
	
	void Awake () {
		// Initialize
		nextMusicTrack = null;
		bMusicShouldChange = false;

		// The music source is cached before MuteSound and SetVolume run, and both apply the saved
		// PlayerProfile settings to that same component.
		curBackgroundMusic = GetComponent<AudioSource>();
		MuteSound (PlayerProfile.MuteMusic);
		SetVolume (PlayerProfile.VolumeMusic);
	}

	void OnEnable () {
		// Listeners are added in OnEnable and removed in OnDisable, so a disabled manager ignores
		// these broadcasts.
		Messenger<bool>.AddListener ("ChangeMusic", OnChangeMusic);
		Messenger<float>.AddListener ("OnMusicVolumeChanged", OnMusicVolumeChanged);
	}
	
	void OnDisable () {
		Messenger<bool>.RemoveListener ("ChangeMusic", OnChangeMusic);
		Messenger<float>.RemoveListener ("OnMusicVolumeChanged", OnMusicVolumeChanged);
	}
	
	public AudioSource PlayAudioClip (AudioClip clip, Vector3 position, float volume=1f) {
		// Returns null when effects are muted or the clip is null, so callers must check the
		// result before using it.
		if ( PlayerProfile.MuteSFX || clip == null ) {
			return null;
		}

		// Uses the same ObjectPool pool as SpawnManager, and places the spawned object at the
		// given world position.
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (soundClip.transform, position, Quaternion.identity);
		var clipAudio = tran.GetComponent<AudioSource>();
		clipAudio.clip = clip;
		clipAudio.volume = volume;
		clipAudio.Play();
		// The despawn delay is the clip length plus 0.1 s, so a 2 s clip returns to the pool after
		// 2.1 s; the coroutine runs on this manager, so deactivating its GameObject stops despawns
		// that are still pending.
		StartCoroutine (tran.GetComponent<PoolObject>().DeSpawn(clip.length+0.1f));
		
		return clipAudio;
	}
	
	public void PlaySFX (SFXType type, Vector3 position, float volume=1f) {
		// Effects are looked up by casting the enum to an index into GameResources.SFXs.
		if ( PlayerProfile.MuteSFX || GameResources.SFXs[(int)type] == null ) {
			return;
		}

		var clip = GameResources.SFXs [(int)type];
		var tran = PathologicalGames.PoolManager.Pools["ObjectPool"].Spawn (soundClip.transform, position, Quaternion.identity);
		var clipAudio = tran.GetComponent<AudioSource>();
		clipAudio.clip = clip;
		clipAudio.volume = volume;
		clipAudio.Play();
		
		if ( clip == null ) {
			Debug.LogWarning(type + " doesn't exist");
		} else {
			StartCoroutine (tran.GetComponent<PoolObject>().DeSpawn(clip.length+0.1f));
		}
	}
	
	// Pausing & Resuming Background Music
	public void ResumeMusic () {
		curBackgroundMusic.Play();
	}
	
	public void PauseMusic () {
		curBackgroundMusic.Pause();
	}

	/// <summary>
	/// This checks GlobalVariables.bSoundMute, a flag separate from PlayerProfile.MuteMusic; it
	/// only records the next track and turns off looping.
	/// </summary>
	public void ChangeBackgroundMusic (AudioClip clip, bool bIncludeIntro = false) {
		if ( GlobalVariables.bSoundMute ) {
			return;
		}
		
		bMusicShouldChange = true;
		nextMusicTrack = clip;
		curBackgroundMusic.loop = false;
		bIntroShouldPlay = bIncludeIntro;
	}

	public void PlayEndingMusic (AudioClip clip) {
		if ( GlobalVariables.bSoundMute ) {
			return;
		}
		
		// Clears any queued track, then plays the given clip once, right away, on the music
		// source.
		nextMusicTrack = null;
		curBackgroundMusic.clip = clip;
		curBackgroundMusic.loop = false;
		curBackgroundMusic.Play();
	}
	
	public void SetPitch (float value) {
		if ( GetComponent<AudioSource>() ) {
			GetComponent<AudioSource>().pitch = value;
		}
	}
	
	public void SetVolume (float value) {
		if ( GetComponent<AudioSource>() ) {
			GetComponent<AudioSource>().volume = value;
		}
	}

	public void MuteSound (bool bMute) {
		if ( bMute == true ) {
			if ( GetComponent<AudioSource>() ) {
				GetComponent<AudioSource>().mute = true;
				GetComponent<AudioSource>().Pause();
			}
		} else {
			if ( GetComponent<AudioSource>() ) {
				GetComponent<AudioSource>().mute = false;
				GetComponent<AudioSource>().Play();
			}
		}
	}

	/// <summary>
	/// The event argument is ignored; mute state is reread from PlayerProfile.MuteMusic.
	/// </summary>
	private void OnChangeMusic (bool val) {
		MuteSound (PlayerProfile.MuteMusic);
	}

	/// <summary>
	/// Applies the broadcast volume straight to the music source.
	/// </summary>
	private void OnMusicVolumeChanged (float val) {
		SetVolume (val);
	}
}
