using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

/// <summary>
/// The message list of the chat boxes: one ChatItem per message under content, oldest first.
/// Each item is laid out against the message before it, so runs from the same sender show the
/// name and icon once.
/// </summary>
public class Adapter_OSAChat : MonoBehaviour
{
	public ScrollRect scrollRect;
	public RectTransform content;
	public ChatItem itemPrefab;

	private List<PR_ChatMessage> messages = new List<PR_ChatMessage>();
	private List<ChatItem> items = new List<ChatItem>();

	/// <summary>
	/// Replaces the shown messages with the given ones.
	/// </summary>
	public void CreateItems(List<PR_ChatMessage> newMessages)
	{
		foreach (ChatItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		messages.Clear();

		foreach (PR_ChatMessage message in newMessages)
		{
			AddItem(message);
		}
	}

	/// <summary>
	/// Same as CreateItems; the boxes call it with an empty list to clear the chat.
	/// </summary>
	public void ResetItems(List<PR_ChatMessage> newMessages)
	{
		CreateItems(newMessages);
	}

	public void AddItem(PR_ChatMessage message)
	{
		GameObject obj = Instantiate(itemPrefab.gameObject);
		obj.transform.SetParent(content, false);
		ChatItem item = obj.GetComponent<ChatItem>();
		item.PreInitialise(message, Previous(messages.Count));

		messages.Add(message);
		items.Add(item);
	}

	// ChatItem.PreInitialise leaves a row added while the box is hidden unbuilt; once the box opens and its rows
	// are active, each row is built again.
	private void OnEnable()
	{
		Invoke("InitialiseItems", 0f);
	}

	private void InitialiseItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].PreInitialise(messages[i], Previous(i));
		}
	}

	// The message before the one at index; the first is compared with an empty one, so it always shows its sender.
	private PR_ChatMessage Previous(int index)
	{
		return index > 0 ? messages[index - 1] : new PR_ChatMessage();
	}

	public void ScrollToLast()
	{
		scrollRect.normalizedPosition = new Vector2(0f, 0f);
	}
}
