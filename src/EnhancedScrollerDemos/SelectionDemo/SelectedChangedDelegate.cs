using UnityEngine;
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo {
    /// <summary>
    /// A delegate for a selection change event
    ///</summary>
    /// <param name="val">The value passed, true or false</param>
    public delegate void SelectedChangedDelegate(bool val);
}
