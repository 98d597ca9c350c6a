using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Horizontal menu that eases the panel toward the item nearest the center marker whenever no drag
/// is in progress.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel;                                                         //To hold the ScrollPanel
    public RectTransform center;                                                        //Center to compare the distance for each button
    public RectTransform[] transforms;
    public bool bUnlimitedScrolling = false;
    private float[] distance;                                                            //All button's distance to the center
    private float[] distReposition;
    private bool dragging = false;                                                      //Will be true, while we drag the panel
    private int btnDistnace;                                                             //Will hold the distance between the buttons
    private int btnLength;
    private int minButtonNum;
    private int maxButtons;
   
    void Start()
    {
        btnLength = transforms.Length;
        distance = new float[btnLength];
        distReposition= new float[btnLength];

        // Needs at least two evenly spaced items, because the spacing comes from the first two.
        // Items at x 0 and 300 give 300, truncated to an int.
        btnDistnace = (int)Mathf.Abs (transforms [1].anchoredPosition.x - transforms [0].anchoredPosition.x);       //Calculate the distance between the buttons
        maxButtons = transforms.Length;
    }

    void Update()
    {
        for(int i = 0; i < transforms.Length;i++)
        {
            distReposition[i] = center.GetComponent<RectTransform>().position.x - transforms[i].GetComponent<RectTransform>().position.x;
            distance[i] = Mathf.Abs(distReposition[i]);

            // With unlimited scrolling, an item more than half the strip length left of center jumps
            // right by the full strip length, e.g. 5 items × 300 = 1500. Items on the right jump left
            // by the same amount.
            float halfStrip = btnLength * btnDistnace * transforms[i].parent.lossyScale.x / 2f;
            if(bUnlimitedScrolling && distReposition[i] > halfStrip )
            {
                float newX = transforms[i].GetComponent<RectTransform>().anchoredPosition.x + btnLength * btnDistnace;
                float newY = transforms[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(newX, newY);
                transforms[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }

            if (bUnlimitedScrolling && distReposition[i] < -halfStrip)
            {
                float newX = transforms[i].GetComponent<RectTransform>().anchoredPosition.x - btnLength * btnDistnace;
                float newY = transforms[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(newX, newY);
                transforms[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
        }

        float minDistance = Mathf.Min (distance);       //Get the min distance

        // When distances are equal, the highest index wins.
        for (int i = 0; i < transforms.Length; i++)
        {
            if (minDistance == distance [i])
            {
                minButtonNum = i;
            }
        }

        if (!dragging)
        {
            // The target is the negated x of that item so the item lands at the panel origin; the
            // cast drops the fraction.
            LerpToTrans ((int)-transforms[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
        }
    }

    /// <summary>
    /// The index is clamped to 0..count-1. Index 2 with spacing 300 tweens the panel to x -600 over
    /// 0.5 s.
    /// </summary>
    public void GoToIndex(int index)
    {
        if (index >= maxButtons)
            index = maxButtons - 1;
        else if (index < 0)
            index = 0;

        float newX = -btnDistnace * index;

        LeanTween.value(gameObject, panel.anchoredPosition3D, new Vector3(newX, 0, 0), 0.5f).setOnUpdateVector3(onPositionUpdate).setEase(LeanTweenType.easeOutQuart);
    }

    void onPositionUpdate(Vector3 pos)
    {
        panel.anchoredPosition3D = pos;
    }

    void LerpToTrans(int position)
    {
        // Each frame covers deltaTime × 20 of the remaining gap, about a third at 60 fps, so the
        // motion slows as it closes in.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 20f);
        Vector2 newPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPos;   //lerping between 2 points to get smoother scrolling
    }

    /// <summary>
    /// StartDrag and EndDrag must be wired to the drag events; snapping is paused while dragging.
    /// </summary>
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
}
