/*
 * Exposes selected and preSelected flags and a transform for objects taking part in box selection.
 */
namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable
    {
        bool selected { get; set; }

        bool preSelected { get; set; }

        Transform transform { get; }
    }
}
