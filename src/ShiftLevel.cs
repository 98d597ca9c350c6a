/// <summary>
/// The keyboard's shift layers, as Box_Keyboard numbers its table columns: Null is unshifted.
/// </summary>
public enum ShiftLevel { Null, Shift1, Shift2, Shift3 }
