using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// This is the delegate called when the cell view will be recycled
    /// </summary>
    /// <param name="cellView">The cell view being recycled</param>
    public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);

    /// <summary>
    /// This is the delegate called when the cell view's visibility changes
    /// </summary>
    /// <param name="cellView">The cell view whose visibility changed</param>
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
}
