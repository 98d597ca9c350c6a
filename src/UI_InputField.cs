/*
 * Wraps an InputField and sends two kinds of message to one listener GameObject. A pointer press
 * sends the name set by AddEventListener with no argument. OnSubmit writes the given text into the
 * field and sends the name set by AddSubmitListener together with that text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InputField))]
public class UI_InputField : MonoBehaviour, IPointerDownHandler {
    public GameObject listener;
    private string message = "";
    private string submitMessage = "";

    public InputField inputField { get; set; }

    public string Text {
        get{ return inputField.text; }
        set {
            inputField.text = value;
        }
    }

    private bool bCanClick = true;

    /// <summary>
    /// The InputField is fetched in Start, so reading or writing Text before then throws unless it
    /// was assigned.
    /// </summary>
    void Start(){
        if (inputField == null) {
            inputField = GetComponent<InputField> ();
        }
    }

    public void SetInteractable(bool val){
        if (inputField) {
            inputField.interactable = val;
        }
    }

    public void AddEventListener(GameObject listener, string message){
        this.listener = listener;
        this.message = message;
    }

    /// <summary>
    /// Both register methods overwrite the same listener, so the last call decides which GameObject
    /// receives both messages.
    /// </summary>
    public void AddSubmitListener(GameObject listener, string submitMessage){
        this.listener = listener;
        this.submitMessage = submitMessage;
    }

    public void OnPointerDown(PointerEventData eventData){
        if (listener != null) {
            listener.SendMessage (message, SendMessageOptions.DontRequireReceiver);
        }
    }

	public void OnSubmit(string strText){
		inputField.text = strText;

		if (listener != null) {
			// Unlike the pointer message, this one requires a receiver, so Unity logs an error if
			// the listener lacks the method.
			listener.SendMessage (submitMessage, strText);
		}
	}
}
