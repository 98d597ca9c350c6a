using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Fanning List View.
	/// Attach to a GameObject. Create appropriate prefabs with the attached ScrollViewCell Components.
	/// </summary>
	public class ScrollView_Place : FancyScrollView<Model_Cell_Place>
	{
		[SerializeField]
		ScrollPositionController scrollPositionController = null;

		/// <summary>
		/// Moving the scroller repositions the cells through this listener.
		/// </summary>
		void Awake()
		{
			base.Awake();
			scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
		}

		public void UpdateData(List<Model_Cell_Place> data)
		{
			// Replaces the list by reference and resets the scroll count to match before
			// redrawing.
			cellData = data;

			scrollPositionController.SetDataCount(cellData.Count);
			UpdateContents();
		}
	}
}
