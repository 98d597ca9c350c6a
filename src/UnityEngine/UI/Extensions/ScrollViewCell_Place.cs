using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions 
{
	/// <summary>
	/// Cell for the ScrollView.cs class
	/// </summary>
	public class ScrollViewCell_Place : FancyScrollViewCell<Model_Cell_Place>
	{
		[SerializeField]
		Animator animator = null;
		[SerializeField] Text message = null;
		[SerializeField] global::UI_Image imgIcon = null;

		[SerializeField]
		private Sprite placeHolder;

		readonly int scrollTriggerHash = Animator.StringToHash("scroll");

		private void Start()
		{
			// The cell is stretched to fill its parent and placed at zero.
			RectTransform rectTransform = transform as RectTransform;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchoredPosition3D = Vector3.zero;

			UpdatePosition(0);
		}

		public override void UpdateContent(Model_Cell_Place itemData)
		{
		}

		/// <summary>
		/// Sets the position & fire animation state for lerping onto a new position
		/// </summary>
		/// <param name="position"></param>
		public override void UpdatePosition(float position)
		{
			// The animation is scrubbed to the given position and frozen, so the scroll position
			// alone decides the pose.
			animator.Play(scrollTriggerHash, -1, position);
			animator.speed = 0;
		}
	}
}
