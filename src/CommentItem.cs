/*
 * Pooled row that shows a comment's title, its raw updated_at value after an "Updated on : "
 * label, and a picture loaded by the fb_id read from the comment's user data.
 */
using AldaRex;

public class CommentItem : PoolObject
{
	protected override void Started()
	{
	}

	public void Initialise(PR_Comment comment)
	{
		this.comment = comment;
		this.txtTitle.SetText(comment.title, false, ELanguage.None, false);
		this.txtStatus.SetText("Updated on : " + comment.updated_at, false, ELanguage.None, false);
		string fbId = PR_Utility.ParseString(comment.user, "fb_id");
		this.imgIcon.LoadImage(fbId, true, null);
	}

	public UI_Image imgIcon;

	public FontSelector txtTitle;

	public FontSelector txtStatus;

	private PR_Comment comment;
}
