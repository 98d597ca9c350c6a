/*
 * Animated gift popup. Intialise loads the icon from the image_url in the gift JSON, then runs a
 * timed sequence that grows the item, moves it to endPos, shakes it and shrinks it. The item
 * despawns after three seconds.
 */
using UnityEngine;

using DG.Tweening;

public class IngameGiftItem : PoolObject
{
    public Sprite defaultSprite;
    public UI_Image imgIcon;
    public RectTransform myRectTransform;

    protected override void Started()
    {
        base.Started();

        // Falls back to this object's own RectTransform when none was assigned.
        if (myRectTransform == null)
            myRectTransform = GetComponent<RectTransform>();
    }

    public void Intialise(string giftInfo, Vector3 endPos)
    {
        string image_url = string.Empty;

        Newtonsoft.Json.Linq.JObject jdata = new Newtonsoft.Json.Linq.JObject();
        // If giftInfo does not parse, the exception is swallowed and the empty JObject created
        // above is used.
        try
        {
            jdata = Newtonsoft.Json.Linq.JObject.Parse(giftInfo);
        }
        catch (System.Exception)
        {
        }

        image_url = AldaRex.PR_Utility.ParseString(jdata, "image_url");
        imgIcon.AssignDefault(defaultSprite);
        imgIcon.LoadImage(image_url);

        // Timeline: scale up over 0–0.3 s, move over 0–0.5 s, shake over 1.5–2.5 s and shrink over
        // 1.7–2.0 s. The despawn at 3 s comes after all the tweens end.
        myRectTransform.DOScale(1, 0.3f).SetEase(Ease.OutQuart);
        myRectTransform.DOAnchorPos3D(endPos, 0.5f, false).SetEase(Ease.OutQuart);
        myRectTransform.DOShakeRotation(1, 60, 10, 90, true).SetDelay(1.5f);
        myRectTransform.DOScale(0, 0.3f).SetEase(Ease.OutQuart).SetDelay(1.7f);

        StartCoroutine(DeSpawnWithDelay(3f));
    }
}
