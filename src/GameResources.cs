using UnityEngine;

/// <summary>
/// Sound effects by SFXType, loaded from Resources/SFXs/ the first time they are asked for; a
/// missing clip stays null and is not played.
/// </summary>
public static class GameResources
{
	private static AudioClip[] sfxs;

	public static AudioClip[] SFXs
	{
		get
		{
			if (sfxs == null)
			{
				sfxs = new AudioClip[(int)SFXType.Max];
				for (int i = 0; i < sfxs.Length; i++)
				{
					sfxs[i] = Resources.Load("SFXs/" + ((SFXType)i).ToString()) as AudioClip;
				}
			}
			return sfxs;
		}
	}
}
