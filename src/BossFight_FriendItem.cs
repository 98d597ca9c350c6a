/*
 * Shows a Photon room player's nickname, level and picture. The level and Facebook ID come from
 * the player's custom properties through PhotonUtility. Initialise is virtual, and it assigns the
 * default sprite before loading the picture.
 */
using UnityEngine;

public class BossFight_FriendItem : PoolObject
{
	public UI_Image imgIcon;
    public Sprite defaultSprite;
	public FontSelector txtName;
	public FontSelector txtLevel;

	protected PhotonPlayer photonplayer;

	public virtual void Initialise (PhotonPlayer photonplayer)
	{
		this.photonplayer = photonplayer;
		string name = photonplayer.NickName;
		string level = string.Format("Level {0}", PhotonUtility.GetPlayerProperties<int>(photonplayer, PhotonEnums.Player.LevelIndex));
		string fbID = PhotonUtility.GetPlayerProperties<string>(photonplayer, PhotonEnums.Player.FacebookID);

		txtName.SetText (name, true);
		txtLevel.SetText (level, true);
        imgIcon.AssignDefault(defaultSprite);
		imgIcon.LoadImage (fbID, true);
	}
}
