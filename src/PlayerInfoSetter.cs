/*
 * Shows the logged-in player's name, coins, gems and profile icon, or guest placeholders, and
 * refreshes whenever PR_Events.onPlayerRefresh fires while the object is enabled.
 */
using UnityEngine;
using AldaRex;

public class PlayerInfoSetter : MonoBehaviour
{
	private static PlayerInfoSetter s_Instance = null;
	public static PlayerInfoSetter instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(PlayerInfoSetter)) as PlayerInfoSetter; 
				if (s_Instance == null)
					Debug.Log("Could not locate an PlayerInfoSetter object. \n You have to have exactly one PlayerInfoSetter in the scene."); 
			}
			
			return s_Instance; 
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public UI_Image imgIcon;
	public Sprite defaultAvater;
	public FontSelector txtName;
	public FontSelector txtCoins;
	public FontSelector txtGems;

	#region Monobehaviour

	void Start()
	{
		UpdateProfile();
	}

	/// <summary>
	/// OnEnable runs before Start on first activation, so the profile is drawn twice then; later
	/// re-enables draw it once.
	/// </summary>
	void OnEnable()
	{
		PR_Events.onPlayerRefresh += OnPlayerRefresh;
		UpdateProfile();


	}

	void OnDisable()
	{
		// Unsubscribing keeps a disabled or destroyed instance from being called by the event.
		PR_Events.onPlayerRefresh -= OnPlayerRefresh;
	}

	void OnPlayerRefresh( bool val )
	{
		UpdateProfile();
	}

	#endregion
		
	public void UpdateProfile()
	{
		// The guest branch returns before the icon load, so the icon keeps whatever it last
		// showed.
		if (!PR_User.LoggedIn)
		{
			txtName.SetText("GUEST");
			txtCoins.SetText("-----");
			txtGems.SetText("-----");
			return;
		}

		txtName.SetText(GlobalVariables.Player.name);
		// Coins and gems come from PR_Player.Player, while the name comes from
		// GlobalVariables.Player.
		txtCoins.SetText(MyUtility.toShortCurrency(PR_Player.Player.credits, true));
		txtGems.SetText(MyUtility.toShortCurrency(PR_Player.Player.gems, true));
		imgIcon.LoadImage (MyUtility.ProfileIconURL ());
	}
}
