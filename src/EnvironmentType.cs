/// <summary>
/// Byte keys for encryption data (a mode and two secrets), encryption mode codes 0 and 10, and
/// environment kinds ending in Max.
/// </summary>
public static class EncryptionDataParameters
{
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}

public enum EncryptionMode
{
    PayloadEncryption = 0,
    DatagramEncryption = 10
}

public enum EnvironmentType { None, Private, ClanWar, Tournament, Yangon, NayPyiTaw, Mandalay, Pegu, Taunggyi, InnLay, Max}
