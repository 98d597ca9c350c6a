using UnityEngine;

/// <summary>
/// Tween helpers over LeanTween.
/// </summary>
public static class TweenUtility
{
	/// <summary>
	/// Fades the alpha of the object's renderer material from its current value to alpha.
	/// </summary>
	public static void FadeObjectTo(GameObject obj, float alpha, LeanTweenType easeType, float time, float delay)
	{
		Renderer renderer = obj.GetComponent<Renderer>();
		if (renderer == null)
			return;

		LeanTween.value(obj, (float val) => {
			Color color = renderer.material.color;
			color.a = val;
			renderer.material.color = color;
		}, renderer.material.color.a, alpha, time).setDelay(delay).setEase(easeType);
	}
}
