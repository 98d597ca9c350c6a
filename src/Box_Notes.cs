/*
 * Shows the player's notes. It uses the array cached in GlobalVariables.dataArrayNotes when that
 * array holds entries, and otherwise fetches up to 30 notes from the server. A 200 reply is
 * rendered and then stored as the cache, so later openings skip the request for as long as the
 * cache holds entries.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRex;

public class Box_Notes : HUDBox
{     
	public Transform parentItems; 
	       
	private List<NoteItem> itemsList = new List<NoteItem>();
	
	private static Box_Notes s_Instance = null;
    public static Box_Notes instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_Notes)) as Box_Notes;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            
            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }
    
    protected override void Started()
    {
        base.Started();
    }
	
	protected override void onBack()
    {
        base.onBack();
        Box_MoreProfile.instance.Show();
    }
    
	public override void Show ()
	{
		base.Show ();
        // An empty cache, including one cached from an empty reply, triggers a fresh request on
        // each opening.
        if (GlobalVariables.dataArrayNotes.Count > 0)
        {
            LoadFromCache(GlobalVariables.dataArrayNotes);  
            return;
        }

		BusyIndicatorBox.instance.ShowWithoutBackground();
		PR_Note.GetNotes("updated_at", -1, 0, 30, callbackItems);
	} 
    
    protected virtual int callbackItems(WWW www)
    {
		BusyIndicatorBox.instance.Hide();
		if(string.IsNullOrEmpty(www.error))
		{
			int returnCode = -1;
            Newtonsoft.Json.Linq.JArray dataList = PR_Resource.LoadJDataArray(www.text, out returnCode);
			if(returnCode == 200)
            {
				LoadFromCache(dataList);
                // Cached after rendering, so the next Show reuses this array. An error leaves the
                // cache unchanged.
                GlobalVariables.dataArrayNotes = dataList;  
            }
			else
			{
				UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK);
			}
		}
		else
		{
			if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }
			BusyIndicatorBox.instance.Hide();
			UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK);
		}
		
		return 0;
    }
	
	/// <summary>
	/// Despawns and clears the current items before spawning one per JSON object, so calling it
	/// twice doesn't duplicate entries.
	/// </summary>
	private void LoadFromCache(Newtonsoft.Json.Linq.JArray dataList)
    {
        foreach (NoteItem item in itemsList)
		{
			item.DeSpawn();
		}
		itemsList.Clear();
        
        foreach (Newtonsoft.Json.Linq.JObject item in dataList)
        {
			PR_Note note = new PR_Note(item);
			
            NoteItem noteItem = SpawnManager.instance.SpawnNoteItem();
			noteItem.Initialise(note);
            // Passing false keeps the local values under the new parent; position and scale are
            // then reset explicitly.
            noteItem.transform.SetParent(parentItems, false);
            noteItem.transform.localPosition = Vector3.zero;
            noteItem.transform.localScale = new Vector3(1,1,1);
            
			itemsList.Add(noteItem);
        }
    }
}
