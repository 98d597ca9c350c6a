/// <summary>
/// Emoji identifiers in declared order; Max equals 32, the number of emoji values.
/// </summary>
public enum Emoji {Angry1, Angry, BigSmile, Cool, Dead, Devil, Dis1, Dis, EyeBlink1, EyeBlink, Goofy, GoofyBlink, GoofyLove, HolyMan, Kiss, LoudCry, Love, LoveShock, NervousLaugh, Rofl, Sad, SadCry, Shit, Shock, ShyLaugh, Sleep, Smile, Surprise, SweatSad, Vomit, Wat1, Wat, Max}
