/*
 * Base menu panel whose CanvasGroup fades in and out with LeanTween while its direct children are
 * switched on and off around the fade. SetupMenu makes the panel visible and interactive and plays
 * the ItemAnimators. DestroyMenu clears the current menu type on whichever manager exists, fades
 * out, and 0.5 s later switches the children off. bActive gates Escape handling in Update and is
 * shared by several delayed Invoke calls, so SetupMenu and DestroyMenu first cancel whatever the
 * other one left pending. Subclasses hook in through Awaked, Started,
 * OnScriptEnable/OnScriptDisable and the virtual navigation methods, which ask MainMenuManager or
 * IngameMenuManager to swap boxes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Menu : MonoBehaviour {
	/// <summary>
	/// When assigned, Start registers this GameObject with the button, passing onBack and
	/// onSelectionChanged as the message names.
	/// </summary>
	public UI_Button btnBack;
    /// <summary>
    /// When true, Escape never calls onBack, even while the menu is active.
    /// </summary>
    public bool bDisableBackButton;

    /// <summary>
    /// If left empty, Awake fills this with every ItemAnimator in the children; SetupMenu shows
    /// them and DestroyMenu hides them.
    /// </summary>
    public ItemAnimator[] itemAnimators;

    public Transform mainTransform { get; set; }

    protected Transform originalParent;

    protected RectTransform rectTransform;

    protected CanvasGroup panel;
    /// <summary>
    /// CheckForDataLoaded keeps waiting until something sets this to true.
    /// </summary>
    protected bool bDataLoaded;

    /// <summary>
    /// Update reads Escape only while this is true, and DestroyMenu does nothing while it is false.
    /// </summary>
    public bool bActive;
    public bool bHideAtStart = true;

    protected virtual void Awaked(){
    }

    public virtual void Activate(){
    }

    /// <summary>
    /// Only clears bActive; nothing is faded or hidden here.
    /// </summary>
    public virtual void Deactivate(){
        bActive = false;
    }

    /// <summary>
    /// Re-enables every direct child, the counterpart of SetUnActive; alpha and bActive are left
    /// unchanged.
    /// </summary>
    public virtual void ActivateMenu(){
        foreach (Transform subTrans in transform) {
            subTrans.gameObject.SetActive (true);
        }
    }

    public virtual void SetupMenu(){
        // Cancels a pending SetUnActive from DestroyMenu or Started, which would otherwise switch
        // the children off and zero the alpha in the middle of the fade-in.
        CancelInvoke ();

        bActive = true;

        Show ();

        foreach (ItemAnimator animator in itemAnimators) {
            animator.ShowAnimations ();
        }

        // If Hide runs within this second, bActive is false when CheckMenuActive fires, so
        // interaction stays off.
        Invoke ("CheckMenuActive", 1f);

        panel.interactable = true;
        panel.blocksRaycasts = true;
    }

    void CheckMenuActive(){
        if (bActive) {
            panel.interactable = true;
            panel.blocksRaycasts = true;
        }
    }

    public virtual void DestroyMenu(){
        // A repeated call on an inactive menu returns here, so the manager state is reset only
        // once.
        if (!bActive) {
            return;
        }

        CancelInvoke ();

        // The main-menu manager takes precedence; when it has no instance,
        // IngameMenuManager.instance must exist or this throws.
        if (MainMenuManager.instance != null) {
            MainMenuManager.instance.curMenuType = MenuType.None;
        } else {
            IngameMenuManager.instance.curIngameMenuType = IngameMenuType.None;
        }

        bActive = false;

        Hide ();

        foreach (ItemAnimator animator in itemAnimators) {
            animator.HideAnimations (0);
        }

        // Hide waits 0.25 s and then fades for 0.25 s, so alpha reaches 0 at about 0.5 s, just
        // when the children are switched off.
        Invoke ("SetUnActive", 0.5f);
    }

    protected virtual void Started(){
        rectTransform = GetComponent<RectTransform> ();

        if (bHideAtStart) {
            // Children go off 0.2 s after Start unless a SetupMenu call cancels it first.
            Invoke ("SetUnActive", 0.2f);
        }
    }

    protected virtual void OnScriptEnable(){
    }

    protected virtual void OnScriptDisable(){
    }

    void OnEnable(){
        OnScriptEnable ();
    }

    void OnDisable(){
        OnScriptDisable ();
    }

    void Start () {
		if (btnBack) {
			btnBack.AddEventListener (gameObject, "onBack", "onSelectionChanged");
		}

		panel = GetComponent<CanvasGroup> ();

        Started ();
	}

    /// <summary>
    /// Awaked runs before panel and rectTransform are fetched, so overrides cannot use them yet.
    /// </summary>
    void Awake(){
        Awaked ();

        mainTransform = GetComponent<Transform> ();
        panel = GetComponent<CanvasGroup> ();
        rectTransform = GetComponent<RectTransform> ();

        if (itemAnimators.Length <= 0) {
            itemAnimators = GetComponentsInChildren<ItemAnimator> ();
        }
    }

    public virtual void Show(){
        panel.interactable = true;
        panel.blocksRaycasts = true;

        // Called on its own, Show sets interaction on at once but sets bActive only 0.5 s later,
        // so Escape is ignored during the fade-in.
        Invoke ("SetActive", 0.5f);

        // Stops any running fade on this GameObject so that two tweens never write alpha at once;
        // the new fade always starts from 0.
        LeanTween.cancel (gameObject);
        LeanTween.value (gameObject, 0f, 1f, 0.25f).setEase (LeanTweenType.linear).setOnUpdate (onAlphaUpdate);
    }

    void SetActive(){
        bActive = true;
    }

    public virtual void Hide(){
        if (panel == null) {
            panel = GetComponent<CanvasGroup>();
        }
        
        panel.interactable = false;
        panel.blocksRaycasts = false;

        bActive = false;

        LeanTween.cancel (gameObject);
        // Always starts from alpha 1 after a 0.25 s delay, so a fade-in that is still running
        // snaps to full before fading out.
        LeanTween.value (gameObject, 1f, 0f, 0.25f).setDelay (0.25f).setEase (LeanTweenType.linear).setOnUpdate (onAlphaUpdate);
    }

    void onAlphaUpdate(float val){
        panel.alpha = val;
    }

    /// <summary>
    /// Only the direct children are deactivated, so this component keeps running its Update and
    /// pending invokes; zeroing alpha makes the next Show start hidden.
    /// </summary>
    public void SetUnActive(){
        foreach (Transform subTrans in transform) {
            subTrans.gameObject.SetActive (false);
        }

        if (panel) {
            panel.alpha = 0;
        }
    }

    protected void ShowPopupBox(){
        GlobalVariables.bShowingPopupBox = true;
    }

    protected void HidePopupBox(){
        GlobalVariables.bShowingPopupBox = false;
    }

    protected virtual IEnumerator CheckForDataLoaded(){
        // Yields one frame at a time until bDataLoaded becomes true.
        while (!bDataLoaded) {
            yield return null;
        }

        bDataLoaded = true;
    }

	void Update(){
		if (bActive) {
			if (Input.GetKeyDown (KeyCode.Escape) && !bDisableBackButton) {
				onBack ();
			}
		}
	}

    protected virtual void onBack(){
        // Goes back to GlobalVariables.lastMenu through MainMenuManager, so the default back
        // action needs that manager.
        CreateLastMenu();
        Deactivate();
    }

    void onUIValueUpdate(Vector2 val){
        rectTransform.anchoredPosition = val;
    }

	protected virtual void CreateNextMenu(MenuType type){
		MainMenuManager.instance.DestroyBox ();
		MainMenuManager.instance.CreateBox (type);
	}

    protected virtual void CreatePreviousMenu(IngameMenuType type){
        IngameMenuManager.instance.DestroyBox ();
        IngameMenuManager.instance.CreateBox (type);
    }

	protected virtual void CreatePreviousMenu(MenuType type){
		MainMenuManager.instance.DestroyBox ();
		MainMenuManager.instance.CreateBox (type);
	}

    /// <summary>
    /// Unlike the main-menu version, this one leaves the current box in place.
    /// </summary>
    protected virtual void CreateNextMenu(IngameMenuType type){
        IngameMenuManager.instance.CreateBox (type);
    }

    protected virtual void CreateMainMenu(){
        MainMenuManager.instance.DestroyBox ();
        MainMenuManager.instance.CreateBox (MenuType.MainMenu);

        Deactivate ();
    }

    protected virtual void CreateLastMenu(){
        MainMenuManager.instance.DestroyBox ();
        MainMenuManager.instance.CreateBox (GlobalVariables.lastMenu);

        Deactivate ();
    }

    protected virtual IEnumerator LoadMenu(){
        FadeManager.instance.FadeIn();
        // WaitForSeconds runs on scaled time, so the fade gets about a second before the async
        // scene load starts.
        yield return new WaitForSeconds (1f);
        SceneManager.LoadSceneAsync ("Menu");
    }

	protected virtual void LoadGame(string levelName = "Game"){
		SceneManager.LoadSceneAsync (levelName);
	}

    protected IEnumerator RestartLevel(){
        FadeManager.instance.FadeIn();
        yield return new WaitForSeconds (1f);
        // Reloads the current scene by its build index.
        SceneManager.LoadSceneAsync (Application.loadedLevel);
    }
}
