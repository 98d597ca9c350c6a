/// <summary>
/// Three game kinds, SixAnimalsDice, Roulette and Slot, numbered 0 to 2.
/// </summary>
public enum GameType { SixAnimalsDice, Roulette, Slot}
