namespace EnhancedScrollerDemos.CellEvents {
	/// <summary>
	/// A delegate for a cell button click with integer data.
	///</summary>
	/// <param name="value">The passed value for this event.</param>
	public delegate void CellButtonIntegerClickedDelegate(int value);
}
