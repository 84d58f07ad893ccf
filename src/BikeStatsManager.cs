/*
 * Lets the player spend bonus bucks, one per click, to raise five stats of bike 1 for the rider
 * saved under "selectedRider", holding each spend as a pending buff. Each upgrade click deducts
 * the cost at once and adds it to tempPoints, so a reset, which also runs on enable and disable,
 * refunds the pending total and drops the buffs. Confirm adds the buffs to the stored stats before
 * resetting with tempPoints at zero. UpdateSliders draws each stat as a fraction of 10 and saves
 * the confirmed totals for the menus.
 */
using UnityEngine;

public class BikeStatsManager : MonoBehaviour {

	/// <summary>
	/// Base value per stat, added to the stored stat and the pending buff both when drawing sliders
	/// and when checking the cap of 10.
	/// </summary>
	public int engine;
	public int nitro;
	public int handling;
	public int exhaust;
	public int tires;

	/// <summary>
	/// Pending increases bought since the last reset or confirm and not yet written to the stored
	/// stats.
	/// </summary>
	private int engineTempBuff = 0;
	private int nitroTempBuff = 0;
	private int handlingTempBuff = 0;
	private int exhaustTempBuff = 0;
	private int tiresTempBuff = 0;
	/// <summary>
	/// Bucks already deducted for the pending buffs, handed back by OnClickReset.
	/// </summary>
	private int tempPoints = 0;
	public UISlider engineSlider;
	public UISlider nitroSlider;
	public UISlider handlingSlider;
	public UISlider exhaustSlider;
	public UISlider tiresSlider;
	
	/// <summary>
	/// Resetting on enable and on disable refunds any unconfirmed purchases whenever the panel
	/// opens or closes.
	/// </summary>
	public void OnEnable() {
		OnClickReset();
	}

	public void OnDisable() {
		OnClickReset();
	}

	public void OnClickReset() {
		// The refund must come before tempPoints is cleared; after a confirm tempPoints is already
		// 0, so nothing comes back.
		ACPrefsManager.IncrementBonusBucks(tempPoints);
		engineTempBuff = 0;
		nitroTempBuff = 0;
		handlingTempBuff = 0;
		exhaustTempBuff = 0;
		tiresTempBuff = 0;
		tempPoints = 0;
		UpdateSliders();
	}

