/*
 * Holds a game rule's title and description as JSON objects keyed by language, and reads English
 * and "mm" texts from their "en" and "mm" keys. SetData replaces both objects, and the data
 * constructor calls it.
 */
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;

public class GameRule
{
  private JObject title = new JObject();
  private JObject description = new JObject();

  public GameRule()
	{
	}

	public GameRule(JObject data)
	{
		SetData(data);
	}

	public string TitleEN{get{return PR_Utility.ParseString(title, "en");}}
	public string TitleMM{get{return PR_Utility.ParseString(title, "mm");}}

	public string DescriptionEN{get{return PR_Utility.ParseString(description, "en");}}
	public string DescriptionMM{get{return PR_Utility.ParseString(description, "mm");}}

	public void SetData(JObject data)
	{
		title = PR_Utility.ParseHashtable(data, "title");
		description = PR_Utility.ParseHashtable(data, "description");
	}

}
