// Plain stand-in of the NativeShare plugin (the device's share sheet): nothing is shown. Share records what it
// was given in NativeShare.Shared for a host or a test to read (Engine.Reset clears it).
using System.Collections.Generic;

public class NativeShare
{
	public static readonly List<NativeShare> Shared = new List<NativeShare>();

	static NativeShare()
	{
		UnityEngine.StandIn.Engine.Resetting += Shared.Clear;
	}

	public string Subject { get; private set; }
	public string Text { get; private set; }

	public NativeShare SetSubject(string subject)
	{
		Subject = subject;
		return this;
	}

	public NativeShare SetText(string text)
	{
		Text = text;
		return this;
	}

	public void Share()
	{
		Shared.Add(this);
	}
}
