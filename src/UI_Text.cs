/*
 * Wraps a Text so that its placeholder Text is shown only while the text is empty, and relays
 * OnSubmit strings to a listener by SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UI_Text : MonoBehaviour {
    public Text txtPlaceHolder;
    public GameObject listener;

    private string submitMessage = "";

    public Text text { get; set; }

    public string Text {
        get{ return text.text; }
        set {
            text.text = value;

            // txtPlaceHolder must be assigned, or setting the text throws.
            if (text.text != string.Empty) {
                txtPlaceHolder.gameObject.SetActive (false);
            } else {
                txtPlaceHolder.gameObject.SetActive (true);
            }
        }
    }

    void Start(){
        // The Text is fetched in Start, so the Text property throws if used before then unless it
        // was assigned.
        if (text == null) {
            text = GetComponent<Text> ();
        }
    }

    public void AddEventListener(GameObject listener, string message){
        this.listener = listener;
        this.submitMessage = message;
    }

    public void OnSubmit(string strText){
        if (listener != null) {
            listener.SendMessage (this.submitMessage, strText);
        }
    }
}
