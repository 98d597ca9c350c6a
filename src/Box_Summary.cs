/*
 * Builds the end-of-round scoreboard and handles what players do next. Show ranks every player in
 * the room by the "scores" custom property, spawns one DiceScoreItem per player under parentItem,
 * and then resets the local player's score to zero. Before spawning, it despawns the items from
 * the previous Show. Only the master client may press restart, and CheckForRoomLeft applies that
 * rule again after a disconnect event. Leaving goes through a confirm box whose code 2 comes back
 * to onMessageBoxOKClicked, which leaves the room, fades and loads the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_Summary : HUDBox
{
    public static Box_Summary instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Summary)) as Box_Summary;

                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    private static Box_Summary s_Instance = null;

    void OnApplicationQuit()
    {
        s_Instance = null;
    }


    public RectTransform parentItem;
    public UI_Button btnRestart;
    public UI_Button btnLeaveGame;

    public ArrayList scoresItemList;

    protected override void Started()
    {
        btnRestart.AddEventListener(this.gameObject, "onRestart", "onSelectionChanged");
        btnLeaveGame.AddEventListener(this.gameObject, "onLeaveGame", "onSelectionChanged");

        // Show iterates and clears this list, so Started must run before the first Show or the
        // loop has no list to walk.
        scoresItemList = new ArrayList();

    }

    protected override void OnScriptEnable()
    {

    }

    protected override void OnScriptDisable()
    {

    }

    void onPhotonPlayerDisconnected(bool val)
    {
        // CheckForRoomLeft runs half a second later, not at once, so isMasterClient is read at
        // that later moment.
        Invoke("CheckForRoomLeft", 0.5f);
    }

    void CheckForRoomLeft()
    {
        if (PhotonNetwork.isMasterClient)
        {
            Box_PlayerConnected.instance.Show(Localisation.instance.GetText("ID_YoureMasterClient"));
            this.btnRestart.SetInteractable(true);

            this.btnRestart.SetText("ID_GoToNextRound", true );
        }
        else
        {
            this.btnRestart.SetInteractable(false);

            this.btnRestart.SetText("ID_WaitingForPlayers_Title", true );
        }
    }

    public override void Show()
    {
        base.Show();


        AnalyticsManager.instance.AddPlayGameSession();

        if(PhotonNetwork.isMasterClient)
        {
            this.btnRestart.SetInteractable(true);
        }else
        {
            this.btnRestart.SetInteractable(false);
        }
       
        foreach (DiceScoreItem item in scoresItemList)
            item.DeSpawn();

        scoresItemList.Clear();


        int ranking = 1;

        // Sorted highest first. OrderByDescending is stable, so tied players keep their playerList
        // order. Example: scores 50, 30 and 10 get ranks 1, 2 and 3 as the loop below counts up.
        List<PhotonPlayer> players = PhotonNetwork.playerList.OrderByDescending(o => o.customProperties["scores"]).ToList();

        foreach (PhotonPlayer player in players)
        {
            DiceScoreItem item = SpawnManager.instance.SpawnDiceScoreItem(Vector3.zero);
            item.Initialise(ranking, player);

            // SetParent keeps world position by default, so local position and scale are reset
            // right after to seat the item in the layout.
            item.transform.SetParent(parentItem);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);

            scoresItemList.Add(item);

            ranking = ranking + 1;
        }


        // This runs after the ranking has read every score, so clearing the score here does not
        // change the list just built.
        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.Scores, 0);
    }

    void onRestart()
    {
        Hide();
    }

    void onLeaveGame()
    {
        UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_DisconnectConfirm", MessageBoxType.OK_CANCEL, 2);
    }

    void onMessageBoxOKClicked(int returnedCode)
    {
        // Code 2 is the one passed by onLeaveGame, so only that confirm box starts the leave.
        if (returnedCode == 2)
        {
            GlobalVariables.bShowAds = true;

            PhotonNetwork.LeaveRoom(true);

            FadeManager.instance.FadeIn();

            StartCoroutine(Box_Pause.instance.LoadMenu(1f));
        }
    }

    IEnumerator LoadMenu()
    {
        // wait a bit to allow for any deinit on the server
        yield return new WaitForSeconds(0.6f);
        SceneManager.LoadSceneAsync("Menu");
    }
    
}
