/*
 * Base class for the dashboard list panels. It acts as the delegate for an EnhancedScroller whose
 * rows come from _data, which subclasses fill before calling ReloadData. On enable it wires up the
 * scroller, subscribes to PR_Events.onDashboardRefresh and calls onRefresh straight away;
 * disabling unsubscribes, so disabled panels ignore global refreshes. When a cell becomes visible
 * it is cleared and initialised from the matching _data item, and chat messages sent by the
 * current player use the cellViewItemMine prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using AldaRex;

public class DashboardBox : MonoBehaviour, IEnhancedScrollerDelegate {

	public EnhancedUI.EnhancedScroller.EnhancedScroller		scroller;
	public EnhancedScrollerCellViewItem 					cellViewItem;
    public EnhancedScrollerCellViewItem                     cellViewItemMine;
	public float 											cellViewSize;	
	public RectTransform 									contents;
	public ContentSizeFitter 								contentSizeFitter;

	/// <summary>
	/// Set true in OnEnable before onRefresh runs; subclasses check it at the top of their
	/// onRefresh.
	/// </summary>
	protected bool bCanInitialise = false;
	protected bool bInitialised = false;
	/// <summary>
	/// Row data for the scroller. GetNumberOfCells, GetCellView and the visibility callback all
	/// index into it, so subclasses must call scroller.ReloadData after changing it.
	/// </summary>
	protected SmallList<BaseEnhancedScrollerData> 			_data = new SmallList<BaseEnhancedScrollerData>();
	protected ArrayList 									itemsList = new ArrayList();

    #region Basic OnEnable, disable
    protected virtual void OnScriptEnable() {}
    protected virtual void OnScriptDisable() {}
    protected virtual void onRefresh() {}
    
	/// <summary>
	/// The delegate is assigned before onRefresh, so any reload triggered from the refresh reads
	/// this object's _data.
	/// </summary>
	void OnEnable()
	{
        if (scroller != null) 
        {
            scroller.Delegate = this;
            scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
        } 
        else Debug.Log("Enhanced scroller doesn't exist for the tab!");

        bCanInitialise = true;
		PR_Events.onDashboardRefresh += onDashboardRefresh;

		onRefresh();
		// MakeCanInitialise sets the same flag again 0.2 seconds later.
		Invoke("MakeCanInitialise", 0.2f);

        OnScriptEnable();
    }

	void OnDisable()
	{	
		PR_Events.onDashboardRefresh -= onDashboardRefresh;
        OnScriptDisable();
    }
    #endregion Basic OnEnable, disable

    #region Basic Callbacks
    protected void MakeCanInitialise()
	{
		bCanInitialise = true;
	}

	/// <summary>
	/// activeSelf checks only this object's own flag, not its parents'.
	/// </summary>
	void onDashboardRefresh(bool val)
	{
		if(gameObject.activeSelf) onRefresh();
	}
    #endregion Basic Callbacks

    #region Basic Tab function
	/// <summary>
	/// Coroutine that waits for the end of the frame, turns the ContentSizeFitter off and back on
	/// to force a fresh size, then waits 0.5 seconds. It then tweens contents over 0.5 seconds to y
	/// = -height/2; for example, a 400-unit-tall content ends at y = -200.
	/// </summary>
	protected IEnumerator GoToTop()
	{
		yield return new WaitForEndOfFrame();

		contentSizeFitter.enabled = false;
		yield return new WaitForSeconds(0.1f);
		contentSizeFitter.enabled = true;

		yield return new WaitForSeconds(0.5f);

		Vector3 newPos = contents.anchoredPosition3D;

        float centerPos = -contents.rect.height*0.5f;
		newPos.y = centerPos;

		LeanTween.value(gameObject, onValueUpdate, contents.anchoredPosition3D, newPos, 0.5f).setEase(LeanTweenType.easeOutQuart);
	}
	void onValueUpdate(Vector3 val)
	{
		// Stops tween steps from writing to contents once it has been destroyed.
		if (contents == null) return;
		contents.anchoredPosition3D = val;
	}
	#endregion Basic Tab function

	#region Overriden functions when using ScrollRect
	#region IEnhancedScrollerDeledate functions
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
	}	
	
	/// <summary>
	/// Every row uses the same cellViewSize, whatever its data.
	/// </summary>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return cellViewSize;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		BaseEnhancedScrollerData d = _data[dataIndex];

        EnhancedScrollerCellViewItem cellView = null;
        // The check is on the exact type, so a subclass of PR_ChatMessage, or any message while
        // GlobalVariables.Player is null, gets the default prefab.
        if (d.GetType() == typeof(PR_ChatMessage) && GlobalVariables.Player != null)
        {
            PR_ChatMessage cm = (PR_ChatMessage)d;
            if (cm.fb_id == GlobalVariables.Player.fb_id)
                cellView = scroller.GetCellView(cellViewItemMine) as EnhancedScrollerCellViewItem;
            else
                cellView = scroller.GetCellView(cellViewItem) as EnhancedScrollerCellViewItem;
        }
        else cellView = scroller.GetCellView(cellViewItem) as EnhancedScrollerCellViewItem;

		return cellView;
	}
	#endregion IEnhancedScrollerDeledate functions
	
	void CellViewVisibilityChanged(EnhancedScrollerCellView cellView) 
	{
		EnhancedScrollerCellViewItem item = cellView as EnhancedScrollerCellViewItem;

		BaseEnhancedScrollerData d = _data[cellView.dataIndex];
		// Only cells that become visible are cleared and refilled; cells leaving view are left
		// untouched.
		if (cellView.active) 
		{
			item.ClearImage();
			item.Initialise(d);
		}
	}
	#endregion Overriden functions when using ScrollRect
}
