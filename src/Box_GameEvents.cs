/*
 * Lists game events in an adapter-driven view inside a HUD box. Show runs the base Show and then
 * requests the events. The callback turns each JSON object into a PR_GameEvent, hands the list to
 * the adapter and scrolls to the top; on failure it shows the raw reply in a message box. Going
 * back opens the profile box.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box_GameEvents : HUDBox
{
    public Adapter_GameEvents adapterGameEvents;

    private ArrayList gameEventsList = new ArrayList();

    private static Box_GameEvents s_Instance = null;
    public static Box_GameEvents instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_GameEvents)) as Box_GameEvents;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }
    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    #region ABSTRACT

    public override void Show()
    {
        base.Show();

        // A new request goes out each time the box is shown, so reopening it reloads the events
        // from the server.
        InitialiseGameEvents();
    }

    #endregion

    #region VIRTUAL

    protected override void onBack()
    {
        base.onBack();

        // base.onBack runs first, then the profile box is shown in its place.
        Box_MoreProfile.instance.Show();
    }

    #endregion

    #region GAME EVENTS

    private void InitialiseGameEvents()
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();

        PR_GameEvent.GetGameEvents(0, 20, callbackRequests);
    }

    private int callbackRequests(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int error_code = -1;
            var JData = PR_Resource.LoadJDataArray(www.text, out error_code);

            gameEventsList.Clear();
            if (error_code == 200)
            {
                List<PR_GameEvent> _list = new List<PR_GameEvent>();
                foreach (JObject JItem in JData)
                    _list.Add(new PR_GameEvent(JItem));
                adapterGameEvents.CreateItems(_list);
                // Scrolling to index 0 after the rebuild keeps the view from staying at an old
                // scroll position.
                adapterGameEvents.ScrollTo(0);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            // Transport errors also show the reply text, not the error string, in the same kind of
            // box as a bad reply code.
            UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
        }

        return 0;
    }

    #endregion
}
