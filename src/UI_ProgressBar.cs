/*
 * Sets an Image's fillAmount as progress, taking the Image from this object if none was assigned
 * and only logging when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ProgressBar : MonoBehaviour {
    public Image imgProgressBar;

    void Start(){
        if (imgProgressBar == null) {
            imgProgressBar = GetComponent<Image> ();
        }

        if (imgProgressBar == null) {
            Debug.Log ("Progress bar needs to add into parent with image component");
        }
    }

    public void SetAmount(float percentage){
        if (imgProgressBar == null) {
            Debug.Log ("Progress bar needs to add into parent with image component");
        } else {
            // Unity clamps fillAmount to 0..1, so pass a fraction: 0.75 fills three quarters,
            // while 75 just fills it completely.
            imgProgressBar.fillAmount = percentage;
        }
    }
}
