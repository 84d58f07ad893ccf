/*
 * A click on this object calls Globals.hideAds.
 */
using UnityEngine;

public class HideAdsOnClick : MonoBehaviour {
	public void OnClick()
	{
		Globals.hideAds();
	}

}
