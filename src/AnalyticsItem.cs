/*
 * A scroller cell that shows one analytics event. It displays the situation title taken from the
 * event's nested data, plus the event's wrong, right and total counts as text.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class AnalyticsItem : EnhancedScrollerCellViewItem
{
    public Text txtName;
    public Text txtWrongCount;
    public Text txtCorrectCount;
    public Text txtTotal;

    PR_AnalyticsEvent analytics;

    protected override void AssignData<T>(T data)
    {
        // This is an exact type check. Data of any other type, including a subclass of
        // PR_AnalyticsEvent, leaves the cell's texts as they were.
        if( data.GetType() == typeof(PR_AnalyticsEvent))
        {
            PR_AnalyticsEvent analytics = data as PR_AnalyticsEvent;

            FillData(analytics);
        }
    }

    void FillData(PR_AnalyticsEvent analytics)
    {
        this.analytics = analytics;
        // The situation object is read out of data first, and then its title field is read from
        // it.
        txtName.text = PR_Utility.ParseString(PR_Utility.ParseHashtable(analytics.data, "situation"), "title");
        txtWrongCount.text = analytics.count_wrong.ToString();
        txtCorrectCount.text = analytics.count_right.ToString();
        txtTotal.text = analytics.total_count.ToString();
    }


}
