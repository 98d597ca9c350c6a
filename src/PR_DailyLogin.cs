/*
 * Data for one day of the daily login bonus. SetData fills it from a JObject; the parameterless
 * constructor leaves the defaults.
 */
using UnityEngine;

public class PR_DailyLogin
{
    public int day_index;
    public int bonus_credits;
    /// <summary>
    /// Text fields start as empty strings, so a default-constructed record has no null strings.
    /// </summary>
    public string bonus_type = string.Empty;
    public string image_url= string.Empty;
    public string car_id= string.Empty;
    public string house_id= string.Empty;

    public PR_DailyLogin ()
    {
    }
    public PR_DailyLogin(Newtonsoft.Json.Linq.JObject data)
    {
        SetData(data);
    }
    public void SetData(Newtonsoft.Json.Linq.JObject data)
    {
        this.bonus_type = AldaRex.PR_Utility.ParseString(data, "bonus_type");
        this.image_url = AldaRex.PR_Utility.ParseString(data, "image_url");
        this.car_id = AldaRex.PR_Utility.ParseString(data, "car_id");
        this.house_id = AldaRex.PR_Utility.ParseString(data, "house_id");

        // day_index is zero-based; DailyLoginItem displays it plus one.
        this.day_index = AldaRex.PR_Utility.ParseInt(data, "day_index");
        this.bonus_credits = AldaRex.PR_Utility.ParseInt(data, "bonus_credits");
    }
}
