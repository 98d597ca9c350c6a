/// <summary>
/// Three chip kinds: Hundred is 0, FiveHundreds 1, OneThousand 2.
/// </summary>
public enum ChipType
{
    Hundred,
    FiveHundreds,
    OneThousand
}
