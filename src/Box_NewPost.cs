/*
 * Presents a form for writing a social post and serves both for creating a new post and for
 * editing an existing one. Show(post) fills both fields from a post and remembers it, and Hide
 * forgets it, so that stored post decides whether onSubmit calls UpdatePost or AddNewPost.
 * onSubmit requires both fields to be filled and shows a busy indicator before sending. The one
 * callback shared by both requests hides the indicator and reports the result.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using UnityEngine.UI;

public class Box_NewPost : HUDBox
{

    /// <summary>
    /// Cached scene instance, found lazily by the instance getter.
    /// </summary>
    private static Box_NewPost s_Instance = null;

    public static Box_NewPost instance
    {
        get
        {
            // The scene is searched only on first access or after a reset; if no Box_NewPost
            // exists, a message is logged and null is returned.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_NewPost)) as Box_NewPost;
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        // Dropping the cached reference on quit makes the next access search the scene again.
        s_Instance = null;
    }

    public InputField inputFieldTitle;
    public InputField inputFieldPostDetails;
    public UI_Button btnSubmit;

    /// <summary>
    /// Post being edited; null means the form creates a new post.
    /// </summary>
    PR_SocialPost post;

    protected override void Started()
    {
        base.Started();
        // Wires the submit button to onSubmit by method name.
        btnSubmit.AddEventListener(gameObject, "onSubmit", "onSelectionChanged");
    }

    public void Show(PR_SocialPost post)
    {
        base.Show();
        this.post = post;
        inputFieldTitle.text = post.title;
        inputFieldPostDetails.text = post.description;

    }

    public override void Hide()
    {
        base.Hide();
        // Clearing the post here means a form opened later without a post creates a new one
        // instead of updating the last one edited.
        post = null;
    }

    void onSubmit()
    {
        // An empty title stops submission with a warning, before the busy indicator is shown.
        if (inputFieldTitle.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_PostTitleNeed", MessageBoxType.OK, -1, true);
            return;
        }

        if (inputFieldPostDetails.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_PostDetailsNeed", MessageBoxType.OK, -1, true);
            return;
        }
        // callbackAddComment hides this indicator whichever way the request ends.
        BusyIndicatorBox.instance.Show();
        if (post != null)
        {
            PR_SocialPost.UpdatePost(post.my_id, inputFieldTitle.text, inputFieldPostDetails.text, "post", callbackAddComment);
        }
        else
        {
            PR_SocialPost.AddNewPost(inputFieldTitle.text, inputFieldPostDetails.text, "post", callbackAddComment);
        }
    }

    /// <summary>
    /// Handles the response for both UpdatePost and AddNewPost and always returns 0.
    /// </summary>
    int callbackAddComment(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int status = -1;
            // status starts at -1 and is set by LoadData; only 200 counts as success.
            Hashtable res = PR_Resource.LoadData(www.text, out status);

            if (status == 200)
            {
                // post is still set at this point because Hide runs only after this check.
                if (post != null)
                {
                    UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_PostDeleted", MessageBoxType.OK, -1, true);
                }
                else
                {
                    UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_PostCreated", MessageBoxType.OK, -1, true);
                }

                // Fields are cleared only on success, so after a failure the user's text stays for
                // a retry.
                inputFieldTitle.text = string.Empty;
                inputFieldPostDetails.text = string.Empty;
                Hide();

            }
            else
            {
                // The raw server response becomes the message body, with the last argument false
                // instead of true.
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {

            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }
}
