/*
 * Row whose Initialise sets the title and wires its button to send the given message straight to
 * the listener.
 */
using UnityEngine;

public class btnMoreItem : PoolObject {

	public FontSelector txtTitle;
	public UI_Button btnMore;

	public void Initialise( string icon, string title, string message, GameObject listener )
	{
		txtTitle.SetText( title );
		btnMore.AddEventListener( listener, message, "onSelectionChanged" );
	}
}
