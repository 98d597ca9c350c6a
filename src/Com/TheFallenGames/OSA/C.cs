/*
 * Holds the version string as a const, so its value is baked into callers at compile time.
 */
namespace Com.TheFallenGames.OSA
{
    public static class C
    {
        public const string OSA_VERSION_STRING = "4.2";
    }
}
