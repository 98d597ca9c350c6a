using UnityEngine;

/// <summary>
/// Base of the modal spinners, the Show/Hide/onBack trio of HUDBox without the fades: Show turns
/// the children on and blocks input with the CanvasGroup if there is one, Hide turns them off.
/// The object itself stays active so that its instance can always be found. Back (Escape) while
/// shown calls onBack.
/// </summary>
public class UI_BusyIndicator : MonoBehaviour
{
	public bool bHideOnStart = true;

	protected CanvasGroup canvasGroup;
	protected bool bShowing;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();

		if (bHideOnStart)
		{
			Hide();
		}
	}

	void Update()
	{
		if (bShowing && Input.GetKeyDown(KeyCode.Escape))
		{
			onBack();
		}
	}

	public virtual void Show()
	{
		bShowing = true;

		foreach (Transform tr in transform)
		{
			tr.gameObject.SetActive(true);
		}

		if (canvasGroup != null)
		{
			canvasGroup.alpha = 1f;
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}
	}

	public virtual void Hide()
	{
		bShowing = false;

		if (canvasGroup != null)
		{
			canvasGroup.alpha = 0f;
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}

		foreach (Transform tr in transform)
		{
			tr.gameObject.SetActive(false);
		}
	}

	protected virtual void onBack()
	{
		Hide();
	}
}
