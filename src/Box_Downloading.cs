/*
 * Busy indicator for downloads that hides itself ten seconds after being shown. Going back also
 * broadcasts "BusyindicatorHide" with true through Messenger so listeners can react.
 */
using UnityEngine;
using System.Collections;

public class Box_Downloading : UI_BusyIndicator 
{
	public FontSelector txtProgress;

	private static Box_Downloading		s_Instance	= null;

	public static Box_Downloading instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_Downloading) ) as Box_Downloading;
				if (s_Instance == null)
					Debug.Log ("Could not locate an Box_Downloading object. \n You have to have exactly one Box_Downloading in the scene." );
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override public void Show()
	{
		base.Show ();
		// Each Show starts its own ten-second coroutine, which ends by calling the base Hide
		// directly.
		Hide (10.0f);
	}

	public override void Hide(){
		base.Hide ();
	}

	override protected void onBack()
	{
		base.onBack ();	
		Messenger<bool>.Invoke ("BusyindicatorHide", true);
	}

	public void Hide(float delay)
	{
		StartCoroutine (HideWithDelay (delay));
	}

	IEnumerator HideWithDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		base.Hide ();
	}
}
