/*
 * Toggle button that also colours its title text, using colorActive when the toggle is on and
 * colorDisabled when it is off, whether the change comes from code or from a click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class UI_CustomToggleButton : UI_ToggleButton {
    public Text txtTitle;
    public Color colorActive;
    public Color colorDisabled;

    public override void ToggleOnOff(bool val) {
        base.ToggleOnOff(val);

        CheckTitle(val);
    }

    protected override void onClicked(bool val){
        base.onClicked (val);

        // Uses IsOn rather than the event value, so the colour matches the toggle's actual state.
        CheckTitle (IsOn ());
    }

    protected void CheckTitle(bool val){
        if (val) {
            txtTitle.color = colorActive;
        } else {
            txtTitle.color = colorDisabled;
        }
    }
}
