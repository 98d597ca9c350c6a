/*
 * Shows the current boss fight. Show blanks the fields, disables both buttons and requests the
 * first boss fight; the reply fills in the title, icon and reward, and starts a countdown to the
 * end date. The parsed fight is also stored in GlobalVariables.bossFight, where the invites box
 * reads it. Details and Fight each hide this box and open the next one, and back opens the
 * more-rooms menu.
 */
using UnityEngine;
using System;
using AldaRex;

public class Box_BossFight : HUDBox
{     
    public Sprite defaultSprite;
    public UI_Image imgIcon;
    public GameObject objCoins;
    public GameObject objGems;
    public FontSelector txtTitle;
    public FontSelector txtDifficulty;
    public FontSelector txtTimeLeft;
	public FontSelector txtAmount;
    
    public UI_Button btnDetails;
    public UI_Button btnFight;

	private PR_BossFight bossFight;
    private DateTime remainingTime;
    
    private static Box_BossFight s_Instance = null;
    public static Box_BossFight instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BossFight)) as Box_BossFight;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }
    
    protected override void Started()
    {
        base.Started();
        imgIcon.AssignDefault(defaultSprite);
        btnDetails.AddEventListener(gameObject, "onDetails");
        btnFight.AddEventListener(gameObject, "onFight");
    }
    
    protected override void onBack()
    {
        Hide();
        MainMenuManager.instance.CreateBox(MenuType.MoreRoomsMenu);
    }

    public override void Show()
    {
        base.Show();
        // Stops a countdown left running from an earlier showing, so it can't overwrite the blank
        // "not started" text each second.
        CancelInvoke("ReduceTime");
        objCoins.SetActive(false);
        objGems.SetActive(false);
        txtTitle.SetText("------");
        txtDifficulty.SetText("------");
        txtTimeLeft.SetText("ID_NotStartedYet", true);
        // The buttons stay disabled until Initialise runs, so onDetails and onFight can't be
        // reached while bossFight is unset. If the request fails, they stay disabled.
        btnDetails.SetInteractable(false);
        btnFight.SetInteractable(false);
        
        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_BossFight.GetFirstBossFight(string.Empty, callbackBossFight);
    }
    
    public void Initialise()
    {
        btnDetails.SetInteractable(true);
        btnFight.SetInteractable(true);
        txtTitle.Text = bossFight.localised_title;
        imgIcon.LoadImage(PR_Utility.ParseString(bossFight.images, "icon_url_300", false));
        int amount = 0;
		// Coins take precedence: when both credits and gems are positive, only coins are shown.
		// When neither is positive, the amount stays 0 and no reward row appears.
		if(bossFight.credits > 0)
		{
			objCoins.SetActive(true);
			amount = bossFight.credits;
		}
		else if(bossFight.gems > 0)
		{
			objGems.SetActive(true);
			amount = bossFight.gems;
		}

        txtAmount.SetText(amount.ToString());
        // The end date itself is kept unchanged, and ReduceTime only re-renders the time left from
        // it. Nothing is decremented.
        remainingTime = bossFight.end_date;
        txtTimeLeft.SetText(remainingTime.toHumanReadableTimeLeft(), true);
        CancelInvoke("ReduceTime");
        // Starts after 1 second and repeats every second. The timer is cancelled first so that a
        // repeated reply doesn't stack a second timer.
        InvokeRepeating("ReduceTime", 1, 1);
    }
    
    void ReduceTime()
    {
        txtTimeLeft.SetText(remainingTime.toHumanReadableTimeLeft(), true);
    }
    
    void onDetails()
    {
        Hide();
        Box_BossFightDetails.instance.Show(bossFight);
    }
    
    void onFight()
    {
        Hide();
        GlobalVariables.lastMenu = MenuType.BossFightMenu;
        Box_BossFightInvites.instance.Show();
    }
	
	protected virtual int callbackBossFight(WWW www)
    {
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error))
		{
			int returnCode = -1;
            Newtonsoft.Json.Linq.JObject data = PR_Resource.LoadJData(www.text, out returnCode);
			// A non-200 code leaves the box in its blank, disabled state and shows no message.
			if(returnCode == 200)
            {
				PR_BossFight _bossFight = new PR_BossFight(data);
				GlobalVariables.bossFight = _bossFight;
				this.bossFight = _bossFight;
				Initialise();
            }
		}
		else
		{
			if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK);
		}
		
		return 0;
    }
}
