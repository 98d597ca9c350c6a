/// <summary>
/// The tab chosen in Box_BottomBar; None is the zero default.
/// </summary>
public enum BottomBarType { None, Game, Chat, Store, DailyQuest, Others }
