// The game's wrapper over the ad service (stubs/AdService.cs).
public class AdsManager : SingeltonBase<AdsManager> {
	public void RequestForMopubAd() {
		AdService.RequestInterstitial();
	}

	public void ShowMopubAdOnLevelEnd() {
		AdService.ShowInterstitial("LevelEnd");
	}

	public void DisplayAd() {
		AdService.ShowInterstitial("Pause");
	}
}
