/// <summary>
/// The four card suits, numbered zero to three in declared order.
/// </summary>
public enum CardPointType
{
    Club,
    Diamond,
    Heart,
    Spade
}
