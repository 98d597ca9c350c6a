/*
 * InputField subclass that sends select and submit events to a listener with the field as the
 * argument, and on submit moves focus to the neighbouring selectable. In Start it replaces the
 * persistent onEndEdit listeners with runtime ones that fire only when the EventSystem is not
 * already in the middle of a selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UI_UnityInputField : InputField {
    private GameObject listener;
    private string onSelectMessage;
    private string onSubmitMessage;

    protected override void Start() {
        base.Start();

        // Each inspector-assigned onEndEdit call is switched off and replaced by a listener that
        // calls the same method by name on the same target through SendMessage.
        for (int i = 0; i < onEndEdit.GetPersistentEventCount(); i++)
        {
            // Copies the loop index so that each lambda captures its own value instead of the
            // shared loop variable.
            int index = i;
            onEndEdit.SetPersistentListenerState(i, UnityEventCallState.Off);
            onEndEdit.AddListener((text) => {
                // The persistent target must be a Component; a GameObject target fails this cast.
                if(!EventSystem.current.alreadySelecting)
                    ((Component)onEndEdit.GetPersistentTarget(index)).SendMessage(onEndEdit.GetPersistentMethodName(index), text);
            });
        }
    }

    public void AddEventListener(GameObject listener, string onSelect, string onSubmit){
        this.listener = listener;
        onSelectMessage = onSelect;
        onSubmitMessage = onSubmit;
        SendOnSubmit ();
    }

    void TextEntered(InputField inputField){
        Debug.Log ("Text Edited");
    }

    public override void OnSelect(BaseEventData eventData) {
        base.OnSelect(eventData);

        if (listener != null) {
            listener.SendMessage (onSelectMessage, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void OnSubmit(BaseEventData eventData) {
        base.OnSubmit(eventData);

        if (listener != null) {
            listener.SendMessage (onSubmitMessage, this, SendMessageOptions.DontRequireReceiver);
        }

        // Moves focus to the right neighbour, or the one below if there is none, or clears the
        // selection if neither exists.
        Selectable nextSelectable = FindSelectableOnRight();
        nextSelectable = nextSelectable != null ? nextSelectable : FindSelectableOnDown();

        EventSystem.current.SetSelectedGameObject(nextSelectable != null ? nextSelectable.gameObject : null);
    }
}
