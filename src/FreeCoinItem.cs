/*
 * Offer entry tagged with an EarnFreeCoinType. Started wires its button to onBuy, whose body is
 * empty.
 */
using UnityEngine;

public class FreeCoinItem : PoolObject
{
    public UI_Button btnBuy;
    public EarnFreeCoinType freeCoinType;

    protected override void Started()
    {
        this.btnBuy.AddEventListener(this.gameObject, "onBuy");
    }

    void onBuy()
    {
    }
}
