/*
 * Tracks item dragging, with NONE as 0 and so the default state.
 */
namespace Com.TheFallenGames.OSA.Demos.ItemDragging
{
    internal enum DragState { NONE, PREPARING_FOR_DRAG, DRAGGING }
}
