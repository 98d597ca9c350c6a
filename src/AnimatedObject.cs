using UnityEngine;
using DG.Tweening;

/// <summary>
/// A marker on an avatar (turn, money, "you're here", chat bubble) that pops up and shrinks away again.
/// </summary>
public class AnimatedObject : MonoBehaviour
{
	public void ScaleAndHide(float delay)
	{
		CancelInvoke("Hide");
		transform.DOScale(1f, 0.5f).SetEase(Ease.OutQuart);
		Invoke("Hide", delay);
	}

	public void Hide()
	{
		transform.DOScale(0f, 0.5f).SetEase(Ease.OutQuart);
	}
}
