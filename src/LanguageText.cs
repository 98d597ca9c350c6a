/*
 * Holds one text in several languages. Either SetData overload fills it from a Hashtable or a
 * JObject, where each language is keyed by a short code: EN, UNICODE, MY, TH or ML.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using AldaRex;

public class LanguageText {

	public string English;
	/// <summary>
	/// Neither SetData overload writes MyanmarOriginal or Chinese, so they keep whatever was
	/// assigned directly.
	/// </summary>
	public string MyanmarOriginal;
	public string Myanmar;
	public string Myanmar_Zawgyi;
	public string Chinese;
	public string Thailand;
	public string Malaysia;

	public void SetData(Hashtable data) {
		this.English = data.ParseString ("EN");
		// Myanmar takes the UNICODE key and Myanmar_Zawgyi takes the MY key.
		this.Myanmar = data.ParseString ("UNICODE");
		this.Myanmar_Zawgyi = data.ParseString ("MY");
		this.Thailand = data.ParseString ("TH");
		this.Malaysia = data.ParseString ("ML");
	}

	public void SetData(JObject data) {
		this.English = data.ParseString ("EN", false);
		this.Myanmar = data.ParseString ("UNICODE", false);
		this.Myanmar_Zawgyi = data.ParseString ("MY", false);
		this.Thailand = data.ParseString ("TH", false);
		this.Malaysia = data.ParseString ("ML", false);
	}
}
