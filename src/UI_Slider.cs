/*
 * Wraps a Slider: on each value change it sends the value to a registered listener, writes it into
 * an optional label and plays an optional sound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class UI_Slider : MonoBehaviour {
    public Text txtValue;

    public AudioClip audioValueChanged;

    private GameObject listener;
    private string message = "";

    public Slider slider { get; set; }

    public float Value{
        get { return slider.value; }
        // Setting Value through the Slider fires onValueChanged when the value changes, so
        // code-driven changes also notify the listener, update the label and play the sound.
        set { slider.value = value; }
    }

    void Awake(){
        if (slider == null) {
            slider = GetComponent<Slider> ();

            // The change handler is attached only when Awake fetches the Slider itself.
            slider.onValueChanged.AddListener (onValueChanged);
        }

        if (txtValue != null) {
            // Sets the label at load time so it matches the starting value before any change.
            txtValue.text = slider.value.ToString ();
        }
    }

    void Start(){

    }

    public void SetInteractable(bool val){
        if (slider) {
            slider.interactable = val;
        }
    }

    public void AddEventListener(GameObject listener, string message){
        this.listener = listener;
        this.message = message;
    }

    private void onValueChanged(float val){
        if (listener) {
            listener.SendMessage (message, val);
        }

        if (txtValue != null) {
            // Uses the default float format, e.g. 0.5 shows as "0.5".
            txtValue.text = val.ToString ();
        }

        if (audioValueChanged != null) {
            SoundManager.instance.PlayAudioClip (audioValueChanged, Vector3.zero);
        }

    }
}
