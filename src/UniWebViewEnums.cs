/*
 * Gives the web view's toolbar position and the edge for transitions, where None is 0.
 */
using UnityEngine;

public enum UniWebViewToolbarPosition
{
    Top,
    Bottom
}

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}
