// Small replacement of the parts of the EnhancedScroller asset (EnhancedUI) that src's copy lacks: the scroller,
// the cell view base, the delegate interface and SmallList<T>. ReloadData asks the delegate for the number of
// cells and for each cell view, puts every cell under the scroller (no layout or scrolling is worked out), sets
// its dataIndex and active flag and fires cellViewVisibilityChanged for it. Cells of the last load are recycled:
// GetCellView(prefab) hands one back for the same prefab, else makes a new copy.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public int dataIndex;
		public bool active;
	}

	public class EnhancedScroller : MonoBehaviour
	{
		public IEnhancedScrollerDelegate Delegate { get; set; }
		/// <summary>The asset types it as src's CellViewVisibilityChangedDelegate, which this assembly cannot name;
		/// the game assigns a method group, which fits this as well.</summary>
		public Action<EnhancedScrollerCellView> cellViewVisibilityChanged;

		readonly List<EnhancedScrollerCellView> shown = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
		readonly Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> prefabOf = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			recycled.RemoveAll(c => c == null);
			EnhancedScrollerCellView cell = recycled.Find(c => prefabOf[c] == cellPrefab);
			if (cell != null)
			{
				recycled.Remove(cell);
				return cell;
			}
			GameObject go = UnityEngine.Object.Instantiate(cellPrefab.gameObject) as GameObject;
			go.transform.SetParent(transform, false);
			cell = go.GetComponent<EnhancedScrollerCellView>();
			prefabOf[cell] = cellPrefab;
			return cell;
		}

		public void ReloadData(float scrollPositionFactor = 0)
		{
			foreach (EnhancedScrollerCellView old in shown)
			{
				if (old == null)
					continue;
				old.active = false;
				old.gameObject.SetActive(false);
				if (prefabOf.ContainsKey(old))
					recycled.Add(old);
			}
			shown.Clear();
			if (Delegate == null)
				return;
			int count = Delegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				if (cell == null)
					continue;
				cell.dataIndex = i;
				cell.active = true;
				cell.gameObject.SetActive(true);
				shown.Add(cell);
				if (cellViewVisibilityChanged != null)
					cellViewVisibilityChanged(cell);
			}
		}
	}
}

namespace EnhancedUI
{
	public class SmallList<T>
	{
		readonly List<T> items = new List<T>();

		public int Count { get { return items.Count; } }
		public T this[int i] { get { return items[i]; } }
		public void Add(T item) { items.Add(item); }
		public void Clear() { items.Clear(); }
	}
}
