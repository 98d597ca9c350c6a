using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads SplashMenu one second after the display settings are applied.
/// </summary>
public class PreSplashMenu : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		// Set Unity game framerate to 60 FPS
		Application.runInBackground = true;
		Application.targetFrameRate = 60;
		
		// HD (720 x 1280 p) and SD Display option (450 x 800 p) for Android
		
		// Check the device's native display resolution: [Width] x [Height]
		int curDisp = Screen.currentResolution.width;
		
		// If the native display is HD...
		if (curDisp > 700)
		{
			// Optimise assets, display settings and target resolution for HD
			QualitySettings.SetQualityLevel(2, true);
			// Native widths above 700, such as 720, take the HD branch.
			Screen.SetResolution(720, 1280, true);
		}
		else
		{
			// Optimise assets, display settings and target resolution for SD
			QualitySettings.SetQualityLevel(1, true);
			Screen.SetResolution(450, 800, true);
		}
		
		Screen.fullScreen = true;

		StartCoroutine(loadAsync("SplashMenu"));
	}
	
	IEnumerator loadAsync (string levelName)
	{		
		// Wait for 1 second until initialising async load
		yield return new WaitForSeconds(1);
	
		// Async load scene
		AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
		
		while (!operation.isDone)
		{
			// Yielding a bool resumes on the next frame, so isDone is polled once per frame.
			yield return operation.isDone;
		}
		Debug.Log ("load done");
		
	}
}
