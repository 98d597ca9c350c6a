/*
 * Score row for a dice game, with two ways to fill it. One reads a Photon player's Facebook ID and
 * scores from custom properties and shows a trophy for ranks 1 to 3. The other takes a sprite,
 * rank, name and score directly and writes the rank as "#" followed by the number.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DiceScoreItem : PoolObject
{
	public GameObject[] objTrophies;
	public Image imgIcon;
	public FontSelector txtRank;
	public FontSelector txtName;
	public FontSelector txtScores;

	public void Initialise (int rank, PhotonPlayer player)
	{
		ExitGames.Client.Photon.Hashtable data = player.customProperties;
		string fbID = PhotonUtility.ParseString (data, PhotonEnums.Player.FacebookID);

		// All trophies are hidden first, so ranks above 3 show none. objTrophies needs at least
		// three entries, indexed by rank minus one.
		foreach (GameObject go in objTrophies)
			go.SetActive (false);

		switch (rank)
		{
			case 1:
				objTrophies [0].SetActive (true);
				break;
			
			case 2:
				objTrophies [1].SetActive (true);
				break;
			
			case 3:
				objTrophies [2].SetActive (true);
				break;
		}

		txtName.SetText (player.name);
		txtScores.SetText ( PhotonUtility.ParseInt(data, PhotonEnums.Player.Scores).ToString() );
	}

	public void Initialise (Sprite sprite, int rank, string name, string score)
	{
		imgIcon.sprite = sprite;
		txtRank.SetText ("#" + rank);
		txtName.SetText (name);
		txtScores.SetText (score);
	}
}
