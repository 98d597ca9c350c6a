/*
 * Groups small option enums for UI extensions: autocomplete search type, gradient direction and
 * mode, navigation mode and resolution mode.
 */
namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType
    {
        ArraySort,
        Linq
    }

    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode
    {
        Global,
        Local
    }

    public enum NavigationMode
    {
        Auto,
        Manual
    }

    public enum ResolutionMode
    {
        None,
        PerSegment,
        PerLine
    }
}
