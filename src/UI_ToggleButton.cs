/*
 * Wraps a Toggle so that each value change plays an optional sound and sends one of two messages
 * to a listener GameObject, depending on whether the toggle ended up on or off. A local flag and
 * GlobalVariables.canButtonClick together block further handling for 0.2 s. Subclasses extend it
 * through the Started hook and by overriding ToggleOnOff and onClicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class UI_ToggleButton : MonoBehaviour {
    protected Toggle btnMain;

    public GameObject listener;

    public AudioClip audioClicked;

    private string message = "";
    private string deselectedMessage = "";
    private bool bClickable = true;

    protected virtual void Started(){
    }

    void Start () {
        if (btnMain == null) {
            btnMain = GetComponent<Toggle> ();
        }

        if (btnMain != null) {
            btnMain.onValueChanged.AddListener (onClicked);
        }else{
            Debug.Log ("No Toggle component existed yet in the game object : " + name);
        }

        Started ();
    }

    public virtual void ToggleOnOff(bool val){
        // Changing isOn fires onValueChanged, so code-driven toggling also goes through onClicked
        // and its click lock.
        if (btnMain) {
            btnMain.isOn = val;
        }
    }

    public void SetToggleGroup(ToggleGroup group){
        if (btnMain == null) {
            btnMain = GetComponent<Toggle> ();
        }

        btnMain.group = group;
    }

    public void SetInteractable(bool val){
        if (btnMain == null) {
            btnMain = GetComponent<Toggle> ();
        }

        btnMain.interactable = val;
    }

    public bool IsOn(){
        if (btnMain) {
            return btnMain.isOn;
        }

        return false;
    }

    public void AddEventListener(GameObject listener, string message, string deselectedMessage = ""){
        this.listener = listener;
        this.message = message;
        this.deselectedMessage = deselectedMessage;
    }

    protected virtual void onClicked(bool val){
        // After any toggle turns on, every toggle ignores changes until that toggle's
        // MakeClickable runs; the Toggle still changes state, but the listener is not told.
        if (!GlobalVariables.canButtonClick) {
            return;
        }

        // Without a listener nothing happens: no sound and no lock.
        if (listener != null && bClickable) {
            bClickable = false;

            if (audioClicked != null) {
                SoundManager.instance.PlayAudioClip (audioClicked, Vector3.zero);
            }

            Invoke ("MakeClickable", 0.2f);

            if (IsOn ()) {
                listener.SendMessage (message, val, SendMessageOptions.DontRequireReceiver);

                // Only turning a toggle on sets the global lock; turning it off locks just this
                // button.
                GlobalVariables.canButtonClick = false;
            } else {
                listener.SendMessage (deselectedMessage, val, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void MakeClickable(){
        // Clears the global lock as well, whichever toggle set it.
        bClickable = true;
        GlobalVariables.canButtonClick = true;
    }
}
