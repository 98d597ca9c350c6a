/// <summary>
/// Two fade directions: FadeToBlack is 0, FadeToNormal is 1.
/// </summary>
public enum EFadeType { FadeToBlack, FadeToNormal }
