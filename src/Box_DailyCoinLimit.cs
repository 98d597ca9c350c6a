/*
 * Shows a brief daily coin-limit notice that animates the remaining-coins label down by 100 and
 * hides itself two seconds later. The count lives only in coinsLeft, which starts at 1500 for each
 * instance.
 */
using UnityEngine;

public class Box_DailyCoinLimit : HUDBox
{
	public FontSelector			txtCoinsLeft;
	private	static Box_DailyCoinLimit		s_Instance	= null;
	private	int	coinsLeft = 1500;

	public static Box_DailyCoinLimit instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_DailyCoinLimit) ) as Box_DailyCoinLimit;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override protected void Started()
	{
		base.Started ();
	}

	public override void Show()
	{
		base.Show ();
		IncreaseCoins ();
		Invoke ("Hide", 2f);
	}

	public override void Hide()
	{
		base.Hide ();
	}

	public void IncreaseCoins(){
		// Tweens the label over half a second while the field drops at once, so the first call
		// animates 1500 to 1400 and a second call starts from 1400.
		LeanTween.value (gameObject, onValueUpdate, coinsLeft, coinsLeft - 100, 0.5f).setEase (LeanTweenType.easeOutQuart);
		coinsLeft -= 100;
	}

	/// <summary>
	/// Truncates the tweened float for display.
	/// </summary>
	void onValueUpdate(float val){
		txtCoinsLeft.SetText (((int)val).ToString ());
	}
}
