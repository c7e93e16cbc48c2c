// Stand-in for the analytics SDK: an event is logged with its token and revenue, nothing is sent.
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal string token, currency;
        internal double revenue;

        public AdjustEvent(string eventToken)
        {
            token = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public static class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent) =>
            Debug.Log("Adjust event [" + adjustEvent.token + "] revenue " + adjustEvent.revenue + " " + adjustEvent.currency);
    }
}
