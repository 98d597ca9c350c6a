/// <summary>
/// Five connection states, from Disconnected at 0 to InitializingApplication at 4.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
