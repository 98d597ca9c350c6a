/*
 * Shows one news item in a scrollable panel: title, category, description, date, author and a
 * large image, plus a button that opens the item's original link. Show fills the texts and sets
 * the avatar sprite as a placeholder before the large image loads. It then starts a coroutine that
 * forces a fresh layout and tweens the content to a position derived from its new height. Going
 * back reopens the dashboard.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using UnityEngine.UI;

public class Box_NewsDetails : HUDBox
{
    static Box_NewsDetails s_Instance = null;
    public static Box_NewsDetails instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_NewsDetails)) as Box_NewsDetails;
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
        s_Instance = null;
    }

    public Sprite avaterIcon;
    public UI_Image imgIcon;
    public Text txtTitle;
    public Text txtDescription;
    public Text txtDate;
    public Text txtAuthor;
    public Text txtCategory;
    public UI_Button btnReadOnOriginalSite;
    public RectTransform contents;
    public ContentSizeFitter contentSizeFitter;

    /// <summary>
    /// Item shown last; onReadOnOriginalSite reads its link, so Show must run before that button is
    /// used.
    /// </summary>
    PR_News news;

    protected override void Started()
    {
        base.Started();
        btnReadOnOriginalSite.AddEventListener(gameObject, "onReadOnOriginalSite", "onSelectionChanged");
    }

    protected override void onBack()
    {
        base.onBack();
        Box_Dashboard.instance.Show();
    }


    public void Show(PR_News news)
    {
        base.Show();

        this.news = news;


        txtTitle.text = news.title;
        txtCategory.text = news.strCategories;
        txtDescription.text = news.description;
        txtDate.text = news.posted_at.ToShortDateString();
        // The author text comes from the "title" entry of the author hashtable.
        txtAuthor.text = "posted by :" + PR_Utility.ParseString(PR_Utility.ParseHashtable(news.author, "title"), "mm", false);

        // The placeholder stops the previous item's picture from showing while LoadImage fetches
        // the new one.
        imgIcon.imgIcon.texture = avaterIcon.texture;
        imgIcon.LoadImage(news.ImageLarge);

        // The layout size isn't ready in the same frame the texts change, so resizing is deferred
        // to a coroutine.
        StartCoroutine(UpdateContentSize());
    }

    IEnumerator UpdateContentSize()
    {
        // Waiting a frame lets the new texts be laid out first.
        yield return new WaitForEndOfFrame();

        // Switching the fitter off and back on with short pauses makes it recompute the content
        // size from the new text.
        contentSizeFitter.enabled = false;
        yield return new WaitForSeconds(0.1f);
        contentSizeFitter.enabled = true;
        yield return new WaitForSeconds(0.1f);
        Vector3 newPos = contents.anchoredPosition3D;
        // For example, a content height of 800 gives a target y of -400.
        float centerPos = -contents.rect.height * 0.5f;
        newPos.y = centerPos;
        // Tweens from the current position over 0.5 s with an ease-out curve, passing each step to
        // onValueUpdate.
        LeanTween.value(gameObject, onValueUpdate, contents.anchoredPosition3D, newPos, 0.5f).setEase(LeanTweenType.easeOutQuart);
    }

    void onReadOnOriginalSite()
    {
        Application.OpenURL(news.original_link);
    }

    void onValueUpdate(Vector3 val)
    {
        // The tween can keep running after contents is destroyed, so a missing target is skipped.
        if (contents == null)
        {
            return;
        }
        contents.anchoredPosition3D = val;
    }
}
