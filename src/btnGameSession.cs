/*
 * Row built on PoolObject that shows a game session's entry fee, a Completed or Waiting status,
 * and a player count; its click handling is registered in Started.
 */
using UnityEngine;
using AldaRex;

public class btnGameSession : PoolObject {

	
	PR_GameSession gameSession;

	public FontSelector txtFees;
    public FontSelector txtPeople;
	public FontSelector txtWinner;
    public FontSelector txtStatus;

	public UI_Button btnDetails;

    protected override void Started()
    {
		btnDetails.AddEventListener( gameObject, "onDetails", "onSelectionChanged" );
    }
    
	public void Initialise( PR_GameSession session )
	{
		
		gameSession = session;
		
		txtFees.SetText( session.entry_fees.ToString() );
		
		if( session.completed )
		{
			txtStatus.SetText( "Completed" );
		}
		else
		{
			txtStatus.SetText( "Waiting" );
		}
		
		string name = "pending";
		int num = 0;
		txtWinner.SetText( name );
        // The joined count is set to 0 here, so a four-player session shows "(0/4)" and the winner
        // reads "pending".
        txtPeople.SetText( string.Format( "({0}/{1})", num, session.num_players ) );

	}
}
