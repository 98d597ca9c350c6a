/*
 * Cell for one day of the daily login bonus. Initialise compares the player's stored
 * bonus_day_index with the cell's day_index to mark the cell active or claimed, and shows the
 * one-based day number. By bonus type, it then shows either a currency icon with a short amount or
 * a downloaded picture.
 */
using UnityEngine;

public class DailyLoginItem : PoolObject
{
    public UI_Image imgIcon;
    public UI_Image imgCar;
    public Sprite spriteCoin;
    public Sprite spriteGem;
    public GameObject objActive;
    public GameObject objClaimed;
    public FontSelector txtDay;
    public FontSelector txtBonusCredits;

    protected PR_DailyLogin dailyLogin;
    GameObject listener;

    protected override void Started ()
    {
        base.Started ();
    }

    public void Initialise(GameObject listener, PR_DailyLogin dailyLogin)
	{
		this.dailyLogin = dailyLogin;
        this.listener = listener;

        int bonus_day_index = GlobalVariables.Player.custom_data.ParseInt ("bonus_day_index");
        // The cell whose day equals bonus_day_index is the active one.
        if (bonus_day_index == dailyLogin.day_index)
        {
            objActive.SetActive(true);
        } else
        {
            objActive.SetActive(false);
        }

        // Days before bonus_day_index count as claimed. For example, with bonus_day_index 3, days
        // 0 to 2 show the claimed marker and day 3 is active.
        if (bonus_day_index <= dailyLogin.day_index)
        {
            objClaimed.SetActive(false);
        } else
        {
            objClaimed.SetActive(true);
        }

        // day_index is zero-based, so day_index 0 displays as 1.
        txtDay.SetText((dailyLogin.day_index + 1).ToString(), true);

        if (dailyLogin.bonus_type == "coins" || dailyLogin.bonus_type == "coin")
        {
            imgIcon.gameObject.SetActive(true);
            imgIcon.AssignDefault(spriteCoin);
            imgCar.gameObject.SetActive(false);
            txtBonusCredits.SetText(dailyLogin.bonus_credits.toShortCurrency(), true);
        }
        else if (dailyLogin.bonus_type == "gems" || dailyLogin.bonus_type == "gem")
        {
            imgIcon.gameObject.SetActive(true);
            imgIcon.AssignDefault(spriteGem);
            imgCar.gameObject.SetActive(false);
            txtBonusCredits.SetText(dailyLogin.bonus_credits.toShortCurrency(), true);
        }
        else if (dailyLogin.bonus_type == "house" || dailyLogin.bonus_type == "car")
        {
            imgIcon.gameObject.SetActive(false);
            imgCar.gameObject.SetActive(true);
            imgCar.LoadImage(dailyLogin.image_url);
            txtBonusCredits.SetText(string.Empty, true);
        }
    }
}
