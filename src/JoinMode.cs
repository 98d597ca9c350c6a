/// <summary>
/// Join operation kinds, plus byte-sized join modes from Default at 0 to RejoinOnly at 3.
/// </summary>
internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}

public enum JoinMode : byte
{ 
    Default, 
    CreateIfNotExists,
    JoinOrRejoin,
    RejoinOnly
}
