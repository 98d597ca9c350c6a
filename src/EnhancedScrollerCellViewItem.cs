/*
 * Base cell view for the enhanced scroller. It takes a BaseEnhancedScrollerData, hands its
 * populated typed field to the overridable AssignData<T>, and resets the icon to a default avatar.
 * Subclasses supply the display logic by overriding Started and AssignData.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AldaRex;
using EnhancedUI.EnhancedScroller;

public class EnhancedScrollerCellViewItem : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
	public UI_Image imgIcon;
	public Sprite defaultAvater;
	public FontSelector txtTitle;
	public FontSelector txtDescription;
	public FontSelector txtStatus;
	protected BaseEnhancedScrollerData data;

	/// <summary>
	/// Start forwards to this hook so subclasses can run setup without hiding Unity's Start.
	/// </summary>
	protected virtual void Started(){
	}

	void Start () 
	{
		Started ();
	}

	public virtual void Initialise( BaseEnhancedScrollerData data )
	{
		this.data = data;

        // The first non-null field in this order wins; gift, dailyQuest, auction and gameEvent
        // have no branch, so such items reach no AssignData call.
        if (data.socialPost != null)
            AssignData<PR_SocialPost>(data.socialPost);
        else if (data.user != null)
            AssignData<PR_User>(data.user);
        else if (data.player != null)
            AssignData<PR_Player>(data.player);
        else if (data.gameData!=null)
            AssignData<PR_Game>(data.gameData);
        else if (data.advertisement!=null)
            AssignData<PR_Advertisement>(data.advertisement);
        else if(data.sale!=null)
            AssignData<PR_Sale>(data.sale);
        else if(data.friend!=null)
            AssignData<PR_Friend>(data.friend);
        else if(data.facebookFriend!=null)
            AssignData<PR_FacebookFriend>(data.facebookFriend);
        else if(data.news!=null)
            AssignData<PR_News>(data.news);
        else if(data.analyticsEvent!=null)
            AssignData<PR_AnalyticsEvent>(data.analyticsEvent);
        else if(data.promotion!=null)
            AssignData<PR_Promotion>(data.promotion);
        else if(data.chatMessage!=null)
			AssignData<PR_ChatMessage>(data.chatMessage);
        else if(data.clan!=null)
			AssignData<PR_Clan>(data.clan);
        else if(data.clanRequest!=null)
			AssignData<PR_ClanRequest>(data.clanRequest);

		// The icon is reset after AssignData, so a texture that AssignData applies directly is
		// replaced by the default avatar.
		if( imgIcon != null && defaultAvater != null) {
			imgIcon.imgIcon.texture = defaultAvater.texture;
		}
	}
		
	/// <summary>
	/// Empty by default; overrides receive the typed object and choose what to show.
	/// </summary>
	protected virtual void AssignData<T>(T data){}

	public void ClearImage(){

		if (imgIcon == null)
			return;
		
		if(imgIcon.imgIcon != null && defaultAvater != null)
		{
			imgIcon.imgIcon.texture = defaultAvater.texture;
		}
	}

}
