/*
 * Shows one pooled list entry from a MoreItemInfo: its title goes to a FontSelector, and a click
 * on its button is forwarded to a listener object as the message named in the info.
 */
using UnityEngine;
using System.Runtime.InteropServices.ComTypes;
using PathologicalGames;
using UnityEngine.UI;

public class MoreItem : PoolObject
{
	public FontSelector txtTitle;

	public UI_Button	btnItem;
	public Image		imgIcon;
	
	//*********************************************************************
	//*						MEMBER PROPERTIES
	//*********************************************************************

	public MoreItemInfo itemInfo
	{
		get;
		set;
	}

	public int index
	{
		get;
		set;
	}

	private GameObject	listener;

	//*********************************************************************
	//*						MONOBEHAVIOUR
	//*********************************************************************

	void Start()
	{
	}

	//*********************************************************************
	//*						PUBLIC FUNCTIONS
	//*********************************************************************

	public void Initialise (GameObject listener, int index, MoreItemInfo itemInfo)
	{
		this.listener	=	listener;

		this.itemInfo	=	itemInfo;

		txtTitle.SetText(itemInfo.title, false, ELanguage.None, false);

		if (imgIcon != null)
		{
			// Max marks an icon name that failed to parse, which clears the sprite; other types
			// leave the sprite as it is.
			if (itemInfo.iconType == IconType.Max)
				imgIcon.sprite = null;
		}

		// Clicks on the button reach onItemClicked on this object.
		btnItem.AddEventListener(gameObject, "onItemClicked", "onSelectionChanged");
	}

	public void Modify (MoreItemInfo itemInfo)
	{
		txtTitle.SetText(itemInfo.title, true, ELanguage.None, false);
	}

	protected virtual void onItemClicked()
	{
		// Nothing is sent without a listener, and a listener lacking the method is ignored.
		if (listener)
			listener.SendMessage(itemInfo.onClicked, SendMessageOptions.DontRequireReceiver);
	}
}
