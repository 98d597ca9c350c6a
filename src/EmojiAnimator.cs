/*
 * Shows an emoji bubble. Start swaps the Animator's controller for an override copy. Each Play
 * grows the object, swaps in the emoji's clip, and shrinks the object again after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;				// List

using DG.Tweening;

/// <summary>
/// EmojiAnimator.cs
/// Animate the emoji when they talk
/// </summary>
public class EmojiAnimator : MonoBehaviour
{
	public Animator animator;
	private RuntimeAnimatorController runTimeController;
	private AnimatorOverrideController animatorOverrideController;
	protected AnimationClipOverrides clipOverrides;

	/// <summary>
	/// Overrides are keyed by the base controller's clip name. This value is never reassigned, so
	/// every Play replaces the override of that same clip.
	/// </summary>
	private string lastClipName = "Anim_Emoji001_Angry";
	
	// Use this for initialization
	void Start () 
	{
		animatorOverrideController = new AnimatorOverrideController( animator.runtimeAnimatorController );
		animator.runtimeAnimatorController = animatorOverrideController;
		
		clipOverrides = new AnimationClipOverrides( animatorOverrideController.overridesCount );
		animatorOverrideController.GetOverrides( clipOverrides );
	}

	public void Play( Emoji emojiType )
	{
		StartCoroutine ( PlayInternal(emojiType) );
	}

	System.Collections.IEnumerator PlayInternal( Emoji emojiType )
	{
		transform.DOScale( 1.0f, 0.5f ).SetEase(Ease.OutQuart);
		// The array is indexed by the enum's integer value, so animEmojis must follow the Emoji
		// enum order.
		AnimationClip animClip = EmojiManager.instance.animEmojis[ (int) emojiType ];

		// change actual animation clip
		clipOverrides[lastClipName] = animClip;
		animatorOverrideController.ApplyOverrides( clipOverrides );

		// countdown until dissapear
		yield return new WaitForSeconds( 3.0f );
		transform.DOScale( 0.0f, 0.5f ).SetEase(Ease.InQuart);
	}
}
