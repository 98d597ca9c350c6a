/*
 * Three list rows built on PoolObject. The gift row keeps its PR_Gift and logs clicks. The shop
 * row shows an IAP's name, description and a price chosen by network country. The leaderboard row
 * shows rank, name and score. Each row keeps the data object it was initialised with.
 */
using UnityEngine;

namespace AldaRex
{
    public class btnGift : PoolObject 
    {
		public FontSelector txtTitle;
		public FontSelector txtPrice;

		public UI_Button btnDetails;

		PR_Gift gift;

	    protected override void Started()
	    {
			btnDetails.AddEventListener( gameObject, "onDetails", "onSelectionChanged" );
	    }

		public void Initialise( PR_Gift gift )
		{
			this.gift = gift;
		}

		void onDetails()
		{
			Debug.Log("Gift Clicked");
		}
	}

    public class btnIAP : PoolObject 
    {
		public FontSelector txtTitle;
		public FontSelector txtDescription;
		public FontSelector txtPrice;

		public UI_Button btnBuy;

		PR_IAP iap;

	    protected override void Started()
	    {
			btnBuy.AddEventListener( gameObject, "onBuy", "onSelectionChanged" );
	    }

		public void Initialise( PR_IAP iap )
		{
			this.iap = iap;

			txtTitle.SetText( iap.name );
			txtDescription.SetText( iap.description );

            string countryCode = PR_NativeWrapper.NetworkCountryISO;
            
            // Country code "mm" selects the local price with "MMKs" appended, for example
            // "1000MMKs". Any other value uses price_en with "USD", for example "0.99USD".
            if( countryCode == "mm" )
            {
                txtPrice.SetText( iap.price_my + "MMKs" );
            }
            else
            {
				txtPrice.SetText( iap.price_en + "USD" );
            }
		}

		void onBuy()
		{
			// check the iso code first
			string countryCode = PR_NativeWrapper.NetworkCountryISO;
		}
	}

    #region Leaderboard

    public class btnLeaderboard : PoolObject
    {
        public FontSelector         txtRank;
        public FontSelector         txtName;
        public FontSelector         txtScore;

        PR_LevelScore               score;

        public void Initialise( int rankIndex, PR_LevelScore score )
        {
            this.score = score;

            // rankIndex is zero-based, so index 0 is displayed as rank "1".
            txtRank.SetText( ( rankIndex + 1 ).ToString() );
            txtName.SetText( score.player_name );
            txtScore.SetText( score.score.ToString() );
        }
    }
    #endregion Leaderboard
}
