// Plain stand-in of UrlShortener, whose Decode(url) the cache managers turn into a cache file name
// (Decode(url).ToString() + ".png"/".data"). Nothing is shortened through a web service: Decode gives a number
// made from the URL alone (64-bit FNV-1a of its UTF-8 bytes), the same on every run, fit for a file name.
using System.Text;

public static class UrlShortener
{
	public static ulong Decode(string url)
	{
		ulong hash = 14695981039346656037UL;
		foreach (byte b in Encoding.UTF8.GetBytes(url ?? string.Empty))
		{
			hash ^= b;
			hash *= 1099511628211UL;
		}
		return hash;
	}
}
