/*
 * A pooled row in the payment-provider list, set up either from a MyPlay_Payment or from a
 * PR_Telecom, which acts on clicks. With a payment, a click only broadcasts
 * "MyPlayProviderSelected". With a telecom, a click works out the charge as the item or promotion
 * price plus 10%, truncated to an int, stores it and the telecom in GlobalVariables, and routes by
 * telecom.type to the store purchase, a top-up card box, easypoints or a carrier phone bill. For
 * carrier bills with an unverified number it opens the phone number box and sets bIsBuying; a
 * later phone-verified event then replays the click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;

namespace AldaRex
{
	public class ProviderItem : PoolObject
	{
        public UI_Button btnItem;
        public UI_Image imgIcon;
        public FontSelector txtTitle;
        public FontSelector txtDescription;
        public LayoutElement layoutElement;
        /// <summary>
        /// onItemClicked checks payment first, so a payment, once set, takes priority over telecom.
        /// </summary>
        MyPlay_Payment payment;
        PR_Telecom telecom;

        /// <summary>
        /// Captured from GlobalVariables at Initialise and used only for the CODA payment; the
        /// price in onItemClicked reads GlobalVariables.iapItem again at click time.
        /// </summary>
        IAPItem iapItem = null;
        TelecomType buyingTelecomType = TelecomType.MPT;
        /// <summary>
        /// True only between opening Box_PhoneNumber from a click and the next phone-verified
        /// event.
        /// </summary>
        bool bIsBuying = false;

        protected override void Started()
        {
            base.Started();
            // The click handler is named by the string "onItemClicked", so it has to match the
            // method name below.
            this.btnItem.AddEventListener(gameObject, "onItemClicked", "onSelectionChanged");
        }
		
        private void OnEnable()
        {
            // Subscribed only while enabled, so disabled pooled rows ignore phone verification.
            PR_Events.onPhoneVerified += OnPhoneVerified;
        }

        private void OnDisable()
        {
            PR_Events.onPhoneVerified -= OnPhoneVerified;
        }

        /// <summary>
        /// Any verification replays the click, whatever the number or carrier, but only if this row
        /// started a purchase; the flag is cleared in both cases.
        /// </summary>
        void OnPhoneVerified(string ph_no)
        {
            if(this.bIsBuying)
            {
                this.onItemClicked();
            }
            this.bIsBuying = false;
        }

        /// <summary>
        /// The icon path of a payment is relative and is prefixed with the MyPlay host, and the row
        /// height is fixed at 250.
        /// </summary>
        public void Initialise(MyPlay_Payment payment)
        {
            this.payment = payment;
            InitialiseUIs();
            layoutElement.minHeight = 250f;

            string url = PR_Config.myplayHost + payment.icon;
            imgIcon.LoadImage(url);
        }

        public void Initialise(PR_Telecom telecom)
        {
            this.telecom = telecom;
            this.iapItem = GlobalVariables.iapItem;
            this.bIsBuying = false;

            // This comparison is case-sensitive, while onItemClicked lowercases the type; only the
            // exact "belverex" gets the taller 300 row.
            if (telecom.type == "belverex")
                layoutElement.minHeight = 300f;
            else
                layoutElement.minHeight = 250f;

            float itemPrice = 0;
            if (this.iapItem != null)
            {
                itemPrice = this.iapItem.localised_price + (this.iapItem.localised_price * 0.1f);
            }
            else if (GlobalVariables.promotion != null)
            {
                itemPrice = GlobalVariables.promotion.price_mm + (GlobalVariables.promotion.price_mm * 0.1f);
            }
            
            txtTitle.SetText(telecom.localised_title);
            txtDescription.SetText(PR_Utility.EncodeString(telecom.localised_description));
            
            // The telecom icon_url is used as given, unlike a payment icon, which is prefixed with
            // the host.
            string url = telecom.icon_url;
            imgIcon.LoadImage(url);
        }

        void InitialiseUIs()
        {
            // Types that are not listed leave the title and description texts unchanged.
            switch (payment.type)
            {
                case "sms":
                    txtTitle.SetText("ID_MyPlay_MPTBill_Title", true);
                    txtDescription.SetText("ID_MyPlay_MPTBill_Desc", true);
                    break;
                case "reddot":
                    txtTitle.SetText("ID_MyPlay_RedDot_Title", true);
                    txtDescription.SetText("ID_MyPlay_RedDot_Desc", true);
                    break;
                case "scratchcard":
                    txtTitle.SetText("ID_MyPlay_ScratchCard_Title", true);
                    txtDescription.SetText("ID_MyPlay_ScratchCard_Desc", true);
                    break;
                case "topup":
                    txtTitle.SetText("ID_MyPlay_BelverexTopup_Title", true);
                    txtDescription.SetText("ID_MyPlay_BelverexTopup_Desc", true);
                    break;
            }
        }

        void onItemClicked()
        {
            if (payment != null)
            {
                Messenger<MyPlay_Payment>.Invoke("MyPlayProviderSelected", payment);
            }
            else
            {
                // Stays 0 when neither an IAP item nor a promotion is set, and the charge is then
                // 0.
                float price = 0;

                if (GlobalVariables.iapItem != null)
                {
                    price = GlobalVariables.iapItem.localised_price;
                }
                else if (GlobalVariables.promotion != null)
                {
                    price = GlobalVariables.promotion.price_mm;
                }


                // Adds 10% and truncates: 1000 gives 1100, and 999 gives 999 + 99.9 = 1098.9,
                // stored as 1098.
                price = price + (price * 0.1f);
                price = (int)price;

                // Stored before routing, so whatever screen a branch opens can read the chosen
                // telecom and amount.
                GlobalVariables.telecom = telecom;
                GlobalVariables.paymentAmount = (int)price;
                if(telecom.type.ToLower() == "appstore" || telecom.type.ToLower() == "playstore")
                {
                    Debug.Log("Trying to purchse from : " + telecom.type);
                    // The store purchase proceeds only when the recorded initialization failure
                    // reason is AppNotKnown; any other reason is shown to the user as a warning.
                    if (PR_IAPManager.initializationFailureReason != InitializationFailureReason.AppNotKnown)
                    {
                        UI_MessageBox.instance.Show(this.gameObject, "Warning!", PR_IAPManager.initializationFailureReason.ToString(), MessageBoxType.OK,-1,false);
                    }
                    else
                    {
                        PR_IAPManager.instance.PurchaseIAP(GlobalVariables.iapItem,2);
                    }
                }
                else
                {
                    // The types are lowercased, so the case labels must be lowercase; a type that
                    // matches none of them does nothing.
                    switch (telecom.type.ToLower())
                    {
                        case "others":
                            Box_PaymentProviders.instance.LoadOtherPayments();
                            break;
                        case "coda":
                            PR_IAPManager.instance.UseCODAPayment(iapItem);
                            break;
                        // All five top-up card types open the same box.
                        case "belverex_topup_card":
                            Box_TopupCardPayment.instance.Show();
                            break;
                        case "ooredoo_topup_card":
                            Box_TopupCardPayment.instance.Show();
                            break;
                        case "mpt_topup_card":
                            Box_TopupCardPayment.instance.Show();
                            break;
                        case "mytel_topup_card":
                            Box_TopupCardPayment.instance.Show();
                            break;
                        case "topup_cards":
                            Box_TopupCardPayment.instance.Show();
                            break;
                        case "easypoints":
                            Box_PaymentProviders.instance.Hide();
                            Box_Easypoint.instance.Show();
                            break;
                        // For direct billing a verified number goes to a confirmation box instead
                        // of charging straight away.
                        case "belverex_direct_billing":
                            bool belverexVerified = GlobalVariables.User.ph_belverex_verified;
                            if(belverexVerified)
                            {
                                Box_ConfirmPayment.instance.Show(TelecomType.Belverex);
                            }
                            else
                            {
                                this.bIsBuying = true;
                                this.buyingTelecomType = TelecomType.Belverex;
                                Box_PhoneNumber.instance.Show(this.buyingTelecomType);
                            }
                            break;
                        // The four carrier cases follow one pattern: a verified number is billed
                        // for telecom.number at the truncated price, otherwise the carrier is
                        // remembered and the phone number box is shown.
                        case "mpt":
                            bool mptVerified = GlobalVariables.User.ph_mpt_verified;
                            if(mptVerified)
                            {
                                PR_IAPManager.UseMPTPhoneBill(this.telecom.number, (int)price);
                            }
                            else
                            {
                                this.bIsBuying = true;
                                this.buyingTelecomType = TelecomType.MPT;
                                Box_PhoneNumber.instance.Show(this.buyingTelecomType);
                            }
                            break;
                        case "ooredoo":
                            bool ooredooVerified = GlobalVariables.User.ph_ooredoo_verified;
                            if(ooredooVerified)
                            {
                                PR_IAPManager.UseOoredooPhoneBill(this.telecom.number, (int)price);
                            }
                            else
                            {
                                this.bIsBuying = true;
                                this.buyingTelecomType = TelecomType.Ooredoo;
                                Box_PhoneNumber.instance.Show(this.buyingTelecomType);
                            }
                            break;
                        case "belverex":
                            bool teleVerified = GlobalVariables.User.ph_belverex_verified;
                            if(teleVerified)
                            {
                                PR_IAPManager.UseBelverexPhoneBill(this.telecom.number, (int)price);
                            }
                            else
                            {
                                this.bIsBuying = true;
                                this.buyingTelecomType = TelecomType.Belverex;
                                Box_PhoneNumber.instance.Show(this.buyingTelecomType);
                            }
                            break;
                        case "mytel":
                            bool mytelVerified = GlobalVariables.User.ph_mytel_verified;
                            if(mytelVerified)
                            {
                                PR_IAPManager.UseMyTelPhoneBill(this.telecom.number, (int)price);
                            }
                            else
                            {
                                this.bIsBuying = true;
                                this.buyingTelecomType = TelecomType.MyTel;
                                Box_PhoneNumber.instance.Show(this.buyingTelecomType);
                            }
                            break;
                    }
                }
            }
        }
    }
}
