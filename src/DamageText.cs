/*
 * A pooled floating number. Intialise picks animator position 0 or 1 at random, colours the text
 * red for negative values and green otherwise, and shows the value in short currency form.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageText : PoolObject {
    public Animator myAnimator;
    public Text txtDamage;

    public RectTransform myRectTransform;

    protected override void Started() {
        base.Started();
        // Falls back to the component on this object when nothing was assigned in the Inspector.
        if (myRectTransform == null) {
            myRectTransform = GetComponent<RectTransform>();
        }
    }

    public void Intialise(int val) {
        myAnimator.SetInteger("position", Random.Range(0, 2));
        if (val < 0) {
            txtDamage.color = new Color(1, 0, 0, 0);
        }
        else {
            txtDamage.color = new Color(0, 1, 0, 0);
        }
        if(!GlobalVariables.bIsCoins) {
            // In gem mode the value is divided by 20 with integer division: -100 becomes -5 and 30
            // becomes 1.
            val = val / 20;
        }
        txtDamage.text = val.toShortCurrency();
    }
}
