using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class UI_Image : MonoBehaviour {
    public RawImage imgIcon;

    private Sprite defaultSprite;
    private GameObject listener;

    private void Awake(){
        if (imgIcon == null) {
            imgIcon = GetComponent<RawImage> ();
        }
    }

    public void AssignDefault(Sprite sprite){
        if (sprite != null) {
            if (imgIcon == null) {
                imgIcon = GetComponent<RawImage> ();
            }
            defaultSprite = sprite;
            imgIcon.texture = defaultSprite.texture;
        }
    }

    public static Texture2D textureFromSprite(Sprite sprite)
    {
        // Only a sprite narrower than its texture gets its textureRect pixels copied into a new
        // texture; otherwise the sprite's own texture object is returned.
        if(sprite.rect.width != sprite.texture.width)
        {
            Texture2D newTexture = new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
                (int)sprite.textureRect.y, 
                (int)sprite.textureRect.width, 
                (int)sprite.textureRect.height );
            newTexture.SetPixels(newColors);
            newTexture.Apply();
            return newTexture;
        }else
            return sprite.texture;
    }


    public void LoadImage(string fb_id, bool bFacebookProfile = true, GameObject listener = null){
		// StartCoroutine cannot run on an inactive object, so the call is dropped when the
		// component is not active and enabled.
		if (string.IsNullOrEmpty (fb_id) || !isActiveAndEnabled) {
			return;
		}

		// Each call replaces the listener, and passing null clears it.
		this.listener = listener;

		string url = string.Format ("http://graph.facebook.com/{0}/picture?type={1}", fb_id, "large");
        if (!bFacebookProfile) {
            url = fb_id;
        }

        if (AldaRex.PR_CacheManager.HasCachedImage(url)) {
			if (gameObject.activeSelf) {
				StartCoroutine (ApplyLocalTexture (url));
			}
		} else {
			// This fragment is removed from the URL only on the download path.
			url = url.Replace ("#x0026;", "");
			StartCoroutine (DownloadPicture (url));
		}
    }

	IEnumerator DownloadPicture(string url) {
		WWW www = new WWW(url);

		yield return www;
		// The 2×2 size is a placeholder that LoadImage replaces with the decoded size; it returns
		// false for undecodable bytes, which leads to the default-sprite branch.
		Texture2D tex = new Texture2D (2, 2);
		if (string.IsNullOrEmpty (www.error) && tex.LoadImage (www.bytes)) {

			imgIcon.texture = tex;

			AldaRex.PR_CacheManager.AddImageToCache(url, tex);

			if (listener != null) {
				listener.SendMessage ("OnImageDownloaded", SendMessageOptions.DontRequireReceiver);
			}
		}else if(defaultSprite != null){
			imgIcon.texture = defaultSprite.texture;
		}
	}

	IEnumerator ApplyLocalTexture(string path){

		// If the RawImage is inactive, the coroutine stops without applying a texture or notifying
		// the listener.
		if (!imgIcon.isActiveAndEnabled) {
			yield break;
		}

		path = AldaRex.PR_CacheManager.GetLocalURL (path);

		WWW www = new WWW ("file://" + path);

		yield return www;
		if (www.texture != null) {
			imgIcon.texture = www.texture;
		}

		// The listener is notified even when no texture could be read from the file.
		if (listener != null) {
			listener.SendMessage ("OnImageDownloaded", SendMessageOptions.DontRequireReceiver);
		}
	}

	void FadeInImage(){
        LeanTween.value(gameObject, onValueUpdate, 0f, 1f, 0.5f);
    }

    void onValueUpdate(float val){
        Debug.Log("Blending texture : " + val);
        imgIcon.material.SetFloat("Blend", val);
    }

	/// <summary>
	/// Splits the string at half its length, e.g. "abcd" into "ab" and "cd"; the first half's hash
	/// fills the upper 32 bits.
	/// </summary>
	public static long GetHashCodeInt64(string input){
		string input1 = input.Substring(0, input.Length/2);
		string input2 = input.Substring(input.Length/2);

		var int1 = (long)input1.GetHashCode() << 32;
		// The mask drops sign extension: a negative hash cast to long would otherwise set all
		// upper 32 bits and wipe out int1 in the OR.
		var int2 = ((long)input2.GetHashCode()) & 0x00000000FFFFFFFFL;

		return int1 | int2;
	}
}
