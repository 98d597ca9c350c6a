/*
 * A full-screen box whose fade methods and show hook are empty. Its only behaviour is broadcasting
 * LevelLoadedCompletely once a hide fade finishes.
 */
using UnityEngine;

public class FadeManager : HUDBox
{
    #region Singleton
    static FadeManager s_Instance = null;

    public static FadeManager instance
    {
        get
        {
            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(FadeManager)) as FadeManager;
                if (s_Instance == null)
                    Debug.Log("Could not locate an FadeManager object. \n You have to have exactly one FadeManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion

    public GameObject objQuad;

	protected override void Awaked() {

    }

    public void FadeOut()
    {
    }

    public void FadeIn()
    {
    }

    protected override void onShowed() {
    }

    /// <summary>
    /// The base is not called here, so after the fade the children stay active and bActive is not
    /// cleared.
    /// </summary>
    protected override void onHided() {
        Messenger<bool>.Invoke("LevelLoadedCompletely", true);
    }
}
