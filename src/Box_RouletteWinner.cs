/*
 * Shows the roulette win amount with the win sound and hides the box after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box_RouletteWinner : HUDBox {
	static Box_RouletteWinner s_Instance = null;
	public static Box_RouletteWinner instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_RouletteWinner)) as Box_RouletteWinner;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public Text txtWinAmount;

	public void Show(long winningAmount)
	{
		base.Show ();

		SoundManager.instance.PlaySFX (SFXType.SFX_Won, Vector3.zero, 1);

		// Uses the default long formatting, so 15000 shows as "15000" with no separators.
		txtWinAmount.text = winningAmount.ToString ();

		Invoke ("Hide", 3f);
	}

	public override void Hide ()
	{
		base.Hide ();
	}
}
