/*
 * Hides this box shortly after any tab-button change is broadcast, and listens for those
 * broadcasts only while the script is enabled.
 */
using UnityEngine;

public class BottomTabBox : HUDBox
{
	public BottomTabBox()
	{
	}
	
	protected override void OnScriptEnable()
	{
		Messenger<bool>.AddListener("TabButtonChanged", TabButtonChanged);
	}
	
	protected override void OnScriptDisable()
	{
		Messenger<bool>.RemoveListener("TabButtonChanged", TabButtonChanged);
	}
	
	protected virtual void TabButtonChanged(bool val)
    {
		// The bool value is ignored, and the 0.05 second delay means bActive is read after the
		// broadcast rather than during it.
		Invoke("CheckTabBox", 0.05f);
    }
	
	private void CheckTabBox()
	{
		if(bActive)
		{
			Hide();
		}
	}
}
