/// <summary>
/// Two controller kinds: Player is 0 and Bot is 1.
/// </summary>
public enum ControllerType {  Player, Bot  }
