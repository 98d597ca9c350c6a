/*
 * Claims the reward for a daily quest type by finding the first claimable item whose type matches
 * the enum name, ignoring case, and sending a claim request. The callback shows that item on a 200
 * status and an error box otherwise.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class ClaimableItemManager : MonoBehaviour {
    /// <summary>
    /// Shared between ClaimItem and callbackClaim; a second claim started before the first callback
    /// arrives replaces it.
    /// </summary>
    static PR_ClaimableItem itemToClaim = null;

    /// <summary>
    /// Clears both daily quest strings, the same as DailyQuestManager.ResetDailyQuests.
    /// </summary>
    public static void ResetDailyQuests() {
        PR_Profile.DailyQuestCompletions = string.Empty;
        PR_Profile.DailyQuestClaims = string.Empty;
    }

    public static void ClaimItem(DailyQuestType dailyQuestType) {
        foreach(JObject data in GlobalVariables.dataArrayClaimableItems) {
            PR_ClaimableItem claimableItem = new PR_ClaimableItem(data);

            if(dailyQuestType.ToString().ToLower() == claimableItem.type.ToLower()) {
                itemToClaim = claimableItem;
                PR_ClaimableItem.Claim(claimableItem.my_id, callbackClaim);
                break;
            }
        }
    }

    protected static int callbackClaim(WWW www) {
        if(string.IsNullOrEmpty(www.error)) {
            BusyIndicatorBox.instance.Hide();
            int status_code = -1;
            JObject data = PR_Resource.LoadJData(www.text, out status_code);
            if(status_code == 200) {
                Box_ItemReceived.instance.Show(itemToClaim);
            }
            else {
                UI_MessageBox.instance.Show(null, "Error", www.text);
            }
        } else {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(null, "Error", www.error);
        }

        return 0;
    }
}
