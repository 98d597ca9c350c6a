/*
 * The sign of each value gives the direction: INSERT is 1, REMOVE is -1, and RESET is 0, which is
 * also the default.
 */
namespace Com.TheFallenGames.OSA.Core
{
    public enum ItemCountChangeMode
    {
        RESET = 0,
        INSERT = 1,
        REMOVE = -1
    }
}
