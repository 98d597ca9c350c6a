using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// This is the delegate signature of the scroller scrolled callback
    /// </summary>
    /// <param name="scroller">The scroller whose scrolled method was called</param>
    /// <param name="val">The current scroll position as a 2D vector between 0 and 1 for both axes</param>
    /// <param name="scrollPosition">The current scrolling position along the scrolling direction, in scroller content space</param>
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    /// <summary>
    /// This is the delegate signature of the scroller scrolling changed callback
    /// </summary>
    /// <param name="scroller">The scroller whose scrolled method was called</param>
    /// <param name="scrolling">If the scroller is scrolling it will be true, otherwise it will be false</param>
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

    /// <summary>
    /// This is the delegate signature of the scroller snapped callback
    /// </summary>
    /// <param name="scroller">The scroller whose scrolled method was called</param>
    /// <param name="cellIndex">The index of the cell that was snapped</param>
    /// <param name="dataIndex">The data index of the cell that was snapped</param>
    /// <param name="cellView">The cell that was snapped</param>
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);

    /// <summary>
    /// This is the delegate signature of the scroller tweening changed callback
    /// </summary>
    /// <param name="scroller">The scroller whose scrolled method was called</param>
    /// <param name="tweening">If the scroller is tweening it will be true, otherwise it will be false</param>
    public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}
