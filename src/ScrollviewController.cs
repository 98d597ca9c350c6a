/*
 * Watches a scroll content's vertical position. When it is held past a threshold beyond either end
 * for half a second, it sends OnNextPageFromScrollbar or OnRefreshFromScrollbar to a listener
 * object. Nothing happens until a listener is given, and a cancelled touch resets the timer.
 */
using UnityEngine;

public class ScrollviewController : MonoBehaviour
{
	public GameObject listener { get; set; }

	public RectTransform		contents;
	public float				offsetPosY        = 800;

	private float				contentHeight     = -1;

	private float				elapsedTime       = 0;

	private bool				bRefreshing       = false;
	private bool				bLoading          = false;
	private bool				bCompleted        = false;
	private bool				bShowingLoadingBar= false;

	//*********************************************
	//								PUBLIC METHODS
	//*********************************************

	void Start()
	{
	}

	//Calculate Height values used for third parties swiping
	public void CalculateHeight ( GameObject listener )
	{
		this.listener	=	listener;
		// Update overwrites this each frame with half the height plus offsetPosY.
		contentHeight = ( contents.sizeDelta.y * 0.5f ) - offsetPosY;
	}

	void OnEnable ()
	{
		Messenger<TouchInfo>.AddListener("CancelledOnScreen", OnCancelledOnScreen);
	}

	void OnDisable ()
	{
		Messenger<TouchInfo>.RemoveListener("CancelledOnScreen", OnCancelledOnScreen);
	}

	private void OnCancelledOnScreen (TouchInfo info)
	{
		elapsedTime = 0.0f;
		bLoading = false;
		bRefreshing = false;
	}

	void Update()
	{
		{
			if ( listener == null )
				return;

			contentHeight = ( contents.sizeDelta.y * 0.5f ) + offsetPosY;
		}

		// E.g. height 2000 and offset 800 give 1800: above +1800 counts as loading, below -1800 as
		// refreshing.
		if (bCompleted == false && contents.localPosition.y > contentHeight)
		{
			bLoading	=	true;

			elapsedTime += Time.deltaTime;
		}
		else if (bCompleted == false && contents.localPosition.y < -contentHeight)
		{
			bRefreshing	=	true;

			elapsedTime += Time.deltaTime;
		}
		else
		{
			bShowingLoadingBar = false;
			elapsedTime = 0.0f;
			bLoading = false;
			bRefreshing = false;
            bShowingLoadingBar = false;
		}

		// bShowingLoadingBar latches after one message and clears only when the content returns
		// inside the thresholds. heightDiff is measured from the positive threshold in both
		// directions.
		if ( elapsedTime >= 0.5f && listener != null && bShowingLoadingBar == false )
		{
			float heightDiff = Mathf.Abs( contents.localPosition.y - contentHeight );

			if ( heightDiff >= 150.0f )
			{
				bShowingLoadingBar	=	true;

				if ( this.bLoading == true )
				{
					listener.SendMessage("OnNextPageFromScrollbar");
				}
				else if ( this.bRefreshing )
				{
					listener.SendMessage("OnRefreshFromScrollbar");
				}
			}
		}
	}
}