	public void OnClickConfirm() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;
        // Stat indices 1 to 5 stand for engine, nitro, handling, exhaust and tires; each stored
        // stat grows by its pending buff.
        ACPrefsManager.SetBikeStat(selectedRider, bike, 1, ACPrefsManager.GetBikeStat(selectedRider, bike, 1) + engineTempBuff);
        ACPrefsManager.SetBikeStat(selectedRider, bike, 2, ACPrefsManager.GetBikeStat(selectedRider, bike, 2) + nitroTempBuff);
        ACPrefsManager.SetBikeStat(selectedRider, bike, 3, ACPrefsManager.GetBikeStat(selectedRider, bike, 3) + handlingTempBuff);
        ACPrefsManager.SetBikeStat(selectedRider, bike, 4, ACPrefsManager.GetBikeStat(selectedRider, bike, 4) + exhaustTempBuff);
        ACPrefsManager.SetBikeStat(selectedRider, bike, 5, ACPrefsManager.GetBikeStat(selectedRider, bike, 5) + tiresTempBuff);
		// Clearing tempPoints first keeps the reset below from refunding bucks spent on the stats
		// just saved.
		tempPoints = 0;
		OnClickReset();
	}

	public void OnClickEngine() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;
        int currentStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 1);
		// Base plus stored plus pending must stay below 10 before a buy, so a stat tops out at 10;
		// e.g. base 3, stored 5, pending 1 gives 9, one more click passes, then 10 blocks.
		if (engine + currentStat + engineTempBuff < 10) {
			int cost = 1;
            // The purchase only happens when the balance covers the cost; otherwise the click does
            // nothing.
            if (cost <= ACPrefsManager.GetBonusBucks()) {
                tempPoints += cost;
				ACPrefsManager.DecrementBonusBucks(cost);
				engineTempBuff++;
				UpdateSliders();
			}
		}
	}
	
	public void OnClickNitro() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;
        int currentStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 2);
		if (nitro + currentStat + nitroTempBuff < 10) {
			int cost = 1;
            if (cost <= ACPrefsManager.GetBonusBucks()) {
                tempPoints += cost;
				ACPrefsManager.DecrementBonusBucks(cost);
				nitroTempBuff++;
				UpdateSliders();
			}
		}
	}

	public void OnClickHandling() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;
        int currentStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 3);
		if (handling + currentStat + handlingTempBuff < 10) {
			int cost = 1;
            if (cost <= ACPrefsManager.GetBonusBucks()) {
                tempPoints += cost;
				ACPrefsManager.DecrementBonusBucks(cost);
				handlingTempBuff++;
				UpdateSliders();
			}
		}
	}

	public void OnClickExhaust() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;
        int currentStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 4);
		if (exhaust + currentStat + exhaustTempBuff < 10) {
			int cost = 1;
            if (cost <= ACPrefsManager.GetBonusBucks()) {
                tempPoints += cost;
				ACPrefsManager.DecrementBonusBucks(cost);
				exhaustTempBuff++;
				UpdateSliders();
			}
		}
	}

	public void OnClickTires() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;
        int currentStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 5);
		if (tires + currentStat + tiresTempBuff < 10) {
			int cost = 1;
            if (cost <= ACPrefsManager.GetBonusBucks()) {
                tempPoints += cost;
				ACPrefsManager.DecrementBonusBucks(cost);
				tiresTempBuff++;
				UpdateSliders();
			}
		}
	}
	
	/// <summary>
	/// Writes 0 for any stat not yet stored, so the reads and saved totals start from zero.
	/// </summary>
	public void UpdateSliders() {
        int selectedRider = PlayerPrefs.GetInt("selectedRider");
        int bike = 1;

        if (!ACPrefsManager.HasBikeStat(selectedRider, bike, 1)) {
            ACPrefsManager.SetBikeStat(selectedRider, bike, 1, 0);
        }
        int engineStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 1);

        // Dividing by 10.0f maps the 0 to 10 range onto slider values 0 to 1; e.g. a total of 7
        // gives 0.7.
        engineSlider.sliderValue = (engine + engineStat + engineTempBuff) / 10.0f;
        if (!ACPrefsManager.HasBikeStat(selectedRider, bike, 2)) {
            ACPrefsManager.SetBikeStat(selectedRider, bike, 2, 0);
        }
        int nitroStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 2);

        nitroSlider.sliderValue = (nitro + nitroStat + nitroTempBuff) / 10.0f;
        if (!ACPrefsManager.HasBikeStat(selectedRider, bike, 3)) {
            ACPrefsManager.SetBikeStat(selectedRider, bike, 3, 0);
        }
        int handlingStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 3);

        handlingSlider.sliderValue = (handling + handlingStat + handlingTempBuff) / 10.0f;
        if (!ACPrefsManager.HasBikeStat(selectedRider, bike, 4)) {
            ACPrefsManager.SetBikeStat(selectedRider, bike, 4, 0);
        }
        int exhaustStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 4);
        exhaustSlider.sliderValue = (exhaust + exhaustStat + exhaustTempBuff) / 10.0f;
        if (!ACPrefsManager.HasBikeStat(selectedRider, bike, 5)) {
            ACPrefsManager.SetBikeStat(selectedRider, bike, 5, 0);
        }
        int tiresStat = ACPrefsManager.GetBikeStat(selectedRider, bike, 5);

        tiresSlider.sliderValue = (tires + tiresStat + tiresTempBuff) / 10.0f;

        // Store total bike stats for use in the menus
        PlayerPrefs.SetInt("b_eng", (engine + engineStat));
        // These totals leave out the pending buffs, so they change only after a confirm.
        PlayerPrefs.SetInt("b_nit", (nitro + nitroStat));
        PlayerPrefs.SetInt("b_han", (handling + handlingStat));
        PlayerPrefs.SetInt("b_exh", (exhaust + exhaustStat));
        PlayerPrefs.SetInt("b_tir", (tires + tiresStat));
    }
}
