/*
 * Shows a slot win amount and hides the box after 2.5 seconds. Unlike the roulette boxes, it plays
 * no sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box_SlotWinner : HUDBox {
	static Box_SlotWinner s_Instance = null;
	public static Box_SlotWinner instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_SlotWinner)) as Box_SlotWinner;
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

	public void Show(int winningAmount)
	{
		base.Show ();

		txtWinAmount.text = winningAmount.ToString ();

		Invoke ("Hide", 2.5f);
	}

	public override void Hide ()
	{
		base.Hide ();
	}
}
