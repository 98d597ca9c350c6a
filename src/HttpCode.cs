/// <summary>
/// The game server's reply codes (the "code" of {"code":..., "message":...}).
/// </summary>
public enum HttpCode
{
	KEY_SUCCESS = 200
}
