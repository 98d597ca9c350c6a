/*
 * Turns a JSON object from the server into one player's tank and weapon loadout as plain fields.
 * The constructor hands the JObject to SetData, which the base type PR_Resource declares as
 * overridable, so refreshing an existing instance and building a new one use the same path.
 * Strings are read with PR_Utility.ParseString. Each array is read with PR_Utility.ParseArray and
 * then converted element by element into a new bool[] or int[]. SetData keeps no state of its own
 * between calls; every field is overwritten on each call.
 */
using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using AldaRex;

/// <summary>
/// Unity's serializer stores the public fields below but not the auto-properties player_id, type
/// and val_type, so those three are only kept by JSON or by SetData.
/// </summary>
[System.Serializable]
public class OnlinePlayerProfile : PR_Resource
{
	public string player_id { get; set; }
    public string type { get; set; }
    public string val_type { get; set;}

    /// <summary>
    /// Names of the currently selected body and weapons, copied as strings with no check against
    /// the bool arrays below.
    /// </summary>
    public string tank_body_type;
	public string primary_weapon;
	public string secondary_weapon;
	public string special_weapon;

    /// <summary>
    /// One flag per entry, with the index order set by the server JSON; SetData replaces each array
    /// with a newly built one rather than filling the old one.
    /// </summary>
    public bool[] tank_bodies;
	public bool[] primary_weapons;
	public bool[] secondary_weapons;
	public bool[] special_weapons;

	/// <summary>
	/// Upgrade arrays are rebuilt the same way as the flag arrays, so their lengths follow the JSON
	/// arrays and can differ from one another.
	/// </summary>
	public int[] upgrade_tank_health;
	public int[] upgrade_tank_speed;
	public int[] upgrade_tank_armor;
	public int[] upgrade_tank_slot_cannon;
	public int[] upgrade_tank_slot_mortar;
	public int[] upgrade_tank_slot_special;
	
	public int[] upgrade_primary_weapon_damage;
	public int[] upgrade_primary_weapon_rpm;
	public int[] upgrade_primary_weapon_range;
	public int[] upgrade_primary_weapon_freezetime;
	public int[] upgrade_primary_weapon_destroytime;
	public int[] upgrade_secondary_weapon_damage;
	public int[] upgrade_secondary_weapon_rpm;
	public int[] upgrade_secondary_weapon_range;
	public int[] upgrade_secondary_weapon_freezetime;
	public int[] upgrade_secondary_weapon_destroytime;
	public int[] upgrade_special_weapon_damage;
	public int[] upgrade_special_weapon_rpm;
	public int[] upgrade_special_weapon_range;
	public int[] upgrade_special_weapon_freezetime;
	public int[] upgrade_special_weapon_destroytime;

	/// <summary>
	/// SetData is called from the constructor, so all fields are filled once construction returns.
	/// </summary>
	public OnlinePlayerProfile(JObject data)
    {
       SetData(data);
    }

