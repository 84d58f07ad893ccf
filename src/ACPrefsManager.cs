/*
 * Stores the game's persistent values in Unity PlayerPrefs under fixed numeric key strings, never
 * as the plain value. Counters (score, per-level score, bonus bucks, rider and bike stats) are
 * written as (value + offset) * factor and read back by dividing and subtracting. On/off flags are
 * written as one of two chosen integers and read as true only when the exact "on" integer is
 * found. Increment and decrement read through the getter and write through the setter, so both
 * stay in the same encoding.
 */
using UnityEngine;

public class ACPrefsManager {
	#region global key field vars
	/// <summary>
	/// These key strings are concatenated with numbers for per-level, per-rider and per-bike
	/// entries, so each must stay unchanged once players have saved data, or stored values become
	/// unreachable.
	/// </summary>
	static string bonusBucksKey = "30459812";
	static string scoreKey = "94839256";

	static string riderKey = "845";	
	static string riderStatKey = "023";	
	static string bikeKey = "645";	
	static string bikeStatKey = "498";	

	static string intialRiderBucksKey = "00332456";
	static string initialBikeBucksKey = "00432556";
	static string removeAdsKey = "70019283";
	static string purchaseKeyPrefix = "50234950";
	#endregion
	static string levelScoreKey = "23144567";
	static string fullVersionKey = "23485870";
	
	static string levelKey="76544132";
	public static bool IsDebugMode(){
		return false;
	}
	/// <summary>
	/// A missing key is first written as an encoded 0, so a new player reads 0. Example:
	/// SetScore(10) stores (10 + 23) * 7 = 231, and 231 / 7 - 23 gives back 10.
	/// </summary>
	public static int GetScore(){
		if(!PlayerPrefs.HasKey(scoreKey)){
			SetScore(0);
		}
		int score = PlayerPrefs.GetInt(scoreKey);
		score= ((score/7) - 23);
		return score;
	}
	public static void SetScore(int score){
		// The stored product must fit in an int, which bounds scores to about int.MaxValue / 7 -
		// 23. Integer division in GetScore also truncates any stored value that is not a multiple
		// of 7.
		score = ((score+23)*7);
		PlayerPrefs.SetInt(scoreKey, score);
	}
	public static void IncrementScore(int amount){
		SetScore(GetScore() + amount);
	}
	public static void DecrementScore(int amount){
		SetScore(GetScore() - amount);
	}

	public static bool GetRemoveAds(){
		return false;
	}
	public static bool GetRemoveFullAds(){
		// Either a paid build or an unlocked full version turns this on.
		return Globals.isPaidVersion || GetFullVersion();
	}

	/// <summary>
	/// Each level has its own key, levelScoreKey followed by the level number, and uses factor 11
	/// instead of 7: a score of 5 for level 3 is stored as (5 + 23) * 11 = 308.
	/// </summary>
	public static int GetScore(int level){
		if(!PlayerPrefs.HasKey(levelScoreKey + level)){
			SetScore(level,0);
		}
		int score = PlayerPrefs.GetInt(levelScoreKey + level);
		score = ((score/11) - 23);
		return score;
	}
	public static void SetScore(int level, int score){
		score = ((score+23)*11);
		PlayerPrefs.SetInt(levelScoreKey + level, score);
	}
	
	public static bool GetFullVersion(){
		// Only the exact value 143 counts as owned; the default 87 is returned when the key is
		// absent, so new installs read false unless Globals.debug is set.
		return PlayerPrefs.GetInt(fullVersionKey,87)==143 || Globals.debug==true;
	}
	public static void SetFullVersion(bool val){
		Debug.Log(" 111 Item Sucessfully purchased : "+ val);
		if(val){
			PlayerPrefs.SetInt(fullVersionKey,143);
			Debug.Log(" 222 Item Sucessfully purchased \t now chnage playerPref : "+ val);
			// This second, plain string key is set only when granting; passing false leaves it as
			// it was.
			PlayerPrefs.SetString("rsfreloadedfullversion", "true");
		} else {
			PlayerPrefs.SetInt(fullVersionKey,87);
		}
	}
	public static bool IsLevelUnlocked(int level){
		// Absent levels read the default 97, so every level is locked until
		// SetLevelUnlocked(level, true) writes 157.
		return PlayerPrefs.GetInt(levelKey + level,97)==157 ;
	}
	public static void SetLevelUnlocked(int level, bool val){
		if(val){
			PlayerPrefs.SetInt(levelKey + level,157);
		} else {
			PlayerPrefs.SetInt(levelKey + level,97);
		}
	}
	
