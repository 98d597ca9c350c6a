/*
 * Daily quest kinds, 24 in all: six shan_koe_mee values, then nine show and nine poker values,
 * with show and poker using the same hand names in the same order.
 */
using UnityEngine;

public enum DailyQuestType {
    shan_koe_mee_2x,
    shan_koe_mee_3x,
    shan_koe_mee_5x,
    shan_koe_mee_auto,
    shan_koe_mee_win,
    shan_koe_mee_lost,
    show_two_pairs,
    show_three_of_a_kind,
    show_four_of_a_kind,
    show_full_house,
    show_straight,
    show_flush,
    show_royal_straight,
    show_won,
    show_lost,
    poker_two_pairs,
    poker_three_of_a_kind,
    poker_four_of_a_kind,
    poker_full_house,
    poker_straight,
    poker_flush,
    poker_royal_straight,
    poker_won,
    poker_lost
}
