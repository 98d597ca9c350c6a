/// <summary>
/// Places poker hands on one integer scale: after None (0), blocks run from high card to royal
/// flush in the usual ranking, so across these blocks a larger cast value is a stronger hand.
/// Within a rank block the value rises with the card, ace last: OnePair02 is 15 and OnePairAce 27,
/// i.e. 13 plus the rank with ace as 14. OnePair, ThreeKinds and FourKinds open their blocks with
/// no rank, and StraightRoyal follows StraightAce. Flushes go by suit in Suit order, so FlushClub
/// plus (int)Suit.Hearts gives 71, FlushHeart. None01 and None02 sit above RoyalFlush.
/// </summary>
public enum TexasPointType
{
    None = 0,

    HighCard02 = 1,
    HighCard03 = 2,
    HighCard04 = 3,
    HighCard05 = 4,
    HighCard06 = 5,
    HighCard07 = 6,
    HighCard08 = 7,
    HighCard09 = 8,
    HighCard10 = 9,
    HighCardJack = 10,
    HighCardQueen = 11,
    HighCardKing = 12,
    HighCardAce = 13,

    OnePair = 14,
    OnePair02 = 15,
    OnePair03 = 16,
    OnePair04 = 17,
    OnePair05 = 18,
    OnePair06 = 19,
    OnePair07 = 20,
    OnePair08 = 21,
    OnePair09 = 22,
    OnePair10 = 23,
    OnePairJack = 24,
    OnePairQueen = 25,
    OnePairKing = 26,
    OnePairAce = 27,

    TwoPairs02 = 28,
    TwoPairs03 = 29,
    TwoPairs04 = 30,
    TwoPairs05 = 31,
    TwoPairs06 = 32,
    TwoPairs07 = 33,
    TwoPairs08 = 34,
    TwoPairs09 = 35,
    TwoPairs10 = 36,
    TwoPairsJack = 37,
    TwoPairsQueen = 38,
    TwoPairsKing = 39,
    TwoPairsAce = 40,

    ThreeKinds = 41,
    ThreeKind02 = 42,
    ThreeKind03 = 43,
    ThreeKind04 = 44,
    ThreeKind05 = 45,
    ThreeKind06 = 46,
    ThreeKind07 = 47,
    ThreeKind08 = 48,
    ThreeKind09 = 49,
    ThreeKind10 = 50,
    ThreeKind11 = 51,
    ThreeKind12 = 52,
    ThreeKind13 = 53,
    ThreeKindAce = 54,

    Straight02 = 55,
    Straight03 = 56,
    Straight04 = 57,
    Straight05 = 58,
    Straight06 = 59,
    Straight07 = 60,
    Straight08 = 61,
    Straight09 = 62,
    Straight10 = 63,
    StraightJack = 64,
    StraightQueen = 65,
    StraightKing = 66,
    StraightAce = 67,
    StraightRoyal = 68,

    FlushClub = 69,
    FlushDiamond = 70,
    FlushHeart = 71,
    FlushSpade = 72,

    FullHouse02 = 73,
    FullHouse03 = 74,
    FullHouse04 = 75,
    FullHouse05 = 76,
    FullHouse06 = 77,
    FullHouse07 = 78,
    FullHouse08 = 79,
    FullHouse09 = 80,
    FullHouse10 = 81,
    FullHouseJack = 82,
    FullHouseQueen = 83,
    FullHouseKing = 84,
    FullHouseAce = 85,

    FourKinds = 86,
    FourKind02 = 87,
    FourKind03 = 88,
    FourKind04 = 89,
    FourKind05 = 90,
    FourKind06 = 91,
    FourKind07 = 92,
    FourKind08 = 93,
    FourKind09 = 94,
    FourKind10 = 95,
    FourKindJack = 96,
    FourKindQueen = 97,
    FourKindKing = 98,
    FourKindAce = 99,

    StraightFlush02 = 100,
    StraightFlush03 = 101,
    StraightFlush04 = 102,
    StraightFlush05 = 103,
    StraightFlush06 = 104,
    StraightFlush07 = 105,
    StraightFlush08 = 106,
    StraightFlush09 = 107,
    StraightFlush10 = 108,
    StraightFlushJack = 109,
    StraightFlushQueen = 110,
    StraightFlushKing = 111,
    StraightFlushAce = 112,

    RoyalFlush = 113,
    None01 = 114,
    None02 = 115
}
