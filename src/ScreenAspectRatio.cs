/// <summary>
/// Lists screen aspect ratios, each name ending in its width by height ratio.
/// </summary>
public enum ScreenAspectRatio
{
    WideScreen_16x10,
    WideScreen_16x9,
    iPhone_3x2,
    iPad_4x3,
    WP8_5x3
}
