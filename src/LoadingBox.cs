/*
 * Shows a loading screen with a random tip and progress text, then loads the Game scene.
 * StartLoadLevelAsync shows the box and starts LoadLevelAsync, which waits two seconds before
 * starting the load. Each frame, Update reads the load operation to print the percentage, and
 * starts one fade-out once progress passes 0.8. The box hides one second after the load completes.
 */
using System.Collections;
using System;
using UnityEngine;

public class LoadingBox : HUDBox {

	public static LoadingBox instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(LoadingBox)) as LoadingBox;

				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private static LoadingBox s_Instance = null;

	void OnApplicationQuit()
	{
		s_Instance = null;
	}
    public FontSelector txtProgress;
    public FontSelector txtTip;

    private AsyncOperation async;

    protected override void Started()
    {
        base.Started();

        if (!AldaRex.PR_Config.bReleaseVersion)
        {
            Debug.Log("Loading box started.");
        }
    }

    /// <summary>
    /// Empty override, so the base deactivation step does not run for this box.
    /// </summary>
    protected override void DeactivatePopupBox()
    {

    }


    bool bLoaded = false;

    public void StartLoadLevelAsync()
    {
        
        Show();

        var tips = new[] {"ID_Tips01", "ID_Tips02", "ID_Tips03", "ID_Tips04", "ID_Tips05", "ID_Tips06" };

        // Random.Range with integer bounds excludes the upper bound, so any of the six tips can be
        // picked.
        string strTips = tips[UnityEngine.Random.Range(0, tips.Length)];

        txtTip.SetText(strTips, true);

        if (txtProgress != null)
            txtProgress.SetText("0%", false);

        StartCoroutine(LoadLevelAsync());
    }

    IEnumerator LoadLevelAsync()
    {
        yield return new WaitForSeconds(2);

        string strLevelName = "Game";

        async = Application.LoadLevelAsync(strLevelName);
        yield return async;

        if (!AldaRex.PR_Config.bReleaseVersion)
        {
            Debug.Log("Loading complete");
        }

        Invoke("Hide", 1f);
    }

    void Update()
    {
        if (async != null)
        {
            // bLoaded makes the fade run only once. For example, progress 0.85 prints 85% and
            // starts the fade, and later frames only update the text.
            if (async.progress > 0.8f && bLoaded == false)
            {
                bLoaded = true;

                FadeManager.instance.FadeOut();
            }

            if (txtProgress != null)
                txtProgress.SetText(((int)(async.progress * 100)) + "%", false);
        }
    }


}
