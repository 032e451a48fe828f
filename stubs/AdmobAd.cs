// Stand-in for the ad service, which is not on this machine: it prints one line of what was asked and shows no ad.
public class AdmobAd {

	static AdmobAd instance = new AdmobAd ();

	public static AdmobAd Instance () {
		return instance;
	}

	public void LoadInterstitialAd (bool value) {
		System.Console.WriteLine ("Ad: load interstitial");
	}

	public void ShowInterstitialAd () {
		System.Console.WriteLine ("Ad: show interstitial");
	}
}
