/*
 * Scroller data item that is itself a PR_Resource and exposes itself through one typed field
 * chosen by socialType. CastData resets the typed references and then stores this same object,
 * cast to the class that matches socialType, in the field for that class. Cell views then read
 * whichever field is non-null to decide how to display the item.
 */
using UnityEngine;
using AldaRex;

public class BaseEnhancedScrollerData : PR_Resource
{
    public PR_SocialPost socialPost;
    public PR_User user;
    public PR_Player player;
    public PR_Game gameData;
    public PR_Friend friend;
    public PR_FacebookFriend facebookFriend;
    public PR_Advertisement advertisement;
    public PR_News news;
    public PR_AnalyticsEvent analyticsEvent;
    public PR_Transaction transaction;
    public PR_Gift gift;
    public PR_Sale sale;
    public PR_Clan clan;
    public PR_Promotion promotion;
    public PR_ChatMessage chatMessage;
    public PR_ClanRequest clanRequest;
    public PR_DailyQuest dailyQuest;
    public PR_Auction auction;
    public PR_GameEvent gameEvent;

    /// <summary>
    /// Selects which typed field CastData fills, so it must be set before CastData is called.
    /// </summary>
    public SocialType socialType;

    /// <summary>
    /// The typed fields are set only here, so call this again after socialType changes.
    /// </summary>
    public void CastData(){

        socialPost = null;
        user = null;
        player = null;
        gameData = null;
        friend = null;
        facebookFriend = null;
        news = null;
        analyticsEvent =  null;
        transaction = null;
        gift = null;
        sale =  null;
        clan = null;
        promotion = null;
        chatMessage = null;
        clanRequest = null;
        dailyQuest = null;
        auction = null;
        gameEvent = null;

        // Example: with socialType Clan, clan points at this object after the reset, so
        // EnhancedScrollerCellViewItem.Initialise calls AssignData<PR_Clan>. A value with no case
        // leaves the reset fields null.
        switch (socialType)
        {
            case SocialType.SocialPost:
                        // Casting through object moves the type check to run time; if this object
                        // is not actually of the class the case names, an InvalidCastException is
                        // thrown.
                        socialPost = (PR_SocialPost)(object)this;
                        break;
                    case SocialType.User:
                        user = (PR_User)(object)this;
                        break;
                    case SocialType.Player:
                        player = (PR_Player)(object)this;
                        break;
                    case SocialType.Game:
                        gameData = (PR_Game)(object)this;
                        break;
                    case SocialType.Gift:
                        gift = (PR_Gift)(object)this;
                        break;
                    case SocialType.Friend:
                        friend = (PR_Friend)(object)this;
                        break;
                    case SocialType.FacebookFriend:
                        facebookFriend = (PR_FacebookFriend)(object)this;
                        break;
                    case SocialType.Advertisement:
                        advertisement = (PR_Advertisement)(object)this;
                        break;
                    case SocialType.News:
                        news = (PR_News)(object)this;
                        break;
                    case SocialType.AnalyticsEvent:
                        analyticsEvent = (PR_AnalyticsEvent)(object)this;
                        break;
                    case SocialType.Transaction:
                        transaction = (PR_Transaction)(object)this;
                        break;
                    case SocialType.Sale:
                        sale = (PR_Sale)(object)this;
                        break;
                    case SocialType.Clan:
                        clan = (PR_Clan)(object)this;
                        break;
                    case SocialType.ClanRequest:
                        clanRequest = (PR_ClanRequest)(object)this;
                        break;
                    case SocialType.Promotion:
                        promotion = (PR_Promotion)(object)this;
                        break;
                    case SocialType.ChatMessage:
                        chatMessage = (PR_ChatMessage)(object)this;
                        break;
                    case SocialType.DailyQuest:
                        dailyQuest = (PR_DailyQuest)(object)this;
                        break;
                    case SocialType.Auction:
                        auction = (PR_Auction)(object)this;
                        break;
                    case SocialType.GameEvent:
                        gameEvent = (PR_GameEvent)(object)this;
                        break;
        }
    }
}
