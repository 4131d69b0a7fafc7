// Stand-in for the EasyGoogleMobileAds plug-in, an ad service that is not rebuilt: it goes to no
// network, and shows an interstitial only after one was prepared.
public static class EasyGoogleMobileAds {
	static readonly InterstitialManager manager = new InterstitialManager();
	public static InterstitialManager GetInterstitialManager() => manager;
}

public class InterstitialManager {
	public string prepared;
	public int shown;
	public void PrepareInterstitial(string adUnitId) => prepared = adUnitId;

	public void ShowInterstitial() {
		if (prepared == null) return;
		prepared = null;
		shown++;
	}
}
