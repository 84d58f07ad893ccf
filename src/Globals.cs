using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Build switches and what every scene shares: the ads, the store skus and the tutorial popups.
/// </summary>
public static class Globals
{
	// Build switches. debug and isPaidVersion both pass the purchase check, so they stay off.
	public const bool isAmazonVersion = false;
	public const bool isPaidVersion = false;
	public const bool debug = false;

	public static void showAds() {
		Advertisement.Banner.Show();
	}
	
	public static void hideAds() {
		Advertisement.Banner.Hide();
	}
	
	public static void showFullScreenAd() {
		Advertisement.Show();
	}
	
	public static string[] GetSkus() {
		return new string[] { GetSuffixedSku("rsfreloadedfullversion") };
	}
	
	/// <summary>
	/// Each store lists the product under its own id, the sku plus the store's suffix.
	/// </summary>
	public static string GetSuffixedSku(string sku) {
		return sku + (isAmazonVersion ? ".amazon" : ".google");
	}
	
	/// <summary>
	/// Pops up the race overlay's tutorial once per key, remembered in PlayerPrefs; forceShow shows
	/// it again. Returns true when it is shown.
	/// </summary>
	public static bool ShowTutorial(string key, string title, string text, bool forceShow) {
		GameOverlayObject overlay = Object.FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		if( overlay == null || (PlayerPrefs.GetInt("tutorial" + key) == 1 && !forceShow) ) {
			return false;
		}
		PlayerPrefs.SetInt("tutorial" + key, 1);
		overlay.ShowTutorial(title, text);
		return true;
	}
}
