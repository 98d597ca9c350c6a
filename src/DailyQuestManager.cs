/*
 * Keeps daily quest progress in two JSON strings on PR_Profile: one maps a quest ID to its
 * completion count and the other maps a quest ID to a claimed flag. Each method parses the stored
 * string, starting from an empty object when the string is empty or invalid. It then reads or
 * changes one key, and a write stores the whole object back as a string.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using AldaRex;
using Newtonsoft.Json;

public class DailyQuestManager : MonoBehaviour {

    public static void ResetDailyQuests() {
        PR_Profile.DailyQuestCompletions = string.Empty;
        PR_Profile.DailyQuestClaims = string.Empty;
    }

    /// <summary>
    /// Returns 0 when the quest has no entry or the stored string cannot be parsed.
    /// </summary>
    public static int GetNumTimesCompleted(string daily_quest_id) {

        JObject jsonCompletions = new JObject();
        try {
            jsonCompletions = JObject.Parse(PR_Profile.DailyQuestCompletions);
        } catch (System.Exception) {

        }

        Hashtable tCompletions = jsonCompletions.toHashtable();
        if (jsonCompletions[daily_quest_id] == null) {
            return 0;
        } else {
            return (int)jsonCompletions[daily_quest_id];
        }
    }

    /// <summary>
    /// Scans every quest without breaking, so if two quests share the type the later one's ID is
    /// used.
    /// </summary>
    public static void AddCompletionToDailyQuest(DailyQuestType dailyQuestType) {
        string daily_quest_id = string.Empty;
        foreach(JObject data in GlobalVariables.dataArrayDailyQuests) {
            PR_DailyQuest questLocal = new PR_DailyQuest(data);
            
            if(questLocal.type == dailyQuestType.ToString()) {
                daily_quest_id = questLocal.my_id;
            }
        }

        if(string.IsNullOrEmpty(daily_quest_id)) {
            Debug.Log("Couldn't find ID from the give type : " + dailyQuestType);
        }
        else {
            AddCompletionToDailyQuest(daily_quest_id);
        }
    }

    /// <summary>
    /// Adds one to the quest's count and saves: {"q1":2} becomes {"q1":3}, and a missing key starts
    /// at 1.
    /// </summary>
    public static void AddCompletionToDailyQuest(string daily_quest_id) {
        JObject jsonCompletions = new JObject();
        if ( !string.IsNullOrEmpty(daily_quest_id) ) {
            
            try {
                jsonCompletions = JObject.Parse(PR_Profile.DailyQuestCompletions);
            } catch (System.Exception) {

            }

            Hashtable tCompletions = jsonCompletions.toHashtable();
            // Check to see if there is currently an entry for this daily quest and add one to it
            if (jsonCompletions[daily_quest_id] == null) {
                jsonCompletions[daily_quest_id] = 1;
            } else {
                jsonCompletions[daily_quest_id] = (int)jsonCompletions[daily_quest_id] + 1;
            }

            PR_Profile.DailyQuestCompletions = jsonCompletions.ToString();
            Debug.Log(PR_Profile.DailyQuestCompletions);
        }
        else {
            Debug.Log("Couldn't find ID from the give type : " + daily_quest_id);
        }
    }

    /// <summary>
    /// Sets the quest's flag to true and keeps the other quests' entries.
    /// </summary>
    public static void MarkDailyQuestAsClaimed(string daily_quest_id) {
        JObject jsonCompletions = new JObject();
        try {
            jsonCompletions = JObject.Parse(PR_Profile.DailyQuestClaims);
        } catch (System.Exception) {

        }

        // Since you can only claim a daily quest once in a given day, the value saved will just be true or false
        jsonCompletions[daily_quest_id] = true;
        PR_Profile.DailyQuestClaims = jsonCompletions.ToString();
    }

    // Check to see whether or not the daily quest has already been claimed for today
    public static bool HasClaimed(string daily_quest_id) {
        // Returns false when the quest has no entry or the stored string cannot be parsed.
        JObject jsonCompletions = new JObject();
        try {
            jsonCompletions = JObject.Parse(PR_Profile.DailyQuestClaims);
        } catch (System.Exception) {

        }

        if (jsonCompletions[daily_quest_id] == null) {
            return false;
        } else {
            return (bool)jsonCompletions[daily_quest_id];
        }

    }
}
