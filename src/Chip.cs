using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pooled chip of the pile in the middle of the table (ChipsManager) and of the roulette table.
/// </summary>
public class Chip : PoolObject
{
	public int chipValue = 0;

	public RectTransform rectTransform
	{
		get { return GetComponent<RectTransform>(); }
	}

	/// <summary>
	/// The types in order are the 1000, 5000 and 10000 chips ChipsManager counts out.
	/// </summary>
	public void Initialise(ChipType chipType)
	{
		int[] values = { 1000, 5000, 10000 };
		chipValue = values[(int)chipType];
	}

	/// <summary>
	/// Flies to a seat and goes back to the pool.
	/// </summary>
	public void MoveChip(Vector3 newPos)
	{
		rectTransform.DOAnchorPos3D(newPos, 0.5f).SetEase(Ease.OutQuart).OnComplete(DestroyChip);
	}

	public void DestroyChip()
	{
		// A chip can be sent back twice (a move ending after the round cleared the pile).
		if (gameObject.activeSelf)
		{
			DeSpawn();
		}
	}
}
