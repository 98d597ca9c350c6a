using UnityEngine;

/// <summary>
/// None is -1 so that HUDMenu starts at 0.
/// </summary>
public enum IngameMenuType
{
    None = -1,

	HUDMenu = 0,
    PauseMenu,
    SummaryMenu,
}

public class IngameMenuManager : MenuManager
{
    public Menu				objHUDMenu;
    public Menu			 	objPauseMenu;
    public Menu 			objSummaryMenu;
	public Menu				objPrizeMenu;

	public RectTransform	myRectTransform;
	public RectTransform	inventoryAnimationPoint;
	public RectTransform	objInventoryButton;

    // A static reference to the MenuManager instance
    // so we can access it from anywhere
    private static IngameMenuManager s_Instance = null;

    // This defines a static instance property that
    // attempts to find the manager object in the
    // scene and returns it to the caller.
    public static IngameMenuManager instance
    {
        get 
		{
            if (s_Instance == null) 
			{
                s_Instance = FindObjectOfType(typeof(IngameMenuManager)) as IngameMenuManager;
               
                if (s_Instance == null)
				{
                    Debug.Log("Could not locate an IngameMenuManager object. \n You have to have exactly one IngameMenuManager in the scene.");
				}
            }
            return s_Instance;
        }
    }

    // Ensure that the instance is destroyed when the game is stopped in the editor.
    void OnApplicationQuit()
	{
        s_Instance = null;
    }

	protected override void Started ()
	{
		// All boxes are deactivated before the default one is activated.
		DeactivateBoxes();

		ActivateBox();

		// The shop is hidden one second after start.
		Invoke("HideShop", 1.0f);
	}

	void HideShop()
	{
		Box_Shop.instance.Hide();
	}

    /// <summary>
    /// PrizeMenu has no enum value, so it is never returned. None and unknown types return null.
    /// </summary>
    protected override Menu GetActiveObject(IngameMenuType type)
    {
		Menu active = null;

        switch (type)
        {
            case IngameMenuType.HUDMenu:
                active = objHUDMenu;
                break;
            case IngameMenuType.PauseMenu:
                active = objPauseMenu;
                break;
            case IngameMenuType.SummaryMenu:
                active = objSummaryMenu;
                break;
        }

        return active;
    }
}
