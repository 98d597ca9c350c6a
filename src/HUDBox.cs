/*
 * The base for popup boxes. It fades a CanvasGroup in and out with LeanTween, plays open and close
 * sounds, drives child ItemAnimators, and sets a global flag shared by all boxes. Awake may
 * reparent the box and hides it by default, and Start binds the back and enter buttons by name to
 * onBack and onEnter. Showing activates the children and blocks raycasts; a faded hide ends in
 * onHided, which deactivates the children 0.2 seconds later. When a scroller is set, the box also
 * serves as its delegate and fills one cell prefab per item in lstData.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using DG.Tweening;
using AldaRex;

public class HUDBox : MonoBehaviour, IEnhancedScrollerDelegate
{
	public delegate void actionHUDClicked();
	public UI_Button btnBack;
	public UI_Button btnEnter;
	public EnhancedScroller scroller;
	public EnhancedScrollerCellViewItem cellViewItem;
	/// <summary>
	/// This only turns off the Escape key handling in Update; the back button still works.
	/// </summary>
	public bool bDisableBackButton;
	public float cellViewSize = 250f;
	/// <summary>
	/// When true, Awake starts a hide right away.
	/// </summary>
	public bool bHideOnStart = true;

    /// <summary>
    /// When true, the inspector list is kept instead of collecting every ItemAnimator among the
    /// children.
    /// </summary>
    public bool bManualAssignAnimator;
	
	/// <summary>
	/// If set, Awake moves the box under this parent and zeroes its position and size delta.
	/// </summary>
	public RectTransform mainParent;
	
	public ItemAnimator[] itemAnimators;
	/// <summary>
	/// The one child that Show(bool) leaves inactive.
	/// </summary>
	public Transform ignoredObject;
	public AudioClip audioOpened;
	public AudioClip audioClosed;

	protected CanvasGroup canvasGroup;
	protected Transform originalParent;

	protected RectTransform rectTransform;
	protected Vector3 origPosition;

	/// <summary>
	/// Escape handling and UI_MessageBox.Show both read this flag.
	/// </summary>
	public bool bActive;
	/// <summary>
	/// Each fade starts from this value, so a reversed fade continues from the current alpha
	/// instead of jumping.
	/// </summary>
	protected float curAlpha = 0f;


	protected SmallList<BaseEnhancedScrollerData> lstData = new SmallList<BaseEnhancedScrollerData>();
	
	public event actionHUDClicked onHUDClicked;
	
	protected virtual void Started(){
		
	}

	protected virtual void Awaked() {

    }

    protected virtual void OnScriptEnable()
    {
        Messenger<TouchInfo3D>.AddListener("CancelledOnScreen3D", OnCancelledOnScreen3D);
    }

    protected virtual void OnScriptDisable()
    {
        Messenger<TouchInfo3D>.RemoveListener("CancelledOnScreen3D", OnCancelledOnScreen3D);
    }

    protected virtual void OnCancelledOnScreen3D(TouchInfo3D touchInfo)
    {

    }
	
	/// <summary>
	/// Components are cached before Awaked so that subclasses can use them there, and origPosition
	/// is read after it.
	/// </summary>
	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		canvasGroup = GetComponent<CanvasGroup>();

		if (mainParent != null)
        {
			transform.SetParent (mainParent);
			transform.localScale = new Vector3(1f, 1f, 1f);
            rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            rectTransform.sizeDelta = new Vector2(0f, 0f);
        }

        if (!bManualAssignAnimator)
        {
            itemAnimators = GetComponentsInChildren<ItemAnimator>();
        }

		Awaked ();
		
		origPosition = rectTransform.anchoredPosition3D;

		if (bHideOnStart)
		{
			// Input is cut at once while the fade runs, and the close sound plays if one is set.
			Hide();
		}
	}

	void Start(){

		if (btnBack)
			btnBack.AddEventListener (gameObject, "onBack");

		if (btnEnter) {
			btnEnter.AddEventListener (gameObject, "onEnter");
		}
		
		Started ();
	}

	/// <summary>
	/// The delegate is set on every enable, so the scroller asks this box for cell counts and
	/// views.
	/// </summary>
	void OnEnable()
	{
		if( scroller != null)
		{
			scroller.Delegate = this;
			scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
		}

        OnScriptEnable();
    }

	void OnDisable()
    {
        OnScriptDisable();
    }

    void Update () {

        if (bDisableBackButton)
            return;

        // Only a shown box with the back button enabled reacts to the Escape press. The
        // global flag only checks that some popup is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GlobalVariables.bShowingPopupBox && bActive)
            {
                Debug.Log("Pressed Back Button from : " + gameObject.name);

                onBack();
            }
        }
    }

	protected virtual void onBack()
	{
		Hide();
	}

	/// <summary>
	/// bInstant is not read, and the box always shows at once: alpha goes straight to 1 and the
	/// animators snap in. bActive is set immediately here, unlike in Show().
	/// </summary>
	public virtual void Show(bool bInstant){

		if (audioOpened != null)
		{
			SoundManager.instance.PlayAudioClip (audioOpened, Vector3.zero, 1f);
		}
		
		foreach( Transform tr in transform)
		{
			if (tr != ignoredObject)
				tr.gameObject.SetActive( true);
		}

		GlobalVariables.bShowingPopupBox = true;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		bActive = true;
		Invoke( "MakeActive", 0.5f);

        // Stops any running fade, and cancels a pending child deactivation left by a recent hide.
        LeanTween.cancel(gameObject);
        CancelInvoke("DeactivatePopupBox");

        canvasGroup.alpha = 1f;
        foreach (ItemAnimator ia in itemAnimators)
        {
            ia.ShowAnimationsInstant();
        }
    }

    public void ShowCanvas()
    {
        if (canvasGroup != null)
            canvasGroup.DOFade(1, 0.5f);
    }

    /// <summary>
    /// This returns early if Awake found no CanvasGroup. bActive only turns true 0.5 seconds later
    /// through MakeActive, so until then Escape and new message boxes respond as if the box were
    /// hidden.
    /// </summary>
    public virtual void Show(){

		if (canvasGroup == null)
			return;
		
		if (audioOpened != null && SoundManager.instance != null)
		{
			SoundManager.instance.PlayAudioClip (audioOpened, Vector3.zero, 1f);
		}
		
		foreach( Transform tr in transform)
		{
			tr.gameObject.SetActive( true);
		}
		Invoke( "MakeActive", 0.5f);

        GlobalVariables.bShowingPopupBox = true;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        LeanTween.cancel(gameObject);
        CancelInvoke("DeactivatePopupBox");

        // Fades from the current alpha to 1 in 0.3 seconds and then calls onShowed.
        LeanTween.value( gameObject, OnCanvasAlphaUpdate, curAlpha, 1f, 0.3f).setEase(LeanTweenType.linear).setUseEstimatedTime(false).setOnComplete(onShowed);
		
		foreach(ItemAnimator ia in itemAnimators)
		{
			ia.ShowAnimations();
		}

    }

	/// <summary>
	/// Unlike Hide(bool), this does not clear bActive; onHided clears it when the fade ends.
	/// </summary>
	public virtual void Hide(){

		if (canvasGroup == null)
			return;

		// Exceptions from playing the sound are swallowed, so they cannot stop the hide.
		try{
			if (audioClosed != null && SoundManager.instance != null)
			{
				SoundManager.instance.PlayAudioClip (audioClosed, Vector3.zero, 1f);
			}
		}catch(System.Exception){
			
		}

        LeanTween.cancel(gameObject);

        // A 0.4-second fade after a 0.1-second delay, timed with LeanTween's estimated time rather
        // than the scaled game time.
        LeanTween.value(gameObject, OnCanvasAlphaUpdate, curAlpha, 0f, 0.4f).setDelay(0.1f).setEase(LeanTweenType.linear).setUseEstimatedTime(true).setOnComplete(onHided);

        foreach (ItemAnimator ia in itemAnimators)
		{
			if (ia.isActiveAndEnabled)
				ia.HideAnimations(0f);
		}

        // Input is cut at once, before the fade ends.
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
	
	void MakeActive()
	{
		bActive = true;
	}
	
	/// <summary>
	/// With bInstant, the children are deactivated immediately. Otherwise a 0.25-second fade ends
	/// in onHided. Either way, bActive is cleared at once.
	/// </summary>
	public virtual void Hide(bool bInstant){

		foreach(ItemAnimator ia in itemAnimators)
		{
			ia.HideAnimations(0f);
		}

        if (audioClosed != null)
        {
            SoundManager.instance.PlayAudioClip(audioClosed, Vector3.zero, 1f);
        }

        LeanTween.cancel(gameObject);

        // The instant path does not call onHided, so DeactivatePopupBox never runs and the global
        // popup flag is cleared here instead.
        if ( bInstant)
        {
            canvasGroup.alpha = 0f;
            GlobalVariables.bShowingPopupBox = false;

            foreach (ItemAnimator ia in itemAnimators)
            {
                ia.HideAnimationsIntant();
            }

            foreach (Transform tr in transform)
            {
                tr.gameObject.SetActive(false);
            }
        }
        else
        {
            LeanTween.value(gameObject, OnCanvasAlphaUpdate, curAlpha, 0f, 0.25f).setEase(LeanTweenType.linear).setUseEstimatedTime(true).setOnComplete(onHided);

            foreach (ItemAnimator ia in itemAnimators)
            {
                ia.HideAnimations(0f);
            }
        }

        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        bActive = false;
    }

    protected virtual void onShowed()
    {

    }

    protected virtual void onHided()
    {
        bActive = false;
        // Children are deactivated 0.2s after the fade ends. A Show in that window cancels it.
        Invoke("DeactivatePopupBox", 0.2f);
    }

    /// <summary>
    /// This is the tween callback. Keeping curAlpha in step lets the next fade start from the
    /// current value.
    /// </summary>
    protected void OnCanvasAlphaUpdate(float val)
    {
        curAlpha = val;

        if (canvasGroup != null)
        {
            canvasGroup.alpha = val;
        }
    }

    protected virtual void onEnter()
	{
		if (onHUDClicked != null)
		{
			onHUDClicked();
		}
	}

	protected virtual void DeactivatePopupBox(){

        GlobalVariables.bShowingPopupBox = false;

        foreach ( Transform tr in transform)
		{
			tr.gameObject.SetActive( false);
		}
	}

    /// <summary>
    /// Scroller delegate method: one cell for each item in lstData, each cellViewSize tall.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return lstData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellViewSize;
    }
    /// <summary>
    /// Every index gets the same cellViewItem prefab, recycled by the scroller. Data is not bound
    /// here.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        BaseEnhancedScrollerData data = lstData[dataIndex];

        EnhancedScrollerCellViewItem cellView = null;

        cellView = scroller.GetCellView(cellViewItem) as EnhancedScrollerCellViewItem;

        return cellView;
    }

    /// <summary>
    /// Data is bound when a cell becomes visible: its old image is cleared, then it is initialised
    /// with the lstData entry at its data index.
    /// </summary>
    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {
        EnhancedScrollerCellViewItem item = cellView as EnhancedScrollerCellViewItem;

        BaseEnhancedScrollerData data = lstData[cellView.dataIndex];

        if( cellView.active)
        {
            item.ClearImage();
            item.Initialise(data);
        }

    }
}
