using UnityEngine;

/// <summary>
/// A betting spot on the roulette table. A tap is broadcast as "onBetClicked", and
/// RouletteHUDMenu places a chip at finalPos on the table layout.
/// </summary>
public class RouletteBetButton : MonoBehaviour
{
	public UI_Button btnBet;

	/// <summary>
	/// Tells the spots apart; RouletteHUDMenu keys its placed bets by it. An inside bet's spot is named by
	/// the numbers it covers ("17", "17-18"), which RouletteHUDMenu pays on.
	/// </summary>
	public string ButtonID = string.Empty;

	/// <summary>
	/// The bets this spot covers; the first one is the spot's own bet.
	/// </summary>
	public RouletteBetType[] betTypes;

	/// <summary>
	/// Where the chip goes, as an anchored position in the table layout.
	/// </summary>
	public Vector3 finalPos;

	void Start()
	{
		btnBet.AddEventListener(gameObject, "onBet", "onSelectionChanged");
	}

	void onBet()
	{
		Messenger<RouletteBetButton>.Invoke("onBetClicked", this);
	}
}
