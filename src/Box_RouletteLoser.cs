/*
 * Shows the roulette loss box with the lost sound and hides it again after 2.5 seconds. Hide only
 * forwards to the base.
 */
using UnityEngine;

public class Box_RouletteLoser : HUDBox {
	static Box_RouletteLoser s_Instance = null;
	public static Box_RouletteLoser instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_RouletteLoser)) as Box_RouletteLoser;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public override void Show ()
	{
		base.Show ();

		SoundManager.instance.PlaySFX (SFXType.SFX_Lost, Vector3.zero, 1);

		// Invoke calls Hide by name after 2.5 seconds.
		Invoke ("Hide", 2.5f);
	}

	public override void Hide ()
	{
		base.Hide ();
	}
}
