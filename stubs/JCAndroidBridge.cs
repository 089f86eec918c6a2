// Stands in for an ad SDK's Android bridge (called by EventHandler.OnPauseClick): records the call, shows nothing.
using System.Collections.Generic;

namespace JCSDK.Birdge
{
    public class JCAndroidBridge
    {
        public static List<string> Calls = new List<string>();
        public static JCAndroidBridge getInstance { get; } = new JCAndroidBridge();

        public void requestInterAd() { Calls.Add("requestInterAd"); }
    }
}
