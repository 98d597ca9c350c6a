/*
 * Base for pooled menu panels that fade a CanvasGroup in and out with LeanTween and can slide to a
 * new position. Show returns the panel to the parent it had at Awake, resets its scale and
 * position and enables input; Hide disables input at once, fades out and schedules deactivation.
 * Despawning returns it to the ObjectPool pool.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class MenuUIItem : PoolObject
{
	//*********************************************************************
	//*						MEMBER FIELDS
	//*********************************************************************

	protected RectTransform		parentTransform;
	protected Transform			origTransform;
	protected CanvasGroup		panel;

	protected bool				bShowing	=	false;
	protected bool				bActive		=	false;

	void Awake ()
	{
		// Captured once, so every Show reparents to this original parent.
		origTransform = transform.parent;
	}

	protected override void Started ()
	{
		if ( panel == null )
			panel	=	GetComponent<CanvasGroup>();

		base.Started();
	}

	//*********************************************
	//								PUBLIC METHODS
	//*********************************************

	public override void DeSpawn ()
	{
		PoolManager.Pools["ObjectPool"].Despawn( transform );
	}

	public virtual void Show ( float time = 0.2f, float alpha = 1.0f )
	{
		if ( panel == null )
			panel	=	GetComponent<CanvasGroup>();

		transform.SetParent(origTransform);
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(0, 0, 0);
		panel.interactable	=	true;
		panel.blocksRaycasts	=	true;
		bShowing			=	true;
		bActive				=	true;

		LeanTween.value(gameObject, onValueUpdate, 0, alpha, time).setEase(LeanTweenType.linear);
	}

	public virtual void Hide ( float time = 0.2f)
	{
		if ( panel == null )
			panel	=	GetComponent<CanvasGroup>();

		panel.interactable	=	false;
		panel.blocksRaycasts	=	false;
		// SetUnActive is invoked after a fixed 0.5 s, independent of the time argument.
		Invoke("SetUnActive", 0.5f);
		bShowing			=	false;
		bActive				=	false;

		LeanTween.value(gameObject, onValueUpdate, 1, 0, time).setEase(LeanTweenType.linear).onComplete += onFinishedMessage;
	}

	public void MoveUIObjectTo(Vector3 newPos, LeanTweenType tweenType, float transtitionTime, bool bScreenSpace = false)
	{
		if(bScreenSpace)
		{
			// Screen-space input is a fraction of a 1920×1080 screen, e.g. (0.5, 0.25) becomes
			// (960, 270).
			newPos.x = newPos.x * 1920f;
			newPos.y = newPos.y * 1080f;
		}

		newPos.z = 0.0f;

		// The tween starts from the current world position, not a local one.
		LeanTween.value(gameObject, transform.position, newPos, transtitionTime).setEase(tweenType).setOnUpdateVector3(onUIValueUpdate);
	}

	//*********************************************
	//						PRIVATE METHODS
	//*********************************************
	void onUIValueUpdate(Vector3 val)
	{
		transform.position = val;
	}

	void onValueUpdate(float val)
	{
		if(panel)
			panel.alpha = val;
	}

	void onFinishedMessage()
	{
	}
}
