/*
 * Gives lazy static access to the scene's LoadingBar_Bottom, a MenuUIItem: the first read searches
 * the scene and caches the match, and quitting clears the cache.
 */
using UnityEngine;

public class LoadingBar_Bottom : MenuUIItem 
{
	static LoadingBar_Bottom s_Instance = null;

	//*********************************************************************
	//*						PUBLIC STATIC METHODS
	//*********************************************************************

	public static LoadingBar_Bottom instance
	{
		get
		{
			if ( s_Instance == null )
			{
				s_Instance	=	FindObjectOfType( typeof( LoadingBar_Bottom )) as LoadingBar_Bottom;
				// With none found it logs and returns null, and the next read searches again.
				if ( s_Instance == null )
					Debug.Log( "Could not locate an LoadingBar_Bottom object. \n You have to have exactly one LoadingBar_Bottom in the scene." );
			}
			return s_Instance;
		}
	}

	private void OnApplicationQuit ()
	{
		s_Instance	=	null;
	}
}
