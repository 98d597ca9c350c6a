/// <summary>
/// Hand ranks from low to high, in the order Box_MyAvater compares them (three of a kind ranks
/// above a flush there).
/// </summary>
public enum HandValue { HighCard, Pair, TwoPair, Straight, Flush, ThreeOfAKind, StraightFlush }
