/*
 * Cycles an Image through a sprite array at a fixed rate. It steps forward or backward according
 * to the sign of framerate, and either loops or disables itself at the end of the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimator : MonoBehaviour
{
	public Image imageIcon;
	public Sprite[] 	frames;

	int		mIndex  = 0;
	float	mUpdate = 0f;

	protected int		framerate = 20;
	public bool			ignoreTimeScale = true;
	public bool 		loop = true;

	void Update ()
	{
		if (frames == null || frames.Length == 0)
		{
			enabled = false;
			return;
		}
		if (framerate != 0)
		{
			float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
			// mUpdate holds the time the next frame is due. UpdateSprite sets it to now plus
			// 1/|framerate|, so at 20 the frame changes every 0.05 seconds.
			if (mUpdate < time)
			{
				mUpdate = time;
				int val = framerate > 0 ? mIndex + 1 : mIndex - 1;
				if (!loop) 
				{
					if(val < 0 || val >= frames.Length) 
					{
						enabled = false;
						return;
					}
				}

				mIndex = RepeatIndex(val, frames.Length);
				UpdateSprite();
			}
		}
	}
	
	void UpdateSprite ()
	{		
		if(imageIcon == null) 
		{
			enabled = false;
		}

		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (framerate != 0)
		{
			mUpdate = time + Mathf.Abs(1f / framerate);
		}

		if (imageIcon != null) 
		{
			imageIcon.sprite = frames[mIndex];
		}
	}

	/// <summary>
	/// Wraps an index into the range 0 to max-1: with max 4, -1 gives 3 and 5 gives 1. A max below
	/// 1 gives 0.
	/// </summary>
	static public int RepeatIndex (int val, int max)
	{
		if (max < 1) return 0;
		while (val < 0) val += max;
		while (val >= max) val -= max;
		return val;
	}
}
