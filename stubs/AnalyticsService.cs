// Stands in for the analytics SDK that GAManager wraps: events are only recorded.
using System.Collections.Generic;

public static class AnalyticsService
{
    public static List<string> Calls = new List<string>();

    public static void DesignEvent(string eventName) { Calls.Add(eventName); }
}
