using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Renderer))]
public class UI_Renderer : MonoBehaviour {
    public Renderer myRenderer;

    private Sprite defaultSprite;
    private GameObject listener;

    private void Awake(){
        if (myRenderer == null) {
            myRenderer = GetComponent<Renderer> ();
        }
    }

    public void AssignDefault(Sprite sprite){
        if (sprite != null) {
            if (myRenderer == null) {
                myRenderer = GetComponent<Renderer> ();
            }
            defaultSprite = sprite;
            // Reading Renderer.material gives this renderer its own material instance, so other
            // objects that share the material are not changed.
            myRenderer.material.mainTexture = defaultSprite.texture;
        }
    }

    public void LoadImage(string strURL, GameObject listener = null){
        if (string.IsNullOrEmpty (strURL)) {
            return;
        }

        this.listener = listener;

        // Unlike UI_Image, there is no active check here, so calling this on an inactive object
        // fails at StartCoroutine.
        if (AldaRex.PR_CacheManager.HasCachedImage(strURL)) {
            StartCoroutine (ApplyLocalTexture (strURL));
        } else {
            strURL = strURL.Replace ("#x0026;", "");
            StartCoroutine (DownloadPicture (strURL));
        }
    }

    IEnumerator DownloadPicture(string url) {
        WWW www = new WWW(url);
        yield return www;
        // A download counts as a success only when there is no error and a texture was produced.
        if (string.IsNullOrEmpty (www.error) && www.texture != null) {
            Texture2D tex = www.texture;

            myRenderer.material.mainTexture = tex;

            // The cache key is the URL after the fragment has been removed in LoadImage.
            AldaRex.PR_CacheManager.AddImageToCache(url, tex);

            if (listener != null) {
                listener.SendMessage ("OnImageDownloaded", SendMessageOptions.DontRequireReceiver);
            }
        }else if(defaultSprite != null){
            myRenderer.material.mainTexture = defaultSprite.texture;
        }
    }

    IEnumerator ApplyLocalTexture(string path){
        path = AldaRex.PR_CacheManager.GetLocalURL (path);

        WWW www = new WWW ("file://" + path);

        yield return www;
        if (www.texture != null) {
            myRenderer.material.mainTexture = www.texture;
        }

        // The listener is notified even when the cached file yields no texture.
        if (listener != null) {
            listener.SendMessage ("OnImageDownloaded", SendMessageOptions.DontRequireReceiver);
        }
    }

    void FadeInImage(){
        LeanTween.value(gameObject, onValueUpdate, 0f, 1f, 0.5f);
    }

    void onValueUpdate(float val){
        Debug.Log("Blending texture : " + val);
        myRenderer.material.SetFloat("Blend", val);
    }

    /// <summary>
    /// Upper 32 bits come from the hash of the first half and lower 32 bits from the masked hash of
    /// the second, the same as in UI_Image.
    /// </summary>
    public static long GetHashCodeInt64(string input){
        string input1 = input.Substring(0, input.Length/2);
        string input2 = input.Substring(input.Length/2);

        var int1 = (long)input1.GetHashCode() << 32;
        var int2 = ((long)input2.GetHashCode()) & 0x00000000FFFFFFFFL;

        return int1 | int2;
    }
}
