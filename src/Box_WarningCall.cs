/*
 * Shows a short warning banner whose title depends on the room's warning count, and hides it three
 * seconds later.
 */
using UnityEngine;

public class Box_WarningCall : HUDBox {

	public static Box_WarningCall instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_WarningCall)) as Box_WarningCall;

				if (s_Instance == null)
				{
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private static Box_WarningCall s_Instance = null;

	void OnApplicationQuit()
	{
		s_Instance = null;
    }

    public FontSelector txtWarningTitle;

    public override void Show()
    {
        base.Show();

        // Counts 0, 1 and 2 pick the first, second and final warning. Any other count leaves the
        // title as it was, and the box still shows and hides.
        switch (PhotonUtility.GetRoomProperties<int>(PhotonEnums.Room.WarningCount))
        {
            case 0:
                txtWarningTitle.SetText("ID_FirstWarning", true);
                break;
            case 1:
                txtWarningTitle.SetText("ID_SecondWarning", true);
                break;
            case 2:
                txtWarningTitle.SetText("ID_FinalWarning", true);
                break;
        }

        Invoke("Hide", 3f);
    }
}
