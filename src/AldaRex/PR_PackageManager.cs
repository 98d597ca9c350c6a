/*
 * Scene singleton that keeps the list of promotion packages and opens the promotion box for one of
 * them. On Start it asks PR_Promotion to fetch packages. The callback fills cachedPackagesList
 * from the server reply or, on a network error, from JSON stored in the profile. The parameterless
 * ShowPromotionPackage shows a package every third call and rotates through the list via
 * PR_Profile.CurPromotion. The string overload opens a package by ID or slug, or stores the ID
 * when no main menu exists.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	public class PR_PackageManager : MonoBehaviour {

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static PR_PackageManager instance
		{
			get
			{
				// Looked up once with FindObjectOfType and then cached, and OnApplicationQuit
				// clears it. Returns null, with a log line, when the scene has no instance.
				if( s_Instance == null )
				{
					s_Instance = FindObjectOfType( typeof(PR_PackageManager) ) as PR_PackageManager;
					if (s_Instance == null)
						Debug.Log( "Could not locate an PR_PackageManager object. \n You have to have exactly one PR_PackageManager in the scene." );
				}
				return s_Instance;
			}
		}
		
		
		static PR_PackageManager s_Instance = null;
		public ArrayList cachedPackagesList = new ArrayList();
		
		void OnApplicationQuit()
		{
			s_Instance = null;
		}
		
		void Start () 
        {
        	PR_Promotion.CachePromotionPackages( callbackCachedPromotions );
		}
		
		/// <summary>
		/// Shows the promotion package.
		/// </summary>
		public void ShowPromotionPackage()
		{
			// Starting from 0, the first two calls only raise the counter to 1 and then 2. The
			// third call sees 2 > 1, shows a package and resets the counter.
			if (GlobalVariables.curPromotions > 1) 
			{
				ShowPackage();
				GlobalVariables.curPromotions = 0;
			}
			else
			{
				GlobalVariables.curPromotions++;		
			}
		}
		
		/// <summary>
		/// Shows the package.
		/// </summary>
		protected void ShowPackage()
		{
			PR_IAPManager.instance.InitialiseIAP();
			
			PR_Promotion promotion = null;
			if( cachedPackagesList.Count > 0 )
			{
				// Wraps the stored index. With 3 packages and CurPromotion 3, it becomes 0, the
				// first package is shown, and CurPromotion is then 1.
				if( PR_Profile.CurPromotion >= cachedPackagesList.Count )
				{
					PR_Profile.CurPromotion = 0;
				}
				
				
				int index = 0;
				foreach( PR_Promotion pack in cachedPackagesList )
				{
					if( index == PR_Profile.CurPromotion )
					{
						promotion = pack;
						break;
					}
					index++;
				}
			}
			
			if( promotion != null )
			{
				Box_PromotionPackage.instance.Show( promotion );
				
				PR_Profile.CurPromotion++;
			}
		}
		
		/// <summary>
		/// Shows the package.
		/// </summary>
		public void ShowPromotionPackage(string packageID)
		{
			// check if it's in the menu
			if( MainMenuManager.instance == null )	
			{
				// Without a main menu the ID is only stored in GlobalVariables.curPromotionID, and
				// nothing is shown.
				GlobalVariables.curPromotionID = packageID;
				return;
			}
			
			// if in menu, show the promotion
			PR_IAPManager.instance.InitialiseIAP();
			
			PR_Promotion promotion = null;
			if( cachedPackagesList.Count > 0 )
			{
				foreach( PR_Promotion pack in cachedPackagesList )
				{
					// The first package whose ID or slug equals the argument is chosen; with no
					// match, nothing is shown.
					if( pack.ID == packageID || pack.slug == packageID )
					{
						promotion = pack;
						break;
					}
				}
			}
			
			if( promotion != null )
			{
				Box_PromotionPackage.instance.Show( promotion );
			}
			
		}
		
		/// <summary>
        /// Fills the package list from the loaded promotions.
        /// </summary>
        /// <param name="www">Response.</param>
        int callbackCachedPromotions( WWW www )
        {
			if( string.IsNullOrEmpty( www.error ) )
			{
				if( !PR_Config.bReleaseVersion )	Debug.Log(www.text);
				
				int resHTTP = 0;
	            // parse
	            JArray categories = PR_Resource.LoadJDataArray( www.text, out resHTTP );
				
				// Only a 200 status from the parsed reply replaces the list; any other status
				// keeps the earlier packages.
				if( resHTTP == 200 )
				{
					cachedPackagesList.Clear();
					
	                foreach( JObject json in categories )
	                {
	                    PR_Promotion promotion = new PR_Promotion( json );
	                    cachedPackagesList.Add( promotion );
	                }
				}
			}
			else
			{
				if( !PR_Config.bReleaseVersion )	Debug.Log(www.error);
				
				// data in the cache
				if( !string.IsNullOrEmpty( PR_Profile.CachedPromotions ) )
				{
					try
					{
						// If the cached text fails to parse here, the exception is swallowed and
						// the list keeps its earlier contents.
						JArray categories = JArray.Parse( PR_Profile.CachedPromotions );
						cachedPackagesList.Clear();
						foreach( JObject json in categories )
						{
							PR_Promotion promotion = new PR_Promotion( json );
							cachedPackagesList.Add( promotion );
						}
					}
					catch( Exception ex )
					{
					}
				}
			}
            return 0;
        }
	}
}
