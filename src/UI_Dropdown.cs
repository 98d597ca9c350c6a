/*
 * Wraps a Dropdown and forwards each value change to one registered GameObject through
 * SendMessage, using the message name given to AddEventListener. It also exposes the selected
 * index, text and option, and can replace the option list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class UI_Dropdown : MonoBehaviour {
    private GameObject listener;
    private string message = "";

    public Dropdown dropdown { get; set; }

    public int Value{
        get { return dropdown.value; }
    }

    public string Text{
        // Indexes options by the current value, so an empty option list throws.
        get { return dropdown.options[dropdown.value].text; }
    }

    public Dropdown.OptionData Option{
        get { return dropdown.options[dropdown.value]; }
    }

    void Awake(){
        // The forwarding listener is attached only when Awake fetches the Dropdown itself.
        if (dropdown == null) {
            dropdown = GetComponent<Dropdown> ();

            dropdown.onValueChanged.AddListener (onValueChanged);
        }
    }

    public void SetInteractable(bool val){
        if (dropdown) {
            dropdown.interactable = val;
        }
    }

    public void AddEventListener(GameObject listener, string message){
        this.listener = listener;
        this.message = message;
    }

    public void SetNewValues(List<string> newValues){
        dropdown.ClearOptions ();
        dropdown.AddOptions (newValues);
    }

    private void onValueChanged(int val){
        if (listener) {
            // Sent without DontRequireReceiver, so Unity logs an error if the listener has no
            // matching method.
            listener.SendMessage (message, val);
        }
    }
}
