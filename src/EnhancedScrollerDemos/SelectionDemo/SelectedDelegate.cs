using UnityEngine;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo {
	/// <summary>
    /// A delegate for a cell view click event
    ///</summary>
	/// <param name="cellView">The cell view that was clicked</param>
	public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
}
