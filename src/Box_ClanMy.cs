/*
 * Runs the clan screen for a player in a clan. A refresh, a clan-created message or a clan update
 * with no logo leads to a clan info request. Its callback fills the header, shows the owner-only
 * or member-only buttons and, for an active clan, chains a request for the chat history, which
 * fills _data for the scroller. Leave and destroy first pass through an OK/CANCEL box whose code
 * returns to onMessageBoxOKClicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class Box_ClanMy : DashboardBox
{
	public Image		imgIcon;
	public FontSelector		txtCredits;
	public FontSelector		txtGems;
	public Text			txtName;
	public Text			txtDescription;
	public Text			txtMembers;
	public Text			txtOnline;
	public InputField	InputFieldMessage;
	public UI_Button	btnDonate;
	public UI_Button	btnDistribute;
	public UI_Button	btnDestroyClan;
	public UI_Button	btnLeave;
	public UI_Button	btnSendMessage;
	
	static private Box_ClanMy s_Instance = null;
	static public Box_ClanMy instance
	{
		get {
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_ClanMy)) as Box_ClanMy;
				if (s_Instance == null) 
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit ()
	{	
		s_Instance = null;
	}
	
	/// <summary>
	/// The handlers are named as strings, so renaming onDonate, onDistribute, onDestroyClan,
	/// onLeave or onSendMessage breaks its button without a compile error.
	/// </summary>
	void Start() {
		btnDonate.AddEventListener(base.gameObject, "onDonate", "onSelectionChanged");
		btnDistribute.AddEventListener(base.gameObject, "onDistribute", "onSelectionChanged");
		btnDestroyClan.AddEventListener(base.gameObject, "onDestroyClan", "onSelectionChanged");
		btnLeave.AddEventListener(base.gameObject, "onLeave", "onSelectionChanged");
		btnSendMessage.AddEventListener(base.gameObject, "onSendMessage", "onSelectionChanged");
	}

	protected override void	onRefresh() {
		if(!bCanInitialise)
			return;

		// Only a player whose clan_id differs from the empty string triggers the request;
		// otherwise the screen keeps whatever it last showed.
		if (GlobalVariables.Player != null && GlobalVariables.Player.clan_id != string.Empty)
		{
			BusyIndicatorBox.instance.Show ();
			AldaRex.PR_Clan.GetClanInfo (callbackRequests);
		}
	}
	
	/// <summary>
	/// Each listener added here is removed in OnScriptDisable, so the box reacts to clan events
	/// only while enabled.
	/// </summary>
	protected override void OnScriptEnable()
	{
		Messenger<bool>.AddListener("OnClanCreated",new Callback<bool>(OnClanCreated));
		AldaRex.PR_Events.onClanInfoUpdated+=onClanInfoUpdated;
	}
	
	protected override void OnScriptDisable()
	{
		Messenger<bool>.RemoveListener("OnClanCreated", new Callback<bool>(OnClanCreated));
		AldaRex.PR_Events.onClanInfoUpdated-=onClanInfoUpdated;
	}
	
	/// <summary>
	/// Refetches only when the box's GameObject is active, so a hidden box sends no request.
	/// </summary>
	void OnClanCreated(bool val)
	{
		if(gameObject.activeSelf)
		{
			BusyIndicatorBox.instance.Show ();
			AldaRex.PR_Clan.GetClanInfo (callbackRequests);
		}
	}

	/// <summary>
	/// An update with an empty logo_type is not drawn directly; the full clan info is requested
	/// instead and drawn by callbackRequests.
	/// </summary>
	void onClanInfoUpdated(AldaRex.PR_Clan clan)
	{
		if(clan.logo_type == string.Empty)
		{
			AldaRex.PR_Clan.GetClanInfo (callbackRequests);
		}
		else
		{
			InitialiseClan(clan);
		}
	}
	
	/// <summary>
	/// Writes the logo, name, description, credits, gems and member count into the UI. It sets no
	/// buttons and leaves the chat list alone.
	/// </summary>
	void InitialiseClan(AldaRex.PR_Clan clan)
	{
		imgIcon.sprite = IconManager.instance.GetClanLogoFromString (clan.logo_type);
		this.txtName.text = clan.name;
		this.txtDescription.text = clan.description;
		this.txtCredits.SetText(clan.credits.ToString(),false,ELanguage.None,false);
		this.txtGems.SetText(clan.gems.ToString(),false,ELanguage.None,false);
		this.txtMembers.text = "Members : " + clan.members.Count.ToString() ;
	}

	void onDonate()
	{
		Box_DonateToClan.instance.Show();
	}

	void onDistribute()
	{
		BusyIndicatorBox.instance.Show ();
		AldaRex.PR_Clan.DistributeToClanMembers(callbackDistribute);
	}
	
	void onDestroyClan()
	{
		// Code 2 comes back to onMessageBoxOKClicked, which only then sends the destroy request;
		// nothing is sent until OK is pressed.
		UI_MessageBox.instance.Show(base.gameObject, "ID_Warning", "ID_ClanDestroyConfirm", MessageBoxType.OK_CANCEL, 2, true);
	}
	
	void onLeave()
	{
		// Code 1 is the value onMessageBoxOKClicked maps to leaving the clan.
		UI_MessageBox.instance.Show(base.gameObject, "ID_Warning", "ID_ClanLeftConfirm", MessageBoxType.OK_CANCEL, 1, true);
	}
	
	void onSendMessage()
	{
		// An empty message is refused locally with a warning. Text made only of spaces passes this
		// check and is sent.
		if(string.IsNullOrEmpty(InputFieldMessage.text))
		{
			UI_MessageBox.instance.Show(base.gameObject, "Warning", "You must say something in your message box", MessageBoxType.OK, -1, false);
		}
		else
		{
			BusyIndicatorBox.instance.Show ();
			AldaRex.PR_Clan.CreateNewClanMessage (InputFieldMessage.text, string.Empty, string.Empty, callbackAddMessage);
		}
	}

	/// <summary>
	/// Handles the clan info response. The raw JSON is stored in PR_Profile.Clan before the clan
	/// object is built and drawn.
	/// </summary>
	int	callbackRequests(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) 
		{
			int returnedCode = -1;
			JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out returnedCode);
			if(returnedCode == 200) 
			{
				AldaRex.PR_Profile.Clan = jdata.ToString();
				AldaRex.PR_Clan ClanObj = new AldaRex.PR_Clan(jdata);
				InitialiseClan(ClanObj);
				
				// Owners see distribute and destroy but not leave; members see only leave. The
				// check reads PR_Clan.IsPlayerTheOwner, not the parsed ClanObj.
				if(AldaRex.PR_Clan.IsPlayerTheOwner)
				{
					btnLeave.gameObject.SetActive(false);
					btnDistribute.gameObject.SetActive(true);
					btnDestroyClan.gameObject.SetActive(true);
				}
				else
				{
					btnLeave.gameObject.SetActive(true);
					btnDistribute.gameObject.SetActive(false);
					btnDestroyClan.gameObject.SetActive(false);
				}
				
				// Chat history is requested only for an active clan; an inactive one shows a
				// warning and keeps the old chat list.
				if(ClanObj.active)
				{
					AldaRex.PR_Clan.GetClanMessages (callbackChatHistroy);
				}
				else
				{
					UI_MessageBox.instance.Show(base.gameObject, "ID_Warning", "ID_ClanNotActive", MessageBoxType.OK, -1, true);
				}				
			}
			else
			{
				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
		}
		return 0;
	}

	/// <summary>
	/// Only the response code is used, not the body. The new chat line is built locally from the
	/// input text and the player's fb_id and name, so the text must be read before the field is
	/// cleared below.
	/// </summary>
	int	callbackAddMessage(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out returnedCode);
			if(returnedCode == 200) {
				AldaRex.PR_ChatMessage message = new AldaRex.PR_ChatMessage();
				message.message = InputFieldMessage.text;
				message.fb_id = GlobalVariables.Player.fb_id;
				message.player_name = GlobalVariables.Player.name;
				message.socialType = SocialType.ChatMessage;
				message.CastData();
				
				_data.Add(message);

				InputFieldMessage.text = string.Empty;
				scroller.ReloadData(1);
			} else {
				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
		}
		return 0;
	}

	/// <summary>
	/// There is no busy-indicator call here, because this runs after callbackRequests has already
	/// hidden it. Errors are logged only when PR_Config.bReleaseVersion is false, and a non-200
	/// code is ignored.
	/// </summary>
	protected int	callbackChatHistroy(WWW www) {
		if (string.IsNullOrEmpty (www.error)) 
		{
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JArray jdata = AldaRex.PR_Resource.LoadJDataArray (www.text, out returnedCode); //has to convert data to JArray type
			if (returnedCode == 200) {
				List<AldaRex.PR_ChatMessage> msgs = new List<AldaRex.PR_ChatMessage>();
				
				foreach(Newtonsoft.Json.Linq.JObject x in jdata) {
					AldaRex.PR_ChatMessage messageContainer = new AldaRex.PR_ChatMessage(x);
					msgs.Add(messageContainer);
				}

				// Messages are sorted in a separate list and only then copied into _data, so _data
				// is replaced only after every item has been parsed.
				msgs.Sort(new AldaRex.SortByDateHelper());
				
				_data.Clear();
				foreach(AldaRex.PR_ChatMessage msg in msgs)
				{
					_data.Add(msg);
				}
				
				scroller.ReloadData();
				
			}
		} else if( !AldaRex.PR_Config.bReleaseVersion) {
			Debug.Log(www.error);
		}
		return 0;
	}
	
	/// <summary>
	/// After a successful destroy, the create-clan box opens and a success message is shown;
	/// callbackLeftClan follows the same flow for leaving.
	/// </summary>
	int	callbackDestroyClan(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out returnedCode);
			if(returnedCode == 200) {
				Box_CreateClan.instance.Show();
				UI_MessageBox.instance.Show(base.gameObject, "ID_Successful", "ID_ClanDestroyMessage", MessageBoxType.OK,-1,true);
			} else {
				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
		}
		return 0;
	}

	int	callbackLeftClan(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out returnedCode);
			if(returnedCode == 200) {
				Box_CreateClan.instance.Show();
				UI_MessageBox.instance.Show(base.gameObject, "ID_Successful", "ID_ClanLeftMessage",MessageBoxType.OK,-1,true);
			} else {
				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		return 0;
	}

	int	callbackDistribute(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();

		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JObject jdata = AldaRex.PR_Resource.LoadJData (www.text, out returnedCode);
			if(returnedCode == 200) {
				AldaRex.PR_Clan ClanObj = new AldaRex.PR_Clan(jdata);	
				InitialiseClan(ClanObj);
				UI_MessageBox.instance.Show(base.gameObject, "ID_Successful", "ID_ClanDistributeMessage",MessageBoxType.OK,0,true);
			} else {

				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
		}
		return 0;
	}
	
	/// <summary>
	/// Receives the code given to UI_MessageBox.instance.Show and acts only for 1 (leave) and 2
	/// (destroy). Other codes, or an inactive GameObject, return without sending a request.
	/// </summary>
	void onMessageBoxOKClicked(int returnedCode)
	{
		if(!base.gameObject.activeSelf)
			return;

		if(returnedCode == 1) //user left the clan
		{
			BusyIndicatorBox.instance.Show();
			AldaRex.PR_Clan.LeaveClan(callbackLeftClan);
		}
		else if(returnedCode == 2) // destroy the clan
		{
			BusyIndicatorBox.instance.Show();
			AldaRex.PR_Clan.DestroyClan(callbackDestroyClan);
		}
	}
}
