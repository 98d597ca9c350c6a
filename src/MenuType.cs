/*
 * Menu identifiers: 37 values from MainMenu at 0 to CreateAuctionMenu at 36, then None at 37;
 * values come from declaration order, so inserting a member renumbers all later ones.
 */
using UnityEngine;

public enum MenuType
{
    MainMenu, GameSelectionMenu, BankMenu, VIPMenu, MoreRoomsMenu, PrivateRoomsMenu, PlayWithFriendsMenu, BossFightMenu, MoreProfileMenu, BoxMenu, MyProfileMenu, OtherProfileMenu,
    LeaderboardMenu, HelpMenu, HelpDetailsMenu, TournamentMenu, ClanWarMenu, LoginMenu, LoginWithOthersMenu, RegisterMenu, CreateNewRoomMenu, JoinRoomsMenu, DiceLobbyMenu, ChatMenu, ChatListMenu, Box_FullVersion,
    ShopMenu, DashboardMenu, IngameHUDMenu, AvatersMenu, AvaterDetailsMenu, DailyQuestsMenu,SocialRoomsMenu, SocialRoomDetailsMenu, AuctionsMenu, AuctionDetailsMenu, CreateAuctionMenu, None
}
