/// <summary>
/// Chooses a UI animation: movement, scale, alpha, or scale and fade together.
/// </summary>
public enum UI_AnimationType
{
    Movement,
    Scale,
    Alpha,
    ScaleAndFade
}
