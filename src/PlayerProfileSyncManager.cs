/*
 * Defines the string keys that name tank profile fields, and starts a fetch of the player profile.
 * SyncPlayerProfile asks PR_PlayerData for SyncVariableType.PlayerProfile data and passes
 * callBackPlayerProfile as the completion handler. The callback reads the finished WWW request,
 * parses its text with PR_Resource.LoadJData, and gets back a status code through an out
 * parameter.
 */
using Newtonsoft.Json.Linq;
using AldaRex;

/// <summary>
/// Keys are static fields rather than constants, so they cannot appear as case labels in a switch
/// statement.
/// </summary>
public class PlayerProfileSyncType
{
	public static string TankBodyType = "tank_body_type";
	public static string PrimaryWeapon = "primary_weapon";
	public static string SecondaryWeapon = "secondary_weapon";
	public static string SpecialWeapon = "special_weapon";

	public static string TankBodies = "tank_bodies"; // Array Type
	public static string PrimaryWeapons = "primary_weapons"; // Array Type
	public static string SecondaryWeapons = "secondary_weapons"; // Array Type
	public static string SpecialWeapons = "special_weapons"; // Array Type

	/// <summary>
	/// Tank upgrade keys follow one pattern: the upgrade_ prefix, then the part, then the stat.
	/// </summary>
	public static string UpgradeTankHealth = "upgrade_tank_health";
	public static string UpgradeTankSpeed = "upgrade_tank_speed";
	public static string UpgradeTankArmor = "upgrade_tank_armor";

	/// <summary>
	/// Slot upgrade keys name one weapon slot each: cannon, mortar and special.
	/// </summary>
	public static string UpgradeTankSlotCannon = "upgrade_tank_slot_cannon";
	public static string UpgradeTankSlotMortar = "upgrade_tank_slot_mortar";
	public static string UpgradeTankSlotSpecial = "upgrade_tank_slot_special";

	/// <summary>
	/// Each of the three weapon groups repeats the same five stats: damage, rpm, range, freezetime
	/// and destroytime.
	/// </summary>
	public static string UpgradePrimaryWeaponDamage = "upgrade_primary_weapon_damage";
	public static string UpgradePrimaryWeaponRPM = "upgrade_primary_weapon_rpm";
	public static string UpgradePrimaryWeaponRange = "upgrade_primary_weapon_range";
	public static string UpgradePrimaryWeaponFreezeTime = "upgrade_primary_weapon_freezetime";
	public static string UpgradePrimaryWeaponDestroyTime = "upgrade_primary_weapon_destroytime";

	public static string UpgradeSecondaryWeaponDamage = "upgrade_secondary_weapon_damage";
	public static string UpgradeSecondaryWeaponRPM = "upgrade_secondary_weapon_rpm";
	public static string UpgradeSecondaryWeaponRange = "upgrade_secondary_weapon_range";
	public static string UpgradeSecondaryWeaponFreezeTime = "upgrade_secondary_weapon_freezetime";
	public static string UpgradeSecondaryWeaponDestroyTime = "upgrade_secondary_weapon_destroytime";

	public static string UpgradeSpecialWeaponDamage = "upgrade_special_weapon_damage";
	public static string UpgradeSpecialWeaponRPM = "upgrade_special_weapon_rpm";
	public static string UpgradeSpecialWeaponRange = "upgrade_special_weapon_range";
	public static string UpgradeSpecialWeaponFreezeTime = "upgrade_special_weapon_freezetime";
	public static string UpgradeSpecialWeaponDestroyTime = "upgrade_special_weapon_destroytime";
}

public class PlayerProfileSyncManager  {

	public static void SyncPlayerProfile ()
	{
		PR_PlayerData.GetProfileData (SyncVariableType.PlayerProfile, callBackPlayerProfile);
	}

	/// <summary>
	/// The int return fits a WWW-to-int callback signature; its value is always 0, whatever the
	/// outcome.
	/// </summary>
	protected static int callBackPlayerProfile (UnityEngine.WWW www)
	{
		// A non-empty error string means the request failed, and the body is then not parsed at
		// all.
		if (string.IsNullOrEmpty (www.error)) {
			int code = -1;
			// LoadJData must assign code through its out parameter, so the earlier -1 is always
			// replaced by the value it reports.
			JObject json = PR_Resource.LoadJData (www.text, out code);
			
			if (code == 200) {
			}
		}

		return 0;
	}
}
