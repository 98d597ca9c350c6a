/*
 * A list of original-to-override clip pairs, in the shape AnimatorOverrideController.GetOverrides
 * fills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
{
	public AnimationClipOverrides(int capacity) : base(capacity) {}

	/// <summary>
	/// Matches on the original clip's name. When nothing matches, the getter returns null and the
	/// setter does nothing. KeyValuePair is immutable, so a matching pair is replaced whole.
	/// </summary>
	public AnimationClip this[string name]
	{
		get { return this.Find(x => x.Key.name.Equals(name)).Value; }
		set
		{
			int index = this.FindIndex(x => x.Key.name.Equals(name));
			if (index != -1)
				this[index] = new KeyValuePair<AnimationClip, AnimationClip>(this[index].Key, value);
		}
	}
}
