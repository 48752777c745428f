// Stand-in for the AppsFlyer attribution service: each call is appended as one JSON line to a local
// file (ServiceLog) instead of being sent.
using System.Collections.Generic;

public static class AppsFlyer
{
    static string customerUserID = "";

    public static void setCustomerUserID(string id) { customerUserID = id; }

    public static void trackAppLaunch()
    {
        ServiceLog.Append(new Dictionary<string, object> { { "service", "appsflyer" }, { "event", "app launch" }, { "customer_user_id", customerUserID } });
    }
}
