/*
 * Moves a UI RectTransform to a fixed anchored position half a second after it is enabled, either
 * tweened or set at once. In left mode x becomes half the width; otherwise y becomes a third of
 * the height when bBottom is set, or minus half the height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentSizeTopper : MonoBehaviour
{
    private RectTransform rectTransform;
    public bool bBottom = false;
    public bool bLeft = false;

    // Use this for initialization
    void Start()
    {
        rectTransform = this.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        if (gameObject.activeSelf && transform.gameObject.activeSelf)
        {
            // Invoke by name needs the parameterless overload below; the delay lets Start cache
            // rectTransform first.
            Invoke("AssignPosition", 0.5f);
        }
    }

    private void AssignPosition()
    {
        AssignPosition(true);
    }

    public void AssignPosition(bool bAnimated = true)
    {
        // Returns early if Start has not yet cached the transform.
        if (rectTransform == null) return;
            
        Vector3 v3_Val = Vector3.zero;

        if (bLeft)
        {
            float itemWidth = rectTransform.rect.width * 0.5f;

            v3_Val = rectTransform.anchoredPosition3D;
            v3_Val.x = itemWidth;
        }
        else
        {
            // Example: a height of 300 gives y = -150, or y = 100 when bBottom is set; in left
            // mode a width of 200 gives x = 100.
            float itemHeight = -(rectTransform.rect.height) * 0.5f;

            v3_Val = rectTransform.anchoredPosition3D;

            if (bBottom)
            {
                v3_Val.y = rectTransform.rect.height / 3;
            }
            else
            {
                v3_Val.y = itemHeight;
            }
        }

        if (!bAnimated)
        {
            rectTransform.anchoredPosition3D = v3_Val;
        }
        else
        {
            LeanTween.value(this.gameObject, onValueUpdate, rectTransform.anchoredPosition3D, v3_Val, 0.5f).setEase(LeanTweenType.easeOutQuart);
        }
    }

    void onValueUpdate(Vector3 val)
    {
        if (rectTransform == null) return;
        rectTransform.anchoredPosition3D = val;
    }
}
