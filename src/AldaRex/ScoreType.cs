/*
 * Picks a score scope; None is 0, so an unset ScoreType field reads None.
 */
namespace AldaRex {
    public enum ScoreType {
        None, Global, Local, Facebook
    }
}
