/*
 * Scene singleton that decides when to show the first-time promotion box. Players whose
 * bought_count is above 1 are skipped. For everyone else, a counter in PR_Profile opens the box on
 * every fourth ShowPromotion call.
 */
using UnityEngine;

namespace AldaRex
{
	public class PR_PromotionManager : MonoBehaviour 
	{
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static PR_PromotionManager instance
		{
			get
			{
				if( s_Instance == null )
				{
					s_Instance = FindObjectOfType( typeof(PR_PromotionManager) ) as PR_PromotionManager;
					if (s_Instance == null)
						Debug.Log( "Could not locate an PR_PromotionManager object. \n You have to have exactly one PR_PromotionManager in the scene." );
				}
				return s_Instance;
			}
		}
		
		
		static PR_PromotionManager s_Instance = null;
		
		void OnApplicationQuit()
		{
			s_Instance = null;
		}
		
		
		public void ShowPromotion () 
        {
			int numBought = PR_Utility.ParseInt( GlobalVariables.Player.custom_data, "bought_count" );
			
			if( numBought > 1 )
			{
				// consider the player converted
			
				return;
			}
			
        	PR_Profile.PromotionShowCount ++;
			// The counter goes 1, 2, 3, 4, and at 4 it resets and the box opens. With a Bot
			// controller it is not reset, so it keeps rising past 4 and the box stays closed.
			if( PR_Profile.PromotionShowCount >= 4 )
			{
				if( GlobalVariables.controllerType != ControllerType.Bot )
				{
					// reset
		        	PR_Profile.PromotionShowCount = 0;
					
					Box_FirstTimePromotion.instance.Show();
				}
			}	
		}
		
	}
}
