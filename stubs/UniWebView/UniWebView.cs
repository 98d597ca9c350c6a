// Plain stand-in of UniWebView 3.x (the in-app web view): no page is fetched or shown. Load keeps the URL,
// and in the next Update the page counts as loaded: OnPageFinished fires with status 200 and that URL.
// A script evaluated on a page gets StandInPageText (what a test sets as the page's text; empty by default, and
// again after Engine.Reset); Hide calls its completion at once.
// Nothing here fires OnMessageReceived, OnKeyCodeReceived or OnShouldClose.
using System;
using UnityEngine;

public class UniWebViewNativeResultPayload
{
	public string data;
}

public class UniWebViewMessage
{
	public string RawMessage;
}

public class UniWebViewLogger
{
	public enum Level { Verbose, Debug, Info, Critical, Off }

	public static readonly UniWebViewLogger Instance = new UniWebViewLogger();

	public Level LogLevel;
}

public class UniWebView : MonoBehaviour
{
	public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
	public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void KeyCodeReceivedDelegate(UniWebView webView, int keyCode);
	public delegate bool ShouldCloseDelegate(UniWebView webView);

	public event PageFinishedDelegate OnPageFinished;
	public event MessageReceivedDelegate OnMessageReceived;
	public event KeyCodeReceivedDelegate OnKeyCodeReceived;
	public event ShouldCloseDelegate OnShouldClose;

	public static string StandInPageText = string.Empty;

	static UniWebView()
	{
		UnityEngine.StandIn.Engine.Resetting += () => StandInPageText = string.Empty;
	}

	public Rect Frame { get; set; }
	public string Url { get; private set; }
	public bool Shown { get; private set; }
	bool loading;

	public static void SetAllowJavaScriptOpenWindow(bool flag) { }
	public static void SetJavaScriptEnabled(bool enabled) { }

	public void Load(string url)
	{
		Url = url;
		loading = true;
	}

	public void Show()
	{
		Shown = true;
	}

	/// <summary>The edge is src's UniWebViewTransitionEdge, which this assembly cannot name.</summary>
	public void Hide<TEdge>(bool fade, TEdge edge, float duration, Action completionHandler) where TEdge : struct, Enum
	{
		Shown = false;
		if (completionHandler != null)
			completionHandler();
	}

	public void EvaluateJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler)
	{
		if (completionHandler != null)
			completionHandler(new UniWebViewNativeResultPayload { data = StandInPageText });
	}

	void Update()
	{
		if (!loading)
			return;
		loading = false;
		if (OnPageFinished != null)
			OnPageFinished(this, 200, Url);
	}
}
