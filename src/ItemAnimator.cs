using UnityEngine;

/// <summary>
/// Show/hide tween of one widget (LeanTween): it slides in from an offset, scales up, fades in
/// (needs a CanvasGroup) or scales and fades, per animationType. Boxes and menus find these with
/// GetComponentsInChildren and play them when they show or hide. Only the latest call drives the
/// widget, so a hide started during a show takes over from where the show was.
/// </summary>
public class ItemAnimator : MonoBehaviour
{
	public UI_AnimationType animationType = UI_AnimationType.Scale;
	public LeanTweenType easeType = LeanTweenType.easeOutQuart;
	public float duration = 0.3f;
	public float showDelay = 0f;
	/// <summary>
	/// Where a Movement animation starts from, relative to the shown position.
	/// </summary>
	public Vector3 hiddenOffset = new Vector3(0f, -100f, 0f);

	private Vector3 shownPosition;
	private Vector3 shownScale;
	private CanvasGroup canvasGroup;
	private bool bInitialised;
	private float progress = 1f;
	private int curTween;

	void Awake()
	{
		Initialise();
	}

	private void Initialise()
	{
		if (bInitialised)
			return;

		bInitialised = true;
		shownPosition = transform.localPosition;
		shownScale = transform.localScale;
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void ShowAnimations()
	{
		Initialise();
		Apply(0f);
		TweenTo(1f, showDelay);
	}

	public void ShowAnimationsInstant()
	{
		Initialise();
		curTween++;
		Apply(1f);
	}

	public void HideAnimations(float delay = 0f)
	{
		Initialise();
		TweenTo(0f, delay);
	}

	public void HideAnimationsIntant()
	{
		Initialise();
		curTween++;
		Apply(0f);
	}

	private void TweenTo(float target, float delay)
	{
		int tween = ++curTween;
		LeanTween.value(gameObject, (float val) => {
			if (tween == curTween)
				Apply(val);
		}, progress, target, duration).setDelay(delay).setEase(easeType);
	}

	private void Apply(float val)
	{
		progress = val;

		switch (animationType)
		{
		case UI_AnimationType.Movement:
			transform.localPosition = shownPosition + hiddenOffset * (1f - val);
			break;
		case UI_AnimationType.Scale:
			transform.localScale = shownScale * val;
			break;
		case UI_AnimationType.Alpha:
			SetAlpha(val);
			break;
		case UI_AnimationType.ScaleAndFade:
			transform.localScale = shownScale * val;
			SetAlpha(val);
			break;
		}
	}

	private void SetAlpha(float val)
	{
		if (canvasGroup != null)
			canvasGroup.alpha = val;
	}
}
