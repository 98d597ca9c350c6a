/*
 * Runs a timed tap-counting round. Starting shows the HUD menu, each "ClickedOnScreen" message
 * adds a point, and Update counts the timer down, then shows the summary menu when it runs out.
 * The bGameStarted flag and the global pause flag gate both the timer and the scoring.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;
using DG.Tweening;

public class GameTapTap : MonoBehaviour {

    #region Managers
    public static GameTapTap instance
    {
        get
        {
            if( s_Instance == null )
            {
                // Caches the first GameTapTap found in the scene, so later calls skip the search.
                s_Instance = FindObjectOfType( typeof(GameTapTap) ) as GameTapTap;
                if (s_Instance == null)
                    Debug.Log( "Could not locate an GameTapTap object. \n You have to have exactly one GameTapTap in the scene." );
            }
            return s_Instance;
        }
    }
    static GameTapTap s_Instance = null;
    
    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion Managers


    public int numTap { get; set; }

    public Text txtTimer;
    public Text txtScore;

    // time left
    float timeLeft = 5.0f;
    bool bGameStarted = false;

	void Start ()
    {
        StartGame();
	}
    
    public void StartGame()
    {
        IngameMenuManager.instance.CreateBox( IngameMenuType.HUDMenu );
        bGameStarted = true;
    }

    public void EndGame()
    {
        bGameStarted = false;
    }
    
    void Update()
    {
        if( GlobalVariables.bGamePaused ||
           !bGameStarted )      return;
        
        timeLeft -= Time.deltaTime;
        
        // EndGame clears bGameStarted here, so the summary menu is created only once per round.
        if( timeLeft <= 0 )
        {
            EndGame();
            IngameMenuManager.instance.CreateBox( IngameMenuType.SummaryMenu );
        }

        // Rounds up, so 0.2 seconds left shows 1, and a final overshoot such as -0.01 shows 0.
        txtTimer.text = "Time Left : " + Mathf.CeilToInt( timeLeft );
    }

    #region Event Listeners

    void OnEnable()
    {
        Messenger<TouchInfo>.AddListener("ClickedOnScreen", OnTap);
    }

    void OnDisable()
    {
        // Removes the listener added in OnEnable, so a disabled object no longer counts taps.
        Messenger<TouchInfo>.RemoveListener("ClickedOnScreen", OnTap);
    }
    #endregion Event Listeners

    void OnTap( TouchInfo touchInfo )
    {
        if( GlobalVariables.bGamePaused ||
           !bGameStarted )      return;

        numTap ++;

        txtScore.text = "Score : " + numTap;
    }
}
