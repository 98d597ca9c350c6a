/*
 * Base for screens that fade a CanvasGroup in and out. Awake caches the child ItemAnimators and
 * components, and Start hides the screen and then calls the subclass hook Started. Show
 * reactivates the children, enables input and fades alpha to 1 over 0.5 seconds while playing item
 * animations. Hide fades to 0 over 0.4 seconds, disables input, and deactivates the children after
 * 0.5 seconds unless a Show cancels that first.
 */
using Facebook.Unity;
using UnityEngine;
using AldaRex;

public class Tab : MonoBehaviour {

    public  string          strTitle;
    public  ItemAnimator[]  itemAnimators;

    protected RectTransform rectTransform;
    public CanvasGroup      canvasGroup;
    /// <summary>
    /// Holds the alpha written by the latest tween step, so a new fade starts where the previous
    /// one stopped.
    /// </summary>
    protected float         curAlpha = 0f;
    protected bool          bActive = false;
    
    #region Basic Functions
    protected virtual void Started() {}
    protected virtual void OnScriptEnable() {}
    protected virtual void OnScriptDisable() {}
    public virtual void onRefresh() {}

    void Awake()
    {
        // Collected once in Awake; GetComponentsInChildren includes this object and skips children
        // that are inactive at that moment.
        itemAnimators = transform.GetComponentsInChildren<ItemAnimator>();
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
    }
    
    void Start()
    {
        Hide();
        Started();
    }

    void OnEnable()
    {
        OnScriptEnable();
    }

    void OnDisable()
    {
        OnScriptDisable();
    }
    #endregion Basic Functions

    #region Show Hide Box Functions

	public virtual void Show()
	{  
        // Cancels any deactivation still pending from a recent Hide, so the children are not
        // switched off after this Show.
        CancelInvoke("DeactivatePopupBox");
        foreach(Transform t in transform) t.gameObject.SetActive(true);

        GlobalVariables.bShowingPopupBox = true;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
        bActive = true;
        
        LeanTween.value(gameObject, OnCanvasAlphaUpdate, curAlpha, 1f, 0.5f).setEase(LeanTweenType.linear);
        foreach(ItemAnimator anim in itemAnimators) anim.ShowAnimations();
    }

    public void Show(PR_Player player)
    {    
        player = GlobalVariables.Player;
        Show();
    }

	public virtual void Hide()
	{
        foreach(ItemAnimator anim in itemAnimators) anim.HideAnimations();

        LeanTween.value(gameObject, OnCanvasAlphaUpdate, curAlpha, 0f, 0.4f).setEase(LeanTweenType.linear);
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
        bActive = false;
 		// The 0.5-second delay outlasts the 0.4-second fade, so children are deactivated only
 		// after they become fully transparent.
 		Invoke("DeactivatePopupBox", 0.5f);
	}

    protected void OnCanvasAlphaUpdate(float val) 
    {
        curAlpha = val;
        if (canvasGroup != null) canvasGroup.alpha = val;
    }

    protected virtual void DeactivatePopupBox()
    {
        foreach(Transform t in transform) t.gameObject.SetActive(false);
    }
    #endregion Show Hide Box Functions
}