	/// <summary>
	/// The assignments run in source order and are independent of one another. If one of them
	/// throws, the fields already assigned keep their new values and the rest keep their old ones.
	/// </summary>
	public override void SetData(JObject data)
	{
		player_id = PR_Utility.ParseString(data, "player_id");
		type = PR_Utility.ParseString(data, "type");
		val_type = PR_Utility.ParseString(data, "val_type");

		tank_body_type = PR_Utility.ParseString(data, "tank_body_type");
		primary_weapon = PR_Utility.ParseString(data, "primary_weapon");
		secondary_weapon = PR_Utility.ParseString(data, "secondary_weapon");
		special_weapon = PR_Utility.ParseString(data, "special_weapon");
        
		// The explicit (bool) conversion from Newtonsoft's JToken throws if an element cannot be
		// converted to a bool, so one bad element fails the whole call.
		tank_bodies = PR_Utility.ParseArray(data, "tank_bodies").Select(jv => (bool)jv).ToArray();
		primary_weapons = PR_Utility.ParseArray(data, "primary_weapons").Select(jv => (bool)jv).ToArray();
		secondary_weapons = PR_Utility.ParseArray(data, "secondary_weapons").Select(jv => (bool)jv).ToArray();
		special_weapons = PR_Utility.ParseArray(data, "special_weapons").Select(jv => (bool)jv).ToArray();

        // The explicit (int) conversion from a JToken throws on elements that cannot be converted,
        // in the same way as the bool arrays above.
        upgrade_tank_health = PR_Utility.ParseArray(data, "upgrade_tank_health").Select(jv => (int)jv).ToArray();
        upgrade_tank_speed = PR_Utility.ParseArray(data, "upgrade_tank_speed").Select(jv => (int)jv).ToArray();
        upgrade_tank_armor = PR_Utility.ParseArray(data, "upgrade_tank_armor").Select(jv => (int)jv).ToArray();
		upgrade_tank_slot_cannon = PR_Utility.ParseArray(data, "upgrade_tank_slot_cannon").Select(jv => (int)jv).ToArray();
		upgrade_tank_slot_mortar = PR_Utility.ParseArray(data, "upgrade_tank_slot_mortar").Select(jv => (int)jv).ToArray();
        upgrade_tank_slot_special = PR_Utility.ParseArray(data, "upgrade_tank_slot_special").Select(jv => (int)jv).ToArray();
        upgrade_primary_weapon_damage = PR_Utility.ParseArray(data, "upgrade_primary_weapon_damage").Select(jv => (int)jv).ToArray();
        upgrade_primary_weapon_rpm = PR_Utility.ParseArray(data, "upgrade_primary_weapon_rpm").Select(jv => (int)jv).ToArray();
        upgrade_primary_weapon_range = PR_Utility.ParseArray(data, "upgrade_primary_weapon_range").Select(jv => (int)jv).ToArray();
        upgrade_primary_weapon_freezetime = PR_Utility.ParseArray(data, "upgrade_primary_weapon_freezetime").Select(jv => (int)jv).ToArray();
        upgrade_primary_weapon_destroytime = PR_Utility.ParseArray(data, "upgrade_primary_weapon_destroytime").Select(jv => (int)jv).ToArray();
        upgrade_secondary_weapon_damage = PR_Utility.ParseArray(data, "upgrade_secondary_weapon_damage").Select(jv => (int)jv).ToArray();
        upgrade_secondary_weapon_rpm = PR_Utility.ParseArray(data, "upgrade_secondary_weapon_rpm").Select(jv => (int)jv).ToArray();
        upgrade_secondary_weapon_range = PR_Utility.ParseArray(data, "upgrade_secondary_weapon_range").Select(jv => (int)jv).ToArray();
        upgrade_secondary_weapon_freezetime = PR_Utility.ParseArray(data, "upgrade_secondary_weapon_freezetime").Select(jv => (int)jv).ToArray();
        upgrade_secondary_weapon_destroytime = PR_Utility.ParseArray(data, "upgrade_secondary_weapon_destroytime").Select(jv => (int)jv).ToArray();
        upgrade_special_weapon_damage = PR_Utility.ParseArray(data, "upgrade_special_weapon_damage").Select(jv => (int)jv).ToArray();
        upgrade_special_weapon_rpm = PR_Utility.ParseArray(data, "upgrade_special_weapon_rpm").Select(jv => (int)jv).ToArray();
        upgrade_special_weapon_range = PR_Utility.ParseArray(data, "upgrade_special_weapon_range").Select(jv => (int)jv).ToArray();
        upgrade_special_weapon_freezetime = PR_Utility.ParseArray(data, "upgrade_special_weapon_freezetime").Select(jv => (int)jv).ToArray();
        upgrade_special_weapon_destroytime = PR_Utility.ParseArray(data, "upgrade_special_weapon_destroytime").Select(jv => (int)jv).ToArray();
	}
}
