using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The game's button: a click sends the listener's message by name (SendMessage). Clicks share
/// the GlobalVariables.canButtonClick lock with the toggle buttons: a click closes it for 0.2
/// seconds, so one tap cannot fire two handlers. The label is a FontSelector child and the icon
/// an Image child.
/// </summary>
[RequireComponent(typeof(Button))]
public class UI_Button : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	protected Button btnMain;

	public GameObject listener;

	public AudioClip audioClicked;

	public FontSelector txtTitle;
	public Image imgIcon;

	private string message = "";
	private string selectionMessage = "";
	private bool bClickable = true;

	private Color origIconColor = Color.white;
	private bool bIconColorChanged;

	/// <summary>
	/// Hook for subclasses; runs at the end of Start.
	/// </summary>
	protected virtual void Started(){
	}

	void Awake () {
		Setup ();
	}

	void Start () {
		Started ();
	}

	/// <summary>
	/// Resolves the Button and wires the click once, so methods called before Awake work too.
	/// </summary>
	private void Setup(){
		if (btnMain != null) {
			return;
		}

		btnMain = GetComponent<Button> ();

		if (btnMain != null) {
			btnMain.onClick.AddListener (onClicked);
		} else {
			Debug.Log ("No Button component existed yet in the game object : " + name);
		}
	}

	public void AddEventListener(GameObject listener, string message, string selectionMessage = ""){
		Setup ();

		this.listener = listener;
		this.message = message;
		this.selectionMessage = selectionMessage;
	}

	public void SetInteractable(bool val){
		Setup ();

		btnMain.interactable = val;
	}

	public void SetText(string text, bool bLocalise = true, ELanguage language = ELanguage.None, bool bConvertMyanmar = true){
		if (txtTitle == null) {
			txtTitle = GetComponentInChildren<FontSelector> (true);
		}

		if (txtTitle != null) {
			txtTitle.SetText (text, bLocalise, language, bConvertMyanmar);
		}
	}

	public void SetIconColor(Color color){
		Image icon = GetIcon ();
		if (icon == null) {
			return;
		}

		if (!bIconColorChanged) {
			origIconColor = icon.color;
			bIconColorChanged = true;
		}

		icon.color = color;
	}

	/// <summary>
	/// Gives the icon back the colour it had before the first SetIconColor.
	/// </summary>
	public void ResetIconColor(){
		Image icon = GetIcon ();
		if (icon != null && bIconColorChanged) {
			icon.color = origIconColor;
		}
	}

	/// <summary>
	/// The icon is imgIcon, or else the first Image below the button (the button's own Image is
	/// its background).
	/// </summary>
	private Image GetIcon(){
		if (imgIcon == null) {
			foreach (Image image in GetComponentsInChildren<Image> (true)) {
				if (image.gameObject != gameObject) {
					imgIcon = image;
					break;
				}
			}
		}

		return imgIcon;
	}

	/// <summary>
	/// A button that is not interactable, or a click while the global lock is closed, does
	/// nothing. Without a listener there is no sound and no lock.
	/// </summary>
	protected virtual void onClicked(){
		if (!GlobalVariables.canButtonClick || !btnMain.interactable) {
			return;
		}

		if (listener != null && bClickable) {
			bClickable = false;

			if (audioClicked != null && SoundManager.instance != null) {
				SoundManager.instance.PlayAudioClip (audioClicked, Vector3.zero);
			}

			Invoke ("MakeClickable", 0.2f);

			listener.SendMessage (message, SendMessageOptions.DontRequireReceiver);

			GlobalVariables.canButtonClick = false;
		}
	}

	public void OnSelect(BaseEventData eventData){
		SendSelection (true);
	}

	public void OnDeselect(BaseEventData eventData){
		SendSelection (false);
	}

	private void SendSelection(bool bSelected){
		if (listener != null && !string.IsNullOrEmpty (selectionMessage)) {
			listener.SendMessage (selectionMessage, bSelected, SendMessageOptions.DontRequireReceiver);
		}
	}

	void MakeClickable(){
		bClickable = true;
		GlobalVariables.canButtonClick = true;
	}

	/// <summary>
	/// A button destroyed by its own handler (an item removed from a list) can no longer run
	/// MakeClickable, so it opens the lock here.
	/// </summary>
	void OnDestroy(){
		if (!bClickable) {
			MakeClickable ();
		}
	}
}
