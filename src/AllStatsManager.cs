using UnityEngine;

/// <summary>
/// The stats a race reads: the selected rider's, stored through ACPrefsManager, the bike's
/// confirmed engine total that BikeStatsManager saves for the menus, and the selected weapon.
/// </summary>
public class AllStatsManager
{
	public static int GetEngine() {
		return PlayerPrefs.GetInt("b_eng", 0);
	}
	
	public static int GetOffense() {
		return GetRiderStat(1);
	}
	
	public static int GetDefense() {
		return GetRiderStat(2);
	}
	
	public static int GetStamina() {
		return GetRiderStat(3);
	}
	
	public static int GetStunts() {
		return GetRiderStat(4);
	}
	
	/// <summary>
	/// 1-based, and 0 means no weapon.
	/// </summary>
	public static int GetSelectedWeapon() {
		return PlayerPrefs.GetInt("selectedWeapon", 0);
	}
	
	private static int GetRiderStat(int stat) {
		int rider = PlayerPrefs.GetInt("selectedRider");
		// A stat never stored would decode to -5, so it counts as 0.
		if( !ACPrefsManager.HasRiderStat(rider, stat) ) {
			return 0;
		}
		return ACPrefsManager.GetRiderStat(rider, stat);
	}
}
