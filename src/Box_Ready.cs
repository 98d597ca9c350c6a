/*
 * Waits for the local player to press Ready. It then hides and publishes player properties that
 * mark the player as joined, active, not finished and in for the next round.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box_Ready : HUDBox {
	static Box_Ready s_Instance = null;
	public static Box_Ready instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_Ready)) as Box_Ready;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public UI_Button btnReady;

	protected override void Started()
	{
		base.Started ();

		// The listener is registered by method name, so onReady must keep that name.
		btnReady.AddEventListener(this.gameObject, "onReady", "onSelectionChanged");
	}

    void onReady()
    {
        Hide();

		// The two arrays pair by position, so key i takes value i. Both must keep the same order
		// and length.
		PhotonUtility.SetPlayerPropertiesArray(PhotonNetwork.player,
            new string[] { PhotonEnums.Player.JoinedGame, PhotonEnums.Player.Active, PhotonEnums.Player.Finished, PhotonEnums.Player.NextRoundIn },
            new object[] { true, true, false, true });
    }
}
