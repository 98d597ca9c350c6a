namespace EnhancedScrollerDemos.CellEvents {
    /// <summary>
    /// A delegate for a cell button click with text data.
    ///</summary>
    /// <param name="value">The passed value for this event.</param>
    public delegate void CellButtonTextClickedDelegate(string value);
}
