// The start: does the Unity player's part for the game's scripts (filled in by a later issue).
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
