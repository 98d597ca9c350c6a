/// <summary>
/// Tags kinds of social record, from posts to auctions; None is 0, so unset values read None.
/// </summary>
public enum SocialType {
    None,
    SocialPost,
    User,
    Player,
    Friend,
    FacebookFriend,
    Game,
    Gift,
    Advertisement,
    News,
    AnalyticsEvent,
    Transaction,
    Sale,
    Clan,
    ClanRequest, 
    Promotion,
    ChatMessage,
    DailyQuest,
    Auction,
    GameEvent
}
