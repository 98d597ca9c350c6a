/*
 * A pooled list row that hides itself when it leaves a vertical band around the origin.
 * CheckPosition reads the row's world y each call; outside ±70 it deactivates mainObject and fades
 * the CanvasGroup out, and inside it reactivates and fades in. The bActive and bShowing flags stop
 * the same change from repeating on each call.
 */
using System;
using UnityEngine;
using PathologicalGames;
using UnityEngine.UI;

public class ScrollableItem : PoolObject
{
	public GameObject 				mainObject;
	public LayoutElement			layoutElement;

	[NonSerialized]
	public float					posY;

	[NonSerialized]
	public float					contentPosY;

	/// <summary>
	/// Set by CheckPosition from the world-space y of this transform.
	/// </summary>
	[NonSerialized]
	public float					localPosY;

	protected RectTransform			rectTransform;
	protected RectTransform			content;

	protected CanvasGroup			panel;

	//*********************************************************************
	//*						MEMBERS FIELDS
	//*********************************************************************

	protected float		itemSize;
	protected bool		bActive;
	protected bool		bShowing;

	protected override void Started()
	{
		base.Started();

		// Because bActive starts true but bShowing false, the first check always either hides the
		// row or fades it in.
		bActive		=	true;
		rectTransform	=	GetComponent<RectTransform>();

		if ( panel == null )
			panel	=	GetComponent<CanvasGroup>();
	}

	//*********************************************************************
	//*						PUBLIC METHODS
	//*********************************************************************

	public void SetContent ( RectTransform content )
	{
		this.content = content;
	}

	//*********************************************
	//						PRIVATE METHODS
	//*********************************************

	private void Show ( float time = 0.2f, float alpha = 1.0f )
	{
		panel.interactable	=	true;
		panel.blocksRaycasts	=	true;
		bShowing			=	true;
		LeanTween.value(gameObject, onValueUpdate, 0, alpha, time).setEase(LeanTweenType.linear);
	}

	private void Hide ( float time = 0.2f)
	{
		panel.interactable	=	false;
		panel.blocksRaycasts	=	false;
		bShowing			=	false;
		LeanTween.value(gameObject, onValueUpdate, 1, 0, time).setEase(LeanTweenType.linear);
	}

	void onValueUpdate(float val)
	{
		if(panel)
			panel.alpha = val;
	}

	public void MakeActive()
	{
		mainObject.SetActive(true);
	}

	public void MakeInactive()
	{
		mainObject.SetActive(false);
	}

	public void CheckPosition()
	{
		localPosY	=	rectTransform.position.y;

		// Exactly ±70 counts as inside; e.g. y = 80 hides the row, y = 70 shows it.
		if ( localPosY > 70 || localPosY < -70)
		{
			if ( bActive || bShowing )
			{
				bActive = false;
				mainObject.SetActive(false);
				Hide();
			}
		}
		else
		{
			if ( bActive == false || bShowing == false )
			{
				bActive = true;
				mainObject.SetActive(true);
				Show();
			}
		}
	}

	void FixedUpdate ()
	{
	}
}
