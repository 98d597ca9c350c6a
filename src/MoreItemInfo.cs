/*
 * Describes one list entry, built directly or from a Hashtable: title, icon type, icon color and
 * the message name sent on click.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class MoreItemInfo
{
	public string	title;
	public string	onClicked;

	public IconType	iconType;
	public Color	iconColor;

	public MoreItemInfo(string title, IconType iconType, Color iconColor, string callbackMessage = "onClicked")
	{
		this.title = title;
		this.iconType = iconType;
		this.iconColor = iconColor;
		onClicked = callbackMessage;
	}

	public MoreItemInfo (Hashtable data)
	{
		SetData(data);
	}

	public void SetData (Hashtable data)
	{
		title 		= PR_Utility.ParseString(data, "title");
		onClicked	= PR_Utility.ParseString(data, "onClicked");

		try
		{
			// Parsing ignores case; a missing or unknown icon name falls back to IconType.Max.
			iconType = (IconType)System.Enum.Parse(typeof(IconType), PR_Utility.ParseString(data, "icon"), true);
		}
		catch (System.Exception)
		{
			iconType = IconType.Max;
		}
	}
}
