/*
 * Declares page control for snapping scrolls: change or read the page, toggle lerp, and start a
 * change.
 */
namespace UnityEngine.UI.Extensions
{
    internal interface IScrollSnap
    {
        void ChangePage(int page);
        void SetLerp(bool value);
        int CurrentPage();
        void StartScreenChange();
    }
}
