/*
 * Lists sound effects with explicit values 0 to 29, so each name keeps its number if entries are
 * reordered.
 */
using UnityEngine;

public enum SFXType
{
    SFX_CardDistribute = 0,
    SFX_CardOpen = 1,
    SFX_Chip01 = 2,
    SFX_Chip02 = 3,
    SFX_Chip03 = 4,
    SFX_Chip04 = 5,
    SFX_Chip05 = 6,
    SFX_Chip06 = 7,
    SFX_ChipsPouring = 8,
    SFX_Click = 9,
    SFX_Click01 = 10,
    SFX_ClickBottomBar = 11,
    SFX_Close01 = 12,
    SFX_CloseMenu = 13,
    SFX_DiceRolling = 14,
    SFX_GameCoin = 15,
    SFX_LaunchGame = 16,
    SFX_LevelUp = 17,
    SFX_Lost = 18,
    SFX_MenuOpen01 = 19,
    SFX_MenuOpenHelp = 20,
    SFX_Message = 21,
    SFX_Open01 = 22,
    SFX_PopupClose = 23,
    SFX_PopupOpen = 24,
    SFX_PopupOpen01 = 25,
    SFX_Shuffle = 26,
    SFX_Slider = 27,
    SFX_ToastBox = 28,
    SFX_Won = 29,

    /// <summary>
    /// Equals the number of effects, 30; adding an effect means raising Max so it stays one past
    /// the last value.
    /// </summary>
    Max = 30
}
