/// <summary>
/// Picks how a view is synchronized, with Off as 0 and so the default.
/// </summary>
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}
