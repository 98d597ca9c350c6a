/*
 * Shows a social post's comments and lets the player add one. Show(post) stores the post and
 * requests its comments. callbackComments rebuilds the list of CommentItems under spawnPoint.
 * onSubmit posts the input text; callbackGiveComment confirms, clears the input and hides the box,
 * without reloading the list.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_Comments : HUDBox
{
    private static Box_Comments s_Instance = null;

    public RectTransform spawnPoint;

    public InputField inputFieldText;

    public UI_Button btnSubmit;

    /// <summary>
    /// Set by Show(post) and needed by onSubmit for the post id, so Show(post) must come first.
    /// </summary>
    private PR_SocialPost socialPost;

    private ArrayList itemList = new ArrayList();

    public static Box_Comments instance
    { get {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Comments)) as Box_Comments;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    protected override void Started()
    {
        base.Started();

        btnSubmit.AddEventListener(gameObject, "onSubmit", "onSelectionChanged");
    }

    public void Show(PR_SocialPost socialPost)
    {
        base.Show();
        this.socialPost = socialPost;
        BusyIndicatorBox.instance.Show();
        // Old items stay on screen until this reply arrives, because the list is replaced only in
        // callbackComments.
        PR_Comment.GetComments(socialPost.my_id, "updated_at", -1, 0, 50,callbackComments);
    }

    private void onSubmit()
    {
        // Only an exactly empty string is rejected; whitespace-only text is sent.
        if (inputFieldText.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning", "Please type your comment");
            return;
        }

        BusyIndicatorBox.instance.Show();
        PR_SocialPost.CommentPost(socialPost.my_id, inputFieldText.text, callbackGiveComment);
    }

    //Callbacks
    int callbackComments(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        //no error
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            // Yields an ArrayList of Hashtables, each turned into one PR_Comment below.
            ArrayList lData = PR_Resource.LoadDataArray(www.text, out code);

            if (code == 200)
            {
                //Clear the current Items
                foreach (CommentItem obj in itemList)
                    obj.DeSpawn();
                // Items are despawned only on a 200 reply, so a failed reload keeps the old list.
                itemList.Clear();

                foreach (Hashtable rdata in lData)
                {
                    PR_Comment item = new PR_Comment(rdata);

                    CommentItem nitem = SpawnManager.instance.SpawnCommentItem(Vector3.zero);

                    nitem.transform.SetParent(spawnPoint, false);
                    nitem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    nitem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                    // Initialised after parenting and reset, so the item sits in its final place
                    // when filled.
                    nitem.Initialise(item);

                    itemList.Add(nitem);
                }
            }
            else
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    int callbackGiveComment(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        //no error
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            Hashtable pdata = PR_Resource.LoadData(www.text, out code);
            if (code == 200)
            {
                // The success message is shown before the box hides.
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_CommentCreated", MessageBoxType.OK, 0, true);

                // Cleared only on success, so a failed post keeps the typed text for retry.
                inputFieldText.text = string.Empty;

                Hide();
            }
            else
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

}
