using UnityEngine;
using AldaRex;

/// <summary>
/// Popup for a received reward that tells its listener when it closes.
/// </summary>
public class Box_ItemReceived : HUDBox
{
	public UI_Image imgIcon;
	public Sprite defaultIcon;
	public FontSelector txtTitle;

    // A static reference to the Box_ItemReceived instance
    // so we can access it from anywhere
    private static Box_ItemReceived s_Instance = null;

    // This defines a static instance property that
    // attempts to find the object in the
    // scene and returns it to the caller.
    public static Box_ItemReceived instance
    {
        get 
		{
            if (s_Instance == null) 
			{
                s_Instance = FindObjectOfType(typeof(Box_ItemReceived)) as Box_ItemReceived;
               
                if (s_Instance == null)
				{
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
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

	PR_Reward reward;
	PR_ClaimableItem claimableItem;
	GameObject listener;

	public void Show(GameObject listener, PR_Reward reward)
	{
		base.Show();

		this.reward = reward;
		this.listener = listener;

		imgIcon.AssignDefault(defaultIcon);
		// gameObject is passed to LoadImage. OnImageDownloaded below resizes the icon to its
		// native size.
		imgIcon.LoadImage(PR_Utility.ParseString(reward.images, "icon_url_300"), false, gameObject);
	
		// The title is taken from the "mm" key of the reward title.
		txtTitle.SetText(PR_Utility.ParseString(reward.title, "mm"));
	}

	public void Show(PR_ClaimableItem claimableItem)
	{
		base.Show();

		this.claimableItem = claimableItem;

		imgIcon.AssignDefault(defaultIcon);
		imgIcon.LoadImage(PR_Utility.ParseString(claimableItem.images, "icon_url_300"), false, gameObject);

		txtTitle.SetText(PR_Utility.ParseString(claimableItem.title, "mm"));
	}

	public override void Hide ()
	{
		base.Hide ();

		// The close notice is sent without error if the listener has no OnItemReceivedBoxClosed.
		if (listener != null)
		{ 
			listener.SendMessage("OnItemReceivedBoxClosed", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnImageDownloaded()
	{
		imgIcon.imgIcon.SetNativeSize();
	}
}
