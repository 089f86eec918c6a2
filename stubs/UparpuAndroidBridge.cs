// Stands in for an ad SDK's Android bridge (called by EventHandler.OnPauseClick): records the call, shows nothing.
using System.Collections.Generic;

public class UparpuAndroidBridge
{
    public static List<string> Calls = new List<string>();
    public static UparpuAndroidBridge getInstance { get; } = new UparpuAndroidBridge();

    public void log(string message) { Calls.Add("log " + message); }
}
