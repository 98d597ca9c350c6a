/*
 * Row built on PoolObject that shows a player's rank, name, wins and losses, with a challenge
 * button registered in Started.
 */
using UnityEngine;
using AldaRex;

public class btnRank : PoolObject {

	
	PR_Player player;

	public FontSelector txtRank;
	public FontSelector txtName;
	public FontSelector txtWin;
	public FontSelector txtLost;
	
	public UI_Button btnChallenge;

    protected override void Started()
    {
		btnChallenge.AddEventListener( gameObject, "onChallenge", "onSelectionChanged" );
    }
    
	public void Initialise( int rankIndex, PR_Player player )
	{
		this.player = player;
		
		// rankIndex is zero-based, so index 0 shows as "1".
		txtRank.SetText( (rankIndex + 1).ToString() );
		txtName.SetText( player.name );
		txtWin.SetText( player.win.ToString() );
		txtLost.SetText( player.lost.ToString() );
	}

	void onChallenge()
	{


	}
}
