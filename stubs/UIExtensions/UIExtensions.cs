// Small replacement of the Unity UI Extensions classes that src derives from or calls and whose source is not in
// src: FancyScrollView<TData> and FancyScrollViewCell<TData> (one cell per data item, each told its data and its
// place relative to the scroll position), ScrollPositionController (keeps the data count and announces the scroll
// position) and HorizontalScrollSnap (its page objects and page events). No layout, dragging or snapping is done.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	public class FancyScrollView<TData> : MonoBehaviour
	{
		[SerializeField] protected GameObject cellBase;
		[SerializeField] protected Transform cellContainer;
		[SerializeField] protected float cellInterval = 0.2f;
		[SerializeField] protected float cellOffset = 0.5f;
		protected List<TData> cellData = new List<TData>();

		readonly List<FancyScrollViewCell<TData>> cells = new List<FancyScrollViewCell<TData>>();
		float currentPosition;

		/// <summary>The cell template stays hidden; copies of it are shown.</summary>
		protected void Awake()
		{
			if (cellBase != null)
				cellBase.SetActive(false);
		}

		/// <summary>Makes one cell per data item, hands each its data and places them.</summary>
		protected void UpdateContents()
		{
			for (int i = cells.Count; i < cellData.Count; i++)
			{
				GameObject go = Object.Instantiate(cellBase) as GameObject;
				go.transform.SetParent(cellContainer != null ? cellContainer : transform, false);
				cells.Add(go.GetComponent<FancyScrollViewCell<TData>>());
			}
			for (int i = 0; i < cells.Count; i++)
			{
				bool used = i < cellData.Count;
				cells[i].gameObject.SetActive(used);
				if (used)
					cells[i].UpdateContent(cellData[i]);
			}
			UpdatePosition(currentPosition);
		}

		/// <summary>Tells each cell its place: cellOffset plus cellInterval for each step away from the position.</summary>
		protected void UpdatePosition(float position)
		{
			currentPosition = position;
			for (int i = 0; i < cells.Count && i < cellData.Count; i++)
				cells[i].UpdatePosition(cellOffset + (i - position) * cellInterval);
		}
	}

	public class FancyScrollViewCell<TData> : MonoBehaviour
	{
		public virtual void UpdateContent(TData itemData)
		{
		}

		public virtual void UpdatePosition(float position)
		{
		}
	}

	public class ScrollPositionController : MonoBehaviour
	{
		[Serializable]
		public class UpdatePositionEvent : UnityEvent<float> { }

		public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
		float position;

		/// <summary>Keeps the position inside the new count and announces it.</summary>
		public void SetDataCount(int dataCount)
		{
			position = Math.Max(0, Math.Min(position, dataCount - 1));
			OnUpdatePosition.Invoke(position);
		}
	}

	public class HorizontalScrollSnap : MonoBehaviour
	{
		[Serializable]
		public class SelectionPageChangedEvent : UnityEvent<int> { }

		[Serializable]
		public class SelectionChangeEndEvent : UnityEvent<int> { }

		public GameObject[] ChildObjects;
		public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();
		public SelectionChangeEndEvent OnSelectionChangeEndEvent = new SelectionChangeEndEvent();

		/// <summary>Pages are placed by their parents in the stand-in; nothing is laid out here.</summary>
		public void UpdateLayout()
		{
		}
	}
}
