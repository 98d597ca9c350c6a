using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

/// <summary>
/// The list of Box_GameEvents: one GameEventItem per game event under content, in the order
/// given.
/// </summary>
public class Adapter_GameEvents : MonoBehaviour
{
	public ScrollRect scrollRect;
	public RectTransform content;
	public GameEventItem itemPrefab;

	private List<GameEventItem> items = new List<GameEventItem>();

	/// <summary>
	/// Replaces the shown events with the given ones.
	/// </summary>
	public void CreateItems(List<PR_GameEvent> gameEvents)
	{
		foreach (GameEventItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();

		foreach (PR_GameEvent gameEvent in gameEvents)
		{
			GameObject obj = Instantiate(itemPrefab.gameObject);
			obj.transform.SetParent(content, false);
			GameEventItem item = obj.GetComponent<GameEventItem>();
			item.Initialise(gameEvent);
			items.Add(item);
		}
	}

	/// <summary>
	/// Scrolls so the item at index is in view: 0 is the top, the last item the bottom.
	/// </summary>
	public void ScrollTo(int index)
	{
		float y = 1f;
		if (items.Count > 1)
		{
			y = 1f - (float)index / (items.Count - 1);
		}
		scrollRect.normalizedPosition = new Vector2(0f, y);
	}
}
