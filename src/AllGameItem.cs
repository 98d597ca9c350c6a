/*
 * A scroller cell that shows one game's title, short description and icon. Pressing its download
 * button opens that game's download link.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class AllGameItem : EnhancedScrollerCellViewItem
{
    public UI_Button btnDownload;

    PR_Game game;

    protected override void Started()
    {
        // The button is bound by method name, so it calls onDownload on this cell's GameObject.
        btnDownload.AddEventListener(gameObject, "onDownload");
    }

    protected override void AssignData<T>(T data)
    {
        PR_Game game = data as PR_Game;

        FillData(game);
    }

    void FillData(PR_Game game)
    {
        // onDownload reads the link from this stored game, so a click uses the data most recently
        // assigned to the recycled cell.
        this.game = game;
        txtTitle.SetText(PR_Utility.ParseString(game.title, "zawgyi"), false);
        txtDescription.SetText(PR_Utility.ParseString(game.desc_short, "zawgyi"), false);

        string strIconImage = PR_Utility.ParseString(game.images, "icon_url_300");
        imgIcon.LoadImage(strIconImage);
    }

    void onDownload()
    {
        Application.OpenURL( game.GetDownloadLink());
    }
}
