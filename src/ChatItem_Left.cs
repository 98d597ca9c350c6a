/// <summary>
/// Subclass of ChatItem that adds nothing and behaves exactly like it.
/// </summary>
public class ChatItem_Left : ChatItem
{
}
