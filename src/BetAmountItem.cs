/*
 * Holds a named bet amount read from either a Hashtable or a Json.NET JObject. Each constructor
 * hands its data to the matching SetData overload, which reads the name and amount keys through
 * PR_Utility.
 */
using System.Collections;
using UnityEngine;

public class BetAmountItem
{
    public string name;
    public float amount;

    public BetAmountItem(Hashtable data)
    {
        SetData(data);
    }
    public BetAmountItem(Newtonsoft.Json.Linq.JObject data)
    {
        SetData(data);
    }
    public void SetData(Hashtable data)
    {
        this.name = AldaRex.PR_Utility.ParseString(data, "name");
        this.amount = AldaRex.PR_Utility.ParseFloat(data, "amount");
    }
    public void SetData(Newtonsoft.Json.Linq.JObject data)
    {
        this.name = AldaRex.PR_Utility.ParseString(data, "name");
        this.amount = AldaRex.PR_Utility.ParseFloat(data, "amount");
    }
}
