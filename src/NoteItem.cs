/*
 * Shows one note as a pooled row: its icon from the icon_url_300 image entry, plus its localised
 * title and description.
 */
using UnityEngine;
using AldaRex;

public class NoteItem : PoolObject
{
	public UI_Image imgIcon;
	public FontSelector txtTitle;
	public FontSelector txtDescription;

	private PR_Note note;

	public void Initialise(PR_Note note) {
		this.note = note;

		imgIcon.LoadImage (note.images.ParseString ("icon_url_300", false), false, gameObject);
		txtTitle.SetText (note.localised_title, true);
		txtDescription.SetText (note.localised_description, true);
	}
}
