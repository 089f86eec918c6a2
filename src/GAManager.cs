// The game's wrapper over the analytics service (stubs/AnalyticsService.cs).
public class GAManager : SingeltonBase<GAManager> {
	public void LogDesignEvent(string eventName) {
		AnalyticsService.DesignEvent(eventName);
	}
}
