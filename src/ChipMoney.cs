using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pooled chip of the six-animals table (AnimalsBetManager): flies from a seat onto an animal, or from an
/// animal or the dealer to a seat, where it goes back to the pool.
/// </summary>
public class ChipMoney : PoolObject
{
	public RectTransform rectTransform
	{
		get { return GetComponent<RectTransform>(); }
	}

	/// <summary>
	/// A chip from the pool keeps the scale it had when it left; it is shown full size.
	/// </summary>
	public void Assign()
	{
		transform.localScale = Vector3.one;
	}

	public void MoveChip(Vector3 newPos, bool bDeSpawn)
	{
		Tweener tween = rectTransform.DOAnchorPos3D(newPos, 0.5f).SetEase(Ease.OutQuart);
		if (bDeSpawn)
		{
			tween.OnComplete(onMoveCompleted);
		}
	}

	public void DestroyChip(Vector3 newPos)
	{
		MoveChip(newPos, true);
	}

	private void onMoveCompleted()
	{
		// ResetChips may have sent it back already.
		if (gameObject.activeSelf)
		{
			DeSpawn();
		}
	}
}
