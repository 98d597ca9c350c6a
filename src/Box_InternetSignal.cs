/*
 * Shows connection quality on the HUD. Started runs CheckConnection immediately and then every 8
 * seconds. That check maps Photon's round-trip time to a sprite and a latency label, and
 * broadcasts "SignalChanged". Repeated poor readings during a game show a warning and send the
 * player back to the menu. Update, about once per second, shows objMasterClient only while this
 * client is master client in a connected game.
 */
using UnityEngine;

public class Box_InternetSignal : HUDBox {

	public UnityEngine.UI.Image imgConnection;
	public Sprite connGood, connNormal, connLow, connVeryLow;

	public GameObject objMasterClient;

	public FontSelector txtSpeed;

	private static Box_InternetSignal s_Instance = null;
	// This defines a static instance property that attempts to find the manager object in the scene and
	// returns it to the caller.
	public static Box_InternetSignal instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof (Box_InternetSignal)) as Box_InternetSignal;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit ()
	{
		s_Instance = null;
	}

	ConnectionStrength connectionStrength;
	/// <summary>
	/// Consecutive poor checks. A Normal or better reading resets it to 0.
	/// </summary>
	int lowConnectionCount;

	float elapsedTime;

	PhotonNetworkManager photonNetworkManager;

	protected override void Started ()
	{
		base.Started ();

		InvokeRepeating ("CheckConnection", 0, 8);
	}

	public override void Show ()
	{
		base.Show ();  
	}

	void Update() {
		elapsedTime += Time.deltaTime;
		// elapsedTime is reset to 0, not reduced by 1, so the toggle runs roughly once per second.
		if (elapsedTime >= 1) {
			elapsedTime = 0;
			if(PhotonNetwork.connected && GlobalVariables.bInGame) { 
				if(PhotonNetwork.isMasterClient) {
					if(photonNetworkManager == null) {
						photonNetworkManager = PhotonNetworkManager.instance;
					}
					objMasterClient.SetActive(true);
				} else {
					objMasterClient.SetActive(false);
				}
			} else {
				objMasterClient.SetActive(false);
			}
		}
	}

	public void CheckConnection () {
		// Being disconnected counts as a poor reading. It returns before the label and the
		// SignalChanged broadcast are updated.
		if (!PhotonNetwork.connected) {
			imgConnection.sprite = connVeryLow;
			lowConnectionCount++;
			return;
		}

		int Latency = PhotonNetwork.networkingPeer.RoundTripTime;

		txtSpeed.Text = Latency + " ms";

		// For example, 350 ms is Low, which shows the normal sprite and resets the count. 500 ms
		// is VeryLow, which shows the low sprite and adds one.
		if (Latency > 600) {
			connectionStrength = ConnectionStrength.NotPlayable;
		} else if (Latency > 450) {
			connectionStrength = ConnectionStrength.VeryLow;
		} else if (Latency > 300) {
			connectionStrength = ConnectionStrength.Low;
		} else if (Latency > 200) {
			connectionStrength = ConnectionStrength.Normal;
		} else if (Latency > 100) {
			connectionStrength = ConnectionStrength.Good;
		} else {
			connectionStrength = ConnectionStrength.Excellent;
		}

		if (connectionStrength == ConnectionStrength.NotPlayable) {
			imgConnection.sprite = connVeryLow;
			lowConnectionCount++;
		} else if (connectionStrength == ConnectionStrength.VeryLow) {
			imgConnection.sprite = connLow;
			lowConnectionCount++;
		} else if (connectionStrength == ConnectionStrength.Low || 
		           connectionStrength == ConnectionStrength.Normal) {
			imgConnection.sprite = connNormal;
			lowConnectionCount = 0;
		} else {
			imgConnection.sprite = connGood;
			lowConnectionCount = 0;
		}

		// At the 8-second interval, the fourth consecutive poor check comes about 24 seconds after
		// the first. Outside a game the count keeps growing without effect.
		if (lowConnectionCount >= 4 && GlobalVariables.bInGame) {
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_LowConnection", MessageBoxType.OK, -1, true);
			PhotonNetworkManager.instance.ClearPlayerProperties (PhotonNetwork.player, "slot_index");

			StartCoroutine (Box_Pause.instance.LoadMenu (1));
			lowConnectionCount = 0;
		}
		
		Messenger<string>.Invoke ("SignalChanged", Latency + " ms");
	}

	void onMessageBoxOKClicked (int returnedCode) {
		// Acts only on code 2 and only while still in a room.
		if (returnedCode == 2 && PhotonNetwork.player != null && PhotonNetwork.room != null) {
			PhotonNetworkManager.instance.ClearPlayerProperties (PhotonNetwork.player, "slot_index");

			StartCoroutine (Box_Pause.instance.LoadMenu (1));
		}
	}
}
