/*
 * Three in-game menu kinds, with None following them at 3.
 */
using UnityEngine;

public enum IngameMenuType { HUDMenu, PauseMenu, SummaryMenu, None }
