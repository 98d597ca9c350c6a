/*
 * Overrides the IAP payment-success hook, passing all three arguments unchanged to the base class.
 */
using UnityEngine;

namespace AldaRex {
	public class PR_IAPManagerExtended : PR_IAPManager {

	    public override void MakeIAPPaymentSucceed (string source, string source_type, int actual_amount = -1) {
			base.MakeIAPPaymentSucceed(source, source_type, actual_amount);
		}
	}

}
