/*
 * Numbers the suits from Clubs 0 to Spades 3, the same order as the Flush members of
 * TexasPointType.
 */
using UnityEngine;

public enum Suit
{
    Clubs = 0, Diamonds, Hearts, Spades
}
