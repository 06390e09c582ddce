/*
 * Keeps the game's save data (truck lock state, prices and names, and per-level time, stars, score
 * and lock state) in one static string dictionary keyed by names such as "level5star" or
 * "monstertruck2locked". savePlayerData copies that dictionary into PlayerPrefs, getPlayerData
 * reads it back, and changeGameDictionary updates both at once. On Android it also sets up and
 * shows Unity Ads and AdMob banners and interstitials, and it holds small helpers for toggling
 * colliders and scaling pop-ups in or out. Every member is static, so all scenes share one copy of
 * this state.
 */
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class CommonFunctions : MonoBehaviour {

	/// <summary>
	/// Loop bound for the "monstertruckN" keys; it must match the number of truck entries in
	/// gameDictionary, or the save and load loops look up a missing key and throw.
	/// </summary>
	public static int totalMonsterTrucks;
	/// <summary>
	/// Loop bound for the "levelN" keys, so levels 0 to totalLevels-1 must all have time, star,
	/// score and locked entries.
	/// </summary>
	public static int totalLevels;
	public static int totalLevelPages;
	public static int totalPhase;
	public static int totalBombs;
	public static string HighScoresId;

	private static string AdMobBottomBannerId;
	private static string AdMobInterstitalId;
	private static string UnityAdsId;

	static CommonFunctions()
	{
		// These counts are set here in the static constructor, which runs after the field
		// initializers, including gameDictionary's.
		totalMonsterTrucks = 5;
		totalLevels = 72; // Multiples of 12
		// Integer division: 72 / 12 gives 6 pages. With a count that is not a multiple of 12, such
		// as 75, this still gives 6, and the last 3 levels get no page of their own.
		totalLevelPages=totalLevels/12;

		totalPhase=6; //total game phases
		totalBombs=3; // max bomb

		HighScoresId = "YOUR_LEADERBOARD_ID";
		AdMobBottomBannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
		AdMobInterstitalId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		UnityAdsId = "YOUR_UNITY_ADS_GAME_ID";
	}
	/// <summary>
	/// Holds the defaults used on a first run: only truck 0 and level 0 start unlocked ("no"), and
	/// every star and score starts at "0". All values are strings, so callers parse numbers
	/// themselves.
	/// </summary>
	static Dictionary<string,string> gameDictionary = new Dictionary<string,string>(){

		//Monster trucks
		{"monstertruck0locked","no"},{"monstertruck0unlockvalue","000"},{"monstertruck0name","BOMBATO"},
		{"monstertruck1locked","yes"},{"monstertruck1unlockvalue","$ 0.99"},{"monstertruck1name","LUSOTO"},
		{"monstertruck2locked","yes"},{"monstertruck2unlockvalue","$ 1.99"},{"monstertruck2name","BHANSO"},
		{"monstertruck3locked","yes"},{"monstertruck3unlockvalue","$ 2.99"},{"monstertruck3name","KULO-TAL"},
		{"monstertruck4locked","yes"},{"monstertruck4unlockvalue","$ 3.99"},{"monstertruck4name","PANDO"},

		{"level0time","28"},{"level0star","0"},{"level0score","0"},{"level0locked","no"},
		{"level1time","37"},{"level1star","0"},{"level1score","0"},{"level1locked","yes"},
		{"level2time","30"},{"level2star","0"},{"level2score","0"},{"level2locked","yes"},
		{"level3time","35"},{"level3star","0"},{"level3score","0"},{"level3locked","yes"},
		{"level4time","35"},{"level4star","0"},{"level4score","0"},{"level4locked","yes"},
		{"level5time","40"},{"level5star","0"},{"level5score","0"},{"level5locked","yes"},
		{"level6time","35"},{"level6star","0"},{"level6score","0"},{"level6locked","yes"},
		{"level7time","95"},{"level7star","0"},{"level7score","0"},{"level7locked","yes"},
		{"level8time","82"},{"level8star","0"},{"level8score","0"},{"level8locked","yes"},
		{"level9time","70"},{"level9star","0"},{"level9score","0"},{"level9locked","yes"},


		{"level10time","95"},	{"level10star","0"},	{"level10score","0"},	{"level10locked","yes"},
		{"level11time","115"},	{"level11star","0"},	{"level11score","0"},	{"level11locked","yes"},
		{"level12time","30"},	{"level12star","0"},	{"level12score","0"},	{"level12locked","yes"},
		{"level13time","30"},	{"level13star","0"},	{"level13score","0"},	{"level13locked","yes"},
		{"level14time","45"},	{"level14star","0"},	{"level14score","0"},	{"level14locked","yes"},
		{"level15time","33"},	{"level15star","0"},	{"level15score","0"},	{"level15locked","yes"},
		{"level16time","37"},	{"level16star","0"},	{"level16score","0"},	{"level16locked","yes"},
		{"level17time","50"},	{"level17star","0"},	{"level17score","0"},	{"level17locked","yes"},
		{"level18time","33"},	{"level18star","0"},	{"level18score","0"},	{"level18locked","yes"},
		{"level19time","90"},	{"level19star","0"},	{"level19score","0"},	{"level19locked","yes"},

		{"level20time","90"},	{"level20star","0"},	{"level20score","0"},	{"level20locked","yes"},
		{"level21time","90"},	{"level21star","0"},	{"level21score","0"},	{"level21locked","yes"},
		{"level22time","85"},	{"level22star","0"},	{"level22score","0"},	{"level22locked","yes"},
		{"level23time","90"},	{"level23star","0"},	{"level23score","0"},	{"level23locked","yes"},
		{"level24time","40"},	{"level24star","0"},	{"level24score","0"},	{"level24locked","yes"},
		{"level25time","35"},	{"level25star","0"},	{"level25score","0"},	{"level25locked","yes"},
		{"level26time","40"},	{"level26star","0"},	{"level26score","0"},	{"level26locked","yes"},
		{"level27time","35"},	{"level27star","0"},	{"level27score","0"},	{"level27locked","yes"},
		{"level28time","50"},	{"level28star","0"},	{"level28score","0"},	{"level28locked","yes"},
		{"level29time","40"},	{"level29star","0"},	{"level29score","0"},	{"level29locked","yes"},

		{"level30time","30"},	{"level30star","0"},	{"level30score","0"},	{"level30locked","yes"},
		{"level31time","75"},	{"level31star","0"},	{"level31score","0"},	{"level31locked","yes"},
		{"level32time","85"},	{"level32star","0"},	{"level32score","0"},	{"level32locked","yes"},
		{"level33time","85"},	{"level33star","0"},	{"level33score","0"},	{"level33locked","yes"},
		{"level34time","90"},	{"level34star","0"},	{"level34score","0"},	{"level34locked","yes"},
		{"level35time","95"},	{"level35star","0"},	{"level35score","0"},	{"level35locked","yes"},
		{"level36time","40"},	{"level36star","0"},	{"level36score","0"},	{"level36locked","yes"},
		{"level37time","35"},	{"level37star","0"},	{"level37score","0"},	{"level37locked","yes"},
		{"level38time","65"},	{"level38star","0"},	{"level38score","0"},	{"level38locked","yes"},
		{"level39time","40"},	{"level39star","0"},	{"level39score","0"},	{"level39locked","yes"},

		{"level40time","55"},	{"level40star","0"},	{"level40score","0"},	{"level40locked","yes"},
		{"level41time","40"},	{"level41star","0"},	{"level41score","0"},	{"level41locked","yes"},
		{"level42time","35"},	{"level42star","0"},	{"level42score","0"},	{"level42locked","yes"},
		{"level43time","95"},	{"level43star","0"},	{"level43score","0"},	{"level43locked","yes"},
		{"level44time","60"},	{"level44star","0"},	{"level44score","0"},	{"level44locked","yes"},
		{"level45time","95"},	{"level45star","0"},	{"level45score","0"},	{"level45locked","yes"},
		{"level46time","80"},	{"level46star","0"},	{"level46score","0"},	{"level46locked","yes"},
		{"level47time","105"},	{"level47star","0"},	{"level47score","0"},	{"level47locked","yes"},
		{"level48time","35"},	{"level48star","0"},	{"level48score","0"},	{"level48locked","yes"},
		{"level49time","45"},	{"level49star","0"},	{"level49score","0"},	{"level49locked","yes"},

		{"level50time","45"},	{"level50star","0"},	{"level50score","0"},	{"level50locked","yes"},
		{"level51time","45"},	{"level51star","0"},	{"level51score","0"},	{"level51locked","yes"},
		{"level52time","45"},	{"level52star","0"},	{"level52score","0"},	{"level52locked","yes"},
		{"level53time","45"},	{"level53star","0"},	{"level53score","0"},	{"level53locked","yes"},
		{"level54time","40"},	{"level54star","0"},	{"level54score","0"},	{"level54locked","yes"},
		{"level55time","70"},	{"level55star","0"},	{"level55score","0"},	{"level55locked","yes"},
		{"level56time","110"},	{"level56star","0"},	{"level56score","0"},	{"level56locked","yes"},
		{"level57time","65"},	{"level57star","0"},	{"level57score","0"},	{"level57locked","yes"},
		{"level58time","135"},	{"level58star","0"},	{"level58score","0"},	{"level58locked","yes"},
		{"level59time","75"},	{"level59star","0"},	{"level59score","0"},	{"level59locked","yes"},

		{"level60time","45"},	{"level60star","0"},	{"level60score","0"},	{"level60locked","yes"},
		{"level61time","60"},	{"level61star","0"},	{"level61score","0"},	{"level61locked","yes"},
		{"level62time","55"},	{"level62star","0"},	{"level62score","0"},	{"level62locked","yes"},
		{"level63time","45"},	{"level63star","0"},	{"level63score","0"},	{"level63locked","yes"},
		{"level64time","45"},	{"level64star","0"},	{"level64score","0"},	{"level64locked","yes"},
		{"level65time","50"},	{"level65star","0"},	{"level65score","0"},	{"level65locked","yes"},
		{"level66time","50"},	{"level66star","0"},	{"level66score","0"},	{"level66locked","yes"},
		{"level67time","60"},	{"level67star","0"},	{"level67score","0"},	{"level67locked","yes"},
		{"level68time","100"},	{"level68star","0"},	{"level68score","0"},	{"level68locked","yes"},
		{"level69time","95"},	{"level69star","0"},	{"level69score","0"},	{"level69locked","yes"},

		{"level70time","85"},	{"level70star","0"},	{"level70score","0"},	{"level70locked","yes"},
		{"level71time","95"},	{"level71star","0"},	{"level71score","0"},	{"level71locked","yes"},
	};
	/// <summary>
	/// Throws KeyNotFoundException for a key that is not in the dictionary, for example a level
	/// index of totalLevels or higher.
	/// </summary>
	public static string getGameDictionaryData(string levelKey){
		return gameDictionary [levelKey];
	}

	/// <summary>
	/// Remove returns false when the key is absent, so this also works for a new key. Remove
	/// followed by Add replaces the value without throwing on a duplicate.
	/// </summary>
	public static void changeGameDictionary(string key,string val){
		gameDictionary.Remove (key);
		gameDictionary.Add (key, val);
		// Writes the same value through to PlayerPrefs right away, so this single key persists
		// without a call to savePlayerData.
		PlayerPrefs.SetString (key ,val);
	}
	public  static void PlaySound(AudioSource sound)
	{
		sound.Play ();
	}
	/// <summary>
	/// Writes the star, score and lock state of every level from the dictionary into PlayerPrefs.
	/// With 72 levels that is 216 keys, from "level0star" to "level71locked".
	/// </summary>
	public static void savePlayerData(){
		for (int i = 0; i < totalLevels; i++) {
			PlayerPrefs.SetString ("level"+i+"star", gameDictionary ["level"+i+"star"]);
			PlayerPrefs.SetString ("level"+i+"score", gameDictionary ["level"+i+"score"]);
			PlayerPrefs.SetString ("level"+i+"locked", gameDictionary ["level"+i+"locked"]);
		}
		// A truck's lock state is written only when PlayerPrefs has no entry for it yet. A truck
		// already unlocked through changeGameDictionary is therefore not reset to the dictionary's
		// default "yes".
		for (int i = 0; i < totalMonsterTrucks; i++) {
			if(!PlayerPrefs.HasKey("monstertruck"+i+"locked")){
				PlayerPrefs.SetString ("monstertruck"+i+"locked", gameDictionary ["monstertruck"+i+"locked"]);
			}
		}
	}

	/// <summary>
	/// Replaces the level and truck-lock entries with the values stored in PlayerPrefs. For a key
	/// that was never written, PlayerPrefs.GetString returns an empty string, so savePlayerData has
	/// to have stored these keys first, or the "0" and "no" defaults are lost.
	/// </summary>
	public static void getPlayerData()
    {
		for (int i = 0; i < totalLevels; i++) {
			gameDictionary.Remove ("level"+i+"star");
			gameDictionary.Add ("level"+i+"star", PlayerPrefs.GetString ("level"+i+"star"));
			gameDictionary.Remove ("level"+i+"score");
			gameDictionary.Add ("level"+i+"score", PlayerPrefs.GetString ("level"+i+"score"));
			gameDictionary.Remove ("level"+i+"locked");
			gameDictionary.Add ("level"+i+"locked", PlayerPrefs.GetString ("level"+i+"locked"));
		}
		// Only the "locked" entries are reloaded for trucks. Their names and unlock values always
		// come from the defaults in gameDictionary.
		for (int i = 0; i < totalMonsterTrucks; i++) {
			gameDictionary.Remove ("monstertruck"+i+"locked");
			gameDictionary.Add ("monstertruck"+i+"locked", PlayerPrefs.GetString ("monstertruck"+i+"locked"));
		}
	}

	/// <summary>
	/// Turns the Collider on every object in allColliders on or off, based on isEnable. An element
	/// with no Collider component makes GetComponent return null and throws.
	/// </summary>
	public static void  EnableColliders(bool isEnable, ObserverCollider[] allColliders)
    {
		foreach(ObserverCollider indeCol in allColliders)
        {
			indeCol.GetComponent<Collider>().enabled = isEnable;
		}
	}
		
	public static void Hide_PopUp (GameObject Hide)
    {
		// Shrinks x and y to 0 over 0.25 s and leaves z as it is. Because "ignoretimescale" is
		// set, the tween also runs while Time.timeScale is 0, for example in a paused game.
		iTween.ScaleTo(Hide, iTween.Hash("x",0, "y",0, "time",0.25f,"easetype",iTween.EaseType.linear,"ignoretimescale",true,"islocal",true));
	}

	public static void Show_PopUp (GameObject Show)
    {
		// Counterpart of Hide_PopUp: scales local x and y back to 1 over the same 0.25 s, which
		// also works while time is stopped.
		iTween.ScaleTo(Show, iTween.Hash("x",1, "y",1, "time",0.25f,"easetype",iTween.EaseType.linear,"ignoretimescale",true,"islocal",true));
	}		
	
	/// <summary>
	/// Must run before the other ad methods, because they rely on AndroidAdMobController.instance
	/// having been given these unit IDs. On other platforms this and every ad method below do
	/// nothing.
	/// </summary>
	public static void initAds(){
		if (Application.platform == RuntimePlatform.Android) {
			Advertisement.Initialize (UnityAdsId);
			AndroidAdMobController.instance.Init (AdMobBottomBannerId);
			AndroidAdMobController.instance.SetInterstisialsUnitID (AdMobInterstitalId);
		}
	}
	public static void ShowBannerAd(){
		if (Application.platform == RuntimePlatform.Android) {
			// Places a smart-size banner anchored to the bottom centre of the screen.
			AndroidAdMobController.instance.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		}
	}
	public static void showUnityAd(){
		if (Application.platform == RuntimePlatform.Android) {
			// If no ad has loaded yet, the call is skipped silently rather than queued for later.
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			}
		}
	}
	/// <summary>
	/// Shows the interstitial fetched by an earlier requestAdmobInterstital call.
	/// </summary>
	public static void displayAdmobInterstital(){
		if (Application.platform == RuntimePlatform.Android) {
			AndroidAdMobController.instance.ShowInterstitialAd ();
		}
	}
	/// <summary>
	/// Starts loading an interstitial for a later displayAdmobInterstital call, so this must be
	/// called before the ad is needed.
	/// </summary>
	public static void requestAdmobInterstital(){
		if (Application.platform == RuntimePlatform.Android) {
			AndroidAdMobController.instance.LoadInterstitialAd ();
		}
	}
}
