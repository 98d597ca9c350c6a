/// <summary>
/// The kinds of roulette bet a table button covers: single numbers and their groups, the three
/// columns (GlobalVariables.twoToOne01..03), the dozens and the even-money bets.
/// </summary>
public enum RouletteBetType { Straight, Split, Street, Corner, Line, TwoToOne01, TwoToOne02, TwoToOne03, Dozen01, Dozen02, Dozen03, Low, High, Even, Odd, Red, Black }
