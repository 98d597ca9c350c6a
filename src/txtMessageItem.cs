/*
 * Pooled toast message: Initialise sets English text, replays the child ItemAnimators from hidden,
 * and schedules Hide after four seconds, which animates out and calls DeSpawn if the object is
 * still active.
 */
using UnityEngine;

public class txtMessageItem : PoolObject 
{
	public ItemAnimator[] animators;

	public FontSelector txtMessage;
	
	protected override void Started ()
	{
		// Collected at start, replacing any array set in the inspector.
		animators = GetComponentsInChildren<ItemAnimator> ();
	}

	public void Initialise(string strMessage)
	{
		txtMessage.SetText (strMessage, false, ELanguage.English);
		Show ();

		Invoke ("Hide", 4.0f);
	}

	public void Show()
	{
		HideInstant ();
		ShowAnimations ();
	}

	private void ShowAnimations()
	{
		foreach (ItemAnimator animItem in animators) {

			animItem.ShowAnimations();
		}
	}

	public void HideInstant()
	{
		foreach (ItemAnimator animItem in animators) {
			
			animItem.HideAnimationsIntant();
		}
	}

	public void Hide()
	{
		foreach (ItemAnimator animItem in animators) {
			
			animItem.HideAnimations(0f);
		}
		
		if(gameObject.activeSelf)
			DeSpawn ();

	}

}
