/*
 * A scroller cell showing one game result between the player and the dealer. Both pictures load
 * from their fb_id values, and each side shows either coin or gem amounts, with the dealer's
 * amount negated. AssignData receives the row data and hands a PR_GameEvent to Initialise.
 * InitialiseShow is a second entry point that picks coins or gems from separate per-side fields.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class GameEventItem : EnhancedScrollerCellViewItem 
{
    public Sprite defaultSprite;
    public Image[] playerCards;
    public Image[] dealerCards;
    public UI_Image imgPlayer;
    public UI_Image imgDealer;

    public GameObject objPlayerCoins;
    public GameObject objPlayerGems;
    public GameObject objDealerCoins;
    public GameObject objDealerGems;
    public FontSelector txtDate;

    public FontSelector txtPlayerCredits;
    public FontSelector txtDealerCredits;

    private PR_GameEvent gameEvent;
    protected override void Started()
    {
        
    }

    protected override void AssignData<GameEvent>(GameEvent data) 
    {
        // The type must match exactly, so a subclass of PR_GameEvent is ignored and the cell keeps
        // its old content.
        if (data.GetType() == typeof(PR_GameEvent))
        {
            PR_GameEvent _PR_GameEvent = data as PR_GameEvent;
            FillData(_PR_GameEvent);
        }
    }

    private void FillData(PR_GameEvent gameEvent)
    {
        Initialise(gameEvent);
    }

    public void Initialise(PR_GameEvent gameEvent)
    {
        this.gameEvent = gameEvent;

        // All four amount icons are hidden first, so a reused cell shows only the pair chosen
        // below.
        objPlayerCoins.SetActive(false);
        objDealerCoins.SetActive(false);
        objPlayerGems.SetActive(false);
        objDealerGems.SetActive(false);


        imgPlayer.AssignDefault(defaultSprite);
        imgDealer.AssignDefault(defaultSprite);

        imgPlayer.LoadImage(gameEvent.myPlayer.fb_id, true, null);
        imgDealer.LoadImage(gameEvent.dealer.fb_id, true, null);

        // Coins are shown whenever amount_won is nonzero; otherwise gems are shown, even when
        // gems_amount_won is 0.
        if (gameEvent.amount_won != 0)
        {
            objPlayerCoins.SetActive(true);
            objDealerCoins.SetActive(true);

            txtPlayerCredits.SetText(gameEvent.amount_won.ToString());
            // Example: amount_won 500 shows 500 for the player and -500 for the dealer.
            txtDealerCredits.SetText((-gameEvent.amount_won).ToString());
        }
        else
        {
            objPlayerGems.SetActive(true);
            objDealerGems.SetActive(true);

            txtPlayerCredits.SetText(gameEvent.gems_amount_won.ToString());
            txtDealerCredits.SetText((-gameEvent.gems_amount_won).ToString());
        }

        txtDate.SetText(gameEvent.created_at.toPrettyDate(false));
    }

    public void InitialiseShow(PR_GameEvent gameEvent)
    {
        this.gameEvent = gameEvent;

        objPlayerCoins.SetActive(false);
        objDealerCoins.SetActive(false);
        objPlayerGems.SetActive(false);
        objDealerGems.SetActive(false);


        imgPlayer.AssignDefault(defaultSprite);
        imgDealer.AssignDefault(defaultSprite);

        imgPlayer.LoadImage(gameEvent.myPlayer.fb_id, true, null);
        imgDealer.LoadImage(gameEvent.dealer.fb_id, true, null);

        // Gems are shown if either side won gems; only when both are 0 does the cell fall back to
        // credits.
        if (gameEvent.dealer_gems_won != 0 || gameEvent.player_gems_won != 0)
        {
            objPlayerGems.SetActive(true);
            objDealerGems.SetActive(true);

            txtPlayerCredits.SetText(gameEvent.player_gems_won.ToString());
            txtDealerCredits.SetText((-gameEvent.dealer_gems_won).ToString());
        }
        else
        {
            objPlayerCoins.SetActive(true);
            objDealerCoins.SetActive(true);

            txtPlayerCredits.SetText(gameEvent.player_credits_won.ToString());
            // The dealer text is the negated dealer_credits_won, so the two sides can show
            // different magnitudes.
            txtDealerCredits.SetText((-gameEvent.dealer_credits_won).ToString());
        }

        txtDate.SetText(gameEvent.created_at.toPrettyDate(false));
    }
}
