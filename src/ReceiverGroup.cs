/// <summary>
/// Byte-sized message target groups: Others is 0, All is 1, MasterClient is 2.
/// </summary>
public enum ReceiverGroup : byte
{
    Others,
    All,
    MasterClient
}