	public static int GetBonusBucks(){
		if(!PlayerPrefs.HasKey(bonusBucksKey)){
			SetBonusBucks(0);
		}
		int bonusBucks = PlayerPrefs.GetInt(bonusBucksKey);
		// Uses offset 7 and factor 23: 100 bucks are stored as 107 * 23 = 2461.
		bonusBucks= ((bonusBucks/23) - 7);
		return bonusBucks;
	}
	public static void SetBonusBucks(int bonusBucks){
		bonusBucks = ((bonusBucks+7)*23);
		PlayerPrefs.SetInt(bonusBucksKey, bonusBucks);
	}
	public static void IncrementBonusBucks(int amount){
		SetBonusBucks(GetBonusBucks() + amount);
	}
	public static void DecrementBonusBucks(int amount){
		SetBonusBucks(GetBonusBucks() - amount);
	}
	/// <summary>
	/// GetRiderStat does not seed a missing key, so this is the only way to tell an unset stat from
	/// a stored one.
	/// </summary>
	public static bool HasRiderStat(int rider,int stat){
		return PlayerPrefs.HasKey(riderKey+rider+riderStatKey+stat);
	}
	public static void SetRiderStat(int rider, int stat, int val){
		val= ((val+5)*37);
		PlayerPrefs.SetInt(riderKey+rider+riderStatKey+stat,val);
	}
	public static int GetRiderStat(int rider, int stat){
		// An absent key reads as 0, which decodes to 0 / 37 - 5 = -5 rather than 0.
		int val = PlayerPrefs.GetInt(riderKey+rider+riderStatKey+stat);
		val = ((val/37) - 5);
		return val;
	}
	public static bool HasBikeStat(int rider, int bike,int stat){
		// Bike stats are nested under the rider's key, so the same bike number holds separate
		// stats for each rider.
		return PlayerPrefs.HasKey(riderKey+rider+bikeKey+bike+bikeStatKey+stat);
	}
	public static void SetBikeStat(int rider, int bike,int stat, int val){
		val= ((val+11)*31);
		PlayerPrefs.SetInt(riderKey+rider+bikeKey+bike+bikeStatKey+stat,val);
	}
	public static int GetBikeStat(int rider, int bike,int stat){
		// An absent key decodes to 0 / 31 - 11 = -11.
		int val = PlayerPrefs.GetInt(riderKey+rider+bikeKey+bike+bikeStatKey+stat);
		val = ((val/31) - 11);
		return val;
	}
	public static bool GetInitialRiderBucksAdded(){
		// True only after SetInitialRiderBucksAdded(true) writes 98; the absent default 54 reads
		// false.
		return PlayerPrefs.GetInt(intialRiderBucksKey,54)==98;
	}
	public static void SetInitialRiderBucksAdded(bool val){
		if(val){
			PlayerPrefs.SetInt(intialRiderBucksKey,98);
		} else {
			PlayerPrefs.SetInt(intialRiderBucksKey,54);
		}
	}
	public static bool GetInitialBikeBucksAdded(){
		// True only after 79 is written; the absent default 35 reads false.
		return PlayerPrefs.GetInt(initialBikeBucksKey,35)==79;
	}
	public static void SetInitialBikeBucksAdded(bool val){
		if(val){
			PlayerPrefs.SetInt(initialBikeBucksKey,79);
		} else {
			PlayerPrefs.SetInt(initialBikeBucksKey,35);
		}
	}
	public static void SetRemoveAds(bool val){
		if(val){
			PlayerPrefs.SetInt(removeAdsKey,103);
		} else {
			PlayerPrefs.SetInt(removeAdsKey,97);
		}
	}
	
	public static bool GetItemPurchased(string purchaseKey){
		// Each item gets its own key, the prefix followed by the caller's purchaseKey string;
		// absent keys read the default 23 and so count as not purchased.
		return PlayerPrefs.GetInt(purchaseKeyPrefix+purchaseKey,23)==31 ;
	}
	public static void SetItemPurchased(string purchaseKey, bool val){
		if(val){
			PlayerPrefs.SetInt(purchaseKeyPrefix+purchaseKey,31);
		} else {
			PlayerPrefs.SetInt(purchaseKeyPrefix+purchaseKey,23);
		}
	}
}
