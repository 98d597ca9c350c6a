/*
 * Lets the player trade bill points for phone credit with one of three carriers. Each carrier
 * button calls ConfirmGifts with its gift type and icon name. ConfirmGifts checks the points
 * balance and builds a PR_Gift for 1000. If no phone number is stored for that carrier, it opens
 * number verification; otherwise it passes the gift and number to Box_ConfirmClaimBills.
 */
using UnityEngine;
using System;
using AldaRex;

public class Box_ExchangePhoneBills : HUDBox {

	public UI_Button btnOoredoo;
    public UI_Button btnMPT;
    public UI_Button btnBelverex;
	private static Box_ExchangePhoneBills s_Instance=null;
	public static Box_ExchangePhoneBills instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_ExchangePhoneBills)) as Box_ExchangePhoneBills;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

    protected override void Started ()
    {
        base.Started ();
		btnOoredoo.AddEventListener(this.gameObject,"onOoredoo","onSelectionChanged");
        btnMPT.AddEventListener(this.gameObject,"onMPT","onSelectionChanged");
        btnBelverex.AddEventListener(this.gameObject,"onBelverex","onSelectionChanged");
    }

	void onOoredoo()
	{
        ConfirmGifts("ph_bill_ooredoo","ooredoo_1000");
    }
    void onMPT()
    {
        ConfirmGifts("ph_bill_mpt","mpt_1000");
    }
    void onBelverex()
    {
        ConfirmGifts("ph_bill_belverex","belverex_1000");
    }
    void ConfirmGifts(string type,string icon_type)
    {
        // Points are read from the player's custom data under "bill_points". Fewer than 500 shows
        // a warning naming the 500 requirement and stops.
        int experience = PR_Utility.ParseInt (GlobalVariables.Player.custom_data, "bill_points");
        if(experience < 500)
        {
            string msgTitle = Localisation.instance.GetText("ID_Warning");
            string msgBody = string.Format(Localisation.instance.GetText("ID_NotEnoughBillPoints"),500);
            UI_MessageBox.instance.Show(this.gameObject, msgTitle, msgBody, MessageBoxType.OK);
			return;
        }
        // Fixed offer for every carrier: amount 1000 for 500 points.
        PR_Gift item = new PR_Gift();
        item.amount = 1000;
        item.required_credits = 500;
        item.type = type;
        try {
            // The icon name is parsed without regard to case. A name that matches no IconType
            // value falls back to the first carrier's icon.
            item.icon_type = (IconType)Enum.Parse(typeof(IconType), icon_type, true);
        } catch(Exception)
        {
           item.icon_type = IconType.ooredoo_1000;
        }
        // Holds the stored number for the chosen carrier. An unknown type leaves it empty and
        // reaches the return below with no box shown.
        string numberKey = string.Empty;
        if(item.type == "ph_bill_ooredoo")
        {
           numberKey = GlobalVariables.User.ph_ooredoo;
        }
        else if(item.type == "ph_bill_belverex")
        {
            numberKey = GlobalVariables.User.ph_belverex;
        }
        else if(item.type == "ph_bill_mpt")
        {
           numberKey = GlobalVariables.User.ph_mpt;
        }
        // Without a stored number, the verification box opens for that carrier instead, and no
        // claim is confirmed on this tap.
        if(string.IsNullOrEmpty(numberKey))
        {
            if(item.type == "ph_bill_ooredoo")
            {
                Box_PhoneNumVerification.instance.Show(TelecomType.Ooredoo,false);
            }
            else if(item.type == "ph_bill_belverex")
            {
                Box_PhoneNumVerification.instance.Show(TelecomType.Belverex,false);
            }
            else if(item.type == "ph_bill_mpt")
            {
                Box_PhoneNumVerification.instance.Show(TelecomType.MPT,false);
            }
            return;
        }
        // Passes the same stored number that was checked above.
        if(type == "ph_bill_ooredoo")
        {
            Box_ConfirmClaimBills.instance.Show(item,GlobalVariables.User.ph_ooredoo);
        }
        else if(item.type == "ph_bill_belverex")
        {
            Box_ConfirmClaimBills.instance.Show(item,GlobalVariables.User.ph_belverex);
        }
        else if(item.type == "ph_bill_mpt")
        {
            Box_ConfirmClaimBills.instance.Show(item,GlobalVariables.User.ph_mpt);
        }
    }

}
