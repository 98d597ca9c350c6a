/*
 * Turns a player's item list into a car index, and also holds car sprites behind a singleton that
 * is looked up in the scene on demand. GetCarIndex takes the text from PR_Player.itemListString
 * and checks it against known car identifiers in a fixed order. The CarType value of the first
 * match becomes the result.
 */
using UnityEngine;
using DG.Tweening;
using AldaRex;
using Facebook.Unity;

#region ProfileManager.cs
public class ProfileManager : MonoBehaviour
{
	private static ProfileManager s_Instance = null;

	public static ProfileManager instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(ProfileManager)) as ProfileManager;
				if (s_Instance == null)
					Debug.Log("Could not locate an ProfileManager object. \n You have to have exactly one ProfileManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public Sprite[] cars;

	/// <summary>
	/// Matching is by substring, so when several cars are listed, the one tested earlier wins. For
	/// example, a list containing both car_lexus and car_ferrari yields CAR_FERRARI.
	/// </summary>
	public int GetCarIndex(AldaRex.PR_Player player)
	{
		// Every branch below overwrites this, so -1 is never returned.
		int carIndex = -1;
		// String.Contains here is ordinal and case-sensitive, so "Car_Ferrari" would not match.
		string carId = player.itemListString();
		if (carId.Contains("car_ferrari"))
			carIndex = (int)CarType.CAR_FERRARI;
		else if (carId.Contains("car_chevrolet"))
			carIndex = (int)CarType.CAR_CHEVROLET;
		else if (carId.Contains("car_nissangtr"))
			carIndex = (int)CarType.CAR_GTR;
		else if (carId.Contains("car_nissanfairlady"))
			carIndex = (int)CarType.CAR_FAIRLADY;
		else if (carId.Contains("car_mitsubishievo"))
			carIndex = (int)CarType.CAR_EVO;
		else if (carId.Contains("car_lexus"))
			carIndex = (int)CarType.CAR_LEXUS;
		else if (carId.Contains("car_mark2"))
			carIndex = (int)CarType.CAR_MARK2;
		else if (carId.Contains("car_mazdarx8"))
			carIndex = (int)CarType.CAR_RX8;
		else if (carId.Contains("car_hondacivic"))
			carIndex = (int)CarType.CAR_CIVIC;
		else if (carId.Contains("car_hondafit"))
			carIndex = (int)CarType.CAR_FIT;
		else if (carId.Contains("car_suzukiswift"))
			carIndex = (int)CarType.CAR_SWIFT;
		else
			carIndex = (int)CarType.CAR_SWIFT;
		// A list with no known identifier, including an empty one, falls through to CAR_SWIFT, the
		// same result as an explicit car_suzukiswift match.
		return carIndex;
	}
}
#endregion ProfileManager.cs
