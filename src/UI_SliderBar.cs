/*
 * Slide-out menu panel whose entries are pooled MoreItem buttons, built from the txtConfig text or
 * from AddItems. While hidden it is detached from its parent. ShowSlider reparents it, raises
 * GlobalVariables.bShowingPopupBox and tweens it to x = -125. HideSlider tweens it to x = -1200
 * and detaches it 0.2 seconds later. bClickable blocks repeated toggles for 0.1 seconds after each
 * one. Clicking an entry hides the slider, sends the entry's message name to listener and raises
 * OnSelectionChanged.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using System.Collections.Generic;

public class UI_SliderBar : MenuUIItem
{
	public GameObject			listener;
	public UI_Button			btnAccountPage;

	public RectTransform		rectTransform;

	public Transform			uiGrid;

	public TextAsset			txtConfig;
	public FontSelector			txtAccountName;
	public FontSelector			txtAccountStatus;

	public delegate void SelectionChangedHandler(MoreItemInfo item);
	public SelectionChangedHandler OnSelectionChanged;

	[SerializeField]
	private int selectedIndex;

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			selectedIndex = value;
		}
	}

	/// <summary>
	/// Kept alongside moreItemList; ClearItems despawns through this list and then empties both.
	/// </summary>
	[SerializeField] [HideInInspector] private List<MoreItem> items = new List<MoreItem>();

	/*=======================================================*/
	/* MonoBehaviour Functions */
	/*=======================================================*/

	protected ArrayList moreItemList;
	protected bool bClickable;

	protected override void Started()
	{
		base.Started();

		moreItemList = new ArrayList();

		bClickable = true;

		InitialiseItems();

		btnAccountPage.AddEventListener(gameObject, "onAccountPage", "onSelectionChanged");

		// Starts detached; ShowSlider puts it back under parentTransform.
		transform.SetParent(null);
	}

	private void onAccountPage()
	{
		
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes the slider only when it is open.
			if (bShowing)
			{ 
				HideSlider(0.5f);	
			}
		}
	}

	protected void InitialiseItems()
	{
		if (txtConfig == null)
		{ 
			return;
		}

		ArrayList list = PR_Extensions.toArrayList(txtConfig.text);

		int i = 0;
		// Each entry is cast to Hashtable and gets the next index, counting from 0.
		foreach (Hashtable item in list)
		{ 
			AddItem(i, new MoreItemInfo(item));
			i++;
		}
	}

	void MoveUIObjectTo(Vector3 newPos, LeanTweenType tweenType, float transtitionTime, bool bScreenSpace = false)
	{
		if (bScreenSpace)
		{ 
			// Screen-space positions are fractions of a 1920 by 1080 layout, so (0.5, 0.25)
			// becomes (960, 270).
			newPos.x = newPos.x * 1920;
			newPos.y = newPos.y * 1080;
		}
		newPos.z = 0;
		// Tweens from the current anchored position with easeOutQuart and applies each value in
		// onValueUpdate.
		LeanTween.value(rectTransform.gameObject, rectTransform.anchoredPosition, newPos, transtitionTime).setEase(LeanTweenType.easeOutQuart).setOnUpdateVector2(onValueUpdate);
	}

	void onValueUpdate(Vector2 val)
	{
		rectTransform.anchoredPosition = val;
	}

	/*=======================================================*/
	/* Public functions  */
	/*=======================================================*/

	public void ModifyItem(int index, MoreItemInfo newData)
	{
		if (moreItemList == null)
		{ 
			moreItemList = new ArrayList();
		}

		// An empty list returns without change. A non-empty list with an out-of-range index throws
		// from the ArrayList indexer.
		if (moreItemList.Count <= 0)
		{ 
			return;
		}

		MoreItem item = (MoreItem)moreItemList[index];
		item.Modify(newData);
	}

	public void AddItems(params object[] list)
	{
		ClearItems();

		for (int iLoop = 0; iLoop < list.Length; iLoop++)
		{
			// Each object's ToString becomes the title, with IconType.Max, white and the onClicked
			// message.
			AddItem(iLoop, new MoreItemInfo(list[iLoop].ToString(), IconType.Max, Color.white, "onClicked"));
		}

		SelectedIndex = 0;
	}

	public void AddItem(int index, string title, string callbackMessage, IconType iconType)
	{
		AddItem(index, new MoreItemInfo(title, iconType, Color.white, callbackMessage));
	}

	private void AddItem(int index, MoreItemInfo data)
	{
		MoreItem moreItem = SpawnManager.instance.SpawnMoreItem();

		moreItem.itemInfo = data;
		moreItem.Initialise(listener, index, data);
		moreItem.transform.SetParent(uiGrid.transform);
		// Scale is reset to 1 because SetParent keeps the world transform, which can change the
		// local scale.
		moreItem.transform.localScale = new Vector3(1.0f, 1.0f ,1.0f);
		moreItem.btnItem.AddEventListener(gameObject, "onClicked", "onSelectionChanged");

		if (moreItemList == null)
		{ 
			moreItemList = new ArrayList();
		}

		moreItemList.Add(moreItem);
		items.Add(moreItem);
	}

	public void ClearItems()
	{
		for (int i = items.Count - 1; i >= 0; --i)
		{ 
			items[i].DeSpawn();
		}
		items.Clear();

		moreItemList.Clear();
	}

	public void ShowSlider(float time = 0.5f)
	{
		if (!bClickable)
		{ 
			return;
		}

		transform.SetParent(parentTransform);

		GlobalVariables.bShowingPopupBox = true;

		// Works as a toggle: a call while the slider is showing hides it instead.
		if (!bShowing)
		{ 
			MoveUIObjectTo(new Vector3(-125, 0, 0), LeanTweenType.easeOutQuart, 0.3f);
			bShowing = true;
			Show(time);
		}
		else
		{ 
			HideSlider(time);
		}

		// Any further call within 0.1 seconds returns early.
		Invoke("MakeClickable", 0.1f);
		bClickable = false;
	}

	public void HideSlider(float time = 0.5f)
	{
		Hide(time);
		bShowing = false;

		MoveUIObjectTo(new Vector3(-1200, 0, 0), LeanTweenType.easeOutQuart, 0.2f);
		Invoke("MakeClickable", 0.1f);
		// Detaching waits 0.2 seconds, the length of the slide-out tween.
		Invoke("HidePopupBox", 0.2f);
	}

	/*=======================================================*/
	/* Private functions  */
	/*=======================================================*/

	private void onClicked(MoreItemInfo moreItemInfo)
	{
		HideSlider(0.5f);

		// Unity's bool check is false for a missing or destroyed listener.
		if (listener)
		{
			listener.SendMessage(moreItemInfo.onClicked, SendMessageOptions.DontRequireReceiver);
		}

		if (OnSelectionChanged != null)
		{
			OnSelectionChanged(moreItemInfo);
		}
	}

	/*=======================================================*/
	/* Event Listeners  */
	/*=======================================================*/
	
	private void OnEnable()
	{
		Messenger<TouchInfo>.AddListener("CancelledOnScreen", CancelledOnScreen);
	}
	
	private void OnDisable()
	{
		Messenger<TouchInfo>.RemoveListener("CancelledOnScreen", CancelledOnScreen);
	}

	private void CancelledOnScreen(TouchInfo info)
	{
		// A cancelled touch closes the open slider quickly, unless a toggle is still inside its
		// 0.1 second lock.
		if (bClickable && bShowing)
		{
			HideSlider(0.1f);
		}
	}

	private void MakeClickable()
	{ 
		bClickable = true;
	}

	private void HidePopupBox()
	{
		transform.SetParent(null);

		GlobalVariables.bShowingPopupBox = false;
	}
}
