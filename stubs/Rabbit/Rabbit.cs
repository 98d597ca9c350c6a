// Plain stand-ins of the Rabbit Zawgyi/Unicode converter (Rabbit.uni2zg, Rabbit.zg2uni) and the MyBreak Myanmar syllable
// breaker (MyBreak.parser) that Lordatec.MMText calls; no package serves them. Both give the text back unchanged.
public static class Rabbit
{
	public static string uni2zg(string text)
	{
		return text;
	}

	public static string zg2uni(string text)
	{
		return text;
	}
}

public static class MyBreak
{
	public static string parser(string text)
	{
		return text;
	}
}
