/*
 * Base class for screen managers that swap one active Menu for another. Subclasses override
 * GetActiveObject to map a menu type to a Menu. The Create methods store the requested type and
 * run ActivateBox to do the swap. Start runs Initialise before Started.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AldaRex;

public class MenuManager : MonoBehaviour 
{
	public MenuType curMenuType;
	public IngameMenuType curIngameMenuType;
	public Image QuadTopLayer;
	public Vector2 referenceResolution;

	public LeanTweenType openingTweenType;
	public LeanTweenType closingTweenType;

	protected RectTransform curRectTransform;
	protected RectTransform nextRectTransform;

	protected float transitionTime = 0.5f;
	protected Vector2 curStartPos,curEndPos,nextStartPos,nextEndPos;
	
	public Menu activeObject;
	public Menu pendingObject;

	public virtual void CreateBusyIndicatorBox(){
	}

	protected virtual Menu GetActiveObject (MenuType type){
		return null;
	}

	protected virtual Menu GetActiveObject (IngameMenuType type){
		return null;
	}

	protected virtual void Started(){

	}

	protected virtual void OnScriptEnable(){

	}

	protected virtual void onScriptDisable(){
		
	}

	protected virtual void DeactivateBoxes(){
	}

	protected virtual void OnParentalControlMessage(bool val){
	}

	void Awake(){

	}

	void Start () {
		Initialise ();
		Started ();
	}

	public virtual void Initialise(){
	}

	void OnEnable(){
        OnScriptEnable();
    }

    void OnDisable(){
        onScriptDisable();
    }

	/// <summary>
	/// After delay seconds this deactivates the GameObject rather than destroying it, and it only
	/// runs when started as a coroutine.
	/// </summary>
	protected virtual IEnumerator Destroy(float delay){
		yield return new WaitForSeconds(delay);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Tries the MenuType mapping first and the IngameMenuType mapping only if that finds nothing.
	/// The new menu is activated before the old one is torn down, set up afterwards, and then
	/// becomes activeObject. If no menu is found, activeObject stays unchanged.
	/// </summary>
	protected virtual void ActivateBox()
	{
		pendingObject = GetActiveObject (curMenuType);
		// The in-game manager maps the IngameMenuTypes.
		if (!pendingObject)
			pendingObject = GetActiveObject (curIngameMenuType);
		
		if (!pendingObject) {
			if(!PR_Config.bReleaseVersion)
				Debug.Log (curMenuType + " menu type doesn't exist");
			return;				
		}
		pendingObject.ActivateMenu ();
		if (activeObject!=null)
			activeObject.DestroyMenu ();
		pendingObject.SetupMenu ();
		activeObject = pendingObject;
	}

	public virtual void DestroyBox(){

		if (!activeObject)
			return;

		activeObject.GetComponent<Menu>().DestroyMenu();
		activeObject = null;
	}

	public virtual Menu CreateBox(MenuType type){

		// Asking for the current type returns null and changes nothing. Otherwise the type is
		// stored even when ActivateBox finds no menu, and the previous active menu is returned.
		if (curMenuType == type)
			return null;

		curMenuType = type;
		ActivateBox ();

        return activeObject;
    }

    public virtual Menu CreateMenu(MenuType type){

		if (curMenuType == type)
			return null;
		
		curMenuType = type;
		ActivateBox ();

        return activeObject;
    }

	public virtual Menu CreateBox(IngameMenuType type){

        if (curIngameMenuType == type)
            return null;

		curIngameMenuType = type;
		ActivateBox ();

        return activeObject;
	}

	public virtual Menu CreateMenu(IngameMenuType type){
		// Unlike the other Create methods, this has no same-type check, so repeating a type runs
		// ActivateBox again.
		curIngameMenuType = type;
		ActivateBox ();

        return activeObject;
    }
}
